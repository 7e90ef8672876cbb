<%@ Page Language="C#" AutoEventWireup="true" Inherits="FILERENAME" %>
<!DOCTYPE html>
<html><head><title>File rename</title></head><body><form id="form1" runat="server"></form></body></html>
