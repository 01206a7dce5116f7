<%@ Page Language="C#" AutoEventWireup="true" Inherits="CommonXIAdmission.Success" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Payment Successful</title></head>
<body>
    <form id="form1" runat="server">
        <p>Your payment has been received and your application is submitted.</p>
    </form>
</body>
</html>
