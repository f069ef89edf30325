/*
 * Groups, for one PmsReservationId, three notification times (CheckOutDate, CheckOut_2 and
 * PreCheckInDate_24) with a title and description string for each, plus a NotificationType. It has
 * no logic.
 */
using DALVIREN.Core.Configurations;
using System;

namespace DALVIREN.Core.Models
{
    public class ReservationNotificationDate
    {
        public string PmsReservationId { get; set; }

        public DateTime CheckOut_2 { get; set; }
        public DateTime PreCheckInDate_24 { get; set; }

        public DateTime CheckOutDate { get; set; }


        public string Checkkout_2_Title { get; set; }
        public string PreCheckInDate_24_Title { get; set; }

        public string Checkkout_2_Title_Desc { get; set; }
        public string PreCheckInDate_24_Desc { get; set; }

        public string Checkout_Title { get; set; }
        public string Checkout_Desc { get; set; }

        public NotificationType ReservationType { get; set; }

    }
}
