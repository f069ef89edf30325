/*
 * Result of submitting the register form: whether it was submitted, the charges, the next screen
 * to show, and the success alert type.
 */
using DALVIREN.Core.ViewModels.ReservationModule;

namespace DALVIREN.Core.Models.Output
{
    public class ResgisterFormSubmitResponse
    {
        public bool FormSubmitted { get; set; }
        public ReservationChargesOutput ReservationCharges { get; set; }
        public NavigationScreen NextScreen { get; set; }
        public CheckInSuccessType SuccessAlertType { get; set; }
    }
}
