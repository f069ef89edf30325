/*
 * Prepares booking search results for display by filling Display* fields on properties, apartments
 * and rate plans, mostly in place. PropertyState.PrepareProperty writes the property's currency,
 * participation and PASR/CASR flags onto the owning view model and a shared RoomListState.
 * RoomListState.PrepareApartment then reshapes one apartment's gallery, amenities, availability
 * text and rate plans. It passes each rate plan through a RatePlanState that formats amounts and
 * builds tags. SelectedRoomMatch and AddOnMatch hold a selected room or plan so their methods can
 * serve as predicates when matching cart items, selections and add-ons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite.LanguageBundel;
using DALVIREN.Core.Models.Output;
using static DALVIREN.Core.Helpers.OtherExts;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.iOS.Helper;

namespace DALVIREN.Core.ViewModels.BookModule
{
    public partial class NativeBookingViewModel : BaseViewModel<LangNativeBooking>
    {
        private sealed partial class RoomListState
        {
            /// <summary>
            /// Mutates the given apartment and returns the same instance, so it can be used
            /// directly as a Select projection over a list of apartments.
            /// </summary>
            internal Apartments PrepareApartment(Apartments Apartment)
            {
                if (Apartment?.GalleryImages == null)
                {
                    Apartment.GalleryImages = new List<GalleryDetails>();
                }
                else
                {
                    // ToList forces the lambda to run over every image, URL-encoding each
                    // DisplayPath; the resulting list itself is discarded.
                    Apartment.GalleryImages.Select(item =>
                    {
                        item.DisplayPath = WebUtility.UrlEncode(item.DisplayPath);
                        return item;
                    }).ToList();
                }

                // With more than four images the gallery is rebuilt so the floor plan lands fifth:
                // six images with paths plus a floor plan give four images, the floor plan, then
                // the last two, seven entries in all. Images with an empty Path are dropped in
                // this branch only.
                if (Apartment.GalleryImages.Count > 4)
                {
                    var images = new List<GalleryDetails>();
                    images.AddRange(Apartment.GalleryImages.Where(image => !string.IsNullOrEmpty(image.Path)).Take(4));
                    if (!string.IsNullOrEmpty(Apartment.FloorPlanPath))
                    {
                        images.Add(new GalleryDetails { Path = Apartment.FloorPlanPath });
                    }
                    images.AddRange(Apartment.GalleryImages.Where(image => !string.IsNullOrEmpty(image.Path)).Skip(4));
                    Apartment.GalleryImages = images;
                }
                else if (Apartment.GalleryImages.Count == 0)
                {
                    // An empty gallery always gets one entry, either the thumbnail or the
                    // "/unavailable" placeholder path, so later code never sees zero images here.
                    if (string.IsNullOrEmpty(Apartment.ThumbnailImage))
                    {
                        Apartment.GalleryImages.Add(new GalleryDetails { Path = "/unavailable" });
                    }
                    else
                    {
                        Apartment.GalleryImages.Add(new GalleryDetails { Path = Apartment.ThumbnailImage });
                        Apartment.GalleryImages.Select(item =>
                        {
                            item.DisplayPath = WebUtility.UrlEncode(item.DisplayPath);
                            return item;
                        }).ToList();
                    }
                    if (!string.IsNullOrEmpty(Apartment.FloorPlanPath))
                    {
                        Apartment.GalleryImages.Add(new GalleryDetails { Path = Apartment.FloorPlanPath });
                    }
                }
                else if (!string.IsNullOrEmpty(Apartment.FloorPlanPath))
                {
                    // With one to four images the floor plan, if any, is simply appended at the
                    // end, and images with an empty Path are kept.
                    Apartment.GalleryImages.Add(new GalleryDetails { Path = Apartment.FloorPlanPath });
                }

                if (Apartment?.FeaturedAmeneties == null)
                {
                    Apartment.FeaturedAmeneties = new List<Amenities>();
                }
                // Featured amenities are gathered from every group and appended to whatever the
                // list already held; only amenities whose FeaturedAmenities text is non-empty
                // qualify.
                foreach (AmenityGroups group in Apartment.AmenityGroups)
                {
                    Apartment.FeaturedAmeneties.AddRange(group.Amenities.Where(t => !string.IsNullOrEmpty(t.FeaturedAmenities)));
                }
                // Sorting is by the FeaturedAmenities text itself, so the display order follows
                // that string.
                Apartment.FeaturedAmeneties = Apartment.FeaturedAmeneties.OrderBy(o => o.FeaturedAmenities).ToList();

                // The remaining-unit notice shows only for counts 1 to 5: "3" shows the count
                // message, "1" the single-room message, and "0" or "6" hide it. A non-numeric
                // value makes Convert.ToInt32 throw a FormatException.
                Apartment.IsDisplayNoOfUnitRemaining = !string.IsNullOrEmpty(Apartment.NoOfUnitRemaining)
                    && Convert.ToInt32(Apartment.NoOfUnitRemaining) > 0
                    && !(Convert.ToInt32(Apartment.NoOfUnitRemaining) > 5);
                if (Apartment.IsDisplayNoOfUnitRemaining)
                {
                    // The count format string receives the parsed number, so "04" is shown as 4.
                    Apartment.DisplayNoOfUnitRemaining = Convert.ToInt32(Apartment.NoOfUnitRemaining) > 1
                        ? string.Format(Owner.Language.NB_Appartment_List_Last_rooms_count, Convert.ToInt32(Apartment.NoOfUnitRemaining))
                        : Owner.Language.NB_Appartment_List_Last_room_Available;
                }

                // Participation is read from the first property of the search response rather than
                // from the apartment, so PropertyList must have at least one entry.
                if (!Owner.ApartmentInfoModel.BookingSearchResultResponse.PropertyList[0].DalvirenParticipating)
                {
                    Apartment.DisplayNonDALVIRENParticipatingMsg = Owner.Language.NB_Appartment_List_DALVIREN_Non_Participating_Msg_text;
                }

                if (!string.IsNullOrEmpty(Apartment.RoomInformation.ToString()))
                {
                    // Room information is shown as plain text with HTML tags stripped.
                    Apartment.DisplayRoomInformation = OtherExts.RemoveHtmlTags(Apartment.RoomInformation.ToString());
                }

                if (!string.IsNullOrEmpty(Owner.ApartmentInfoModel.BookingSearchResultResponse.PropertyList?[0].Brandlogo))
                {
                    // The brand logo path from the first property is turned into a full address by
                    // prefixing the configured live domain.
                    Apartment.DisplayBrandlogo = string.Concat(DalvirenConfig.BaseLiveDomain, Owner.ApartmentInfoModel.BookingSearchResultResponse.PropertyList?[0].Brandlogo);
                }

                if (Apartment?.RatePlan?.Count > 0)
                {
                    var ratePlanState = new RatePlanState { Apartment = Apartment, RoomList = this };
                    // PrepareRatePlan reads IsDalvirenParticipatingProp, IsPASR and IsCASR from this
                    // RoomListState. These are set by PropertyState.PrepareProperty, so the
                    // property must be prepared before its apartments.
                    Apartment.RatePlan = Apartment.RatePlan.Select(ratePlanState.PrepareRatePlan).ToList();

                    // Rate plans are sorted three ways. With an offer that has no promotion code,
                    // app-exclusive plans come first. With a corporate code, corporate rates come
                    // first. In both cases ties go by preferred-currency total, then plan name.
                    if (Owner.DalvirenOffer != null && string.IsNullOrEmpty(Owner.DalvirenOffer.PromotionCode))
                    {
                        Apartment.RatePlan = Apartment.RatePlan
                            .OrderByDescending(o => o.IsAppExclusive)
                            .ThenBy(o => OtherExts.ToDouble(o.TotalStayRatePrefCurr))
                            .ThenBy(o => o.RatePlanName)
                            .ToList();
                    }
                    else if (Owner.IsCorporateCodeApplied)
                    {
                        Apartment.RatePlan = Apartment.RatePlan
                            .OrderByDescending(o => o.IsCorporateRate)
                            .ThenBy(o => OtherExts.ToDouble(o.TotalStayRatePrefCurr))
                            .ThenBy(o => o.RatePlanName)
                            .ToList();
                    }
                    else
                    {
                        // Without an offer or corporate code, plans sort by total stay rate, using
                        // the property-currency total when LoginType is its default value and the
                        // preferred-currency total otherwise.
                        Apartment.RatePlan = Apartment.RatePlan
                            .OrderBy(o => Owner.LoginType == default ? OtherExts.ToDouble(o.TotalStayRate) : OtherExts.ToDouble(o.TotalStayRatePrefCurr))
                            .ThenBy(o => o.RatePlanName)
                            .ToList();
                    }
                    // The displayed lowest rate is simply the first plan after sorting, so in the
                    // offer and corporate branches an app-exclusive or corporate plan is chosen
                    // ahead of a cheaper plan of another kind.
                    Apartment.DisplayLowestAvailableRate = Apartment.RatePlan.FirstOrDefault().DisplayTotalStayRatePrefCurr;
                }

                // ToList forces the assignments: each group's title becomes RefAmenityGroup with
                // its first character upper-cased, or an empty string when RefAmenityGroup is
                // missing.
                Apartment.AmenityGroups.Select(amenityGrp =>
                    amenityGrp.DisplayAmenityTitle = string.IsNullOrEmpty(amenityGrp.RefAmenityGroup)
                        ? string.Empty
                        : StringExtensions.FirstCharToUpper(amenityGrp.RefAmenityGroup)).ToList();
                return Apartment;
            }
        }

        /// <summary>
        /// Prepares one property's display fields and publishes its currency and participation
        /// flags to the shared room list and view model.
        /// </summary>
        private sealed class PropertyState
        {
            /// <summary>
            /// Wraps HTML fragments into a full page whose viewport is fixed at device width with
            /// zoom disabled and whose body uses Arial.
            /// </summary>
            private const string HtmlHeader = "<html>\r\n<head><meta name = 'viewport' content = 'width=device-width, initial-scale=1.0, maximum-scale=1.0, minimum-scale=1.0, user-scalable=no' > <style>body {font-family : Arial} </style></head>\r\n<body>";
            private const string HtmlFooter = "</body></html>";

            public bool IsCodeApplicable;
            public bool IsRateNotAvailable;
            public RoomListState RoomList;

            /// <summary>
            /// Mutates and returns the same property, so it can be used as a Select projection. Its
            /// writes to RoomList and RoomList.Owner are global to the booking flow, so the last
            /// property prepared wins.
            /// </summary>
            internal BookingPropertyList PrepareProperty(BookingPropertyList Property)
            {
                // Null or empty text passes through unchanged, so a null ChildrenAndExtraBed stays
                // null instead of becoming an empty page.
                Property.DisplayChildrenAndExtraBed = string.IsNullOrEmpty(Property.ChildrenAndExtraBed) ? Property.ChildrenAndExtraBed : string.Concat(HtmlHeader, Property.ChildrenAndExtraBed, HtmlFooter);
                Property.DisplayHTMLDescription = string.IsNullOrEmpty(Property.Description) ? Property.Description : string.Concat(HtmlHeader, Property.Description, HtmlFooter);
                // DisplayDescription is the plain-text counterpart of DisplayHTMLDescription
                // above.
                Property.DisplayDescription = OtherExts.RemoveHtmlTags(Property.Description);
                Property.DisplayCancellationPolicy = string.IsNullOrEmpty(Property.CancellationPolicy) ? string.Empty : OtherExts.RemoveHtmlTags(Property.CancellationPolicy);

                // A missing or empty gallery is replaced by a single entry, the new thumbnail or
                // the "/unavailable" placeholder path.
                if (Property?.GalleryDetails == null || Property.GalleryDetails.Count == 0)
                {
                    Property.GalleryDetails = new List<GalleryDetails>();
                    if (string.IsNullOrEmpty(Property.NewPropertyThumbnail))
                    {
                        Property.GalleryDetails.Add(new GalleryDetails { Path = "/unavailable" });
                    }
                    else
                    {
                        Property.GalleryDetails.Add(new GalleryDetails { Path = Property.NewPropertyThumbnail });
                    }
                }
                Property.GalleryDetails = Property.GalleryDetails.Select(item =>
                {
                    item.DisplayPath = WebUtility.UrlEncode(item.DisplayPath);
                    return item;
                }).ToList();

                // Facility entries with neither a description nor a thumbnail are removed; the
                // null-conditional calls skip this when Facilities or its list is null.
                Property.Facilities?.FacilityDetails?.RemoveAll(item => string.IsNullOrEmpty(item.Description) && string.IsNullOrEmpty(item.ThumbnailImage));

                // These assignments feed later steps: PrefCurrencyConversionRate and
                // PropertyCurrencyCode are read by the owner's amount formatting, and the RoomList
                // flags by PrepareRatePlan.
                RoomList.Owner.PrefCurrencyConversionRate = Property.PrefCurrencyConversionRate;
                RoomList.Owner.PropertyCurrencyCode = Property.Currency;
                RoomList.IsDalvirenParticipatingProp = Property.DalvirenParticipating;
                IsCodeApplicable = Property.IsCodeValid;
                // This is a string comparison, so only exactly "0.00" marks the rate as
                // unavailable; "0" or "0.0" do not.
                IsRateNotAvailable = Property.TotalStayRate == "0.00";
                RoomList.IsPASR = Property.IsPASR;
                RoomList.IsCASR = Property.IsCASR;
                return Property;
            }
        }

        /// <summary>
        /// Created once per apartment in PrepareApartment; Apartment supplies the room type code
        /// and RoomList supplies the owner and the property flags.
        /// </summary>
        private sealed class RatePlanState
        {
            public Apartments Apartment;
            public RoomListState RoomList;

            internal RatePlan PrepareRatePlan(RatePlan rate)
            {
                NativeBookingViewModel viewModel = RoomList.Owner;

                // All four amounts are formatted through the owner's GetAmountString with an empty
                // second argument.
                rate.DisplayPerNightRate = viewModel.GetAmountString(rate.PerNightRate, "");
                rate.DisplayTotalStayRate = viewModel.GetAmountString(rate.TotalStayRate, "");
                rate.DisplayPerNightRatePrefCurr = viewModel.GetAmountString(rate.PerNightRatePrefCurr, "");
                rate.DisplayTotalStayRatePrefCurr = viewModel.GetAmountString(rate.TotalStayRatePrefCurr, "");
                // Strikethrough rates stay empty when no source value exists, rather than being
                // formatted.
                rate.DisplayStrikethroughRate = string.IsNullOrEmpty(rate.StrikethroughRate) ? string.Empty : viewModel.GetAmountString(rate.StrikethroughRate, "");
                rate.DisplayStrikethroughRatePrefCurr = string.IsNullOrEmpty(rate.StrikethroughRatePrefCurr) ? string.Empty : viewModel.GetAmountString(rate.StrikethroughRatePrefCurr, "");
                rate.DisplaySavePercentage = string.Format(viewModel.Language.NB_Appartment_List_Save_Percentage, rate.SavePercentage);
                rate.NotInclusiveTaxesAndFeesMsg = viewModel.Language.NB_Appartment_List_Not_inclusive_of_taxes_and_fees;
                rate.RatePlanDescription = OtherExts.RemoveHtmlTags(rate.RatePlanDescription);
                // DisplayRateTags is rebuilt from scratch on each call. Tags are added in a fixed
                // order: non-refundable, then voucher, then app or mobile exclusive.
                rate.DisplayRateTags = new List<string>();
                if (rate.NonRefundable)
                {
                    rate.DisplayRateTags.Add(viewModel.Language.NB_Appartment_List_rate_tag_nonRefundable);
                }
                if (string.IsNullOrEmpty(rate.TotalTaxPrefCurrency))
                {
                    // A missing preferred-currency tax is normalised to "0" so later consumers
                    // always receive a value.
                    rate.TotalTaxPrefCurrency = "0";
                }
                // Reward-point messages and no-point voucher tags apply only to properties that
                // take part in DALVIREN.
                if (RoomList.IsDalvirenParticipatingProp)
                {
                    rate.DisplayEarnUptoPoints = viewModel.ApartmentInfoModel.EarnPointMessageInRoomList(rate, RoomList.IsPASR, RoomList.IsCASR, viewModel.IsCorporateCodeApplied);
                    string voucherTag = viewModel.ApartmentInfoModel.NoPointVoucherTagInRoomList(rate, RoomList.IsPASR, RoomList.IsCASR, viewModel.IsCorporateCodeApplied);
                    if (!string.IsNullOrEmpty(voucherTag))
                    {
                        rate.DisplayRateTags.Add(voucherTag);
                    }
                }
                // The app-exclusive tag is only possible when the plan is also mobile-exclusive;
                // otherwise the mobile-exclusive tag is used.
                if (rate.IsMobileExclusive)
                {
                    if (rate.IsAppExclusive)
                    {
                        rate.DisplayRateTags.Add(viewModel.Language.NB_Appartment_List_rate_tag_App_exclusive);
                    }
                    else
                    {
                        rate.DisplayRateTags.Add(viewModel.Language.NB_Appartment_List_rate_tag_Mobile_exclusive);
                    }
                }
                rate.RoomTypeCode = Apartment.ApartmentType;
                // Only the first marker found is removed, and surrounding spaces stay: "Flex (NP)"
                // becomes "Flex ", while "Flex (NP)(NB)" keeps "(NB)".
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
                // The tax wording depends on TotalTax in the property currency being above zero,
                // not on TotalTaxPrefCurrency.
                rate.DisplayTaxIncludeExcludeMsg = OtherExts.ToDouble(rate.TotalTax) > 0d
                    ? viewModel.Language.NB_Appartment_List_Not_inclusive_of_taxes_and_fees
                    : viewModel.Language.NB_Appartment_List_inclusive_of_taxes_and_fees;
                // With a corporate code and a CCOptional payment type, the messages are written
                // onto the shared ApartmentInfoModel, so the last such plan processed determines
                // what is shown.
                if (viewModel.IsCorporateCodeApplied)
                {
                    if (rate.RatePlanPaymentType.Equals(NativeBookingRoomPaymentType.CCOptional.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        viewModel.ApartmentInfoModel.DisplayCcOptionalReservationMessage = !string.IsNullOrEmpty(rate.CcOptionalReservationMessage) ? OtherExts.RemoveHtmlTags(rate.CcOptionalReservationMessage) : string.Empty;
                        viewModel.ApartmentInfoModel.DisplayCcOptionalSummaryMessage = !string.IsNullOrEmpty(rate.CcOptionalSummaryMessage) ? OtherExts.RemoveHtmlTags(rate.CcOptionalSummaryMessage) : string.Empty;
                    }
                }
                if (rate.Taxes != null)
                {
                    // ToList forces each tax's CalculatedTaxAmount to start as its TaxAmount.
                    rate.Taxes.Select(Tax =>
                    {
                        Tax.CalculatedTaxAmount = Tax.TaxAmount;
                        return Tax;
                    }).ToList();
                }
                if (viewModel.VoucherInfoModel.IsVoucherCodeApplied)
                {
                    // The voucher category is compared case-insensitively, so "Rate" and
                    // "DISCOUNT_RATE" both qualify.
                    if (viewModel.VoucherInfoModel.SelectedVoucher.Category.Equals("rate", StringComparison.OrdinalIgnoreCase)
                        || viewModel.VoucherInfoModel.SelectedVoucher.Category.Equals("discount_rate", StringComparison.OrdinalIgnoreCase))
                    {
                        // Under a rate voucher, a total of exactly "0.00" yields the
                        // rate-not-available message on this plan.
                        if (rate.TotalStayRate == "0.00")
                        {
                            rate.RoomAmountNotAvailableErrMsg = viewModel.Language.NB_Room_Rate_not_available_message;
                        }
                    }
                }
                return rate;
            }
        }

        /// <summary>
        /// Holds the chosen room and plan so its methods can be passed as predicates to LINQ over
        /// cart items or selections.
        /// </summary>
        private sealed class SelectedRoomMatch
        {
            public Apartments SelectedRoom;
            public RatePlan SelectedRatePlan;

            internal bool MatchesCartItem(CartItemsResponse item)
            {
                // A cart item matches only if room type, apartment name and rate plan code all
                // agree with the selection.
                return item.RoomTypeCode == SelectedRoom.ApartmentType
                    && item.ApartmentName == SelectedRoom.ApartmentName
                    && item.RatePlanCode == SelectedRatePlan.RatePlanCode;
            }

            internal bool MatchesSelection(KeyValuePair<Apartments, RatePlan> kv)
            {
                // Selection entries are matched on apartment name and plan code only; the room
                // type is not compared.
                return kv.Key.ApartmentName == SelectedRoom.ApartmentName
                    && kv.Value.RatePlanCode == SelectedRatePlan.RatePlanCode;
            }
        }

        private sealed partial class AddOnMatch
        {
            public KeyValuePair<Apartments, RatePlan> item;
            public NativeBookingViewModel Owner;

            internal bool MatchesRatePlan(AddOnList AddOnItem)
            {
                // An add-on with an empty RatePlanCode never matches, even when the item's plan
                // code is also empty.
                return !string.IsNullOrEmpty(AddOnItem.RatePlanCode) && AddOnItem.RatePlanCode == item.Value.RatePlanCode;
            }
        }
    }
}
