<%@ Page Language="C#" AutoEventWireup="true" Inherits="CommonXIAdmission.Login" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Administrator Login</title></head>
<body>
    <form id="form1" runat="server">
        <h2>Administrator Login</h2>
        <p>User Name: <asp:TextBox ID="txtusername" runat="server" /></p>
        <p>Password: <asp:TextBox ID="txtpassword" runat="server" TextMode="Password" /></p>
        <asp:Button ID="btnlogin" runat="server" Text="Login" OnClick="btnlogin_Click" />
    </form>
</body>
</html>
