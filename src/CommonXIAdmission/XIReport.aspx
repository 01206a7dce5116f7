<%@ Page Language="C#" AutoEventWireup="true" Inherits="CommonXIAdmission.Application.XIReport" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Registration Form - Class XI</title></head>
<body>
    <form id="form1" runat="server">
        <h2>Registration Form - Class XI</h2>
        <p>
            <asp:Image ID="Image1" runat="server" AlternateText="Applicant" Width="100" />
            <asp:Image ID="imgFather" runat="server" AlternateText="Father" Width="100" />
            <asp:Image ID="imgMother" runat="server" AlternateText="Mother" Width="100" />
            <asp:Image ID="imgApplication" runat="server" AlternateText="Guardian" Width="100" />
        </p>
        <table border="1">
            <tr><th>Form No.</th><td><asp:Label ID="lblFormNo" runat="server" /></td></tr>
            <tr><th>Registration for Class</th><td><asp:Label ID="lblregistrationForClass" runat="server" /></td></tr>
            <tr><th>Stream</th><td><asp:Label ID="lblStream" runat="server" /></td></tr>
            <tr><th>Subjects</th><td><asp:Label ID="lblSubject" runat="server" /></td></tr>
            <tr><th>Transaction ID</th><td><asp:Label ID="lbltransactionid" runat="server" /></td></tr>
            <tr><th>Payment Status</th><td><asp:Label ID="lblpaymentstatus" runat="server" /></td></tr>
            <tr><th>Name</th><td><asp:Label ID="lblName" runat="server" /></td></tr>
            <tr><th>Date of Birth</th><td><asp:Label ID="lbldob" runat="server" /></td></tr>
            <tr><th>Date of Birth (in words)</th><td><asp:Label ID="lbldobinwords" runat="server" /></td></tr>
            <tr><th>Mobile</th><td><asp:Label ID="lblmobile" runat="server" /></td></tr>
            <tr><th>Aadhaar No.</th><td><asp:Label ID="lblaadharno" runat="server" /></td></tr>
            <tr><th>Email ID</th><td><asp:Label ID="lblEmail" runat="server" /></td></tr>
            <tr><th>Nationality</th><td><asp:Label ID="lblNationality" runat="server" /></td></tr>
            <tr><th>Religion</th><td><asp:Label ID="lblReligion" runat="server" /></td></tr>
            <tr><th>Gender</th><td><asp:Label ID="lblGender" runat="server" /></td></tr>
            <tr><th>Category</th><td><asp:Label ID="lblCategory" runat="server" /></td></tr>
            <tr><th>Language</th><td><asp:Label ID="lblLanguage" runat="server" /></td></tr>
            <tr><th>Blood Group</th><td><asp:Label ID="lblBlood" runat="server" /></td></tr>
            <tr><th>Staff Ward</th><td><asp:Label ID="lblstaffward" runat="server" /></td></tr>
            <tr><th>School Transport</th><td><asp:Label ID="lblTransport" runat="server" /></td></tr>
            <tr><th>Urban/Rural</th><td><asp:Label ID="lblurbnrural" runat="server" /></td></tr>
            <tr><th>Permanent Address</th><td><asp:Label ID="lblPAddress" runat="server" /></td></tr>
            <tr><th>Present Address</th><td><asp:Label ID="lblPreAddress" runat="server" /></td></tr>
            <tr><th>Father's Name</th><td><asp:Label ID="lblfatherName" runat="server" /></td></tr>
            <tr><th>Father's Education</th><td><asp:Label ID="lblFatherEducation" runat="server" /></td></tr>
            <tr><th>Father's Occupation</th><td><asp:Label ID="lblFatherOccupation" runat="server" /></td></tr>
            <tr><th>Father's Organisation</th><td><asp:Label ID="lblFatherOrganisation" runat="server" /></td></tr>
            <tr><th>Father's Designation</th><td><asp:Label ID="lblFatherDesignation" runat="server" /></td></tr>
            <tr><th>Father's Office Address</th><td><asp:Label ID="lblFatherAddress" runat="server" /></td></tr>
            <tr><th>Father's Office Phone</th><td><asp:Label ID="lblFatherOfPh" runat="server" /></td></tr>
            <tr><th>Annual Income</th><td><asp:Label ID="lblAnnualIncome" runat="server" /></td></tr>
            <tr><th>Mother's Name</th><td><asp:Label ID="lblMotherName" runat="server" /></td></tr>
            <tr><th>Mother's Education</th><td><asp:Label ID="lblMotherEducation" runat="server" /></td></tr>
            <tr><th>Mother's Occupation</th><td><asp:Label ID="lblMotherOccupation" runat="server" /></td></tr>
            <tr><th>Mother's Organisation</th><td><asp:Label ID="lblMotherOrganisation" runat="server" /></td></tr>
            <tr><th>Mother's Designation</th><td><asp:Label ID="lblMotherDesignation" runat="server" /></td></tr>
            <tr><th>Mother's Office Address</th><td><asp:Label ID="lblMotherAddress" runat="server" /></td></tr>
            <tr><th>Mother's Office Phone</th><td><asp:Label ID="lblMotherOffiPhNo" runat="server" /></td></tr>
        </table>
        <asp:Panel ID="pnlhideschool" runat="server">
            <table border="1">
            <tr><th>Last School</th><td><asp:Label ID="lblOldSchoolName" runat="server" /></td></tr>
            <tr><th>Board</th><td><asp:Label ID="lblOldBoard" runat="server" /></td></tr>
            <tr><th>Affiliation No.</th><td><asp:Label ID="lblOldAffilation" runat="server" /></td></tr>
            <tr><th>Board Roll No.</th><td><asp:Label ID="lblBoardRollno" runat="server" /></td></tr>
            <tr><th>Year of Passing X</th><td><asp:Label ID="lblPassingYear" runat="server" /></td></tr>
            </table>
        </asp:Panel>
        <asp:Panel ID="pnlMarks" runat="server">
            <p>English: <asp:Label ID="lblEnglishObt" runat="server" /> Science: <asp:Label ID="lblScienceObt" runat="server" /> Mathematics: <asp:Label ID="lblMathsObt" runat="server" /></p>
            <asp:Panel ID="pnlHindiMarks" runat="server" Visible="false">
                <p>Hindi: <asp:Label ID="lblHindiObt" runat="server" /> Social Science: <asp:Label ID="lblSSTObt" runat="server" /></p>
            </asp:Panel>
            <p>Percentage: <asp:Label ID="lblPercentage" runat="server" /> Medium: <asp:Label ID="lblMedium" runat="server" /></p>
        </asp:Panel>
        <asp:Panel ID="pnlGradeMarks" runat="server" />
        <input type="button" value="Print" onclick="window.print()" />
    </form>
</body>
</html>
