/*
 * Static helpers for ASP.NET Web Forms pages: a jQuery UI modal dialog injected as a startup
 * script, CRLF conversion, image resizing into a bounding box, running a stored procedure into a
 * DataSet, sending HTML email over SMTP, and handing payment start to PaymentHelper. The members
 * share no state apart from the static UseID property. ExcuteQuery is the only instance method, so
 * callers need a Common object for it.
 */
using System;
using System.Net.Mail;
using System.Web.UI;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using MI.CommonRazorPay;
namespace CMS.Code
{
    public class Common
    {

        public static string UseID { get; set; }

        /// <summary>
        /// Builds a script that, once the DOM is ready, appends a div holding Message, with Title
        /// as its title attribute, and opens it as a modal dialog whose single Ok button closes it.
        /// It needs jQuery and jQuery UI on the page. It is registered under the key "PageMessage"
        /// with typeof(Page), so ClientScriptManager ignores a second call with the same key in the
        /// same request.
        /// </summary>
        public static void PageMessageBox(Page page, string Message, string Title)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("jQuery(document).ready(function(){");
            sb.Append("jQuery('<div class=pop title=" + Title + "><b class=back>" + Message + "</b></div>').appendTo('body');");
            sb.Append("jQuery('.pop').dialog({");
            sb.Append("modal: true,");
            sb.Append("closeOnEscape: true,");
            sb.Append("auto:'auto',buttons: { Ok: function() { $( this ).dialog('close');} }");
            sb.Append("});");
            sb.Append("});");
            page.ClientScript.RegisterStartupScript(typeof(Page), "PageMessage", sb.ToString(), true);
        }

        /// <summary>
        /// Only the "\r\n" pair is replaced; a lone "\n" or "\r" is left as it is, and a null
        /// source throws.
        /// </summary>
        public static string ReplaceNewLine(string source, bool allownewLine)
        {
            if (allownewLine)
                source = source.Replace("\r\n", "<br/>");
            else
                source = source.Replace("\r\n", " ");

            return source;
        }

        /// <summary>
        /// Each path returns a new Bitmap that the caller must dispose. With enlarging off, an
        /// image already inside the box is copied unscaled. Without aspect ratio, it is stretched
        /// to exactly width×height. Otherwise the limiting side decides the scale.
        /// </summary>
        public static System.Drawing.Bitmap Resize(System.Drawing.Image image, int width, int height, bool keepAspectRatio, bool enlargeSmallerImages)
        {
            if (!enlargeSmallerImages && image.Width <= width && image.Height <= height)
            {
                return new Bitmap(image);
            }

            if (!keepAspectRatio)
            {
                return new Bitmap(image, width, height); // just directly fit image into area.
            }

            double originalRatio = (double)image.Width / (double)image.Height;
            double newRatio = (double)width / (double)height;
            // If the source is wider relative to the box, width is the limit. For 800×400 into
            // 200×200: 2.0 >= 1.0, ratio 4, newHeight 100, giving 200×100. For 400×800: the else
            // branch gives ratio 4, newWidth 100, giving 100×200. The (int) casts truncate.
            if (originalRatio >= newRatio)
            {
                double ratio = (double)image.Width / (double)width;

                int newHeight = (int)(image.Height / ratio);
                return new Bitmap(image, width, newHeight);
            }
            else
            {
                double ratio = (double)image.Height / (double)height;
                int newWidth = (int)(image.Width / ratio);

                return new Bitmap(image, newWidth, height);
            }

        }

        /// <summary>
        /// Each dictionary key becomes a parameter name, so it must match the procedure's
        /// parameter, and AddWithValue infers the SQL type from the value. Fill puts each result
        /// set into its own DataTable in order. A null dictionary throws in the foreach.
        /// </summary>
        public DataSet ExcuteQuery(string SqlConnection, string StoreProcedure, Dictionary<string, object> ParameterValue)
        {
            using (SqlConnection con = new SqlConnection(SqlConnection))
            {
                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.CommandText = StoreProcedure;
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Connection = con;
                    con.Open();
                    foreach (KeyValuePair<string, object> Parameter in ParameterValue)
                    {
                        cmd.Parameters.AddWithValue(Parameter.Key, Parameter.Value);
                    }
                    SqlDataAdapter Dataadapter = new SqlDataAdapter(cmd);
                    DataSet data = new DataSet();
                    Dataadapter.Fill(data);
                    return data;    
                }
            }
        }

        #region SendEmail
        /// <summary>
        /// Failures are not thrown; the full exception text is returned instead of the success
        /// string, so callers must inspect the result. An invalid to address also ends up there.
        /// Both the recipient and the fixed Bcc address carry Title as their display name.
        /// </summary>
        public static string SendEmail(string to, string subject, string body, string Title)
        {
            string functionReturnValue = "";
            try
            {
                using (var message = new MailMessage())
                {
                    message.IsBodyHtml = true;
                    message.From = new MailAddress("no-reply@college.example");
                    message.To.Add(new MailAddress(to, Title));
                    message.Bcc.Add(new MailAddress("admin@mail.example", Title));
                    message.Subject = subject;
                    message.Body = body;
                    message.IsBodyHtml = true;
                    message.Priority = MailPriority.High;


                    // Host, port and credentials are set in code, not read from configuration, and
                    // SSL is off.
                    using (SmtpClient smtpclient = new SmtpClient())
                    {
                        smtpclient.Host = "relay-hosting.secureserver.net";
                        smtpclient.Port = 25;
                        NetworkCredential networkCredential = new NetworkCredential("YOUR_SMTP_USER", "YOUR_SMTP_PASSWORD");
                        smtpclient.EnableSsl = false;
                        smtpclient.UseDefaultCredentials = false;
                        smtpclient.Credentials = networkCredential;
                        smtpclient.Send((MailMessage)message);
                    }
                    functionReturnValue = "Message Successfully Send!";
                }
            }
            catch (Exception ex)
            {
                functionReturnValue = ex.ToString();
            }
            return functionReturnValue;
        }
        #endregion

        /// <summary>
        /// A new PaymentHelper is created per call, and its string result is returned unchanged;
        /// Default1 stores it in rzpResponse.
        /// </summary>
        public static string ProceedToRazorPay(string applicantID, string name, string phoneNo, string email)
        {
            return new PaymentHelper().ProceedToPayment(applicantID, name, phoneNo, email);
        }

    }
}
