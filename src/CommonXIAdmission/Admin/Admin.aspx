<%@ Page Language="C#" AutoEventWireup="true" Inherits="CommonXIAdmission.Admin.Admin" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Applications - Class XI</title></head>
<body>
    <form id="form1" runat="server">
        <h2>Applications - Class XI</h2>
        <asp:Button ID="Button1" runat="server" Text="Export to Excel" OnClick="btnExpor1_Click" />
        <asp:ListView ID="lvDetail" runat="server" OnItemCommand="lvDetail_ItemCommand" OnItemDeleting="lvDetail_ItemDeleting" OnPagePropertiesChanging="lvDetail_PagePropertiesChanging">
            <LayoutTemplate>
                <table border="1">
                    <tr><th>Form No.</th><th>Name</th><th>Father's Name</th><th>Stream</th><th>Mobile</th><th>Email ID</th><th>Payment</th><th></th><th></th></tr>
                    <tr id="itemPlaceholder" runat="server" />
                </table>
                <asp:DataPager ID="DataPager1" runat="server" PagedControlID="lvDetail" PageSize="10">
                    <Fields><asp:NumericPagerField /></Fields>
                </asp:DataPager>
            </LayoutTemplate>
            <ItemTemplate>
                <tr>
                    <td><%# Eval("ApplicantID") %></td>
                    <td><%# Eval("Name") %></td>
                    <td><%# Eval("FatherName") %></td>
                    <td><%# Eval("Stream") %></td>
                    <td><%# Eval("Mobile") %></td>
                    <td><%# Eval("EmailID") %></td>
                    <td><%# Eval("PaymentStatus") %></td>
                    <td><asp:LinkButton ID="lnkPrint" runat="server" CommandName="Print" CommandArgument='<%# Eval("ApplicantID") %>'>Print</asp:LinkButton></td>
                    <td><asp:LinkButton ID="lnkDelete" runat="server" CommandName="Delete" CommandArgument='<%# Eval("ApplicantID") %>' OnClientClick="return confirm('Delete this application?');">Delete</asp:LinkButton></td>
                </tr>
            </ItemTemplate>
            <EmptyDataTemplate><p>No applications yet.</p></EmptyDataTemplate>
        </asp:ListView>
    </form>
</body>
</html>
