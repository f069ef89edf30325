/*
 * Enums that steer check-in and reservation flows: check-in outcomes, progress bubbles, target
 * screens and mobile key vendors.
 */
namespace DALVIREN.Core.ViewModels.ReservationModule
{
    public enum CheckInSuccessType
    {
        CollectKey,
        QRCode,
        Failed,
        /// <summary>
        /// Aliases take their target's value, so SHOW_CHECKIN_ONLY is 0 and SHOW_QR_AND_COLLECTKEY
        /// is 1.
        /// </summary>
        SHOW_CHECKIN_ONLY = CollectKey,
        SHOW_QR_AND_COLLECTKEY = QRCode
    }

    public enum BubbleType
    {
        RegisterFormBubble,
        PaymentBubble,
        CheckInBubble,
        QRCodeBubble
    }

    public enum NavigationScreen
    {
        RegisterScreen,
        PaymentScreen,
        BubbleScreen,
        QRCodeScreen,
        NativeBookingSearchListScreen,
        NextScreen,
        None,
        ThankYou,
        SearchList,
        ShowListOnCancel,
        /// <summary>
        /// SampleHealthForm equals BubbleScreen (2), and ReservationSummary and PriceDetails equal
        /// PaymentScreen (1). A switch cannot give aliases separate case labels.
        /// </summary>
        SampleHealthForm = BubbleScreen,
        ReservationSummary = PaymentScreen,
        // The booking change goes on to its price summary and payment.
        PriceDetails = PaymentScreen
    }
    public enum MobileKeyVenderType
    {
        AssaAbloy,
        Saflok
    }
}
