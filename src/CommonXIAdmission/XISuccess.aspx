<%@ Page Language="C#" AutoEventWireup="true" Inherits="CommonXIAdmission.Application.XISuccess" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Application Submitted</title></head>
<body>
    <form id="form1" runat="server">
        <h2><asp:Label ID="lblmessage" runat="server" /></h2>
        <p><asp:Label ID="lblName" runat="server" /></p>
        <p><asp:Label ID="lblfatherMother" runat="server" /></p>
        <asp:Button ID="btnBack" runat="server" Text="Back" OnClick="btnBack_Click" />
        <asp:Button ID="btnPrint" runat="server" Text="Print Form" OnClick="btnPrint_Click" />
    </form>
</body>
</html>
