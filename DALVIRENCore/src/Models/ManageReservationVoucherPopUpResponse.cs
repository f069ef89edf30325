/*
 * Popup title, message and visibility, plus a list message and a target screen; NavigationScreen
 * defaults to None.
 */
using DALVIREN.Core.ViewModels.ReservationModule;

namespace DALVIREN.Core.Models
{
    public class ManageReservationVoucherPopUpResponse
    {
        public string PopupTitle;
        public string PopupMessage;
        public bool ShowPopup;
        public string ReservationListMessage;
        public NavigationScreen NavigationScreen = NavigationScreen.None;
    }
}
