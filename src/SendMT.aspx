<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SendMT.aspx.cs" Inherits="MIDENO.API.SendMT" %>
