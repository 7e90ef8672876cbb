<%@ Page Language="C#" AutoEventWireup="true" Inherits="MailNotificationDemo" %>
<!DOCTYPE html>
<html><head><title>Promotional mail</title></head><body>
<button type="button" onclick="post('GetTodayStoneDetailsForSendMail')">Today's stones</button>
<button type="button" onclick="post('Send_Promo_Mail')">Send promotional mail</button>
<pre id="answer"></pre>
<script type="text/javascript">
    function post(method) {
        var x = new XMLHttpRequest();
        x.open("POST", "MailNotificationDemo.aspx/" + method);
        x.setRequestHeader("Content-Type", "application/json; charset=utf-8");
        x.onload = function () { answer.innerText = JSON.parse(x.responseText).d || "Sent"; };
        x.send("{}");
    }
</script>
</body></html>
