<%@ Page Language="C#" MasterPageFile="~/User/user.master" AutoEventWireup="true" Inherits="User_test" Title="test" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server"></asp:Content>
