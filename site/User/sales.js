// Posts the inputs of a fieldset as JSON to a page method of this page (Page.aspx/Method) and shows the answer in
// its <output>. get: a GET with the inputs as the query string (methods marked UseHttpGet that read Request's values).
// An answer that names a file (.xlsx) is shown as a link to it under ../Files/<dir>/.
function pm(method, box, get, dir) {
    var o = {};
    box.querySelectorAll('input,select,textarea').forEach(function (e) {
        if (e.name) o[e.name] = e.type == 'number' ? Number(e.value) : e.value;
    });
    var x = new XMLHttpRequest();
    x.open(get ? 'GET' : 'POST', location.pathname + '/' + method + (get ? '?' + new URLSearchParams(o) : ''));
    x.setRequestHeader('Content-Type', 'application/json; charset=utf-8');
    x.onload = function () {
        var d = JSON.parse(x.responseText).d, out = box.querySelector('output');
        if (d == 'REDIRECT') location = '../index.aspx';
        else if (dir && /\.xlsx$/.test(d)) out.innerHTML = '<a href="../Files/' + dir + '/' + d + '">' + d + '</a>';
        else out.textContent = typeof d == 'string' ? d : JSON.stringify(d);
    };
    x.send(get ? null : JSON.stringify(o));
    return false;
}
