/*
 * Printable view of one applicant's registration form, chosen by the applicant value in the query
 * string. On the first request, GetDetail loads the row through XIStudentDetail.GetXIRegistration
 * and fills the page's labels and images from its columns, upper-casing most text fields. Viewing
 * is allowed when an admin session is present or when the session's id matches the row's ParentFk;
 * any other visitor is redirected to the default page. Three panels are hidden on every request,
 * and the Hindi and social-studies marks panel is shown only for streams whose name lacks SCIENCE.
 */
namespace CommonXIAdmission.Application
{
	using System;
	using System.Data;
	using XIBIZ;
	using System.Web.UI;

	public partial class XIReport : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // These panels are hidden before the IsPostBack check, so they also stay hidden on
            // postbacks.
            this.pnlhideschool.Visible = false;
            pnlMarks.Visible = false;
            pnlGradeMarks.Visible = false;
			if (!this.Page.IsPostBack)
            {
                // A missing applicant value converts to 0, while a non-numeric value makes
                // Convert.ToInt32 throw.
                int appNumber = Convert.ToInt32( Request.QueryString["applicant"]);
                this.GetDetail(appNumber);
            }
        }

        /// <summary>
        /// When no row matches the id, nothing is filled and no redirect happens, so the page
        /// renders with empty labels.
        /// </summary>
        private void GetDetail(int id)
        {
            DataTable dt = XIStudentDetail.GetXIRegistration(id).Tables[0];

            if (dt.Rows.Count > 0)
            {
                // Convert.ToString turns a missing Session["id"] into an empty string, so a
                // visitor without an admin session gets through only when their session id equals
                // ParentFk. Response.Redirect ends the request, so the labels below are never
                // filled for other visitors.
                if (Session["UserName"] == null && Convert.ToString(Session["id"]) != dt.Rows[0]["ParentFk"].ToString())
                {
                    Response.Redirect("~/default.aspx");
                }
                // Only row 0 is read; any further rows are ignored.
                this.lblFormNo.Text = dt.Rows[0]["ApplicantID"].ToString();
                this.lblregistrationForClass.Text = dt.Rows[0]["Applicationfor"].ToString();
				this.lblStream.Text = dt.Rows[0]["Stream"].ToString().ToUpper();
                lblSubject.Text = dt.Rows[0]["Subjects"].ToString().ToUpper();
                this.lblName.Text = dt.Rows[0]["Name"].ToString().ToUpper();
                this.lblaadharno.Text = dt.Rows[0]["AadharNo"].ToString().ToUpper();
                this.lbldob.Text = dt.Rows[0]["dob"].ToString();
                this.lbldobinwords.Text = dt.Rows[0]["Dobwords"].ToString();
                this.lblmobile.Text = dt.Rows[0]["Mobile"].ToString();
                this.lblEmail.Text = dt.Rows[0]["EmailID"].ToString();
                this.lblNationality.Text=dt.Rows[0]["Nationality"].ToString().ToUpper();
                this.lblReligion.Text=dt.Rows[0]["Religion"].ToString().ToUpper();
                this.lblCategory.Text=dt.Rows[0]["Category"].ToString().ToUpper();
                this.lblLanguage.Text=dt.Rows[0]["Language"].ToString().ToUpper();
                this.lblGender.Text=dt.Rows[0]["Gender"].ToString().ToUpper();
                this.lblBlood.Text=dt.Rows[0]["BloodGroup"].ToString().ToUpper();
                this.lblurbnrural.Text=dt.Rows[0]["UrbnRural"].ToString().ToUpper();
                this.lblstaffward.Text=dt.Rows[0]["SAILEmployee"].ToString().ToUpper();
                this.lblTransport.Text=dt.Rows[0]["Transportation"].ToString().ToUpper();
                this.lblPAddress.Text = dt.Rows[0]["PermanentAddress"].ToString().ToUpper();
                this.lblPreAddress.Text = dt.Rows[0]["PresentAddress"].ToString().ToUpper();
                this.lblfatherName.Text = dt.Rows[0]["FatherName"].ToString().ToUpper();
                this.lblFatherEducation.Text = dt.Rows[0]["FatEducation"].ToString().ToUpper();
                this.lblFatherOccupation.Text = dt.Rows[0]["FatOccupation"].ToString().ToUpper();
                this.lblFatherOrganisation.Text = dt.Rows[0]["FatOrganisationName"].ToString();
                this.lblFatherDesignation.Text = dt.Rows[0]["FatDesignation"].ToString().ToUpper();
				this.lblFatherAddress.Text = dt.Rows[0]["FatAddress"].ToString().ToUpper();                
                this.lblFatherOfPh.Text = dt.Rows[0]["FatOfficePh"].ToString().ToUpper();
                this.lblAnnualIncome.Text = dt.Rows[0]["SchoolAlumni"].ToString().ToUpper();
                this.lblMotherName.Text = dt.Rows[0]["MotherName"].ToString().ToUpper();
                this.lblMotherEducation.Text = dt.Rows[0]["MatEducation"].ToString().ToUpper();
                this.lblMotherOccupation.Text = dt.Rows[0]["MatOccupation"].ToString().ToUpper();
                this.lblMotherOrganisation.Text = dt.Rows[0]["MatOrganisationName"].ToString().ToUpper();
                this.lblMotherDesignation.Text = dt.Rows[0]["MatDesignation"].ToString().ToUpper();
                this.lblMotherAddress.Text = dt.Rows[0]["MatAddress"].ToString().ToUpper();
                this.lblMotherOffiPhNo.Text = dt.Rows[0]["MatOfficePh"].ToString().ToUpper();
                this.lblOldSchoolName.Text = dt.Rows[0]["LastAttendedSchoolDetail"].ToString().ToUpper();
                this.lblOldBoard.Text = dt.Rows[0]["NameOfBoard"].ToString().ToUpper();
                this.lblOldAffilation.Text = dt.Rows[0]["AffilationNo"].ToString();
                this.lblBoardRollno.Text = dt.Rows[0]["BoardRollNo"].ToString();
                this.lblPassingYear.Text = dt.Rows[0]["TenthPassYear"].ToString();
				// IsSubmit is shown as its raw value, not turned into the Paid/Not Paid text used
				// by the admin export.
				this.lblpaymentstatus.Text = dt.Rows[0]["IsSubmit"].ToString();
                this.lbltransactionid.Text = dt.Rows[0]["TransactionID"].ToString();
                
                this.lblEnglishObt.Text = dt.Rows[0]["EngMarks"].ToString();
                this.lblScienceObt.Text = dt.Rows[0]["SciMarks"].ToString();
                this.lblMathsObt.Text = dt.Rows[0]["MathsMarks"].ToString();
                // The test runs on the upper-cased text set above, so a stream stored as 'Science'
                // or 'Computer Science' also leaves the Hindi and SST marks hidden.
                if (!this.lblStream.Text.Contains("SCIENCE"))
                {
                    lblHindiObt.Text = dt.Rows[0]["HindiMarks"].ToString();
                    lblSSTObt.Text = dt.Rows[0]["SstMarks"].ToString();
                    pnlHindiMarks.Visible = true;
                }
                lblPercentage.Text = dt.Rows[0]["MarkPercentage"].ToString();
                lblMedium.Text = dt.Rows[0]["Medium"].ToString().ToUpper();               
                    // PicOne is always used as a file name under /Application/Doc, with no
                    // placeholder, unlike the three images below.
                    this.Image1.ImageUrl = "/Application/Doc/" + dt.Rows[0]["PicOne"].ToString();                
                // A DBNull column also gives an empty string from ToString, so both a null and an
                // empty file name fall back to the placeholder image.
                if (string.IsNullOrEmpty(dt.Rows[0]["PicTwo"].ToString()))
                {
                    this.imgFather.ImageUrl = "/ProfileImages/noPhoto.gif";
                }
                else
                {
                    this.imgFather.ImageUrl = "/Application/Doc/" + dt.Rows[0]["PicTwo"].ToString();
                }
                if (string.IsNullOrEmpty(dt.Rows[0]["PicThree"].ToString()))
                {
                    this.imgMother.ImageUrl = "/ProfileImages/noPhoto.gif";
                }
                else
                {
                    this.imgMother.ImageUrl = "/Application/Doc/" + dt.Rows[0]["PicThree"].ToString();
                }
                if (string.IsNullOrEmpty(dt.Rows[0]["PicFour"].ToString()))
                {
                    this.imgApplication.ImageUrl = "/ProfileImages/noPhoto.gif";
                }
                else
                {
                    this.imgApplication.ImageUrl = "/Application/Doc/" + dt.Rows[0]["PicFour"].ToString();
                }
                
            }
        }

    }
}
