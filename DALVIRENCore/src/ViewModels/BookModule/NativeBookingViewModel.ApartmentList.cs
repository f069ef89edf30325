/*
 * Runs a room-availability search for the selected property and turns the response into
 * display-ready data on ApartmentInfoModel. It builds a request from the user's dates, guests,
 * codes and journey type, calls the booking service, and on success formats each property and each
 * apartment's gallery, amenities, rate plans and sort order. When the property has no apartments
 * it switches the search to the property's city and loads that city's filter list. The returned
 * string is empty when no message applies; otherwise it carries a localized message or the
 * RATE_UNAVAILABLE value for the caller to show. IsBusy stays true for the whole run and is
 * cleared in the finally block on every exit path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Net;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite.LanguageBundel;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.iOS.Helper;
using Newtonsoft.Json.Serialization;

namespace DALVIREN.Core.ViewModels.BookModule
{
    public partial class NativeBookingViewModel : BaseViewModel<LangNativeBooking>
    {
        /// <summary>
        /// The flags change the request and the fallbacks: IsFromSearchAll or
        /// ManageReservationNegativeRate keep the voucher out of the request, IsFromBookingCart
        /// restores cart data after formatting, IsNoRateAvailable stops the switch to a city
        /// search, and a RetryCount of exactly 1 skips the manage-reservation rate-unavailable
        /// check.
        /// </summary>
        public async Task<string> GetApartmentList(bool IsNoRateAvailable = false, bool IsFromBookingCart = false, bool IsFromSearchAll = false, bool ManageReservationNegativeRate = false, int RetryCount = 0)
        {
            // Stays empty unless a code or service error sets a message, so an empty result means
            // the caller can go on with the formatted list.
            var ErrorMsg = string.Empty;
            try
            {
                // Returning here still runs the finally block, so IsBusy is set to false even
                // though it was never set to true.
                if (DalvirenConnectivityHelper.Current.IsNetworkAvailable == false)
                    return ErrorMsg;

                if (ApartmentInfoModel.BookingSearchResultResponse == null)
                    ApartmentInfoModel.BookingSearchResultResponse = new BookingSearchResultResponse();

                // These guest and announcement flags are reset before every search, so a new
                // search starts without the previous run's choices.
                ApartmentInfoModel.CanShowAnnouncement = false;
                ApartmentInfoModel.IsJoinAndBook = false;
                ApartmentInfoModel.IsContinueAsGuest = false;
                IsBusy = true;

                // Missing user data falls back to an empty member id, "ZH" for language and "CNY"
                // for currency.
                var apartmentListInput = new BookingSearchResultRequest()
                {
                    MemberId = User?.profile?.memberId ?? string.Empty,
                    Language = UserLanguage ?? "ZH",
                    Token =  User?.token,
                    CurrencyCode = UserCurrency ?? "CNY"
                };

                // Dates are sent as yyyy-MM-dd; the fallback is a one-night stay from today.
                apartmentListInput.CheckinDate = CheckInDate != null ? CheckInDate.ToString("yyyy-MM-dd") : DateTime.Now.ToString("yyyy-MM-dd");
                apartmentListInput.CheckoutDate = CheckOutDate != null ? CheckOutDate.ToString("yyyy-MM-dd") : DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
                apartmentListInput.PropertyListing = false;
                apartmentListInput.NoOfRooms = 1;
                // Adults are clamped to at least 1 and children to at least 0, so a value of 0
                // adults is sent as 1.
                apartmentListInput.NoOfAdults = SelectedNoOfAdults > 1 ? SelectedNoOfAdults : 1;
                apartmentListInput.NoOfChildren = SelectedNoOfChildren > 0 ? SelectedNoOfChildren : 0;
                apartmentListInput.PromotionCode = SelectedPromotionCode ?? string.Empty;
                apartmentListInput.CorporateCode = SelectedCorporateCode ?? string.Empty;

                // The voucher is sent only for journeys other than search-all and the
                // negative-rate manage-reservation case.
                if (IsFromSearchAll == false && ManageReservationNegativeRate == false)
                {
                    apartmentListInput.VoucherCode = SelectedVoucherCode ?? string.Empty;
                }
                apartmentListInput.PropertyCode = new List<string>() { SelectedPropertyCode };

                // Earlier room selections, filtered lists and totals are cleared before the
                // request, so they are empty even if the search later fails.
                ApartmentInfoModel.ViewSelectedRooms = new List<KeyValuePair<Apartments, RatePlan>>();
                ApartmentInfoModel.DisplaySelectedRoomsList = new List<KeyValuePair<Apartments, RatePlan>>();
                ApartmentInfoModel.FilteredApartmentsList = new List<Apartments>();
                ApartmentInfoModel.TotalAmountPropertyCurrency = "0";
                ApartmentInfoModel.NoOfRoomSelected = string.Format(Language.NB_Appartment_List_selected_rates_count, 0);

                // For offer bookings the offer's channel and promotion code are used, with the
                // user's promotion code as fallback when the offer has none.
                if (DalvirenOffer != null && NBJourneyType == NativeBookingJourneyType.BookingFromOffers)
                {
                    apartmentListInput.OfferBooking = true;
                    apartmentListInput.DisplayToChannel = DalvirenOffer.DisplayToChannel;
                    apartmentListInput.PromotionCode = DalvirenOffer.PromotionCode ?? SelectedPromotionCode;
                }
                if (NBJourneyType == NativeBookingJourneyType.BookingFromManageReservation)
                {
                    // In the manage-reservation journey the voucher is dropped whenever a
                    // promotion or corporate code is also present, so only one kind of code goes
                    // to the booking engine.
                    if (!string.IsNullOrEmpty(SelectedVoucherCode) &&
                        (!string.IsNullOrEmpty(SelectedPromotionCode) || !string.IsNullOrEmpty(SelectedCorporateCode)))
                    {
                        //BookingEngine doesn't applies the promotion or corporate code
                        //along with vocuher if voucher is passed from VoucherCode from R3 Platform
                        apartmentListInput.VoucherCode = string.Empty;
                    }
                    // The compare is case-insensitive through ToLower, and a null BookingJourney
                    // counts as not an offer.
                    if (ModifyReservation.BookingJourney?.ToLower().Equals("offer") ?? false)
                    {
                        apartmentListInput.OfferBooking = true;
                    }

                    // Every manage-reservation search is marked as a modify journey, whatever
                    // codes it carries.
                    apartmentListInput.IsModifyJourney = true;
                }
                // Logs the search criteria just before the service call, after every request field
                // has been set.
                SearchCriteriaLogs();
                var propertyListResult = await Service.GetBookingSearchResult(apartmentListInput);
                if (propertyListResult != null && propertyListResult.IsSuccess)
                {
                    // Deserialization errors are passed to HandleDeserializationError instead of
                    // going straight to the outer catch.
                    ApartmentInfoModel.BookingSearchResultResponse = JsonConvert.DeserializeObject<BookingSearchResultResponse>(propertyListResult.ResponseMessage,
                    new JsonSerializerSettings
                    {
                        Error = HandleDeserializationError
                    });
                    // These flags are filled while the property list is walked and read later when
                    // rate plans are formatted.
                    var IsDalvirenParticipatingProp = false;
                    var IsPASR = false;
                    var IsCASR = false;
                    if (ApartmentInfoModel.BookingSearchResultResponse?.PropertyList != null)
                    {
                        var IsCodeApplicable = false;
                        var IsRateNotAvailable = false;
                        // Reset before each search; nothing else in this method changes it.
                        ApartmentInfoModel.IsVoucherTaggedRoomsUnavailable = false;
                        // Select is used only for its side effects, which ToList forces; each
                        // property object is changed in place and the new list is discarded.
                        ApartmentInfoModel.BookingSearchResultResponse?.PropertyList?.Select(Property =>
                        {
                            // A non-empty description is wrapped in a full HTML page with a fixed
                            // viewport and an Arial font for a web view; null or empty values stay
                            // as they are.
                            Property.DisplayChildrenAndExtraBed = string.IsNullOrEmpty(Property.ChildrenAndExtraBed) ? Property.ChildrenAndExtraBed :
                               "<html>\r\n" + "<head>" + "<meta name = 'viewport' content = 'width=device-width, initial-scale=1.0, maximum-scale=1.0, minimum-scale=1.0, user-scalable=no' >" + " <style>body {font-family : Arial} </style></head>\r\n" + "<body>" + Property.ChildrenAndExtraBed + "</body" + " </html>";
                            Property.DisplayHTMLDescription = string.IsNullOrEmpty(Property.Description) ? Property.Description :
                              "<html>\r\n" + "<head>" + "<meta name = 'viewport' content = 'width=device-width, initial-scale=1.0, maximum-scale=1.0, minimum-scale=1.0, user-scalable=no' >" + " <style>body {font-family : Arial} </style></head>\r\n" + "<body>" + Property.Description + "</body" + " </html>";

                            // A plain-text copy without HTML tags is kept next to the HTML
                            // version.
                            Property.DisplayDescription = Property.Description.RemoveHtmlTags();
                            Property.DisplayCancellationPolicy = string.IsNullOrEmpty(Property.CancellationPolicy) ? string.Empty : Property.CancellationPolicy.RemoveHtmlTags();
                            PreparePropertyDetails(Property);
                            // A property with no gallery gets exactly one entry, its thumbnail or
                            // the "/unavailable" placeholder, so the image carousel is never
                            // empty.
                            if (Property?.GalleryDetails == null || Property?.GalleryDetails?.Count == 0)
                            {
                                Property.GalleryDetails = new List<GalleryDetails>();
                                if (String.IsNullOrEmpty(Property.NewPropertyThumbnail))
                                {
                                    Property.GalleryDetails.Add(new Models.Output.GalleryDetails { Path = "/unavailable" });
                                }
                                else
                                {
                                    Property.GalleryDetails.Add(new Models.Output.GalleryDetails { Path = Property.NewPropertyThumbnail });
                                }
                                // Every gallery item's DisplayPath is URL-encoded, in both
                                // branches, before it is used for display.
                                Property.GalleryDetails = Property.GalleryDetails.Select(item => { item.DisplayPath = WebUtility.UrlEncode(item.DisplayPath); return item; }).ToList();
                            }
                            else
                            {
                                Property.GalleryDetails = Property.GalleryDetails.Select(item => { item.DisplayPath = WebUtility.UrlEncode(item.DisplayPath); return item; }).ToList();
                            }
                            //remove empty facilites
                            Property.Facilities?.FacilityDetails?.RemoveAll(item => String.IsNullOrEmpty(item.Description) && String.IsNullOrEmpty(item.ThumbnailImage));
                            // These values are overwritten on each pass, so with several
                            // properties they end up holding the last property's values.
                            PrefCurrencyConversionRate = Property.PrefCurrencyConversionRate;
                            PropertyCurrencyCode = Property.Currency;
                            IsDalvirenParticipatingProp = Property.DalvirenParticipating;
                            IsCodeApplicable = Property.IsCodeValid;
                            // A total stay rate of exactly "0.00" is treated as no rate; the
                            // compare is on the string, so "0" would not match.
                            IsRateNotAvailable = Property.TotalStayRate == "0.00";
                            IsPASR = Property.IsPASR;
                            IsCASR = Property.IsCASR;
                            return Property;
                        }).ToList();
                        // In the manage-reservation journey, a package or similar voucher with no
                        // rate ends the search with RATE_UNAVAILABLE before any apartment is
                        // formatted.
                        if (NBJourneyType == NativeBookingJourneyType.BookingFromManageReservation && (VoucherInfoModel.SelectedVoucher != null && RetryCount != 1) && IsRateNotAvailable && VoucherInfoModel.IsPackageOrSimilarVoucher(VoucherInfoModel.SelectedVoucher.Category))
                        {
                            return PaymentInfoModel.RATE_UNAVAILABLE;
                        }

                        //If promotion code or corporate code is applied and it is not configured against the property then we are displaying message accordingly
                        if ((IsPromoCodeApplied || VoucherInfoModel.IsVoucherCodeApplied || IsAnyCodeApplied))
                        {
                            if (!IsCodeApplicable)
                            {
                                return ErrorMsg = Language.NB_Property_List_Valid_Promo_or_corporate_code_Note_configured_for_Property;
                            }
                        }
                        //If promotion code gets applied and there is no rate available without promotion code then we are displaying
                        //rate not available message
                        if ((IsCodeApplicable && (IsPromoCodeApplied || VoucherInfoModel.IsVoucherCodeApplied)) && IsRateNotAvailable)
                        {
                            return ErrorMsg = Language.NB_Property_List_Valid_Promo_or_corporate_code_but_no_inventry;
                        }
                    }
                    else
                    {
                        // With no property list, a placeholder property carrying only the
                        // destination name is created so later code and the UI have a first entry;
                        // the empty message is returned.
                        ApartmentInfoModel.BookingSearchResultResponse.PropertyList = new List<BookingPropertyList>();
                        ApartmentInfoModel.BookingSearchResultResponse.PropertyList.Add(new BookingPropertyList { PropertyName = DisplayDestinationName });
                        return ErrorMsg;
                    }

                    // Only the first property's apartments are formatted; the rest of this block
                    // reads all its property data from index 0.
                    if (ApartmentInfoModel.BookingSearchResultResponse?.PropertyList?[0].Apartments?.Count > 0)
                    {
                        // Point value and redeem conversion rate come from the first property and
                        // are stored for later point calculations.
                        var dollarPerPoint = ApartmentInfoModel.BookingSearchResultResponse?.PropertyList?[0].DollarPerPoint;
                        _pointRate = dollarPerPoint.ToDouble();
                        var redeemConversionRate = ApartmentInfoModel.BookingSearchResultResponse?.PropertyList?[0].RedeemCurrencyConversionRate;
                        _currencyConversionRate = redeemConversionRate.ToDouble();
                        ApartmentInfoModel.TotalAmount = string.Format("{0} ", 0);
                        ApartmentInfoModel.NoOfRoomSelected = string.Format(Language.NB_Appartment_List_selected_rates_count, 0);
                        // The guest and room counts are copied with the same clamping as the
                        // request, with rooms clamped to at least 1.
                        ApartmentInfoModel.SelectedNoOfAdults = SelectedNoOfAdults > 1 ? SelectedNoOfAdults : 1;
                        ApartmentInfoModel.SelectedNoOfChildren = SelectedNoOfChildren > 0 ? SelectedNoOfChildren : 0;
                        ApartmentInfoModel.SelectedNoOfRooms = SelectedNoOfRooms > 1 ? SelectedNoOfRooms : 1;
                        // Room sorting is reset to total stay with no other sort option chosen.
                        ApartmentInfoModel.SelectedStaySortOptionForRooms = PropertyListSortingOptions.TotalStay;
                        ApartmentInfoModel.SelectedSortOptionForRooms = null;
                        IsNoRoomAvailableForSelectedProperty = false;
                        // Same in-place pattern as the property loop: each apartment is changed
                        // and the returned list is discarded.
                        ApartmentInfoModel.BookingSearchResultResponse?.PropertyList?[0].Apartments?.Select(Apartment =>
                        {
                            if (Apartment?.GalleryImages == null)
                            {
                                Apartment.GalleryImages = new List<GalleryDetails>();
                            }
                            else
                            {
                                // Encodes DisplayPath on the existing items; the list from ToList
                                // is discarded and the items are changed in place.
                                Apartment.GalleryImages.Select(item =>
                                {
                                    item.DisplayPath = WebUtility.UrlEncode(item.DisplayPath);
                                    return item;
                                }).ToList();
                            }
                            // With more than four images, the floor plan is put fifth. Example:
                            // six images with paths plus a floor plan give images 1 to 4, then the
                            // floor plan, then images 5 and 6. Images with an empty Path are
                            // dropped in this branch only.
                            if (Apartment.GalleryImages.Count > 4)
                            {
                                var ImgList = new List<GalleryDetails>();
                                ImgList.AddRange(Apartment.GalleryImages.Where(image => !string.IsNullOrEmpty(image.Path)).Take(4));
                                if (!string.IsNullOrEmpty(Apartment.FloorPlanPath))
                                {
                                    ImgList.Add(new Models.Output.GalleryDetails { Path = Apartment.FloorPlanPath });
                                }
                                ImgList.AddRange(Apartment.GalleryImages.Where(image => !string.IsNullOrEmpty(image.Path)).Skip(4));
                                Apartment.GalleryImages = ImgList;
                            }
                            else if (Apartment.GalleryImages.Count == 0)
                            {
                                // An apartment with no images gets its thumbnail, or the
                                // "/unavailable" placeholder, followed by the floor plan when
                                // there is one.
                                if (String.IsNullOrEmpty(Apartment.ThumbnailImage))
                                {
                                    Apartment.GalleryImages.Add(new Models.Output.GalleryDetails { Path = "/unavailable" });
                                }
                                else
                                {
                                    Apartment.GalleryImages.Add(new Models.Output.GalleryDetails { Path = Apartment.ThumbnailImage });
                                    Apartment.GalleryImages.Select(item => { item.DisplayPath = WebUtility.UrlEncode(item.DisplayPath); return item; }).ToList();
                                }
                                if (!string.IsNullOrEmpty(Apartment.FloorPlanPath))
                                {
                                    Apartment.GalleryImages.Add(new Models.Output.GalleryDetails { Path = Apartment.FloorPlanPath });
                                }
                            }
                            else
                            {
                                // With one to four images the floor plan, if any, is appended at
                                // the end.
                                if (!string.IsNullOrEmpty(Apartment.FloorPlanPath))
                                {
                                    Apartment.GalleryImages.Add(new Models.Output.GalleryDetails { Path = Apartment.FloorPlanPath });
                                }
                            }
                            if (Apartment?.FeaturedAmeneties == null)
                            {
                                Apartment.FeaturedAmeneties = new List<Amenities>();
                            }
                            // Featured amenities are collected from every amenity group, keeping
                            // only entries with a non-empty FeaturedAmenities value, and then
                            // sorted by that value.
                            foreach (var amenityGrp in Apartment.AmenityGroups)
                            {
                                Apartment.FeaturedAmeneties.AddRange(amenityGrp.Amenities.Where(t => !string.IsNullOrEmpty(t.FeaturedAmenities)));
                            }
                            Apartment.FeaturedAmeneties = Apartment.FeaturedAmeneties.OrderBy(o => o.FeaturedAmenities).ToList();
                            //calculate number of units remaining
                            Apartment.IsDisplayNoOfUnitRemaining = (!string.IsNullOrEmpty(Apartment.NoOfUnitRemaining) && Convert.ToInt32(Apartment.NoOfUnitRemaining) > 0 && Convert.ToInt32(Apartment.NoOfUnitRemaining) <= 5);
                            if (Apartment.IsDisplayNoOfUnitRemaining)
                            {
                                Apartment.DisplayNoOfUnitRemaining = Convert.ToInt32(Apartment.NoOfUnitRemaining) > 1
                                    ? string.Format(Language.NB_Appartment_List_Last_rooms_count, Convert.ToInt32(Apartment.NoOfUnitRemaining))
                                    : Language.NB_Appartment_List_Last_room_Available;
                            }
                            //if not DALVIREN participation then it will show the message for each Room
                            if (ApartmentInfoModel.BookingSearchResultResponse.PropertyList[0].DalvirenParticipating == false)
                            {
                                Apartment.DisplayNonDALVIRENParticipatingMsg = Language.NB_Appartment_List_DALVIREN_Non_Participating_Msg_text;
                            }
                            if (!string.IsNullOrEmpty(Apartment.RoomInformation.ToString()))
                            {
                                Apartment.DisplayRoomInformation = Apartment.RoomInformation.ToString().RemoveHtmlTags();
                            }
                            //show brandlogo 
                            if (!string.IsNullOrEmpty(ApartmentInfoModel.BookingSearchResultResponse.PropertyList?[0].Brandlogo))
                            {
                                Apartment.DisplayBrandlogo = DalvirenConfig.BaseLiveDomain  + ApartmentInfoModel.BookingSearchResultResponse.PropertyList?[0].Brandlogo;
                            }
                            // Rate plans are formatted, tagged and sorted only when the apartment
                            // has at least one.
                            if (Apartment?.RatePlan?.Count > 0)
                            {
                                Apartment.RatePlan = Apartment.RatePlan.Select(rate =>
                                {
                                    // Each raw amount is formatted by GetAmountString;
                                    // strikethrough amounts become empty strings when missing.
                                    rate.DisplayPerNightRate = GetAmountString(rate.PerNightRate, "");
                                    rate.DisplayTotalStayRate = GetAmountString(rate.TotalStayRate, "");
                                    rate.DisplayPerNightRatePrefCurr = GetAmountString(rate.PerNightRatePrefCurr, "");
                                    rate.DisplayTotalStayRatePrefCurr = GetAmountString(rate.TotalStayRatePrefCurr, "");
                                    rate.DisplayStrikethroughRate = string.IsNullOrEmpty(rate.StrikethroughRate) ? string.Empty : GetAmountString(rate.StrikethroughRate, "");
                                    rate.DisplayStrikethroughRatePrefCurr = string.IsNullOrEmpty(rate.StrikethroughRatePrefCurr) ? string.Empty : GetAmountString(rate.StrikethroughRatePrefCurr, "");
                                    rate.DisplaySavePercentage = string.Format(Language.NB_Appartment_List_Save_Percentage, rate.SavePercentage);
                                    rate.NotInclusiveTaxesAndFeesMsg = Language.NB_Appartment_List_Not_inclusive_of_taxes_and_fees;
                                    rate.RatePlanDescription = rate.RatePlanDescription.RemoveHtmlTags();
                                    // Display tags are rebuilt for each rate: non-refundable, an
                                    // optional no-point voucher tag, then mobile or app exclusive,
                                    // in that order.
                                    rate.DisplayRateTags = new List<string>();
                                    if (rate.NonRefundable)
                                    {
                                        rate.DisplayRateTags.Add(Language.NB_Appartment_List_rate_tag_nonRefundable);
                                    }
                                    if (string.IsNullOrEmpty(rate.TotalTaxPrefCurrency))
                                    {
                                        // A missing preferred-currency tax is set to "0" so later
                                        // numeric use has a value.
                                        rate.TotalTaxPrefCurrency = "0";
                                    }
                                    // Earn-point messages and no-point tags are added only for a
                                    // participating property, using the PASR and CASR flags from
                                    // the property loop.
                                    if (IsDalvirenParticipatingProp)
                                    {
                                        rate.DisplayEarnUptoPoints = ApartmentInfoModel.EarnPointMessageInRoomList(rate, IsPASR, IsCASR, IsCorporateCodeApplied);
                                        var noPointStr = ApartmentInfoModel.NoPointVoucherTagInRoomList(rate, IsPASR, IsCASR, IsCorporateCodeApplied);
                                        if (!string.IsNullOrEmpty(noPointStr))
                                        {
                                            rate.DisplayRateTags.Add(noPointStr);
                                        }
                                    }
                                    if (rate.IsMobileExclusive)
                                    {
                                        rate.DisplayRateTags.Add(rate.IsAppExclusive ? Language.NB_Appartment_List_rate_tag_App_exclusive : Language.NB_Appartment_List_rate_tag_Mobile_exclusive);
                                    }
                                    // The apartment type is copied to every rate so a chosen rate
                                    // can be matched to its room type.
                                    rate.RoomTypeCode = Apartment.ApartmentType;
                                    //to overcome special characters
                                    if (rate.RatePlanName.Contains("(NP)"))
                                    {
                                        rate.RatePlanName = rate.RatePlanName.Replace("(NP)", "");
                                    }
                                    else if (rate.RatePlanName.Contains("(NB)"))
                                    {
                                        rate.RatePlanName = rate.RatePlanName.Replace("(NB)", "");
                                    }
                                    else if (rate.RatePlanName.Contains("(ASRAPP3)"))
                                    {
                                        rate.RatePlanName = rate.RatePlanName.Replace("(ASRAPP3)", "");
                                    }
                                    // Any tax above zero shows the not-inclusive message; zero or
                                    // unparsable tax shows the inclusive one.
                                    rate.DisplayTaxIncludeExcludeMsg = rate.TotalTax.ToDouble() > 0 ? Language.NB_Appartment_List_Not_inclusive_of_taxes_and_fees : Language.NB_Appartment_List_inclusive_of_taxes_and_fees;
                                    if (IsCorporateCodeApplied)
                                    {
                                        // With a corporate code, a CC-optional rate copies its
                                        // messages to the model; when several such rates exist,
                                        // the last one processed is what remains.
                                        if (rate.RatePlanPaymentType.Equals(NativeBookingRoomPaymentType.CCOptional.ToString(), StringComparison.OrdinalIgnoreCase) == true)
                                        {
                                            ApartmentInfoModel.DisplayCcOptionalReservationMessage = !string.IsNullOrEmpty(rate.CcOptionalReservationMessage) ? rate.CcOptionalReservationMessage.RemoveHtmlTags() : string.Empty;
                                            ApartmentInfoModel.DisplayCcOptionalSummaryMessage = !string.IsNullOrEmpty(rate.CcOptionalSummaryMessage) ? rate.CcOptionalSummaryMessage.RemoveHtmlTags() : string.Empty;
                                        }
                                    }
                                    // The calculated tax amount starts equal to the tax amount;
                                    // the list returned by ToList is discarded and the taxes are
                                    // changed in place.
                                    rate.Taxes?.Select(Tax =>
                                    {
                                        Tax.CalculatedTaxAmount = Tax.TaxAmount;
                                        return Tax;
                                    }).ToList();
                                    if (VoucherInfoModel.IsVoucherCodeApplied)
                                    {
                                        // For rate or discount_rate vouchers, a zero total stay
                                        // gets a per-rate not-available message so that rate can
                                        // be shown as unavailable.
                                        if (VoucherInfoModel.SelectedVoucher.Category.Equals("rate", StringComparison.OrdinalIgnoreCase) ||
                                            VoucherInfoModel.SelectedVoucher.Category.Equals("discount_rate", StringComparison.OrdinalIgnoreCase))
                                        {
                                            if (rate.TotalStayRate == "0.00")
                                            {
                                                rate.RoomAmountNotAvailableErrMsg = Language.NB_Room_Rate_not_available_message;
                                            }
                                        }
                                    }
                                    return rate;
                                }).ToList();

                                // Offers without their own promotion code show app-exclusive rates
                                // first, then cheapest preferred-currency total, then name.
                                // Example: an app-exclusive rate at 900 comes before a normal rate
                                // at 500.
                                if (DalvirenOffer != null && (string.IsNullOrEmpty(DalvirenOffer.PromotionCode)))
                                {
                                    Apartment.RatePlan = Apartment.RatePlan.OrderByDescending(o => o.IsAppExclusive).ThenBy(o => o.TotalStayRatePrefCurr.ToDouble()).ThenBy(o => o.RatePlanName).ToList();
                                }
                                //checking whether corporate code add applied or not.
                                else if (IsCorporateCodeApplied)
                                {
                                    // With a corporate code, corporate rates come first, then the
                                    // same price and name order.
                                    Apartment.RatePlan = Apartment.RatePlan.OrderByDescending(o => o.IsCorporateRate).ThenBy(o => o.TotalStayRatePrefCurr.ToDouble()).ThenBy(o => o.RatePlanName).ToList();
                                }
                                else
                                {
                                    //Default Ordering of rate plan
                                    Apartment.RatePlan = Apartment.RatePlan.OrderBy(o => LoginType == LoginType.GuestLogin
                                       ? o.TotalStayRate.ToDouble()
                                       : o.TotalStayRatePrefCurr.ToDouble()).ThenBy(o => o.RatePlanName).ToList();
                                }
                                // The first plan in the chosen order supplies the lowest-rate
                                // label, which is the cheapest only under the default order.
                                Apartment.DisplayLowestAvailableRate = Apartment.RatePlan.FirstOrDefault().DisplayTotalStayRatePrefCurr;
                            }
                            // Amenity group titles get a capitalized first letter, or empty when
                            // there is no group reference; the list is built only to run the
                            // lambda.
                            Apartment.AmenityGroups.Select(amenityGrp =>
                            {
                                amenityGrp.DisplayAmenityTitle = string.IsNullOrEmpty(amenityGrp.RefAmenityGroup) ? string.Empty : amenityGrp.RefAmenityGroup.FirstCharToUpper();
                                return amenityGrp.DisplayAmenityTitle;
                            }).ToList();
                            return Apartment;
                        }).ToList();
                        // The filtered list starts as the full apartment list and is narrowed only
                        // when filters are already selected.
                        ApartmentInfoModel.FilteredApartmentsList = ApartmentInfoModel.BookingSearchResultResponse.PropertyList[0].Apartments;
                        if (ApartmentInfoModel.SelectedFilters?.Count > 0)
                        {
                            ApartmentInfoModel.FilterApartmentList();
                        }
                        if (IsFromBookingCart)
                        {
                            // Cart data is processed only after the apartment list and filters are
                            // ready, since it works on that formatted data.
                            ApartmentInfoModel.ProcessBookingCartData();
                        }
                    }
                    else
                    {
                        // When the property has no apartments, outside manage reservation and
                        // unless IsNoRateAvailable is set, the search falls back to the property's
                        // city: filters are cleared, the city becomes the destination, and no-room
                        // flags are raised.
                        if(!IsNoRateAvailable && NBJourneyType != NativeBookingJourneyType.BookingFromManageReservation)
                        {
                            ApartmentInfoModel.SelectedFilters?.Clear();
                            PropertyInfoModel.SelectedDestinationType = NativeBookingSearchDestination.CityDestination;
                            IsNoRoomAvailableForSelectedProperty = true;
                            IsProcessPropertyListForSelectedProperty = IsNoRoomAvailableForSelectedProperty;
                            DisplayDestinationName = ApartmentInfoModel.BookingSearchResultResponse?.PropertyList?[0].City;
                            PropertyInfoModel.DisplayDestinationName = ApartmentInfoModel.BookingSearchResultResponse?.PropertyList?[0].City;

                            // The city filter list is awaited before the destination input and
                            // property name are updated.
                            await GetFilterList(NativeBookingSearchDestination.CityDestination,
                                               ApartmentInfoModel.BookingSearchResultResponse?.PropertyList?[0].City,
                                               ApartmentInfoModel.BookingSearchResultResponse?.PropertyList?[0].City);
                            //updating destination name with the name
                            SelectedDestionationInput = ApartmentInfoModel.BookingSearchResultResponse?.PropertyList?[0].City;
                            PropertyInfoModel.SelectedPropertyName = ApartmentInfoModel.BookingSearchResultResponse?.PropertyList?[0].PropertyName;
                        }
                    }

                    // The selected voucher takes the card BIN list and minimum payment amount from
                    // the first property for later payment checks.
                    if (VoucherInfoModel.SelectedVoucher != null)
                    {
                        VoucherInfoModel.SelectedVoucher.CCbinsupportedCardList = ApartmentInfoModel.BookingSearchResultResponse.PropertyList[0].CCbinsupportedCardList;
                        VoucherInfoModel.SelectedVoucher.MinimumPaymentAmount = ApartmentInfoModel.BookingSearchResultResponse.PropertyList[0].MinimumPaymentAmount;
                    }
                }
                else
                {
                    // On failure, the error message body is parsed as the same response type to
                    // read its error code.
                    ApartmentInfoModel.BookingSearchResultResponse = JsonConvert.DeserializeObject<BookingSearchResultResponse>(propertyListResult.ErrorMessage,
                        new JsonSerializerSettings
                        {
                            Error = HandleDeserializationError
                        });
                    // Codes 369 and 360 map to the code-not-configured message and 370 to the
                    // voucher-not-applicable message; any other code leaves the message empty.
                    if (ApartmentInfoModel.BookingSearchResultResponse?.ErrorCode == "369" ||
                        ApartmentInfoModel.BookingSearchResultResponse?.ErrorCode == "360")
                    {
                        ErrorMsg = Language.NB_Property_List_Valid_Promo_or_corporate_code_Note_configured_for_Property;
                    }
                    else if (ApartmentInfoModel.BookingSearchResultResponse?.ErrorCode == "370")
                    {
                        ErrorMsg = Language.NB_Search_Result_and_voucher_validation_voucher_not_applicable;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are reported to crash analytics and to the log, and the method then
                // returns whatever message was set before the failure, often empty.
                CrashAnalytics(ex, new Dictionary<string, string>() { { "Method Name", "GetApartmentList" } });
                CommonUtility.ReportLog(ex, "GetApartmentList");
            }
            finally
            {
                IsBusy = false;
            }
            return ErrorMsg;
        }
    }
}
