<%@ Page Language="C#" AutoEventWireup="true" Inherits="PrintUserDetails" %>
<!DOCTYPE html>
<html>
<head><title>User details</title><script type="text/javascript" src="/Admin/pm.js"></script></head>
<body>
    <div id="out"></div>
    <script type="text/javascript">
        var x = new XMLHttpRequest();
        x.open("POST", "../jquerypagemethod.aspx/printUserDetail");
        x.setRequestHeader("Content-Type", "application/json; charset=utf-8");
        x.onload = function () { out.innerHTML = JSON.parse(JSON.parse(x.responseText).d); window.print(); };
        x.send(JSON.stringify({ userId: new URLSearchParams(location.search).get("userId") }));
    </script>
</body>
</html>
