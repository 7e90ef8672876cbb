// Posts the inputs of a fieldset as JSON to a page method (page.aspx/Method) and shows the answer in its <output>.
// An input with class "json" is sent parsed (lists); "REDIRECT" goes back to the home page.
function pm(page, method, box) {
    var o = {};
    box.querySelectorAll('input,select,textarea').forEach(function (e) {
        if (e.name) o[e.name] = e.type == 'checkbox' ? e.checked : e.classList.contains('json') ? JSON.parse(e.value) : e.value;
    });
    var x = new XMLHttpRequest();
    x.open('POST', page + '/' + method);
    x.setRequestHeader('Content-Type', 'application/json; charset=utf-8');
    x.onload = function () {
        var d = JSON.parse(x.responseText).d;
        if (d == 'REDIRECT') location = '../index.aspx'; else box.querySelector('output').innerHTML = typeof d == 'string' ? d : JSON.stringify(d);
    };
    x.send(JSON.stringify(o));
    return false;
}
