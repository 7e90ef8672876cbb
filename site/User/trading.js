// Posts the inputs of a fieldset as JSON to a page method (page.aspx/Method) and shows the answer in its <output>.
// An input with class "json" is sent parsed (lists); "REDIRECT" goes back to the home page.
// get: a GET with the inputs as the query string (methods marked UseHttpGet that read Request.Params).
function pm(page, method, box, get) {
    var o = {};
    box.querySelectorAll('input,select,textarea').forEach(function (e) {
        if (e.name) o[e.name] = e.type == 'checkbox' ? e.checked : e.classList.contains('json') ? JSON.parse(e.value) : e.value;
    });
    var x = new XMLHttpRequest();
    x.open(get ? 'GET' : 'POST', page + '/' + method + (get ? '?' + new URLSearchParams(o) : ''));
    x.setRequestHeader('Content-Type', 'application/json; charset=utf-8');
    x.onload = function () {
        var d = JSON.parse(x.responseText).d;
        if (d == 'REDIRECT') location = '../index.aspx'; else box.querySelector('output').innerHTML = typeof d == 'string' ? d : JSON.stringify(d);
    };
    x.send(get ? null : JSON.stringify(o));
    return false;
}
