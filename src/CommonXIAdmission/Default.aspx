<%@ Page Language="C#" AutoEventWireup="true" Inherits="CommonXIAdmission.Default1" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Online Registration Form - Class XI</title></head>
<body>
    <form id="form1" runat="server">
        <h2>Online Registration Form - Class XI</h2>
        <fieldset>
            <legend>New user: get your login password by SMS</legend>
            <p>Mobile Number: <asp:TextBox ID="txtmotmobileno" runat="server" MaxLength="10" /></p>
            <p>Email ID: <asp:TextBox ID="txtnewUserName" runat="server" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator7" runat="server" ControlToValidate="txtnewUserName" ValidationGroup="p1" ErrorMessage="Required!!" Display="Dynamic" />
                <asp:RegularExpressionValidator ID="RegularExpressionValidator6" runat="server" ControlToValidate="txtnewUserName" ValidationGroup="p1" ValidationExpression="\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*" ErrorMessage="Invalid Email ID" Display="Dynamic" /></p>
            <asp:Button ID="btnLogin" runat="server" Text="Get Password" ValidationGroup="p1" OnClick="btnLogin_Click" />
            <asp:Label ID="lblerror" runat="server" Visible="false" />
            <asp:Label ID="lblnumber" runat="server" Visible="false" EnableViewState="false" />
        </fieldset>
        <fieldset>
            <legend>Login</legend>
            <p>Email ID: <asp:TextBox ID="txtUserName" runat="server" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtUserName" ValidationGroup="p" ErrorMessage="Required!!" Display="Dynamic" /></p>
            <p>Password: <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txtPassword" ValidationGroup="p" ErrorMessage="Required!!" Display="Dynamic" /></p>
            <asp:Button ID="btnproceed" runat="server" Text="Login" ValidationGroup="p" OnClick="btnproceed_Click" />
            <asp:Label ID="lblerror1" runat="server" Visible="false" />
        </fieldset>
    </form>
    <%= rzpResponse %>
</body>
</html>
