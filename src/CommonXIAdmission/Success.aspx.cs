/*
 * Completes a paid application. It reads the applicant id and the transaction id from session, and
 * sends the visitor to the failure page when the transaction id is missing or empty. Otherwise it
 * marks that XITbl row submitted with the transaction id and redirects to the report. IsSubmit and
 * TransactionId together are what the form page's already-submitted check looks for.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Configuration;
using System.Data;
namespace CommonXIAdmission
{
    public partial class Success : System.Web.UI.Page
    {
        int globalid=0;
        protected void Page_Load(object sender, EventArgs e)
        {
            // btnSave_Click on the form page stores this id; Convert.ToInt32 turns a missing value
            // into 0, which updates no row, so no redirect happens.
            int ApplicationId = Convert.ToInt32(Session["ApplicantID"]);
            globalid = ApplicationId;
            string txn_id = Convert.ToString(Session["Atom_txn_Id"]);
            if (string.IsNullOrEmpty(txn_id))
            {
                Response.Redirect("/Failed.aspx");
            }
            using (SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["LocalSqlServer"].ConnectionString))
            {
                using (SqlCommand cmd = new SqlCommand("UPDATE XITbl SET IsSubmit= 1, TransactionId= @TransactionId WHERE ApplicantID= @ApplicantID", con))
                {
                    cmd.Parameters.Add("@TransactionId", SqlDbType.NVarChar, 50).Value = txn_id;
                    cmd.Parameters.Add("@ApplicantID", SqlDbType.Int).Value = ApplicationId;
                    con.Open();
                    if (cmd.ExecuteNonQuery() > 0)
                    {
                        Response.Redirect("/XIReport.ASPX?applicant=" + ApplicationId);
                    }
                }
            }
        }
    }
}
