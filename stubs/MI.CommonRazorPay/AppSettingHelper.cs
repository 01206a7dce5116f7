// Stand-in for the payment library MI.CommonRazorPay (not served by any registry): the settings that Global.asax.cs sets.
namespace MI.CommonRazorPay
{
    public static class AppSettingHelper
    {
        public static string PaymentAPIBaseURL { get; set; }
        public static string ProductCode { get; set; }
        public static string CustomerCode { get; set; }
        public static string SuccessUrl { get; set; }
        public static string Amount { get; set; }
        public static string PaymentDescription { get; set; }
    }
}
