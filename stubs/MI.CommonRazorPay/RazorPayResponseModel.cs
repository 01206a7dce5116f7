// Stand-in for the payment library MI.CommonRazorPay: a payment as the payment service reports it.
namespace MI.CommonRazorPay
{
    public class RazorPayResponseModel
    {
        public string ReceiptNo { get; set; }
        public decimal Amount { get; set; }
        public string Status { get; set; }
        public string OrderId { get; set; }
    }
}
