<%@ Page Language="C#" AutoEventWireup="true" Inherits="CommonXIAdmission.TransactionStatus" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Transaction Status</title></head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="Label1" runat="server" />
    </form>
</body>
</html>
