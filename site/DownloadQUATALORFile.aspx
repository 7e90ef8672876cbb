<%@ Page Language="C#" AutoEventWireup="true" Inherits="DownloadQUATALORFile" %>
<!DOCTYPE html>
<html><head><title>Download</title></head><body></body></html>
