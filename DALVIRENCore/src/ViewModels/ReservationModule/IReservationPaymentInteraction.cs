/*
 * Two no-argument refresh requests, one for vouchers and one for redeem points.
 */
using DALVIREN.Core.Models.Output;

namespace DALVIREN.Core.ViewModels.ReservationModule
{
    public interface IReservationPaymentInteraction
    {        
        void UpdateVoucher();
        void UpdateRedeemPoints();
    }
}
