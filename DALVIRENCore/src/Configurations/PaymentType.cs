namespace DALVIREN.Core.Configurations
{
    /// <summary>
    /// This PaymentType is used to indicate the payment process 
    /// after selecting rateplan in NativeBooking module
    /// 
    /// - Regular: the payment process is the same as all the existed modules
    /// like NativeBooking, VoucherPurchase, VoucherGifting..., 
    /// - Checkout: means using CP payment method for checkout
    /// 
    /// </summary>
    public enum PaymentType
    {
        /// <summary>
        /// Regular is 0 and so is the default for an unset field. Checkout must be set explicitly.
        /// </summary>
        Regular,
        Checkout,
    }
}
