<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="EmailNotif.aspx.cs" Inherits="MIDENO.API.EmailNotif" %>
