<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Bulk.aspx.cs" Inherits="MIDENO.API.Bulk" %>
