<%@ Page Language="C#" AutoEventWireup="true" Inherits="CommonXIAdmission.Failed" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Payment Failed</title></head>
<body>
    <form id="form1" runat="server">
        <p>Your payment has failed or was cancelled: the application is not submitted. Please log in again to pay the fee.</p>
    </form>
</body>
</html>
