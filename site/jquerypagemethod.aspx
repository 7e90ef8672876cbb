<%@ Page Language="C#" AutoEventWireup="true" Inherits="jquerypagemethod" %>
