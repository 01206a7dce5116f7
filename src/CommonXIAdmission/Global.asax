<%@ Application Codebehind="Global.asax.cs" Inherits="CommonXIAdmission.Global" Language="C#" %>
