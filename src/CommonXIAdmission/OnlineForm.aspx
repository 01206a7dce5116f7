<%@ Page Language="C#" AutoEventWireup="true" Inherits="CommonXIAdmission.Default" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Online Application Form - Class XI</title></head>
<body>
    <form id="form1" runat="server">
        <h2>Online Application Form - Class XI</h2>
        <p><asp:LinkButton ID="lnkLogout" runat="server" CausesValidation="false" OnClick="lnkLogout_Click">Logout</asp:LinkButton></p>
        <fieldset>
            <legend>Applicant</legend>
            <p>Application for Class: <asp:DropDownList ID="ddlApplicationfor" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlApplicationfor_SelectedIndexChanged"><asp:ListItem Value="">--Select--</asp:ListItem><asp:ListItem Value="11">XI</asp:ListItem><asp:ListItem Value="12">XII</asp:ListItem></asp:DropDownList> <asp:RequiredFieldValidator ID="RequiredFieldValidator24" runat="server" ControlToValidate="ddlApplicationfor" ValidationGroup="p" ErrorMessage="Required!!" Display="Dynamic" /></p>
            <p>Name of the Applicant: <asp:TextBox ID="txtApplicantName" runat="server" /> <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtApplicantName" ValidationGroup="p" ErrorMessage="Required!!" Display="Dynamic" /></p>
            <asp:Panel ID="pnl1" runat="server">
            <p>Stream: <asp:DropDownList ID="txtStream" runat="server" AutoPostBack="true" OnSelectedIndexChanged="txtStream_SelectedIndexChanged"><asp:ListItem Value="">--Select--</asp:ListItem><asp:ListItem Value="Science (PCM)">Science (PCM)</asp:ListItem><asp:ListItem Value="Science (PCB)">Science (PCB)</asp:ListItem><asp:ListItem Value="Commerce">Commerce</asp:ListItem><asp:ListItem Value="Arts">Arts</asp:ListItem></asp:DropDownList> <asp:RequiredFieldValidator ID="RequiredFieldValidator9" runat="server" ControlToValidate="txtStream" ValidationGroup="p" ErrorMessage="Required!!" Display="Dynamic" /></p>
            <p>Subjects: <asp:DropDownList ID="ddlSubject" runat="server" /> <asp:RequiredFieldValidator ID="reqddlSubject" runat="server" ControlToValidate="ddlSubject" ValidationGroup="p" ErrorMessage="Required!!" Display="Dynamic" /></p>
            <p>Optional Subject: <asp:DropDownList ID="ddlOptionalSubject" runat="server" /> <asp:RequiredFieldValidator ID="reqddlOptionalSubject" runat="server" ControlToValidate="ddlOptionalSubject" ValidationGroup="p" ErrorMessage="Required!!" Display="Dynamic" InitialValue="0" /></p>
            </asp:Panel>
            <p>Date of Birth (dd/mm/yyyy): <asp:TextBox ID="txtDOB" runat="server" placeholder="dd/mm/yyyy" /> <asp:RequiredFieldValidator ID="RequiredFieldValidator12" runat="server" ControlToValidate="txtDOB" ValidationGroup="p" ErrorMessage="Required!!" Display="Dynamic" /></p>
            <p>Date of Birth (in words): <asp:TextBox ID="txtdobinwords" runat="server" /> <asp:RequiredFieldValidator ID="RequiredFieldValidator40" runat="server" ControlToValidate="txtdobinwords" ValidationGroup="p" ErrorMessage="Required!!" Display="Dynamic" /></p>
            <p>Nationality: <asp:TextBox ID="txtNationality" runat="server" /> <asp:RequiredFieldValidator ID="RequiredFieldValidator18" runat="server" ControlToValidate="txtNationality" ValidationGroup="p" ErrorMessage="Required!!" Display="Dynamic" /></p>
            <p>Aadhaar No.: <asp:TextBox ID="txtaadharNo" runat="server" /></p>
            <p>Religion: <asp:TextBox ID="txtReligion" runat="server" /></p>
            <p>Gender: <asp:DropDownList ID="drpGender" runat="server"><asp:ListItem Value="">--Select--</asp:ListItem><asp:ListItem Value="Male">Male</asp:ListItem><asp:ListItem Value="Female">Female</asp:ListItem></asp:DropDownList> <asp:RequiredFieldValidator ID="RequiredFieldValidator8" runat="server" ControlToValidate="drpGender" ValidationGroup="p" ErrorMessage="Required!!" Display="Dynamic" /></p>
            <p>Mother Tongue: <asp:TextBox ID="txtLanguage" runat="server" /></p>
            <p>Blood Group: <asp:TextBox ID="txtBloodGroup" runat="server" /></p>
            <p>Category: <asp:DropDownList ID="drpCategory" runat="server"><asp:ListItem Value="General">General</asp:ListItem><asp:ListItem Value="OBC">OBC</asp:ListItem><asp:ListItem Value="SC">SC</asp:ListItem><asp:ListItem Value="ST">ST</asp:ListItem></asp:DropDownList></p>
            <p>School Transport: <asp:DropDownList ID="ddltransport" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddltransport_SelectedIndexChanged"><asp:ListItem Value="No">No</asp:ListItem><asp:ListItem Value="Yes">Yes</asp:ListItem></asp:DropDownList></p>
            <asp:Panel ID="pnlhidebusStop" runat="server">
            <p>Bus Stop: <asp:TextBox ID="txtbusstop" runat="server" /> <asp:RequiredFieldValidator ID="RequiredFieldValidator47" runat="server" ControlToValidate="txtbusstop" ValidationGroup="p" ErrorMessage="Required!!" Display="Dynamic" /></p>
            </asp:Panel>
            <p>Staff Ward: <asp:DropDownList ID="drpSailEmp" runat="server" AutoPostBack="true" OnSelectedIndexChanged="drpSailEmp_SelectedIndexChanged"><asp:ListItem Value="None">None</asp:ListItem><asp:ListItem Value="SYVEVEL Staffward">SYVEVEL Staffward</asp:ListItem></asp:DropDownList></p>
            <p><img id="imgSYVEVEL" runat="server" visible="false" alt="Staff ward: bring the employee's certificate at admission." /></p>
            <p>Urban / Rural: <asp:DropDownList ID="ddlurbn" runat="server"><asp:ListItem Value="Urban">Urban</asp:ListItem><asp:ListItem Value="Rural">Rural</asp:ListItem></asp:DropDownList></p>
        </fieldset>
        <fieldset>
            <legend>Contact</legend>
            <p>Permanent Address: <asp:TextBox ID="txtPAddress" runat="server" TextMode="MultiLine" /> <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtPAddress" ValidationGroup="p" ErrorMessage="Required!!" Display="Dynamic" /></p>
            <p>Mobile No.: <asp:TextBox ID="txtMobile" runat="server" MaxLength="10" /> <asp:RequiredFieldValidator ID="RequiredFieldValidator10" runat="server" ControlToValidate="txtMobile" ValidationGroup="p" ErrorMessage="Required!!" Display="Dynamic" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator5" runat="server" ControlToValidate="txtMobile" ValidationGroup="p" ValidationExpression="^[0-9]{10}$" ErrorMessage="Enter a 10 digit mobile number" Display="Dynamic" /></p>
            <p>Email ID: <asp:TextBox ID="txtEmail" runat="server" /> <asp:RequiredFieldValidator ID="RequiredFieldValidator11" runat="server" ControlToValidate="txtEmail" ValidationGroup="p" ErrorMessage="Required!!" Display="Dynamic" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator7" runat="server" ControlToValidate="txtEmail" ValidationGroup="p" ValidationExpression="\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*" ErrorMessage="Invalid Email ID" Display="Dynamic" /></p>
            <p>Present Address: <asp:TextBox ID="txtCAddress" runat="server" TextMode="MultiLine" /> <asp:RequiredFieldValidator ID="RequiredFieldValidator25" runat="server" ControlToValidate="txtCAddress" ValidationGroup="p" ErrorMessage="Required!!" Display="Dynamic" /></p>
        </fieldset>
        <fieldset>
            <legend>Parents</legend>
            <asp:Panel ID="pnlhideSinglleParent" runat="server">
            <p>Single Parent: <asp:DropDownList ID="drpSingleParent" runat="server"><asp:ListItem Value="No">No</asp:ListItem><asp:ListItem Value="Yes">Yes</asp:ListItem></asp:DropDownList></p>
            </asp:Panel>
            <p>Father's Name: <asp:TextBox ID="txtFatherName" runat="server" /> <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txtFatherName" ValidationGroup="p" ErrorMessage="Required!!" Display="Dynamic" /></p>
            <p>Mother's Name: <asp:TextBox ID="txtMotherName" runat="server" /> <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="txtMotherName" ValidationGroup="p" ErrorMessage="Required!!" Display="Dynamic" /></p>
            <p>Father's Educational Qualification: <asp:TextBox ID="txtFEduationQualification" runat="server" /> <asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="txtFEduationQualification" ValidationGroup="p" ErrorMessage="Required!!" Display="Dynamic" /></p>
            <p>Mother's Educational Qualification: <asp:TextBox ID="txtMEduationQualification" runat="server" /> <asp:RequiredFieldValidator ID="RequiredFieldValidator6" runat="server" ControlToValidate="txtMEduationQualification" ValidationGroup="p" ErrorMessage="Required!!" Display="Dynamic" /></p>
            <p>Father's Occupation: <asp:DropDownList ID="ddlFOccupation" runat="server"><asp:ListItem Value="">--Select--</asp:ListItem><asp:ListItem Value="Service">Service</asp:ListItem><asp:ListItem Value="Business">Business</asp:ListItem><asp:ListItem Value="Professional">Professional</asp:ListItem><asp:ListItem Value="Homemaker">Homemaker</asp:ListItem><asp:ListItem Value="Other">Other</asp:ListItem></asp:DropDownList> <asp:RequiredFieldValidator ID="RequiredFieldValidator14" runat="server" ControlToValidate="ddlFOccupation" ValidationGroup="p" ErrorMessage="Required!!" Display="Dynamic" /></p>
            <p>Mother's Occupation: <asp:DropDownList ID="ddlMOccupation" runat="server"><asp:ListItem Value="">--Select--</asp:ListItem><asp:ListItem Value="Service">Service</asp:ListItem><asp:ListItem Value="Business">Business</asp:ListItem><asp:ListItem Value="Professional">Professional</asp:ListItem><asp:ListItem Value="Homemaker">Homemaker</asp:ListItem><asp:ListItem Value="Other">Other</asp:ListItem></asp:DropDownList></p>
            <p>Father's Organisation: <asp:TextBox ID="txtFOrganisation" runat="server" /></p>
            <p>Mother's Organisation: <asp:TextBox ID="txtMOrganisation" runat="server" /></p>
            <p>Father's Designation: <asp:TextBox ID="txtFDesignation" runat="server" /></p>
            <p>Mother's Designation: <asp:TextBox ID="txtMDesignation" runat="server" /></p>
            <p>Father's Office Address: <asp:TextBox ID="txtFOAddress" runat="server" /></p>
            <p>Mother's Office Address: <asp:TextBox ID="txtMOAddress" runat="server" /></p>
            <p>Father's Office Phone: <asp:TextBox ID="txtFOPhone" runat="server" /> <asp:RequiredFieldValidator ID="RequiredFieldValidator19" runat="server" ControlToValidate="txtFOPhone" ValidationGroup="p" ErrorMessage="Required!!" Display="Dynamic" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator12" runat="server" ControlToValidate="txtFOPhone" ValidationGroup="p" ValidationExpression="^[0-9]{6,12}$" ErrorMessage="Invalid phone number" Display="Dynamic" /></p>
            <p>Mother's Office Phone: <asp:TextBox ID="txtMOPhone" runat="server" /> <asp:RequiredFieldValidator ID="RequiredFieldValidator21" runat="server" ControlToValidate="txtMOPhone" ValidationGroup="p" ErrorMessage="Required!!" Display="Dynamic" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator14" runat="server" ControlToValidate="txtMOPhone" ValidationGroup="p" ValidationExpression="^[0-9]{6,12}$" ErrorMessage="Invalid phone number" Display="Dynamic" /></p>
            <p>Father's Aadhaar No.: <asp:TextBox ID="txtfaadharno" runat="server" /></p>
            <p>Mother's Aadhaar No.: <asp:TextBox ID="txtmaadharno" runat="server" /></p>
            <p>Father's Email ID: <asp:TextBox ID="txtfatheremailID" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator15" runat="server" ControlToValidate="txtfatheremailID" ValidationGroup="p" ValidationExpression="\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*" ErrorMessage="Invalid Email ID" Display="Dynamic" /></p>
            <p>Mother's Email ID: <asp:TextBox ID="txtmotheremailid" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator16" runat="server" ControlToValidate="txtmotheremailid" ValidationGroup="p" ValidationExpression="\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*" ErrorMessage="Invalid Email ID" Display="Dynamic" /></p>
            <p>Annual Income: <asp:TextBox ID="txtAnuualIncome" runat="server" /> <asp:RequiredFieldValidator ID="RequiredFieldValidator29" runat="server" ControlToValidate="txtAnuualIncome" ValidationGroup="p" ErrorMessage="Required!!" Display="Dynamic" /></p>
        </fieldset>
        <fieldset>
            <legend>Last School</legend>
            <p>Last School Attended: <asp:TextBox ID="txtLastSchoolAddress" runat="server" /></p>
            <p>Board: <asp:TextBox ID="txtBoard" runat="server" /></p>
            <p>Affiliation No.: <asp:TextBox ID="txtAffilationNo" runat="server" /></p>
            <p>Board Roll No.: <asp:TextBox ID="txtBoardRollNo" runat="server" /></p>
            <p>Year of Passing X: <asp:TextBox ID="txtPassingYear" runat="server" /></p>
            <asp:Panel ID="pnlhideSibling1" runat="server" />
            <p>Sibling studying in the school: <asp:DropDownList ID="drpSibling" runat="server" AutoPostBack="true" OnSelectedIndexChanged="drpSibling_SelectedIndexChanged"><asp:ListItem Value="">--Select--</asp:ListItem><asp:ListItem Value="Y">Yes</asp:ListItem><asp:ListItem Value="N">No</asp:ListItem></asp:DropDownList></p>
            <asp:Panel ID="pnlhidesibling" runat="server">
            <p>Sibling's Name: <asp:TextBox ID="txtSiblingName" runat="server" /></p>
            <p>Sibling's Class: <asp:DropDownList ID="drpSiblingClass" runat="server"><asp:ListItem Value="">--Select--</asp:ListItem><asp:ListItem Value="I">I</asp:ListItem><asp:ListItem Value="II">II</asp:ListItem><asp:ListItem Value="III">III</asp:ListItem><asp:ListItem Value="IV">IV</asp:ListItem><asp:ListItem Value="V">V</asp:ListItem><asp:ListItem Value="VI">VI</asp:ListItem><asp:ListItem Value="VII">VII</asp:ListItem><asp:ListItem Value="VIII">VIII</asp:ListItem><asp:ListItem Value="IX">IX</asp:ListItem><asp:ListItem Value="X">X</asp:ListItem><asp:ListItem Value="XI">XI</asp:ListItem><asp:ListItem Value="XII">XII</asp:ListItem></asp:DropDownList></p>
            <p>Section: <asp:DropDownList ID="ddlsection" runat="server"><asp:ListItem Value="">--Select--</asp:ListItem><asp:ListItem Value="A">A</asp:ListItem><asp:ListItem Value="B">B</asp:ListItem><asp:ListItem Value="C">C</asp:ListItem><asp:ListItem Value="D">D</asp:ListItem></asp:DropDownList></p>
            <p>Sibling's Admission No.: <asp:TextBox ID="txtSublingAdmnNo" runat="server" /></p>
            </asp:Panel>
            <p>Result in: <asp:DropDownList ID="ddlPerGarde" runat="server"><asp:ListItem Value="Percentage">Percentage</asp:ListItem><asp:ListItem Value="Grade">Grade</asp:ListItem></asp:DropDownList></p>
            <p>English: <asp:TextBox ID="txtEnglishObt" runat="server" /> Science: <asp:TextBox ID="txtScienceObt" runat="server" /> Mathematics: <asp:TextBox ID="txtMathObt" runat="server" /></p>
            <p>Hindi: <asp:TextBox ID="txtHindiObt" runat="server" /> Social Science: <asp:TextBox ID="txtSSTObt" runat="server" /> Percentage: <asp:TextBox ID="txtPercentage" runat="server" /></p>
            <p>Maximum Marks / Grade: <asp:TextBox ID="txtmaxGrade" runat="server" /></p>
            <p>Marks / Grade Obtained: <asp:TextBox ID="txtmarkobGrade" runat="server" /></p>
            <p>Percentage / CGPA: <asp:TextBox ID="txtPerGrade" runat="server" /></p>
            <p>Medium of Examination: <asp:TextBox ID="txtExamMedium" runat="server" /></p>
            <asp:Panel ID="pnlhidePic" runat="server" />
            <asp:Panel ID="pnlhideAumni1" runat="server" />
            <p>Parent an alumnus of the school: <asp:DropDownList ID="drpAlumni" runat="server" AutoPostBack="true" OnSelectedIndexChanged="drpAlumni_SelectedIndexChanged"><asp:ListItem Value="">--Select--</asp:ListItem><asp:ListItem Value="Y">Yes</asp:ListItem><asp:ListItem Value="N">No</asp:ListItem></asp:DropDownList></p>
            <asp:Panel ID="pnlhidealumni" runat="server">
            <p>Alumnus' Name: <asp:TextBox ID="txtname" runat="server" /></p>
            <p>Alumnus' Phone No.: <asp:TextBox ID="txtphno" runat="server" /></p>
            <p>Year of Passing: <asp:TextBox ID="txtyop" runat="server" /></p>
            <p>Relation with the Applicant: <asp:TextBox ID="txtrelationwithchild" runat="server" /></p>
            </asp:Panel>
        </fieldset>
        <fieldset>
            <legend>Documents (jpg, png, gif or pdf)</legend>
            <p>Applicant's Photograph: <asp:FileUpload ID="fu" runat="server" /> <asp:RequiredFieldValidator ID="RequiredFieldValidator23" runat="server" ControlToValidate="fu" ValidationGroup="p" ErrorMessage="Required!!" Display="Dynamic" Enabled="false" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="fu" ValidationGroup="p" ValidationExpression="^.+\.([jJ][pP][eE]?[gG]|[pP][nN][gG]|[gG][iI][fF]|[pP][dD][fF])$" ErrorMessage="Invalid file" Display="Dynamic" /></p>
            <p>Birth Certificate: <asp:FileUpload ID="fu1st" runat="server" /> <asp:RequiredFieldValidator ID="RequiredFieldValidator117" runat="server" ControlToValidate="fu1st" ValidationGroup="p" ErrorMessage="Required!!" Display="Dynamic" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator8" runat="server" ControlToValidate="fu1st" ValidationGroup="p" ValidationExpression="^.+\.([jJ][pP][eE]?[gG]|[pP][nN][gG]|[gG][iI][fF]|[pP][dD][fF])$" ErrorMessage="Invalid file" Display="Dynamic" /></p>
            <p>Class X Admit Card: <asp:FileUpload ID="fu6th" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator17" runat="server" ControlToValidate="fu6th" ValidationGroup="p" ValidationExpression="^.+\.([jJ][pP][eE]?[gG]|[pP][nN][gG]|[gG][iI][fF]|[pP][dD][fF])$" ErrorMessage="Invalid file" Display="Dynamic" /></p>
            <p>Class X Mark Sheet: <asp:FileUpload ID="fu7th" runat="server" /> <asp:RequiredFieldValidator ID="RequiredFieldValidator32" runat="server" ControlToValidate="fu7th" ValidationGroup="p" ErrorMessage="Required!!" Display="Dynamic" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator18" runat="server" ControlToValidate="fu7th" ValidationGroup="p" ValidationExpression="^.+\.([jJ][pP][eE]?[gG]|[pP][nN][gG]|[gG][iI][fF]|[pP][dD][fF])$" ErrorMessage="Invalid file" Display="Dynamic" /></p>
            <p>Transfer Certificate: <asp:FileUpload ID="fu8th" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator19" runat="server" ControlToValidate="fu8th" ValidationGroup="p" ValidationExpression="^.+\.([jJ][pP][eE]?[gG]|[pP][nN][gG]|[gG][iI][fF]|[pP][dD][fF])$" ErrorMessage="Invalid file" Display="Dynamic" /></p>
            <p>Character Certificate: <asp:FileUpload ID="fu9th" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator20" runat="server" ControlToValidate="fu9th" ValidationGroup="p" ValidationExpression="^.+\.([jJ][pP][eE]?[gG]|[pP][nN][gG]|[gG][iI][fF]|[pP][dD][fF])$" ErrorMessage="Invalid file" Display="Dynamic" /></p>
            <p>Caste Certificate: <asp:FileUpload ID="fu10th" runat="server" /> <asp:RegularExpressionValidator ID="RegularExpressionValidator21" runat="server" ControlToValidate="fu10th" ValidationGroup="p" ValidationExpression="^.+\.([jJ][pP][eE]?[gG]|[pP][nN][gG]|[gG][iI][fF]|[pP][dD][fF])$" ErrorMessage="Invalid file" Display="Dynamic" /></p>
            <asp:Panel ID="PnlhideDocuments" runat="server" />
        </fieldset>
        <asp:Button ID="btnSave" runat="server" Text="Save and Pay" ValidationGroup="p" OnClick="btnSave_Click" />
    </form>
    <%= rzpResponse %>
</body>
</html>
