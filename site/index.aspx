<%@ Page Language="C#" AutoEventWireup="true" Inherits="index" EnableEventValidation="false" %>
<%@ Register Src="~/UserControl/HomePopupMaster.ascx" TagPrefix="uc" TagName="HomePopupMaster" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Rallerex Diamonds</title>
</head>
<body>
    <form id="form2" runat="server">
        <asp:DropDownList ID="ddlLanguage" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlLanguage_SelectedIndexChanged">
            <asp:ListItem Value="en-US" Text="English" />
            <asp:ListItem Value="fr-FR" Text="Français" />
            <asp:ListItem Value="zh-CN" Text="中文" />
        </asp:DropDownList>
        <uc:HomePopupMaster runat="server" />
    </form>
    <div id="mediaPopup"></div>
    <div id="login">
        <h2>Log in</h2>
        <input id="txtUserName" type="text" placeholder="E-mail" />
        <input id="txtPassword" type="password" placeholder="Password" />
        <button type="button" onclick="logIn()">Log in</button>
        <div id="loginResult"></div>
    </div>
    <div id="forgot">
        <h2>Forgot password</h2>
        <input id="txtForgotEmail" type="text" placeholder="E-mail" />
        <button type="button" onclick="forgot()">Send</button>
        <div id="forgotResult"></div>
    </div>
    <script type="text/javascript">
        function post(method, data, done) {
            var x = new XMLHttpRequest();
            x.open("POST", "index.aspx/" + method);
            x.setRequestHeader("Content-Type", "application/json; charset=utf-8");
            x.onload = function () { done(JSON.parse(x.responseText).d); };
            x.send(JSON.stringify(data));
        }
        function logIn() {
            post("UserLogIn", { UserName: txtUserName.value, Password: txtPassword.value, UserType: "USER" }, function (r) {
                if (r == "USER") location.href = "User/dashboard.aspx";
                else if (r == "ADMIN") location.href = "Admin/AdminHome.aspx";
                else document.getElementById("loginResult").innerText = r;
            });
        }
        post("MediaPopup", {}, function (r) {
            if (!r) return;
            var row = JSON.parse(r).rowList[0], box = document.getElementById("mediaPopup");
            box.innerHTML = row[0];
            if (row[1]) { var img = document.createElement("img"); img.src = "Media/" + row[1]; box.appendChild(img); }
        });
        function forgot() {
            post("ForgetPassword", { EMAIL_ID: txtForgotEmail.value }, function (r) {
                document.getElementById("forgotResult").innerText = r;
            });
        }
    </script>
</body>
</html>
