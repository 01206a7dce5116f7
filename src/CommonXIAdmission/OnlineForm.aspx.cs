/*
 * Handles a parent's online application form. Page_Load gates access: with no parent id in session
 * it redirects to the entry page, and when CheckIfAlreadySubmitted finds a paid submission it
 * redirects to that applicant's report instead of showing the form. Dropdown postback handlers
 * show or hide panels and validators and reload the subject lists. btnSave_Click validates the
 * form, stores uploads and passes the collected values to XIStudentDetail.XIRegistration. On a
 * nonzero applicant id it puts that id in session and starts payment through a shared helper.
 */
using System;
using System.IO;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Web.Configuration;
using System.Collections.Specialized;
using XIBIZ;

namespace CommonXIAdmission
{
    public partial class Default : System.Web.UI.Page
    {
        int aplicantid;
        /// <summary>
        /// Filled by Page_Load from the database or by btnSave_Click from the registration result;
        /// a new page instance serves each request, so the value does not carry over between
        /// postbacks.
        /// </summary>
        int ApplicantID;
        /// <summary>
        /// Copied from Session["id"] at the start of Page_Load; CheckIfAlreadySubmitted and the
        /// registration call both read it, and Page_Load runs before any click handler, so it is
        /// set in time.
        /// </summary>
        int ParentFk;
        string emailid, isSubmit;
        /// <summary>
        /// Set only after a successful registration, from the payment helper's return value; on
        /// every other request it stays null.
        /// </summary>
        public string rzpResponse;
        /// <summary>
        /// Read once per page instance; CheckIfAlreadySubmitted reads the same LocalSqlServer entry
        /// directly instead of using this field.
        /// </summary>
        private string strConnString = ConfigurationManager.ConnectionStrings["LocalSqlServer"].ConnectionString;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["id"] != null)
            {
                ParentFk = Convert.ToInt32(Session["id"]);
                // The check runs on every request, postbacks included, so once payment has been
                // recorded any later click on this page is turned into a redirect to the report.
                var isSubmitted = CheckIfAlreadySubmitted();
                if (!isSubmitted)
                {
                    // Panels start hidden only on the first GET; after that, their visibility
                    // travels in view state as the dropdown handlers change it.
                    if (!Page.IsPostBack)
                    {
                        pnlhidePic.Visible = false;
                        PnlhideDocuments.Visible = false;
                        pnlhidealumni.Visible = false;
                        pnlhidebusStop.Visible = false;
                        pnl1.Visible = false;
                        pnlhidesibling.Visible = false;
                        pnlhideSibling1.Visible = false;
                        pnlhideAumni1.Visible = false;
                        pnlhideSinglleParent.Visible = false;
                    }
                }
                else
                {
                    using (SqlConnection conn = new SqlConnection(strConnString))
                    {
                        // If several rows share this ParentFk, ExecuteScalar returns the first
                        // column of the first row; if there are none it returns null, and
                        // Convert.ToInt32 turns that into 0.
                        SqlCommand cmd = new SqlCommand("SELECT ApplicantID FROM XITbl WHERE ParentFk= @ParentFk", conn);
                        cmd.Parameters.AddWithValue("@ParentFk", ParentFk);
                        conn.Open();
                        ApplicantID = Convert.ToInt32(cmd.ExecuteScalar());
                    }
                    // Redirect ends the response here, so no later page events run for this
                    // request.
                    Response.Redirect("~/xireport.aspx?applicant=" + ApplicantID.ToString());
                }
            }
            else
            {
                Response.Redirect("~/default.aspx");
            }
        }
        /// <summary>
        /// Returns true only when a row for ParentFk has IsSubmit = 1 and a non-null TransactionID,
        /// the pair that Success.aspx writes after payment. A registered but unpaid row gives
        /// false, so the form is shown again.
        /// </summary>
        private bool CheckIfAlreadySubmitted()
        {
            bool submitted = false;
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["LocalSqlServer"].ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SELECT 1 FROM XITbl WHERE ParentFk= @ParentFk AND IsSubmit= 1 AND TransactionID IS NOT NULL", conn);
                cmd.Parameters.AddWithValue("@ParentFk", ParentFk);
                conn.Open();
                using (var rdr = cmd.ExecuteReader())
                {
                    // Only whether a row exists matters; the selected constant is never read.
                    if (rdr.Read())
                    {
                        submitted = true;
                    }
                }
            }
            return submitted;
        }

        /// <summary>
        /// Only validators in group "p" are checked. If they pass, the handler saves the uploads,
        /// gathers the form values, registers the application, then hands off to payment.
        /// </summary>
        protected void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                Page.Validate("p");
                if (Page.IsValid == true)
                {
                    string AdmsnFatherDocument = string.Empty;
                    string AdmsnMotherDocument = string.Empty;
                    string AdmsnGuardianDocument = string.Empty;
                    string AdmsnApplicantDocument = string.Empty;
                    string marksheet = string.Empty;
                    string fu1stDoc = string.Empty;
                    string fu2ndDoc = string.Empty;
                    string fu3rdDoc = string.Empty;
                    string fu4thDoc = string.Empty;
                    string fu5thDoc = string.Empty;
                    string fu6thDoc = string.Empty;
                    string fu7thDoc = string.Empty;
                    string fu8thDoc = string.Empty;
                    string fu9thDoc = string.Empty;
                    string fu10thDoc = string.Empty;
                    // The father document is saved only when a file was chosen; otherwise an empty
                    // name reaches the registration call.
                    if (fu.HasFile)
                    {
                        // Each stored name is a prefix, a fresh GUID and the client's file name
                        // with any folder stripped by Path.GetFileName. For example, two uploads
                        // of report.pdf become XI_<guid1>report.pdf and XI_<guid2>report.pdf and
                        // do not overwrite each other.
                        var fileName = "XI_" + Guid.NewGuid() + Path.GetFileName(fu.PostedFile.FileName);
                        AdmsnFatherDocument = fileName;
                        fu.SaveAs(Server.MapPath("/Application/Doc/" + fileName));
                    }

                    // The numbered uploads follow the same naming with their own prefix, for
                    // example 1st_<guid>a.pdf; only the generated names are passed on to
                    // XIRegistration.
                    fu1stDoc = "1st_" + Guid.NewGuid() + Path.GetFileName(fu1st.PostedFile.FileName);
                    fu1st.SaveAs(Server.MapPath("/Application/Doc/" + fu1stDoc));

                    fu6thDoc = "6th_" + Guid.NewGuid() + Path.GetFileName(fu6th.PostedFile.FileName);
                    fu6th.SaveAs(Server.MapPath("/Doc/" + fu6thDoc));

                    fu7thDoc = "7th_" + Guid.NewGuid() + Path.GetFileName(fu7th.PostedFile.FileName);
                    fu7th.SaveAs(Server.MapPath("/Doc/" + fu7thDoc));

                    fu8thDoc = "8th_" + Guid.NewGuid() + Path.GetFileName(fu8th.PostedFile.FileName);
                    fu8th.SaveAs(Server.MapPath("/Doc/" + fu8thDoc));


                    fu9thDoc = "9th_" + Guid.NewGuid() + Path.GetFileName(fu9th.PostedFile.FileName);
                    fu9th.SaveAs(Server.MapPath("/Doc/" + fu9thDoc));


                    fu10thDoc = "10th_" + Guid.NewGuid() + Path.GetFileName(fu10th.PostedFile.FileName);
                    fu10th.SaveAs(Server.MapPath("/Doc/" + fu10thDoc));

                    string drpSailEmpvalue = string.Empty;

                    bool ChkSibling = false;
                    drpSailEmpvalue = drpSibling.SelectedValue;
                    // "Y" gives true and "N" gives false; any other value, such as an empty
                    // selection, leaves the initial false.
                    switch (drpSailEmpvalue)
                    {
                        case "Y":
                            ChkSibling = true;
                            break;
                        case "N":
                            ChkSibling = false;
                            break;
                        default:

                            break;

                    }

                    var subjectNames = string.Empty;
                    // All items of ddlSubject are joined, not just a selected one. The optional
                    // subject is appended unless the "--Select--" placeholder at index 0 is
                    // chosen. For example, Physics, Chemistry and Maths with optional Biology
                    // gives "Physics,Chemistry,Maths,Biology". An empty list gives "" and skips
                    // the optional subject.
                    if (ddlSubject.Items.Count > 0)
                    {
                        subjectNames = string.Join(",", ddlSubject.Items.Cast<ListItem>().Select(x => x.Text));
                        if (ddlOptionalSubject.SelectedIndex != 0)
                        {
                            subjectNames = subjectNames + "," + ddlOptionalSubject.SelectedItem.Text;
                        }
                    }
                    int ParentFK1 = ParentFk;
                    string ApplicationFor = ddlApplicationfor.SelectedValue;
                    string Name = txtApplicantName.Text.Trim();
                    string Stream = txtStream.SelectedValue;
                    string Elective_subject = subjectNames;
                    // Expects two-digit day and month, then a four-digit year, so 05/09/2008 is 5
                    // September 2008. An empty box or any other layout throws FormatException,
                    // which the catch below rethrows.
                    DateTime DateOfBirth = DateTime.ParseExact(txtDOB.Text, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                    string DateOfBirthWords = txtdobinwords.Text.Trim();
                    string Nationality = txtNationality.Text.Trim();
                    string AadharNo = txtaadharNo.Text.Trim();
                    string Religion = txtReligion.Text.Trim();
                    string Gender = drpGender.SelectedValue;
                    string Language = txtLanguage.Text.Trim();
                    string Category = drpCategory.SelectedValue;
                    string BloodGroup = txtBloodGroup.Text.Trim();
                    string IsSchooltransportused = ddltransport.SelectedValue;
                    string BusStoppoint = txtbusstop.Text.Trim();
                    string URBAN = ddlurbn.SelectedValue;
                    string IsAnyemployesofSAIL = drpSailEmp.SelectedValue;
                    string PermanentAddress = txtPAddress.Text.Trim();
                    string MobileNo = txtMobile.Text.Trim();
                    string EmailId = txtEmail.Text.Trim();
                    string CorrespondingAddress = txtCAddress.Text.Trim();
                    string IsSingleparent = drpSingleParent.SelectedValue;
                    string FatherName = txtFatherName.Text.Trim();
                    string MotherName = txtMotherName.Text.Trim();
                    string FatherEducationQualification = txtFEduationQualification.Text.Trim();
                    string MotherEducationQualifiation = txtMEduationQualification.Text.Trim();
                    string FatherOccupation = ddlFOccupation.SelectedValue;
                    string MotherOccupation = ddlMOccupation.SelectedValue;
                    string FatherOrganisation = txtFOrganisation.Text.Trim();
                    string MotherOrganisation = txtMOrganisation.Text.Trim();
                    string FatherDesignation = txtFDesignation.Text.Trim();
                    string MotherDesignation = txtMDesignation.Text.Trim();
                    string FatherOfficeAddress = txtFOAddress.Text.Trim();
                    string MotherOfficeAddress = txtMOAddress.Text.Trim();
                    string FatherOfficePhone = txtFOPhone.Text.Trim();
                    string MotherOfficePhone = txtMOPhone.Text.Trim();
                    string FatherAadhaarNo = txtfaadharno.Text.Trim();
                    string MotherAadhaarNo = txtmaadharno.Text.Trim();
                    string FatherEmail = txtfatheremailID.Text.Trim();
                    string MotherEmail = txtmotheremailid.Text.Trim();
                    string AnnualIncome = txtAnuualIncome.Text;
                    string RawFileName = "";
                    string LastSchoolAddress = txtLastSchoolAddress.Text.Trim();
                    string BoardName = txtBoard.Text.Trim();
                    string AffiliationNumber = txtAffilationNo.Text.Trim();
                    string BoardRollNumber = txtBoardRollNo.Text.Trim();
                    bool IsSiblingstudyingwith = ChkSibling;
                    string AdmissionNumber = txtSublingAdmnNo.Text.Trim();
                    string SiblingName = txtSiblingName.Text.Trim();
                    string Present_Class = drpSiblingClass.SelectedValue;
                    string Section = ddlsection.SelectedValue;
                    string PassingYear = txtPassingYear.Text;
                    string AnyoneofSGPLAlumni = drpAlumni.SelectedValue;
                    string Alumininame = txtname.Text.Trim();
                    string AlumniphoneNumber = txtphno.Text.Trim();
                    string AlumniyearOfPass = txtyop.Text.Trim();
                    string AlumniRelationship = txtrelationwithchild.Text.Trim();
                    string PreGrade = ddlPerGarde.SelectedValue;

                    // A blank or non-numeric mark becomes 0 rather than null, so these nullable
                    // values always carry a number: "78.5" gives 78.5 and "AB" gives 0. Parsing
                    // follows the server's current culture.
                    decimal? TotalEnglishObtained = decimal.TryParse(txtEnglishObt.Text, out decimal english) ? english : 0;
                    decimal? TotalScienceObtained = decimal.TryParse(txtScienceObt.Text, out decimal science) ? science : 0;
                    decimal? TotalMathObtained = decimal.TryParse(txtMathObt.Text, out decimal maths) ? maths : 0;
                    decimal? TotalHindiObtained = decimal.TryParse(txtHindiObt.Text, out decimal hindi) ? hindi : 0;
                    decimal? SSTObtained = decimal.TryParse(txtSSTObt.Text, out decimal sst) ? sst : 0;
                    decimal? TotalObtained = decimal.TryParse(txtPercentage.Text, out decimal percentage) ? percentage : 0;

                    // The code below reads ApplicantID, and msg when that id is 0, from the first
                    // row of the first table returned; the grade and exam-medium boxes are passed
                    // as raw text.
                    DataTable dt = XIBIZ.XIStudentDetail.XIRegistration(ParentFK1, ApplicationFor, Name, Stream, Elective_subject, DateOfBirth, DateOfBirthWords, Nationality, AadharNo, Religion, Gender, Language, Category, BloodGroup, IsSchooltransportused, BusStoppoint, URBAN, IsAnyemployesofSAIL, PermanentAddress, MobileNo, EmailId, CorrespondingAddress, IsSingleparent, FatherName, MotherName, FatherEducationQualification, MotherEducationQualifiation, FatherOccupation, MotherOccupation, FatherOrganisation, MotherOrganisation, FatherDesignation, MotherDesignation, FatherOfficeAddress, MotherOfficeAddress, FatherOfficePhone, MotherOfficePhone, FatherAadhaarNo, MotherAadhaarNo, FatherEmail, MotherEmail, AnnualIncome, RawFileName, LastSchoolAddress, BoardName, AffiliationNumber, BoardRollNumber, IsSiblingstudyingwith, AdmissionNumber, SiblingName, Present_Class, Section, PassingYear, AnyoneofSGPLAlumni, Alumininame, AlumniphoneNumber, AlumniyearOfPass, AlumniRelationship, PreGrade, TotalEnglishObtained, TotalScienceObtained, TotalMathObtained, TotalHindiObtained, SSTObtained, TotalObtained, txtmaxGrade.Text, txtmarkobGrade.Text, txtPerGrade.Text, txtExamMedium.Text, AdmsnFatherDocument, AdmsnMotherDocument, AdmsnGuardianDocument, AdmsnApplicantDocument, marksheet, fu1stDoc, fu2ndDoc, fu3rdDoc, fu4thDoc, fu5thDoc, fu6thDoc, fu7thDoc, fu8thDoc, fu9thDoc, fu10thDoc, true, false).Tables[0];
                    if (dt.Rows.Count > 0)
                    {
                        ApplicantID = Convert.ToInt32(dt.Rows[0]["ApplicantID"]);
                        // An id of 0 means registration was refused; the msg text is shown in a
                        // browser alert and payment is not started.
                        if (ApplicantID == 0)
                        {
                            Response.Write("<script>alert('" + dt.Rows[0]["msg"].ToString() + "');</script>");
                        }
                        else
                        {
                            // The saved record is read back so the payment request uses the stored
                            // name, mobile and email rather than the raw form values. An empty
                            // first table would throw on Rows[0].
                            DataTable dtt = XIBIZ.XIStudentDetail.GetXIRegistration(ApplicantID).Tables[0];
                            // Success.aspx reads this key after payment to mark the row submitted.
                            Session["ApplicantID"] = ApplicantID;
                            string Name1 = dtt.Rows[0]["Name"].ToString();
                            string FName = dtt.Rows[0]["FatherName"].ToString();
                            string phone = dtt.Rows[0]["Mobile"].ToString();
                            string emailid = dtt.Rows[0]["EmailID"].ToString();
                            rzpResponse = CMS.Code.Common.ProceedToRazorPay(ApplicantID.ToString(), Name1, phone, emailid);
                        }

                    }
                    else
                    {
                        // With no result row, ApplicantID stays 0 and the page simply re-renders
                        // without a message.
                        ApplicantID = 0;
                    }

                }
            }
            catch (Exception)
            {
                // A bare throw keeps the original stack trace, so parse, upload and database
                // errors reach ASP.NET's error handling unchanged.
                throw;
            }
        }

        /// <summary>
        /// Clears marks typed for the previous stream, then reloads both subject lists. Stream text
        /// maps to ids 1 to 4, so "Commerce" gives 3; any other value, including an empty
        /// selection, gives 0, which is still sent to GetSubjects.
        /// </summary>
        protected void txtStream_SelectedIndexChanged(object sender, EventArgs e)
        {
            txtEnglishObt.Text = string.Empty;
            txtScienceObt.Text = string.Empty;
            txtMathObt.Text = string.Empty;
            txtHindiObt.Text = string.Empty;
            txtSSTObt.Text = string.Empty;
            txtPercentage.Text = string.Empty;
            var streamId = txtStream.SelectedValue == "Science (PCM)" ? 1 :
            txtStream.SelectedValue == "Science (PCB)" ? 2 :
            txtStream.SelectedValue == "Commerce" ? 3 :
            txtStream.SelectedValue == "Arts" ? 4 : 0;
            // GetSubjects has to return at least two tables: the first fills ddlSubject and the
            // second the optional list, both showing subject_name and keeping id as the value.
            var dataSet = XIStudentDetail.GetSubjects(streamId);
            ddlSubject.DataSource = dataSet.Tables[0];
            ddlSubject.DataTextField = "subject_name";
            ddlSubject.DataValueField = "id";
            ddlSubject.DataBind();
            ddlOptionalSubject.DataSource = dataSet.Tables[1];
            ddlOptionalSubject.DataTextField = "subject_name";
            ddlOptionalSubject.DataValueField = "id";
            ddlOptionalSubject.DataBind();
            // The placeholder is inserted after DataBind because binding replaces the list items;
            // btnSave_Click treats index 0 as no optional subject.
            ddlOptionalSubject.Items.Insert(0, new ListItem { Text = "--Select--", Value = "0" });
        }

        protected void ddlApplicationfor_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only "11" and "12" show pnl1 and its two validators; a hidden validator does not
            // fail Page.Validate, so those fields stop being required.
            if (ddlApplicationfor.SelectedValue == "11" || ddlApplicationfor.SelectedValue == "12")
            {
                pnl1.Visible = true;
                RequiredFieldValidator9.Visible = true;
                reqddlSubject.Visible = true;
            }
            else
            {
                pnl1.Visible = false;
                RequiredFieldValidator9.Visible = false;
                reqddlSubject.Visible = false;
            }

        }

        /// <summary>
        /// Replaces the whole response with a self-submitting HTML form that posts the payment
        /// fields to ccavRequestHandler.aspx. The amount is fixed at 500.00 and recorded in
        /// session, with TxnID stored as both the application id and the order id.
        /// </summary>
        public void CCAvenuePay(string TxnID, string StudentName, string FatherName, string PhoneNo, string EmailID)
        {
            string amt = "500.00";
            Session["ApplicationID"] = TxnID;
            Session["Amount"] = amt;
            Session["OrderID"] = TxnID;
            string strForm = "ccavRequestHandler.aspx";
            string formMethod = "post";
            // This name is used both as the form's name and in the onload script
            // document.customerData.submit(), so the two must stay identical for the auto-submit
            // to fire.
            string htmlfinalString = "customerData" + @"";
            // NameValueCollection keeps insertion order, so the hidden inputs are written in the
            // order the fields are added below.
            NameValueCollection nvc = new NameValueCollection();

            nvc.Add("tid", TxnID.ToString());

            nvc.Add("merchant_id", "YOUR_MERCHANT_ID");

            nvc.Add("order_id", TxnID.ToString());

            nvc.Add("amount", amt);

            nvc.Add("currency", "INR");

            nvc.Add("redirect_url", "https://admission.example/TransactionStatus.aspx");

            nvc.Add("cancel_url", "http://admission.example/Failed.aspx");

            nvc.Add("language", "EN");

            nvc.Add("merchant_param1", TxnID.ToString());

            nvc.Add("merchant_param2", StudentName);

            nvc.Add("merchant_param3", FatherName);

            nvc.Add("merchant_param4", PhoneNo);

            nvc.Add("merchant_param5", EmailID);


            // Discards any output already buffered, so the browser receives only this form.
            Response.Clear();

            StringBuilder sbHtml = new StringBuilder();

            sbHtml.Append(@"<html><head>");
            sbHtml.Append(string.Format(@"</head><body onload=""document.{0}.submit()"">", htmlfinalString));
            sbHtml.Append(string.Format(@"<form name=""{0}"" method=""{1}"" action=""{2}"" >", htmlfinalString, formMethod, strForm));
            for (int i = 0; i < nvc.Keys.Count; i++)
            {
                // The amount input is written only when it equals the amount kept in session and
                // is not "0". Otherwise the visitor is redirected to Failed.aspx, which ends the
                // response before the form is sent.
                if (nvc.Keys[i] == "amount")
                {
                    if (Session["Amount"].ToString() == nvc["amount"] && nvc["amount"].ToString() != "0")
                    {
                        sbHtml.Append(string.Format(@"<input name=""{0}"" type=""hidden"" value=""{1}"">", nvc.Keys[i], nvc[nvc.Keys[i]]));
                    }
                    else
                    {
                        Response.Redirect("Failed.aspx");
                    }

                }
                else
                {
                    sbHtml.Append(string.Format(@"<input name=""{0}"" type=""hidden"" value=""{1}"">", nvc.Keys[i], nvc[nvc.Keys[i]]));
                }

            }
            sbHtml.Append("</form>");
            sbHtml.Append("</body></html>");
            Response.Write(sbHtml.ToString());

            // Ending the response stops the normal page markup from being rendered after the form.
            Response.End();
        }

        protected void drpSibling_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        protected void drpAlumni_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only "Y" shows the alumni panel; any other selection hides it again.
            if (drpAlumni.SelectedValue == "Y")
            {
                pnlhidealumni.Visible = true;

            }
            else
            {
                pnlhidealumni.Visible = false;
            }
        }

        protected void ddltransport_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This list uses "Yes", not "Y". Its validator is shown and hidden together with the
            // bus stop panel, so a hidden stop field cannot block Page.Validate.
            if (ddltransport.SelectedValue == "Yes")
            {
                pnlhidebusStop.Visible = true;
                RequiredFieldValidator47.Visible = true;
            }
            else
            {
                pnlhidebusStop.Visible = false;
                RequiredFieldValidator47.Visible = false;
            }
        }

        /// <summary>
        /// Ends the session, so on the next request Page_Load finds no id and redirects to
        /// default.aspx.
        /// </summary>
        protected void lnkLogout_Click(object sender, EventArgs e)
        {
            HttpContext.Current.Session.Abandon();
            HttpContext.Current.Session.Clear();
            HttpContext.Current.Session.Remove("id");
            HttpContext.Current.Session.Remove("EmailID");
            HttpContext.Current.Session.Remove("MobileNo");
            Response.Redirect("default.aspx");
        }

        protected void drpSailEmp_SelectedIndexChanged(object sender, EventArgs e)
        {
            // imgSYVEVEL shows only for this exact value; any other selection hides it.
            if (drpSailEmp.SelectedValue == "SYVEVEL Staffward")
            {
                imgSYVEVEL.Visible = true;
            }
            else
            {
                imgSYVEVEL.Visible = false;
            }
        }

        private struct Table
        {
            public const int XITbl = 0;
        }
    }
}
