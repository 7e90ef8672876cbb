// Calls a page method as the admin pages' scripts do: POST of a JSON body, or GET with the values in the
// query string for the methods marked UseHttpGet; shows the answer ("d") in the element #out.
function pm(url, data, get) {
    var x = new XMLHttpRequest();
    x.open(get ? "GET" : "POST", url + (get ? "?" + new URLSearchParams(data) : ""));
    x.setRequestHeader("Content-Type", "application/json; charset=utf-8");
    x.onload = function () { var d = x.responseText; try { d = JSON.parse(d).d; } catch (e) { } document.getElementById("out").textContent = d; };
    x.send(get ? null : JSON.stringify(data));
}
// The values of the inputs with the given ids ("a,b,c"), by id.
function val(ids) {
    var o = {};
    ids.split(",").forEach(function (i) { var e = document.getElementById(i); o[i] = e.type == "checkbox" ? (e.checked ? "1" : "0") : e.value; });
    return o;
}
// Writes one input per name ("a,b,c") into the element with the given id.
function fields(id, names) {
    names.split(",").forEach(function (n) { document.getElementById(id).insertAdjacentHTML("beforeend", '<input id="' + n + '" placeholder="' + n + '" /> '); });
}
