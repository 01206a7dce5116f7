/*
 * Confirmation page shown after an application is submitted. It reads the applicant number from
 * the query string, checks the viewer against the stored record, and shows the applicant's and
 * parents' names with a print button. The same session-or-ParentFk rule as the report page decides
 * whether the record is shown; otherwise the page reports that no record was found and hides the
 * print button. The id parsed in Page_Load is kept in a field so the print handler can reuse it on
 * postback.
 */
namespace CommonXIAdmission.Application
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using XIBIZ;
	using System.Web.UI;

	public partial class XISuccess : System.Web.UI.Page
    {
        private string Applicant;
        private int ApplicationID;
        protected void Page_Load(object sender, EventArgs e)
        {
            int result = 0;
            // A missing or non-numeric applicant value leaves the id at 0 instead of throwing.
            if (int.TryParse(Request.QueryString["applicant"], out result))
            {
                result = Convert.ToInt32(Request.QueryString["applicant"].ToString());
            }
            else
            {
                result = 0;
            }
            // This runs on every request, including postbacks, so ApplicationID is already set
            // when btnPrint_Click reads it.
            this.ApplicationID = Convert.ToInt32(result);
            
            if (!this.Page.IsPostBack)
            {
                this.GetDetail(this.ApplicationID);
            }
        }

        private void GetDetail(int ApplicationID)
        {
            int id = 0;
            if (int.TryParse(ApplicationID.ToString(), out id))
            {
                DataTable dt = XIStudentDetail.GetXIRegistration(id).Tables[0];
                // The record is shown to an admin session, or to the parent whose session id
                // equals ParentFk. Any other viewer gets the same message as for a missing record.
                if (dt.Rows.Count > 0 && (Session["UserName"] != null || Convert.ToString(Session["id"]) == dt.Rows[0]["ParentFk"].ToString()))
                {
                    this.lblName.Text = dt.Rows[0]["Name"].ToString();
                    this.lblfatherMother.Text = "Father Name :" + dt.Rows[0]["FatherName"].ToString() + " Mother Name: " + dt.Rows[0]["MotherName"].ToString();
                    this.lblmessage.Text = "Your Application Successfully Submitted. ";
                    btnPrint.Visible = true;
                }
                else
                {
                    this.lblmessage.Text = "No Record Found!";
                    btnPrint.Visible = false;
                }
            }
            else
            {
                this.lblmessage.Text = "Oops! Something goes wrong here.";
                btnPrint.Visible = false;
            }
            
        }
        protected void btnBack_Click(object sender, EventArgs e)
        {
            Response.Redirect("/Default.aspx");
        }
        protected void btnPrint_Click(object sender, EventArgs e)
        {
            // The id is stored in session and also passed to the report page in the query string.
            Session["ApplicantID"] = this.ApplicationID;
            Response.Redirect("XIReport.aspx?applicant=" + this.ApplicationID);
        }
    }
}
