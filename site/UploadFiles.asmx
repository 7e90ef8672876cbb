<%@ WebService Language="C#" Class="UploadFiles" %>
