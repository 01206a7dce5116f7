/*
 * Code-behind for an admission landing page with two flows. For registration, btnLogin_Click
 * generates an eight-character password, keeps it in the hidden label lblnumber, sends it by SMS
 * and passes email, mobile and that password to XIStudentDetail.ParentLogin. For login,
 * btnproceed_Click checks credentials with XIStudentDetail.LoginValidate and stores the parent's
 * ID and email in session. It then reads the applicant row from XITbl and, by its IsSubmit and
 * IsSaved flags, redirects to the report, starts payment or opens the online form. lblnumber
 * carries the password between SendNotification, ParentLogin and EMail.
 */
using CMS.Code;
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using XIBIZ;
using System.Data;

namespace CommonXIAdmission
{
    public partial class Default1 : System.Web.UI.Page
    {

        /// <summary>
        /// Read each time a page instance is built, that is, per request; a missing
        /// "LocalSqlServer" entry throws before any handler runs.
        /// </summary>
        string cs = ConfigurationManager.ConnectionStrings["LocalSqlServer"].ConnectionString;
        /// <summary>
        /// Filled only in btnproceed_Click. rzpResponse holds the PaymentHelper result for the
        /// saved-but-unsubmitted case and stays null otherwise.
        /// </summary>
        public string rzpResponse;
        public string phoneNo;
        public string emailID;
        protected void Page_Load(object sender, EventArgs e)
        {
            // On the first GET the session is cleared at once and abandoned at request end, so id,
            // EmailID and payment values from an earlier login are dropped.
            if (!IsPostBack)
            {
                Session.Abandon();
                Session.Clear();
            }
        }
        /// <summary>
        /// The password is written to lblnumber first so btnLogin_Click can pass the same value to
        /// ParentLogin after the SMS goes out.
        /// </summary>
        public void SendNotification(string EMAIL, string mobileno)
        {
            string p = generatePassword(8);
            lblnumber.Text = p;
            send(mobileno, "SCHSMS", "Dear Parent," + p + " is the password for login in online registration form session 2024-25. Model School");
        }
        /// <summary>
        /// Sends by HTTP GET with the values placed into the query by string.Format. The body is
        /// read and thrown away, so only a WebException from GetResponse, raised on a failing
        /// status, signals failure.
        /// </summary>
        public void send(string mobileNo, string Senderid, string message)
        {

            string key = "YOUR_SMS_API_KEY";
            HttpWebResponse response = (HttpWebResponse)(WebRequest.Create(string.Format("http://sms-gateway.example/api/mt/SendSMS?APIKEY={0}&senderid={1}&channel=Trans&DCS=0&flashsms=0&number={2}&text={3}", key, Senderid, mobileNo, message))).GetResponse();
            StreamReader Reader = new StreamReader(response.GetResponseStream());
            Reader.ReadToEnd();
            Reader.Close();
            response.Close();
        }
        /// <summary>
        /// Mails the password held in lblnumber to the address in txtnewUserName, so it must run
        /// after SendNotification has filled that label.
        /// </summary>
        public void EMail()
        {
            System.Net.Mail.MailMessage msg = new System.Net.Mail.MailMessage();
            msg.IsBodyHtml = true;
            msg.From = new System.Net.Mail.MailAddress("no-reply@school.example");
            msg.To.Add(new System.Net.Mail.MailAddress(txtnewUserName.Text, "School"));
            msg.Subject = "Password for online registration form.";
            msg.IsBodyHtml = true;
            string textmsg = "<html><body><b> Dear Parent, Your Password to be used for login in ONLINE REGISTRATION FORM  FOR SESSION 2024-25   : </b>" + lblnumber.Text + "</body></html>";
            msg.Body = textmsg.ToString();
            msg.Priority = System.Net.Mail.MailPriority.High;

            //'Create a new instance of the NetworkCredential class, passing in the username and password for a valid SMTP account

            System.Net.NetworkCredential SMTPUserInfo = new System.Net.NetworkCredential("YOUR_SMTP_USER", "YOUR_SMTP_PASSWORD");

            System.Net.Mail.SmtpClient smtpclient = new System.Net.Mail.SmtpClient();
            smtpclient.UseDefaultCredentials = false;
            smtpclient.Credentials = SMTPUserInfo;
            smtpclient.Host = "smtp.gmail.com";
            smtpclient.Port = 25;
            // This assignment replaces the earlier Host value, so only this relay is used.
            smtpclient.Host = "relay-hosting.secureserver.net";

            smtpclient.DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.Network;
            smtpclient.EnableSsl = false;

            smtpclient.Send((System.Net.Mail.MailMessage)msg);

            msg = null;
        }
        protected void btnLogin_Click(object sender, EventArgs e)
        {
            // Only group "p1" is validated, so the login fields in group "p" do not block
            // registration.
            Page.Validate("p1");
            if (Page.IsValid)
            {
                // Order matters: SendNotification fills lblnumber before ParentLogin reads it.
                // Tables[0] throws if the procedure returns no result set.
                SendNotification(txtnewUserName.Text, txtmotmobileno.Text);
                lblnumber.Visible = false;
                DataTable dt1 = XIStudentDetail.ParentLogin(txtnewUserName.Text.Trim(), txtmotmobileno.Text.Trim(), lblnumber.Text.Trim()).Tables[0];
                lblerror.Visible = true;
                lblerror.Text = "<b>Password has been sent on your Mobile Number and on your Email ID .(please wait for 2-3 minutes to receive the login password.</b>)";
            }
        }

        /// <summary>
        /// For each character, 4 random bytes become a UInt32. % 19 gives 0–18, and + 1 gives 1–19,
        /// matching Interaction.Choose's 1-based index over its 19 choices. For example, 40 % 19 =
        /// 2, so index 3 picks "5". Length 8 yields 8 characters.
        /// </summary>
        private string generatePassword(int length)
        {
            string Pwd = string.Empty;
            using (RandomNumberGenerator randomNumber = RandomNumberGenerator.Create())
            {
                byte[] buffer = new byte[4];
                for (int i = 1; i <= length; i++)
                {
                    randomNumber.GetBytes(buffer);
                    int index = (int)(BitConverter.ToUInt32(buffer, 0) % 19) + 1;
                    string ch = Convert.ToString(Microsoft.VisualBasic.Interaction.Choose(index, "3", "4", "5", "6", "7", "9", "3", "4", "5", "6", "7", "9", "3", "4", "5", "6", "7", "9", 'k'));
                    Pwd += ch;
                }
            }
            return Pwd;
        }

        protected void btnproceed_Click(object sender, EventArgs e)
        {
            // Only group "p" is validated here, independent of the registration group.
            Page.Validate("p");
            if (Page.IsValid)
            {
                DataTable dt = XIStudentDetail.LoginValidate(txtUserName.Text.Trim(), txtPassword.Text.Trim()).Tables[0];
                if (dt.Rows.Count > 0)
                {
                    // Bad credentials come back as a row with msg "Error". An empty table falls
                    // through with no message and no redirect.
                    if (dt.Rows[0]["msg"].ToString() == "Error")
                    {
                        lblerror1.Visible = true;
                        lblerror1.Text = "Invalid Email ID or Password";
                    }

                    else
                    {
                        // Set before the XITbl query, so the session holds the parent even when a
                        // redirect follows.
                        Session["id"] = dt.Rows[0]["ID"].ToString();
                        Session["EmailID"] = dt.Rows[0]["EmailID"].ToString();
                        using (SqlConnection cn = new SqlConnection(cs))
                        {
                            cn.Open();
                            SqlCommand cmd = new SqlCommand("select ApplicantID,isSubmit,IsSaved,Name,FatherName,Mobile,EmailID from XITbl where ParentFk=@ParentFk", cn);
                            cmd.Parameters.AddWithValue("@ParentFk", dt.Rows[0]["ID"]);
                            SqlDataReader dr = cmd.ExecuteReader();
                            // Only the first applicant row for this parent is read. With no row,
                            // the user goes to OnlineForm.aspx to start one.
                            if (dr.Read())
                            {
                                // The indexes follow the column order of the SELECT above;
                                // ApplicantID must convert to int.
                                var TxnID = Convert.ToInt32(dr[0]);
                                string isSubmit = dr[1].ToString();
                                string isSaved = dr[2].ToString();
                                string StudentName = dr[3].ToString();
                                string FatherName = dr[4].ToString();
                                phoneNo= dr[5].ToString();
                                emailID= dr[6].ToString();
                                // The flags compare as the strings "True"/"False" that bool values
                                // print as. Both True leads to the report; saved and not submitted
                                // leads to payment. Anything else, including DBNull (empty
                                // string), leads to OnlineForm.aspx.
                                if (isSubmit == "True" && isSaved == "True")
                                {
                                    // Response.Redirect(string) ends the response by throwing
                                    // ThreadAbortException, so nothing after it runs; the using
                                    // still disposes the connection.
                                    Response.Redirect("/XIReport.ASPX?applicant=" + TxnID);
                                }
                                else if (isSaved == "True" && isSubmit == "False")
                                {
                                    rzpResponse = Common.ProceedToRazorPay(TxnID.ToString(), StudentName, phoneNo, emailID);
                                }
                                else
                                {
                                    Response.Redirect("OnlineForm.aspx");
                                }

                            }
                            else
                            {
                                Response.Redirect("OnlineForm.aspx");
                            }

                        }
                    }
                }
                
            }
        }
        /// <summary>
        /// Records the ids and the fixed amount in session, then writes a bare page whose body
        /// onload posts a hidden-field form to ccavRequestHandler.aspx.
        /// </summary>
        public void CCAvenuePay(string TxnID, string StudentName ,string FatherName ,string PhoneNo ,string EmailID)
        {
            string Amount = "500.00";
            Session["ApplicationID"] = TxnID;
            Session["Amount"] = Amount;
            Session["OrderID"] = TxnID;
            string Merchant_Id = "YOUR_MERCHANT_ID";

            string formAction = "ccavRequestHandler.aspx";
            string strMethod = "post";
            string Container = "customerData";

            NameValueCollection hprequest = new NameValueCollection();

            hprequest.Add("tid", TxnID.ToString());
            hprequest.Add("merchant_id", Merchant_Id);
            hprequest.Add("order_id", TxnID.ToString());
            hprequest.Add("amount", Amount);
            hprequest.Add("currency", "INR");
            hprequest.Add("redirect_url", "http://registration.school.example/TransactionStatus.aspx");
            hprequest.Add("cancel_url", "http://registration.school.example/Failed.aspx");
            hprequest.Add("language", "EN");

            hprequest.Add("merchant_param1", TxnID.ToString());
            hprequest.Add("merchant_param2", StudentName);
            hprequest.Add("merchant_param3", FatherName);
            hprequest.Add("merchant_param4", PhoneNo);
            hprequest.Add("merchant_param5", EmailID);

            Response.Clear();
            Response.Write("<html><head>");
            Response.Write(string.Format("</head><body onload=\"document.{0}.submit()\">", Container));
            Response.Write(string.Format("<form name=\"{0}\" method=\"{1}\" action=\"{2}\" >", Container, strMethod, formAction));
            for (int i = 0; i < hprequest.Keys.Count; i++)
            {
                // The amount field is written only when it equals Session["Amount"] and is not
                // "0"; otherwise Failed.aspx is used. Both values come from Amount above, so here
                // they match.
                if (hprequest.Keys[i] == "amount")
                {
                    if (Session["Amount"].ToString() == hprequest["amount"] && hprequest["amount"].ToString() != "0")
                        Response.Write(string.Format("<input name=\"{0}\" type=\"hidden\" value=\"{1}\">", hprequest.Keys[i], hprequest[hprequest.Keys[i]]));
                    else
                        Response.Redirect("Failed.aspx");
                }
                else
                {
                    Response.Write(string.Format("<input name=\"{0}\" type=\"hidden\" value=\"{1}\">", hprequest.Keys[i], hprequest[hprequest.Keys[i]]));
                }

            }

            Response.Write("</form>");
            Response.Write("</body></html>");
            // Ends the response so the page's normal markup is not appended after the auto-posting
            // form.
            Response.End();

        }





    }

}
