/*
 * Base view model for reservation screens, typed with the LangReservation language model. The
 * constructor makes sure an IReservationService is registered in the TinyIoC container before
 * resolving it, and it loads the property information saved by ReservationManager.
 * FillPropertydetails uses that information to add property and apartment details to reservations,
 * and GetTypeFromIndex maps a tab position to a ReservationType according to how many tabs are
 * shown.
 */
using DALVIREN.Core.Configurations;
using System.Collections.Generic;
using DALVIREN.Core.ViewModels;
using DALVIREN.Core.Services.ReservationService;
using DALVIREN.Core.Models;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Core.Models.CopyWrite;
using TinyIoC;

namespace DALVIREN.Core.ViewModels.ReservationModule
{
    public class BaseReservationViewModel : BaseViewModel<LangReservation>
    {
        /// <summary>
        /// Loaded once in the constructor; FillPropertydetails looks up properties in this
        /// snapshot.
        /// </summary>
        public List<PropertyInformation> LocalPropertyInformation { get; set; }
        public List<List<Reservation>> LstReservations { get; set; }
        public IReservationService ReservationService;
        public BaseReservationViewModel()
        {
            if (!TinyIoCContainer.Current.CanResolve<IReservationService>())
            {
                // Registers the default implementation only when nothing can be resolved, so an
                // existing registration is kept.
                TinyIoCContainer.Current.Register<IReservationService, ReservationService>();
            }
            ReservationService = TinyIoCContainer.Current.Resolve<IReservationService>();
            LocalPropertyInformation = ReservationManager.GetInstance().GetSavedPropertiesInfo();
            LstReservations = new List<List<Reservation>>();
        }
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();


        }

        public void FillPropertydetails(List<Reservation> aReservations)
        {
            foreach (Reservation objReservation in aReservations)
            {
                // Without a property code there is nothing to look up, so only the names already
                // on the reservation are used, with null or empty names turned into an empty
                // string.
                if (string.IsNullOrEmpty(objReservation.PropertyCode))
                {
                    objReservation.BasePropertyName = string.IsNullOrEmpty(objReservation.PropertyName) ? "" : objReservation.PropertyName;
                    objReservation.BaseApartmentName = string.IsNullOrEmpty(objReservation.ApartmentName) ? "" : objReservation.ApartmentName;
                    continue;
                }
                // Properties are matched by the string form of their SynxisCode. If nothing
                // matches, or the list is null, the reservation is left unchanged and its base
                // names stay unset.
                PropertyInformation propertyInformation = LocalPropertyInformation?.Find(x => x.PropertyDetails.SynxisCode.ToString() == objReservation.PropertyCode);
                if (propertyInformation != null)
                {
                    objReservation.BrandName = propertyInformation.PropertyDetails?.BrandName;
                    objReservation.ReservationPropertyDetails = propertyInformation.PropertyDetails;
                    objReservation.BasePropertyName = propertyInformation.PropertyDetails?.PropertyName;
                    objReservation.IsRMS = propertyInformation.PropertyDetails?.IsRMS ?? false;
                    // The apartment is matched by ApartmentType. Without a match, the
                    // reservation's own apartment name is used and both image URLs are set to
                    // null.
                    ApartmentDetail apartmentDetail = propertyInformation.PropertyDetails?.ApartmentDetails?.Find(x => x.ApartmentType == objReservation.ApartmentType);
                    if (apartmentDetail != null)
                    {
                        objReservation.ReservationApartmentDetails = apartmentDetail;
                        objReservation.BaseApartmentName = apartmentDetail.ApartmentName;
                        objReservation.ApartmentHighResImageUrl = apartmentDetail.ApartmentHighResImageUrl;
                        objReservation.ApartmentLowResImageUrl = apartmentDetail.ApartmentLowResImageUrl;
                    }
                    else
                    {
                        objReservation.BaseApartmentName = string.IsNullOrEmpty(objReservation.ApartmentName) ? "" : objReservation.ApartmentName;
                        objReservation.ApartmentHighResImageUrl = null;
                        objReservation.ApartmentLowResImageUrl = null;
                    }
                }
            }
        }
        public ReservationType GetTypeFromIndex(int tabIndex, int tabLength)
        {
            // With more than three tabs, a Current tab comes first and shifts the others by one.
            // For example, index 1 gives Upcoming with four tabs but Past with three, and any
            // index without a case gives AllReservation.
            if (tabLength > 3)
            {
                switch (tabIndex)
                {
                    case 0: return ReservationType.Current;
                    case 1: return ReservationType.Upcoming;
                    case 2: return ReservationType.Past;
                    case 3: return ReservationType.Cancelled;
                    default: return ReservationType.AllReservation;
                }
            }
            else
            {
                switch (tabIndex)
                {
                    case 0: return ReservationType.Upcoming;
                    case 1: return ReservationType.Past;
                    case 2: return ReservationType.Cancelled;
                    default: return ReservationType.AllReservation;
                }
            }

        }


    }
}
