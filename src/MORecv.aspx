<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MORecv.aspx.cs" Inherits="MIDENO.API.MORecv" %>
