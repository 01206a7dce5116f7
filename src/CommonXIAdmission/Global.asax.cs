/*
 * At application start, six appSettings values are copied into static properties of
 * MI.CommonRazorPay.AppSettingHelper, where the payment helper later reads them. It runs once per
 * application domain, so values take effect only after a restart.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;

namespace CommonXIAdmission
{
    public class Global : System.Web.HttpApplication
    {
        protected void Application_Start(Object sender, EventArgs e)
        {
            MI.CommonRazorPay.AppSettingHelper.PaymentAPIBaseURL    = GetAppSettingValue("PaymentAPIBaseURL");
            MI.CommonRazorPay.AppSettingHelper.ProductCode          = GetAppSettingValue("ProductCode");
            MI.CommonRazorPay.AppSettingHelper.CustomerCode         = GetAppSettingValue("CustomerCode");
            MI.CommonRazorPay.AppSettingHelper.SuccessUrl           = GetAppSettingValue("SuccessUrl");
            MI.CommonRazorPay.AppSettingHelper.Amount               = GetAppSettingValue("Amount");
            MI.CommonRazorPay.AppSettingHelper.PaymentDescription   = GetAppSettingValue("PaymentDescription");
        }

        /// <summary>
        /// The AppSettings indexer returns null for a missing key, and that null is stored as is.
        /// </summary>
        private string GetAppSettingValue(string key)
        {
            return System.Configuration.ConfigurationManager.AppSettings[key];
        }
    }
}
