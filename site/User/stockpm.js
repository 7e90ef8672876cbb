// Posts JSON to a page method, as the user pages' scripts did, and hands the answer ("d") to done
// (by default into the element #out). A "REDIRECT" answer goes back to the home page.
function pmJson(url, data, done) {
    var x = new XMLHttpRequest();
    x.open("POST", url);
    x.setRequestHeader("Content-Type", "application/json; charset=utf-8");
    x.onload = function () {
        var d = x.responseText; try { d = JSON.parse(d).d; } catch (e) { }
        if (d == "REDIRECT") location.href = "../index.aspx";
        else if (done) done(d); else document.getElementById("out").textContent = typeof d == "string" ? d : JSON.stringify(d);
    };
    x.send(JSON.stringify(data || {}));
}
