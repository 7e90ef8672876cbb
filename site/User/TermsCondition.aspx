<%@ Page Language="C#" MasterPageFile="~/User/user.master" AutoEventWireup="true" Inherits="User_TermsCondition" Title="Terms and Conditions" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Terms and Conditions</h2>
    <p>Every sale is subject to the company's terms of business, as agreed with your salesperson.</p>
</asp:Content>
