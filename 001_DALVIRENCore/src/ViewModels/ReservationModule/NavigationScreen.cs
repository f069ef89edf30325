namespace DALVIREN.Core.ViewModels.ReservationModule
{
    /// <summary>
    /// Result of check-in: collect a physical key, show a QR code, or failed.
    /// </summary>
    public enum CheckInSuccessType
    {
        CollectKey,
        QRCode,
        Failed
    }

    public enum BubbleType
    {
        RegisterFormBubble,
        PaymentBubble,
        CheckInBubble,
        QRCodeBubble
    }

    /// <summary>
    /// None means no navigation should happen.
    /// </summary>
    public enum NavigationScreen
    {
        RegisterScreen,
        PaymentScreen,
        BubbleScreen,
        QRCodeScreen,
        NativeBookingSearchListScreen,
        NextScreen,
        None
    }
    /// <summary>
    /// Door lock vendor that picks which mobile key interaction applies.
    /// </summary>
    public enum MobileKeyVenderType
    {
        AssaAbloy,
        Saflok
    }
}
