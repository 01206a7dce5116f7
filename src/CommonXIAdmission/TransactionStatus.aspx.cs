/*
 * Landing page for payment-gateway callbacks: it records a successful admission fee and sends the
 * visitor on to the printable form or to a failure page. Page_Load runs the Razorpay check when
 * the request carries either a payment id or an error code, and the gateway's answer decides
 * whether XIStudentDetail marks the application paid. A second path decodes a CCAvenue encrypted
 * response and updates the database directly through Success or UpdateFailed; Success then mails a
 * confirmation to the father's address read back from XITbl. Errors other than the thread abort
 * caused by a redirect are shown in Label1.
 */
namespace CommonXIAdmission
{
    using CommonXIAdmission.Application;
    using System;
    using System.Linq;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Data.SqlClient;
    using System.Collections.Specialized;
    using CCA.Util;
    using System.Configuration;
    using System.Web.Configuration;
    using System.Net.Mail;
    using System.Net;

using MI.CommonRazorPay;
using Newtonsoft.Json;
	using System.Collections.Generic;

	public partial class TransactionStatus : System.Web.UI.Page
    {
        /// <summary>
        /// Connection string used by Success, UpdateFailed and GetEmailID. It is read from config
        /// each time a page instance is created.
        /// </summary>
        string cs = ConfigurationManager.ConnectionStrings["LocalSqlServer"].ConnectionString;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Response.Redirect inside this try ends the request by throwing
                // ThreadAbortException. The catch filter lets that exception pass, so a normal
                // redirect is not shown as an error.
                try
                {
                    // Request.Params searches the query string, form, cookies and server
                    // variables, so the callback fields are found whether they arrive by GET or by
                    // POST.
                    if (Request.Params["razorpay_payment_id"] != null || Request.Params["error[code]"] != null)
                    {
                        RazorPayValidateTransaction();
                    }
                }
                catch (Exception ex) when (!(ex is System.Threading.ThreadAbortException))
                {
                    Label1.Text = ex.Message.ToString();
                }
            }
        }
        private void RazorPayValidateTransaction()
        {
            string paymentId = Request.Params["razorpay_payment_id"];
            // A failed payment posts no payment id, so the id is taken from the JSON object in
            // error[metadata] instead. That object must contain a payment_id key, or the
            // dictionary lookup throws.
            if (string.IsNullOrEmpty(paymentId))
            {
                Dictionary<string, string> metaData = JsonConvert.DeserializeObject<Dictionary<string, string>>(Request.Params["error[metadata]"]);
                paymentId = metaData["payment_id"];
            }
            IPaymentHelper _paymentHelper = new PaymentHelper();
            // When the helper returns null, nothing is updated and no redirect happens, so the
            // page renders normally.
            RazorPayResponseModel rspModel = _paymentHelper.ValidateTransaction(paymentId);
            if (rspModel != null)
            {
                bool isUpdated = false;
                // The Razorpay receipt number serves as the application id, both in the update and
                // in the report link.
                string applicationID = rspModel.ReceiptNo;
                // Razorpay reports amounts in the smallest currency unit, so dividing by 100 gives
                // the main unit: 50000 becomes 500.
                decimal amount = Convert.ToDecimal(rspModel.Amount) / 100;
                // Both conditions must hold. A captured payment of any other amount, or the right
                // amount in any other status, leaves isUpdated false and leads to the failure
                // page.
                if (rspModel.Status == "captured" && amount == Convert.ToDecimal(AppSettingHelper.Amount))
                {
                    //update status
                    string order_id = rspModel.OrderId;
                    // This path has no tracking id, so null is passed along with the order id.
                    string tracking_id = null;
                    isUpdated = XIBIZ.XIStudentDetail.UpdatePaymentTransactionID(applicationID, order_id, tracking_id);
                }
                if (isUpdated)
                {
                    Response.Redirect("/XIReport.aspx?applicant=" + applicationID);
                }
                else
                {
                    Response.Redirect("/Failed.aspx");
                }
            }
        }

        /// <summary>
        /// Decrypts the CCAvenue encResp form field with the working key, splits the result into
        /// name=value pairs joined by '&amp;', and collects them into params1. Any amount other
        /// than the literal 500.00 redirects to the failure page during the split.
        /// </summary>
        private void CCAvanueValidateTransaction()
        {
            string WorkingKey = "YOUR_CCAVENUE_WORKING_KEY";
			string encResponse = new CCACrypto().Decrypt(Request.Form["encResp"], WorkingKey);

			string[] segments = encResponse.Split('&');
            NameValueCollection params1 = new System.Collections.Specialized.NameValueCollection();
            foreach (string seg in segments)
            {
                string[] parts = seg.Split('=');

                if (parts.Length > 0)
                {
                    string paraname = parts[0].Trim();
                    string value = parts[1].Trim();
                    if (paraname == "amount")
                    {
                        if (value == "500.00")
                        {
                            params1.Add(paraname, value);
                        }
                        else
                        {
                            Response.Redirect("Failed.aspx");
                        }
                    }
                    else
                    {
                        params1.Add(paraname, value);
                    }
                }
            }
            // flag starts as -1 in session and becomes 0 only when the gateway reports Success.
            string flag = "-1";
            Session["flag"] = flag;
            // '1' means not successful. Only an order_status of exactly 'Success' changes it to
            // '0'.
            string order_status = "1";
            string applicationID = string.Empty;
            string trackingid = string.Empty;

            // Scans every collected pair. order_id becomes the application id and is also kept in
            // session; tracking_id becomes the value stored as TransactionId.
            for (int i = 0; i < params1.Count; i++)
            {
                if (params1.Keys[i] == "order_id")
                {
                    applicationID = params1[i];
                    Session["ApplicationID"] = applicationID;
                }
                if (params1.Keys[i] == "tracking_id")
                {
                    trackingid = params1[i];
                }

                if (params1.Keys[i] == "order_status")
                {
                    if (params1[i] == "Success")
                    {
                        order_status = "0";
                    }
                }
            }

            if (order_status == "0")
            {
                flag = "0";
                Session["flag"] = flag;
                // Convert.ToInt32 needs a numeric order_id; if no order_id pair arrived, the empty
                // string makes it throw.
                string msg = Success(Convert.ToInt32(applicationID), trackingid);
                if (msg == "Success")
                {
                    Response.Redirect("XIReport.aspx");
                }
                else
                {
                    // Any result from Success other than 'Success' (no row updated, or an
                    // exception) also records the tracking id through UpdateFailed before
                    // redirecting.
                    flag = "-1";
                    Session["flag"] = flag;
                    UpdateFailed(Convert.ToInt32(applicationID), trackingid);
                    Response.Redirect("Failed.aspx");
                }

            }
            else
            {
                flag = "-1";
                Session["flag"] = flag;
                UpdateFailed(Convert.ToInt32(applicationID), trackingid);
                Response.Redirect("Failed.aspx");


            }
        }

        /// <summary>
        /// Marks the applicant paid (issubmit=1) with the gateway tracking id and returns 'Success'
        /// or 'Failed'. When at least one row changes, it also sends the confirmation mail. The
        /// mail call sits inside the same try, so an exception while mailing also returns 'Failed',
        /// even though the update has already been applied.
        /// </summary>
        public string Success(int ApplicationId, string TransactionID)
        {
            string msg = string.Empty;
            try
            {
                using (SqlConnection con = new SqlConnection(cs))
                {
                    SqlCommand cmd = new SqlCommand("update XITbl set issubmit=1,TransactionId=@TransactionId where ApplicantID=@ApplicantID ", con);
                    cmd.Parameters.AddWithValue("@TransactionId", TransactionID);
                    cmd.Parameters.AddWithValue("@ApplicantID", ApplicationId);

                    con.Open();
                    int n = cmd.ExecuteNonQuery();
                    if (n > 0)
                    {
                        msg = "Success";
                        ConfirmationMail(ApplicationId);
                    }
                    else
                    {
                        msg = "Failed";
                    }
                }
            }
            catch
            {
                msg = "Failed";
            }
            return msg;
        }

        /// <summary>
        /// Writes the tracking id to tbl_ApplicantDetail for the applicant. The returned text is
        /// 'Failed' whatever the update count, and also after any exception.
        /// </summary>
        public string UpdateFailed(int ApplicationId, string TransactionID)
        {
            string msg = "Failed";
            try
            {
                using (SqlConnection con = new SqlConnection(cs))
                {
                    SqlCommand cmd = new SqlCommand("update tbl_ApplicantDetail set TransactionId=@TransactionId where applicantid=@ApplicantID ", con);
                    cmd.Parameters.AddWithValue("@TransactionId", TransactionID);
                    cmd.Parameters.AddWithValue("@ApplicantID", ApplicationId);

                    con.Open();
                    int n = cmd.ExecuteNonQuery();
                    if (n > 0)
                    {
                        msg = "Failed";

                    }

                }
            }
            catch
            {
                msg = "Failed";
            }
            return msg;
        }

        /// <summary>
        /// Returns the FatherEmailID of the first matching XITbl row, or an empty string when no
        /// row matches.
        /// </summary>
        private string GetEmailID(int ApplicationNo)
        {
            string EmailId = string.Empty;

            using (SqlConnection con1 = new SqlConnection(cs))
            {
                con1.Open();
                SqlCommand cmd1 = new SqlCommand("select FatherEmailID from XITbl where ApplicantID=@ApplicantID ", con1);
                cmd1.Parameters.AddWithValue("@ApplicantID", ApplicationNo);
                SqlDataReader dr1 = cmd1.ExecuteReader();
                if (dr1.Read())
                {
                    EmailId = dr1[0].ToString();

                }
            }

            return EmailId;
        }
        /// <summary>
        /// Builds an HTML message with the registration number and a reprint link to XIReport for
        /// that applicant, blind-copies a fixed mailbox, and sends it by SMTP on port 25 without
        /// SSL. An empty address from GetEmailID makes the MailAddress constructor throw, which
        /// Success turns into 'Failed'.
        /// </summary>
        public void ConfirmationMail(int ApplicationNo)
        {
            string TxtEmail = GetEmailID(ApplicationNo);
            MailAddress Mailfrom = new MailAddress("no-reply@school.example");          

            MailAddress sendto = new MailAddress(TxtEmail);
            MailAddress sendtocc = new MailAddress("admissions-copy@school.example");

            using (MailMessage mMailMessage = new MailMessage(Mailfrom, sendto))
            {
                mMailMessage.Bcc.Add(sendtocc);
                mMailMessage.Subject = "ONLINE Application form of Registration for Admission  in NORTHFIELD ACADEMY for  session  2024-25";
                mMailMessage.IsBodyHtml = true;

                mMailMessage.Body = "Dear Candidate,<br/> <br/> Your Online Application has been submitted successfully. Following are the details:<br/>" +
              " <br/>  Your Registration No. is: </b>" + ApplicationNo.ToString() + ".<br />" +
              "<br/><b>Reprint Your Form:  </b>http://admission.school.example/XIReport.ASPX?applicant=" + ApplicationNo.ToString() +
              "<br/> <b>Please keep the provisional registration number safely.";

                mMailMessage.Priority = MailPriority.High;

                NetworkCredential netCred = new NetworkCredential("admissions-copy@school.example", "SMTP_PASSWORD");

                using (SmtpClient smtpobj = new SmtpClient())
                {
                    smtpobj.UseDefaultCredentials = false;
                    smtpobj.Credentials = netCred;
                    // Host is assigned twice; the second assignment, two lines below, replaces
                    // this one.
                    smtpobj.Host = "em1.pwh-r1.com";
                    smtpobj.Port = 25;
                    smtpobj.Host = "relay-hosting.secureserver.net";
                    smtpobj.DeliveryMethod = SmtpDeliveryMethod.Network;
                    smtpobj.EnableSsl = false;
                    smtpobj.Send(mMailMessage);
                }
            }
        }

    }
}
