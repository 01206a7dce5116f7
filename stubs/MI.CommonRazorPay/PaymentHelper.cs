// Stand-in for the payment library MI.CommonRazorPay: asks the payment service at AppSettingHelper.PaymentAPIBaseURL
// (here the stand-in in stubs/Server/PaymentService.cs) for an order and for a payment's status.
using System;
using System.Net;
using System.Web;
using Newtonsoft.Json;

namespace MI.CommonRazorPay
{
    public interface IPaymentHelper
    {
        string ProceedToPayment(string applicantID, string name, string phoneNo, string email);
        RazorPayResponseModel ValidateTransaction(string paymentId);
    }

    public class PaymentHelper : IPaymentHelper
    {
        public string ProceedToPayment(string applicantID, string name, string phoneNo, string email)
        {
            var order = new
            {
                receipt = applicantID,
                amount = Convert.ToDecimal(AppSettingHelper.Amount) * 100,
                productCode = AppSettingHelper.ProductCode,
                customerCode = AppSettingHelper.CustomerCode,
                description = AppSettingHelper.PaymentDescription,
                name,
                phone = phoneNo,
                email
            };
            string paymentId;
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                var created = JsonConvert.DeserializeAnonymousType(
                    client.UploadString(AppSettingHelper.PaymentAPIBaseURL + "orders", JsonConvert.SerializeObject(order)), new { paymentId = "" });
                paymentId = created.paymentId;
            }
            string action = HttpUtility.HtmlAttributeEncode(AppSettingHelper.SuccessUrl);
            string metadata = HttpUtility.HtmlAttributeEncode(JsonConvert.SerializeObject(new { payment_id = paymentId }));
            return "<div class=\"checkout\"><p>" + HttpUtility.HtmlEncode(AppSettingHelper.PaymentDescription) + ": Rs. " + HttpUtility.HtmlEncode(AppSettingHelper.Amount) + "</p>"
                + "<form method=\"post\" action=\"" + action + "\"><input type=\"hidden\" name=\"razorpay_payment_id\" value=\"" + HttpUtility.HtmlAttributeEncode(paymentId) + "\" /><input type=\"submit\" value=\"Pay\" /></form>"
                + "<form method=\"post\" action=\"" + action + "\"><input type=\"hidden\" name=\"error[code]\" value=\"PAYMENT_CANCELLED\" /><input type=\"hidden\" name=\"error[metadata]\" value=\"" + metadata + "\" /><input type=\"submit\" value=\"Cancel\" /></form></div>";
        }

        public RazorPayResponseModel ValidateTransaction(string paymentId)
        {
            using (var client = new WebClient())
            {
                try
                {
                    return JsonConvert.DeserializeObject<RazorPayResponseModel>(client.DownloadString(AppSettingHelper.PaymentAPIBaseURL + "payments/" + Uri.EscapeDataString(paymentId)));
                }
                catch (WebException ex) when ((ex.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.NotFound)
                {
                    return null;
                }
            }
        }
    }
}
