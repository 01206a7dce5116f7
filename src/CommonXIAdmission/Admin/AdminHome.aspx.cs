/*
 * Admin page that lists every applicant in a paged ListView, lets a signed-in admin delete an
 * applicant or open a printable form, and exports the whole applicant table as an Excel download.
 * Page_Load binds the list only on the first request, and only when Session["UserName"] is set;
 * otherwise it sends the browser to the login page. Each change to the list, whether a delete or a
 * page change, goes back through GetDetail, which rebinds the full result of
 * XIStudentDetail.GetAll. The export takes a separate path: it queries XITbl directly through
 * ApplicantDetail, wraps the table in a DataSet and streams it out through ClosedXML.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Configuration;
using XIBIZ;
using ClosedXML.Excel;

namespace CommonXIAdmission.Admin
{
    public partial class Admin : System.Web.UI.Page
    {
        /// <summary>
        /// The connection string is read from web.config each time a page object is created. Only
        /// the Excel export query uses it; the list itself comes from XIStudentDetail.
        /// </summary>
        string ctr = WebConfigurationManager.ConnectionStrings["LocalSqlServer"].ConnectionString;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Postbacks skip this block, so paging and commands depend on their own handlers to
            // rebind the list.
            if (!IsPostBack)
            {
                if (Session["UserName"] != null)
                {
                    GetDetail();
                }
                else
                {
                    Response.Redirect("../Login.aspx");
                }

            }
        }
        /// <summary>
        /// Binds the first table of XIStudentDetail.GetAll to the ListView. The DataPager then
        /// shows only the current page's slice of these rows.
        /// </summary>
        private void GetDetail()
        {
            DataTable dt = XIStudentDetail.GetAll().Tables[0];
            lvDetail.DataSource = dt;
            lvDetail.DataBind();

        }
        /// <summary>
        /// Handles the command names "Delete" and "Print". CommandArgument carries the applicant id
        /// and must convert to an int, or Convert.ToInt32 throws.
        /// </summary>
        protected void lvDetail_ItemCommand(object sender, ListViewCommandEventArgs e)
        {
            if (e.CommandName.Equals("Delete"))
            {
                DataTable dt = XIStudentDetail.DeleteApplicant(Convert.ToInt32(e.CommandArgument)).Tables[0];
                // The list is rebound only when DeleteApplicant returns a table with at least one
                // row. An empty table leaves the current binding as it is.
                if (dt.Rows.Count > 0)
                {
                    GetDetail();
                }
            }
            if (e.CommandName.Equals("Print"))
            {
                // The id is kept in session and is also passed to the report page in the query
                // string.
                Session["ApplicantID"] = Convert.ToInt32(e.CommandArgument);
                Response.Redirect("/XIReport.ASPX?applicant="+Session["ApplicantID"]);
            }
        }
        /// <summary>
        /// The ListView also raises ItemDeleting for a command named Delete, so this handler runs
        /// alongside the ItemCommand branch and rebinds the list again.
        /// </summary>
        protected void lvDetail_ItemDeleting(object sender, ListViewDeleteEventArgs e)
        {
            GetDetail();
        }

        /// <summary>
        /// Reads every row of XITbl, ordered by ApplicantID, for export. PaymentStatus is derived
        /// from IsSubmit: 1 gives 'Paid' and any other value 'Not Paid'. Submitted_Date is
        /// CreateDate moved forward by 12 hours and then 30 minutes, so 09:00 becomes 21:30.
        /// </summary>
        private DataTable ApplicantDetail()
        {
            using (SqlConnection myConnection = new SqlConnection(ctr))
            {
                using (SqlCommand cmd = new SqlCommand("SELECT ApplicantID,Applicationfor,case when IsSubmit=1 then 'Paid' else 'Not Paid' end as PaymentStatus,TransactionID,Name,Stream,Subjects,Dob,Dobwords,Nationality,AadharNo,Religion "
                    + ",Gender,Language,Category,BloodGroup,SAILEmployee as StaffWard,UrbnRural,Transportation,BusStop,PermanentAddress,Mobile,EmailID,PresentAddress,SingleParent,FatherName,MotherName,FatEducation,MatEducation,FatOccupation"
                        + ",MatOccupation,FatOrganisationName,MatOrganisationName,FatDesignation,MatDesignation,FatAddress,MatAddress,FatOfficePh,MatOfficePh,FatherAadharNo,MotherAadharNo,FatherEmailID,MotherEmailID"
                        + ",SchoolAlumni,YearOfPassing,LastAttendedSchoolDetail,NameOfBoard,AffilationNo,BoardRollNo,PMGrade,Sibling"
                        + ",AdmissionNo,SiblingName,ClassFk,SectionFk,TenthPassYear,Type,EngMarks,SciMarks,MathsMarks,HindiMarks,SstMarks,MarkPercentage,Medium,DATEADD(mi, 30, DATEADD(hh, 12, CreateDate))  as Submitted_Date FROM dbo.XITbl order by ApplicantID asc"))
                {

                    using (SqlDataAdapter sda = new SqlDataAdapter())
                    {

                        DataTable dt = new DataTable();
                        cmd.CommandType = CommandType.Text;
                        cmd.Connection = myConnection;
                        sda.SelectCommand = cmd;
                        // Fill opens and closes the connection itself, so no explicit Open call is
                        // needed.
                        sda.Fill(dt);

                        return dt;


                    }

                }
            }
        }

        /// <summary>
        /// Wraps the export table in a DataSet because the ClosedXML Worksheets.Add overload used
        /// below takes a DataSet and turns each table into its own worksheet.
        /// </summary>
        public DataSet getDataSetExportToExcel()
        {
            DataSet dsexcel = new DataSet();
            DataTable dt = new DataTable("ApplicantDetail");

            dt = ApplicantDetail();
            dsexcel.Tables.Add(dt);


            return dsexcel;
        }

        /// <summary>
        /// Sends the export as an .xlsx attachment named CandidateList.xlsx instead of rendering
        /// the page.
        /// </summary>
        protected void btnExpor1_Click(object sender, EventArgs e)
        {
            DataSet dscustomer = getDataSetExportToExcel();
            using (XLWorkbook wb = new XLWorkbook())
            {
                wb.Worksheets.Add(dscustomer);
                wb.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                wb.Style.Font.Bold = true;
                // Clearing first drops any buffered page output, so the response body holds only
                // the workbook bytes.
                Response.Clear();
                Response.Buffer = true;
                Response.Charset = "";
                Response.ContentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
                Response.AddHeader("content-disposition", "attachment;filename= CandidateList.xlsx");
                using (MemoryStream MyMemoryStream = new MemoryStream())
                {
                    // The workbook is written into memory first and then copied to the response
                    // output.
                    wb.SaveAs(MyMemoryStream);
                    MyMemoryStream.WriteTo(Response.OutputStream);
                    Response.Flush();
                    // End stops page processing after the flush, so no page markup is added to the
                    // downloaded file.
                    Response.End();
                }
            }
        }
        /// <summary>
        /// The false argument stops SetPageProperties from binding by itself; the GetDetail call
        /// supplies the rows. For example, page three at 10 rows per page arrives with
        /// StartRowIndex 20.
        /// </summary>
        protected void lvDetail_PagePropertiesChanging(object sender, PagePropertiesChangingEventArgs e)
        {
            //set current page startrowindex and maximum rows
            (lvDetail.FindControl("DataPager1") as DataPager).SetPageProperties(e.StartRowIndex,
               e.MaximumRows, false);
            //rebind List View
            GetDetail();
        }
    }
}
