/*
 * Recomputes the booking's price split on the server and copies the result back into the room,
 * payment and voucher state. PriceDistribution builds one request folio per selected room, in
 * display order, from room rates, selected add-ons, the points slider and any voucher or promo
 * settings. On a successful response it reads the returned folio at the same index for each room.
 * From those it fills per-room redeemed amounts, total charges, pay-now or pay-later amounts,
 * formatted nightly dates and add-on titles. It then sets the overall totals, the card-optional
 * flag, bonus point totals and the amount due. It returns true only when the service call
 * succeeds; no network, a failed response or a thrown exception all give false, and IsBusy is
 * cleared in every case.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.Output;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace DALVIREN.Core.ViewModels.BookModule
{
    public partial class NativeBookingViewModel
    {
        /// <summary>
        /// Passing IsRemoveVoucher as true prices the booking as if no voucher were selected. The
        /// selected voucher, voucher code and voucher journey state are cleared only after the
        /// server call succeeds, so a failed call leaves the voucher in place.
        /// </summary>
        public async Task<bool> PriceDistribution(bool IsRemoveVoucher = false)
        {
            bool IsSuccess = false;
            // Running totals for prepaid (pay now) and pay-later rooms, accumulated in the
            // per-room loop after the response arrives.
            double totalPayable = 0, totalOutstanding = 0;
            try
            {
                // Returns false before IsBusy is set; the finally block still runs and sets IsBusy
                // to false.
                if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
                {
                    return IsSuccess;
                }
                // Ensures later reads of the response object have an instance even before the
                // first successful call.
                if (PaymentInfoModel.PriceDistributionResponse == null)
                {
                    PaymentInfoModel.PriceDistributionResponse = new Models.Output.NativeBookingPriceDistributionResponse();
                }

                IsBusy = true;
                var PriceDistributionRequest = new NativeBookingPriceDistributionRequest();
                {
                    PriceDistributionRequest.MemberId = this.User?.profile?.memberId ?? string.Empty;
                    PriceDistributionRequest.Language = this.UserLanguage ?? "ZH";
                    PriceDistributionRequest.Token = User?.token;
                    // Long currencies send a whole-number redeemed amount; others keep decimals.
                    // For example, a slider amount of "1234.6" is sent as "1235" for a long
                    // currency and as "1234.6" otherwise.
                    if (CommonUtility.IsLongCurrency( PropertyCurrencyCode))
                    {
                        // Sends 0 only when the slider amount is not a number and the slider
                        // points are exactly "0"; in every other case the parsed amount is rounded
                        // to an Int32.
                        var availableAmount = double.IsNaN(SliderAmountredeemed.ToDouble()) && SliderPointsReedemed == "0" ? 0 : Convert.ToInt32(SliderAmountredeemed.ToDouble());
                        PriceDistributionRequest.TotalAmountRedeemed = availableAmount.ToString(CultureInfo.InvariantCulture);
                    }

                    else
                    {
                        var availableAmount = double.IsNaN(SliderAmountredeemed.ToDouble()) && SliderPointsReedemed == "0" ? 0 : SliderAmountredeemed.ToDouble();
                        PriceDistributionRequest.TotalAmountRedeemed = availableAmount.ToString(CultureInfo.InvariantCulture);
                    }



                    // The journey is "modify" only when booking from Manage Reservation; every
                    // other journey type is sent as "initiate".
                    PriceDistributionRequest.Journey = NBJourneyType == NativeBookingJourneyType.BookingFromManageReservation ? "modify" : "initiate";
                    // When modifying a reservation, the voucher amounts already tagged to existing
                    // confirmations are copied into the request so the server can take them into
                    // account.
                    if (NBJourneyType == NativeBookingJourneyType.BookingFromManageReservation && ModifyReservation?.VoucherTaggedReservationList != null && ModifyReservation.VoucherTaggedReservationList.Count > 0)
                    {
                        if (PriceDistributionRequest.VoucherTaggedReservationList == null)
                        {
                            PriceDistributionRequest.VoucherTaggedReservationList = new List<NBVoucherTaggedReservationDetails>();
                        }
                        foreach (var item in ModifyReservation.VoucherTaggedReservationList)
                        {
                            PriceDistributionRequest.VoucherTaggedReservationList.Add(new NBVoucherTaggedReservationDetails()
                            {
                                ConfirmationNumber = item.ConfirmationNo,
                                VoucherRedemptionAmount = item.VoucherRedemptionAmount,
                                TotalBookingAmount = item.TotalBookingAmount
                            });
                        }
                    }
                    //Apply Voucher Specific changes
                    if (!IsRemoveVoucher && VoucherInfoModel.SelectedVoucher != null)
                    {
                        // The category drives which voucher fields are filled. Free-stay and
                        // package vouchers send only the total voucher amount in property
                        // currency; other categories send the redeem amount, discount rate and
                        // minimum spend.
                        PriceDistributionRequest.VoucherType = VoucherInfoModel.SelectedVoucher.Category;
                        if (VoucherInfoModel.SelectedVoucher.Category.Equals("free-stay", StringComparison.OrdinalIgnoreCase) || VoucherInfoModel.SelectedVoucher.Category.Equals("package", StringComparison.OrdinalIgnoreCase))
                        {
                            PriceDistributionRequest.VoucherAmount = PaymentInfoModel.TotalVoucherPropertyCurrencyAmount;
                        }
                        else
                        {
                            PriceDistributionRequest.VoucherAmount = VoucherInfoModel.VoucherRedeemAmount.ToString(CultureInfo.InvariantCulture);
                            PriceDistributionRequest.DiscountRate = VoucherInfoModel.SelectedVoucher.DiscountPercentage.ToString(CultureInfo.InvariantCulture);
                            // In the modify journey, a positive minimum spend stored on the
                            // existing reservation takes priority over the voucher's own minimum
                            // spend.
                            if (NBJourneyType == NativeBookingJourneyType.BookingFromManageReservation && ModifyReservation.MinSpendAmount > 0)
                            {
                                PriceDistributionRequest.VoucherMinSpend = ModifyReservation.MinSpendAmount;
                            }
                            else
                            {
                                PriceDistributionRequest.VoucherMinSpend = VoucherInfoModel.SelectedVoucher.MinSpent;
                            }
                        }
                        // The minimum payment comes from the reservation or the voucher only for
                        // cash or discount vouchers without a promo code. Otherwise it falls back
                        // to the first property in the search result.
                        if (!IsPromoCodeApplied && VoucherInfoModel.IsCashOrDiscountVoucher(VoucherInfoModel.SelectedVoucher.Category))
                        {
                            if (NBJourneyType == NativeBookingJourneyType.BookingFromManageReservation && ModifyReservation.MinPaymentAmount > 0)
                            {
                                PriceDistributionRequest.MinimumPaymentAmount = ModifyReservation.MinPaymentAmount.ToString();
                            }
                            else
                            {
                                PriceDistributionRequest.MinimumPaymentAmount = VoucherInfoModel.SelectedVoucher.MinimumPaymentAmount;
                            }
                        }
                        else
                        {
                            PriceDistributionRequest.MinimumPaymentAmount = ApartmentInfoModel.BookingSearchResultResponse.PropertyList?.FirstOrDefault().MinimumPaymentAmount;
                        }
                    }
                    else if (IsPromoCodeApplied)
                    {
                        // With no voucher but a promo code applied, the property's minimum payment
                        // is sent. With neither, MinimumPaymentAmount is left unset.
                        PriceDistributionRequest.MinimumPaymentAmount = ApartmentInfoModel.BookingSearchResultResponse.PropertyList?.FirstOrDefault().MinimumPaymentAmount;
                    }

                    // Conversion rate and dollars-per-point let the server convert the redeemed
                    // amount into points per folio.
                    PriceDistributionRequest.RedeemCurrencyConversionRate = _currencyConversionRate;
                    PriceDistributionRequest.DollarPerPoint = _pointRate;
                    PriceDistributionRequest.CorporateCode = SelectedCorporateCode ?? string.Empty;
                    PriceDistributionRequest.Currency = PropertyCurrencyCode;

                    if (ApartmentInfoModel.BookingSearchResultResponse?.PropertyList != null)
                    {
                        // Participation is taken from the first property only, because the request
                        // carries a single flag for the whole booking.
                        PriceDistributionRequest.DalvirenParticipating = CommonUtility.GetFirstItem(ApartmentInfoModel.BookingSearchResultResponse.PropertyList).DalvirenParticipating;
                    }
                    PriceDistributionRequest.Folio = new List<Folio>();

                    // One folio per displayed room, added in list order. The response folio at
                    // index i is later read back as the result for room i, so the order must
                    // match.
                    foreach (var item in ApartmentInfoModel.DisplaySelectedRoomsList)
                    {
                        #region Calculate add on charges
                        // Add-on totals are per room and reset for each room.
                        double AddOnsAmount = 0;
                        double AddOnsTaxAmount = 0;
                        if (item.Value.AddOnList != null && item.Value.AddOnList.Count > 0)
                        {
                            // Select is used here only for its side effects on the two totals;
                            // ToList forces the lambda to run, and without it nothing would be
                            // added.
                            item.Value.AddOnList.Where(AddOnItem => AddOnItem.IsAddOnSelected).Select(AddOnItem =>
                            {
                                // An add-on with a non-empty airport transfer map counts only the
                                // selected option in each transfer group and returns early,
                                // skipping the pricing-type branch. If the map exists but is
                                // empty, the add-on falls through to normal pricing.
                                if (AddOnItem.AirportTransfer != null)
                                {
                                    if (AddOnItem.AirportTransfer?.Count > 0)
                                    {
                                        //From Airport
                                        foreach (var transfers in AddOnItem.AirportTransfer)
                                        {
                                            if (transfers.Value.FirstOrDefault(item => item.IsAirportTranferSelected) != null)
                                            {
                                                var SelectedAddon = transfers.Value.FirstOrDefault(item => item.IsAirportTranferSelected);
                                                AddOnsAmount += SelectedAddon.TotalPriceBeforeTax.ToDouble();
                                                AddOnsTaxAmount += SelectedAddon.TotalTaxAmount.ToDouble();
                                            }

                                        }
                                        return AddOnItem;
                                    }
                                }
                                // Per-stay and per-night add-ons already hold their full totals.
                                // For example, adult 40 plus child 10 adds 50.
                                if (AddOnItem.PricingType == AddOnsPricingType.PerStay || AddOnItem.PricingType == AddOnsPricingType.PerNight)
                                {
                                    AddOnsAmount += (AddOnItem.TotalPriceBeforeTax.ToDouble() + AddOnItem.TotalChildPriceBeforeTax.ToDouble());
                                    AddOnsTaxAmount += (AddOnItem.TotalTaxAmount.ToDouble() + AddOnItem.TotalChildTaxAmount.ToDouble());
                                }
                                else
                                {
                                    // Any other pricing type is priced per head. For example,
                                    // adult 15 for 2 adults and child 8 for 1 child gives 15×2 +
                                    // 8×1 = 38.
                                    AddOnsAmount += (AddOnItem.TotalPriceBeforeTax.ToDouble() * (AddOnItem.SelectedAdultsCount) + AddOnItem.TotalChildPriceBeforeTax.ToDouble() * (AddOnItem.SelectedChildsCount));
                                    AddOnsTaxAmount += (AddOnItem.TotalTaxAmount.ToDouble() * (AddOnItem.SelectedAdultsCount) + AddOnItem.TotalChildTaxAmount.ToDouble() * (AddOnItem.SelectedChildsCount));
                                }
                                return AddOnItem;
                            }).ToList();
                        }
                        #endregion

                        // Only accommodation and add-on charges are sent. The other charge types
                        // and the identifiers go as empty strings, which means no value at this
                        // stage of booking.
                        PriceDistributionRequest.Folio.Add(new Folio()
                        {
                            Accomm = item.Value.TotalStayRate,
                            AccommTax = item.Value.TotalTax,
                            Extras = string.Empty,
                            ExtrasTax = string.Empty,
                            Gas = string.Empty,
                            GasTax = string.Empty,
                            Pabx = string.Empty,
                            PabxTax = string.Empty,
                            Electricity = string.Empty,
                            ElectricityTax = string.Empty,
                            Water = string.Empty,
                            WaterTax = string.Empty,
                            Addons = AddOnsAmount.ToString(CultureInfo.InvariantCulture),
                            AddonsTax= AddOnsTaxAmount.ToString(CultureInfo.InvariantCulture),
                            PmsId = string.Empty,
                            ConfirmationNumber = string.Empty,
                            RatePlanIdentifier = item.Value.RatePlanIdentifier,
                            RatePlanTemplate = item.Value.RatePlanTemplate
                        });
                    }
                }
                // The response carries raw JSON in ResponseMessage, which is deserialized only
                // when IsSuccess is true.
                var response = await Service.PriceDistribution(PriceDistributionRequest);

                if (response != null && response.IsSuccess)
                {
                    // HandleDeserializationError is passed as the serializer's error callback, so
                    // it decides how bad fields in the JSON are handled.
                    PaymentInfoModel.PriceDistributionResponse = JsonConvert.DeserializeObject<NativeBookingPriceDistributionResponse>(response.ResponseMessage, new JsonSerializerSettings() { Error = HandleDeserializationError });
                    // Short day-month format for nightly rate dates. Japanese, Simplified Chinese
                    // and Korean cultures add their day and month markers as quoted literals.
                    string DateFormat = "dd MMM";
                    switch (CommonUtility.CultureInfo.Name.ToLower())
                    {
                        case "ja-jp":
                            DateFormat = "MMM'月' dd'日'";
                            break;
                        case "zh-cn":
                            DateFormat = "MMM dd'日'";
                            break;
                        case "ko-kr":
                            DateFormat = "MMM dd'일'";
                            break;
                    }


                    // Resets all four totals to "0", since both running totals are still zero
                    // here. Then, if every room is prepaid, the outstanding fields stay "0", and
                    // if every room is pay-later, the payable fields stay "0".
                    PaymentInfoModel.TotalPayableAmountPropertyCurrency = totalPayable.ToString(CultureInfo.InvariantCulture);
                    PaymentInfoModel.TotalPayablePrefCurrencyAmount = totalPayable.ToString(CultureInfo.InvariantCulture);
                    PaymentInfoModel.OutstandingAmountPropertyCurrency = totalOutstanding.ToString(CultureInfo.InvariantCulture);
                    PaymentInfoModel.OutstandingAmountPrefCurrency = totalOutstanding.ToString(CultureInfo.InvariantCulture);

                    // Index i addresses both the local room list and the response folios, which
                    // relies on the server returning folios in request order.
                    for (int i = 0; i < ApartmentInfoModel.DisplaySelectedRoomsList.Count; i++)
                    {
                        //Discount Amount and Points
                        ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.DisplayBonusPointsRedeemed =
                            GetFormattedPointsString(PaymentInfoModel.PriceDistributionResponse.Folio[i].BonusPointsRedeemed) ?? string.Empty;
                        ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.DisplayBonusAmountRedeemed =
                            GetAmountStringWithProprtyCurrency(PaymentInfoModel.PriceDistributionResponse.Folio[i].BonusAmountRedeemed) ?? string.Empty;
                        ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.BonusAmountRedeemed =
                            PaymentInfoModel.PriceDistributionResponse.Folio[i].BonusAmountRedeemed ?? string.Empty;
                        ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.CampaignName =
                            PaymentInfoModel.PriceDistributionResponse.Folio[i].CampaignName ?? string.Empty;
                        ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.DisplayAmountRedeemed =
                            PaymentInfoModel.PriceDistributionResponse.Folio[i].AmountRedeemed ?? string.Empty;
                        ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.DisplayPointsRedeemed =
                            GetFormattedPointsString(PaymentInfoModel.PriceDistributionResponse.Folio[i].PointsRedeemed) ?? string.Empty;

                        //Totals
                        double? discountEligibilityRedeemAmount = PaymentInfoModel.PriceDistributionResponse.Folio[i].AmountRedeemed?.ToDouble();
                        // Nullable doubles: if either amount is missing from the folio, the sum is
                        // null and the room total below becomes an empty string instead of a
                        // number.
                        double? bonusEligiblityRedeemAmount = PaymentInfoModel.PriceDistributionResponse.Folio[i].BonusAmountRedeemed?.ToDouble();
                        var totalEligibleRedeemAmount = discountEligibilityRedeemAmount + bonusEligiblityRedeemAmount;
                        var totalEligibleChargesAmountPropertyCurrency = totalEligibleRedeemAmount?.ToString(CultureInfo.InvariantCulture);

                        double? discountEligibilityPoints = PaymentInfoModel.PriceDistributionResponse.Folio[i].PointsRedeemed?.ToDouble();
                        double? bonusEligiblityPoints = PaymentInfoModel.PriceDistributionResponse.Folio[i].BonusPointsRedeemed?.ToDouble();
                        var totalEligiblePoints = discountEligibilityPoints + bonusEligiblityPoints;
                        var totalEligiblePointsString = totalEligiblePoints?.ToString(CultureInfo.InvariantCulture);

                        ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.TotalRedeemDALVIRENPointsChargesRoomWisePropertyCurrency = totalEligibleChargesAmountPropertyCurrency ?? string.Empty;
                        ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.TotalPointsRedeemedRoomWise = GetFormattedPointsString(totalEligiblePointsString) ?? string.Empty;
                        ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.TotalVoucherRedeemedRoomWisePropertyCurrency = PaymentInfoModel.PriceDistributionResponse.Folio[i].VoucherRedeemed ?? string.Empty;
                        // Total room charges are accommodation plus its tax plus add-ons plus
                        // their tax, all read from the server folio. For example, 100 + 10 + 20 +
                        // 2 = 132.
                        ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.TotalChargesRoomWisePropertyCurrency = (
                            PaymentInfoModel.PriceDistributionResponse.Folio[i].Accomm.ToDouble() +
                            PaymentInfoModel.PriceDistributionResponse.Folio[i].AccommTax.ToDouble() +
                            PaymentInfoModel.PriceDistributionResponse.Folio[i].Addons.ToDouble() +
                            PaymentInfoModel.PriceDistributionResponse.Folio[i].AddonsTax.ToDouble()
                            ).ToString(CultureInfo.InvariantCulture);

                        //Payable Now/Later
                        if (ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.RatePlanPaymentType.Equals(NativeBookingRatePlanPaymentType.Prepaid.ToString(), StringComparison.OrdinalIgnoreCase))
                        {
                            // Prepaid rooms pay now: charges minus points amount, bonus amount and
                            // voucher amount. For example, 132 − 30 − 5 − 10 = 87. This result is
                            // neither rounded nor clamped at zero.
                            ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.TotalPayableNowRoomWisePropertyCurrency = (
                            ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.TotalChargesRoomWisePropertyCurrency.ToDouble()
                            - PaymentInfoModel.PriceDistributionResponse.Folio[i].AmountRedeemed.ToDouble()
                            - PaymentInfoModel.PriceDistributionResponse.Folio[i].BonusAmountRedeemed.ToDouble()
                            - PaymentInfoModel.PriceDistributionResponse.Folio[i].VoucherRedeemed.ToDouble()
                            ).ToString(CultureInfo.InvariantCulture);

                            // The payable total is rewritten on every prepaid room, so after the
                            // loop it holds the sum of all prepaid rooms. The preferred-currency
                            // value is that sum times the preference rate, for example 87 × 0.75 =
                            // 65.25.
                            totalPayable = totalPayable + ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.TotalPayableNowRoomWisePropertyCurrency.ToDouble();
                            PaymentInfoModel.TotalPayableAmountPropertyCurrency = totalPayable.ToString(CultureInfo.InvariantCulture);
                            PaymentInfoModel.TotalPayablePrefCurrencyAmount = (PaymentInfoModel.TotalPayableAmountPropertyCurrency.ToDouble() * PrefCurrencyConversionRate.ToDouble()).ToString(CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            // Non-prepaid rooms are paid later. Charges and redemptions are each
                            // rounded to two decimals before subtracting to keep floating-point
                            // noise out of the displayed amount.
                            var totalCharges = Math.Round(
                            (PaymentInfoModel.PriceDistributionResponse.Folio[i].Accomm.ToDouble() +
                            PaymentInfoModel.PriceDistributionResponse.Folio[i].AccommTax.ToDouble() +
                            PaymentInfoModel.PriceDistributionResponse.Folio[i].Addons.ToDouble() +
                            PaymentInfoModel.PriceDistributionResponse.Folio[i].AddonsTax.ToDouble()), 2);

                            var totalRedeem = Math.Round((PaymentInfoModel.PriceDistributionResponse.Folio[i].AmountRedeemed.ToDouble() +
                            PaymentInfoModel.PriceDistributionResponse.Folio[i].BonusAmountRedeemed.ToDouble() +
                            PaymentInfoModel.PriceDistributionResponse.Folio[i].VoucherRedeemed.ToDouble()), 2);

                            var calculatedAmount = (totalCharges - totalRedeem);

                            // A redemption that covers or exceeds the charges shows "0" instead of
                            // a negative amount. For example, charges 50 and redeem 60 give "0".
                            ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.TotalPayableLaterRoomWisePropertyCurrency = calculatedAmount <= 0 ? "0" : calculatedAmount.ToString(CultureInfo.InvariantCulture);

                            totalOutstanding = totalOutstanding + ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.TotalPayableLaterRoomWisePropertyCurrency.ToDouble();
                            // The clamp keeps the outstanding total from showing a negative value,
                            // and the preferred-currency amount is derived from the clamped
                            // string.
                            PaymentInfoModel.OutstandingAmountPropertyCurrency = totalOutstanding < 0 ? "0" : totalOutstanding.ToString(CultureInfo.InvariantCulture);
                            PaymentInfoModel.OutstandingAmountPrefCurrency = (PaymentInfoModel.OutstandingAmountPropertyCurrency.ToDouble() * PrefCurrencyConversionRate.ToDouble()).ToString(CultureInfo.InvariantCulture);
                        }

                        //Format Nightly Rates
                        if (ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.NightlyRate != null && ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.NightlyRate.Count > 0)
                        {
                            // Mutates each nightly rate in place; ToList is needed only to run the
                            // lambda.
                            ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.NightlyRate?.Select(nightlyRate =>
                            {
                                if (!string.IsNullOrEmpty(nightlyRate.Date))
                                {
                                    // Dates containing "/" are treated as day/month/year and
                                    // parsed first; any other string is passed straight to the
                                    // formatter as year-month-day.
                                    if (nightlyRate.Date.Contains("/"))
                                    {
                                        //format in dd/mm/yyyy
                                        var date = GetDateTimeFromString(nightlyRate.Date);
                                        nightlyRate.DisplayDate = CommonUtility.GetFormattedDate(date.ToString(), DateFormat);
                                    }
                                    else
                                    {
                                        //format in yyyy-mm-dd
                                        nightlyRate.DisplayDate = CommonUtility.GetFormattedDate(nightlyRate.Date, DateFormat);
                                    }
                                }
                                nightlyRate.DisplayPriceWithTaxAndFee = nightlyRate.PriceWithTaxAndFee;
                                return nightlyRate;
                            }).ToList();
                        }
                        else
                        {
                            // Rooms without rates get an empty list instead of null, so later
                            // readers can enumerate it without a null check.
                            ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.NightlyRate = new List<NightlyRate>();
                        }

                        //Format Add Ons
                        if (ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.AddOnList != null && ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.AddOnList.Count > 0)
                        {
                            // The selected add-on list is rebuilt from scratch on every call, so
                            // repeated price calls do not add the same add-on twice.
                            if (ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.SelectedAddOnList == null)
                            {
                                ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.SelectedAddOnList = new List<AddOnList>();
                            }
                            else
                            {
                                ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.SelectedAddOnList.Clear();
                            }
                            // Builds the display list of selected add-ons; like the totals pass
                            // above, ToList is what executes the lambda.
                            ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.AddOnList.Where(AddOnItem => AddOnItem.IsAddOnSelected).Select(AddOnItem =>
                            {
                                if (AddOnItem.AirportTransfer != null)
                                {
                                    if (AddOnItem.AirportTransfer?.Count > 0)
                                    {
                                        //From Airport
                                        foreach (var transfers in AddOnItem.AirportTransfer)
                                        {
                                            // Each selected transfer option is copied into a new
                                            // AddOnList and uses its own title unchanged.
                                            if (transfers.Value.FirstOrDefault(item => item.IsAirportTranferSelected) != null)
                                            {
                                                var SelectedAddon = new AddOnList();
                                                SelectedAddon.CopyPropertiesFrom(transfers.Value.FirstOrDefault(item => item.IsAirportTranferSelected));
                                                SelectedAddon.DisplayTitle = SelectedAddon.Title;
                                                ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.SelectedAddOnList.Add(SelectedAddon);
                                            }

                                        }
                                    }
                                    else if (AddOnItem.SelectedChildsCount > 0 || AddOnItem.SelectedAdultsCount > 0)
                                    {
                                        AddOnList objAddOnList = new AddOnList();
                                        objAddOnList.CopyPropertiesFrom(AddOnItem);
                                        var countGuest = AddOnItem.SelectedChildsCount + AddOnItem.SelectedAdultsCount;
                                        var title = objAddOnList.Title;
                                        objAddOnList.DisplayTitle = countGuest + "x " + title;
                                        ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.SelectedAddOnList.Add(objAddOnList);
                                    }
                                    else
                                    {
                                        // An add-on with no guest counts is added as the same
                                        // instance, not a copy, so changes to it also show in
                                        // AddOnList.
                                        ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.SelectedAddOnList.Add(AddOnItem);
                                    }

                                }
                                else if (AddOnItem.SelectedChildsCount > 0 || AddOnItem.SelectedAdultsCount > 0)
                                {
                                    AddOnList objAddOnList = new AddOnList();
                                    objAddOnList.CopyPropertiesFrom(AddOnItem);
                                    var countGuest = AddOnItem.SelectedChildsCount + AddOnItem.SelectedAdultsCount;
                                    var title = objAddOnList.Title;
                                    objAddOnList.DisplayTitle = countGuest + "x " + title;
                                    ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.SelectedAddOnList.Add(objAddOnList);
                                }
                                else
                                {
                                    ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.SelectedAddOnList.Add(AddOnItem);
                                }

                                return AddOnItem;
                            }).ToList();
                        }


                        //Format Voucher
                        if (VoucherInfoModel.SelectedVoucher != null && (VoucherInfoModel.SelectedVoucher.Category == "rate" || VoucherInfoModel.SelectedVoucher.Category == "discount_rate"))
                        {
                            ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.TotalVoucherRedeemedRoomWisePropertyCurrency = VoucherInfoModel.SelectedVoucher.VoucherTitle ?? VoucherInfoModel.SelectedVoucher.VoucherEnTitle;
                        }
                        else if (!string.IsNullOrEmpty(ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.TotalVoucherRedeemedRoomWisePropertyCurrency) &&
                            ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.TotalVoucherRedeemedRoomWisePropertyCurrency != "0")
                        {
                            // Other vouchers with a non-zero amount are shown as a deduction, for
                            // example "10" becomes "(-" + the formatted currency amount + ")".
                            // Empty or "0" values are left unchanged.
                            ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.TotalVoucherRedeemedRoomWisePropertyCurrency = "(-" +
                                GetAmountStringWithProprtyCurrency(ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.TotalVoucherRedeemedRoomWisePropertyCurrency) + ")";
                        }


                    }

                    // The grand total is pay now plus pay later in property currency, then
                    // converted once with the preference rate.
                    PaymentInfoModel.TotalPropertyCurrencyAmount = (PaymentInfoModel.TotalPayableAmountPropertyCurrency.ToDouble() + PaymentInfoModel.OutstandingAmountPropertyCurrency.ToDouble()).ToString(CultureInfo.InvariantCulture);
                    PaymentInfoModel.TotalChargesPrefCurrencyAmount = (PaymentInfoModel.TotalPropertyCurrencyAmount.ToDouble() * PrefCurrencyConversionRate.ToDouble()).ToString(CultureInfo.InvariantCulture);


                    //CC Optional Changes
                    ApartmentInfoModel.IsCCOptionalPayment = false;
                    // The card-optional flag is reset to false and can only become true when a
                    // corporate code is applied.
                    if (IsCorporateCodeApplied)
                    {
                        // The flag is set when every room in ViewSelectedRooms is card-optional.
                        // It is also set when some are, the card-optional rooms still owe
                        // something later, and neither prepaid nor guaranteed rooms owe anything.
                        List<KeyValuePair<Apartments, RatePlan>> OptionalPayment = ApartmentInfoModel.ViewSelectedRooms.FindAll(x => x.Value.RatePlanPaymentType.Equals(NativeBookingRoomPaymentType.CCOptional.ToString(), StringComparison.OrdinalIgnoreCase));

                        if (OptionalPayment != null && OptionalPayment.Count == ApartmentInfoModel.ViewSelectedRooms.Count)
                        {
                            ApartmentInfoModel.IsCCOptionalPayment = true;
                        }
                        else if (OptionalPayment.Count > 0)
                        {
                            // These sums read DisplaySelectedRoomsList, which was just updated
                            // from the response, while the count check above uses
                            // ViewSelectedRooms.
                            if (ApartmentInfoModel.DisplaySelectedRoomsList.FindAll(x => x.Value.RatePlanPaymentType.Equals(NativeBookingRoomPaymentType.CCOptional.ToString(), StringComparison.OrdinalIgnoreCase)).Sum(x => x.Value.TotalPayableLaterRoomWisePropertyCurrency.ToDouble()) > 0)
                            {
                                // Payable at properoty or no charges
                                var totalPrePaid = ApartmentInfoModel.DisplaySelectedRoomsList.FindAll(x => x.Value.RatePlanPaymentType.Equals(NativeBookingRoomPaymentType.Prepaid.ToString(), StringComparison.OrdinalIgnoreCase)).Sum(x => x.Value.TotalPayableNowRoomWisePropertyCurrency.ToDouble());
                                var totalGuaranteed = ApartmentInfoModel.DisplaySelectedRoomsList.FindAll(x => x.Value.RatePlanPaymentType.Equals(NativeBookingRoomPaymentType.Guaranteed.ToString(), StringComparison.OrdinalIgnoreCase)).Sum(x => x.Value.TotalPayableLaterRoomWisePropertyCurrency.ToDouble());
                                if (totalPrePaid <= 0 && totalGuaranteed <= 0)
                                {
                                    ApartmentInfoModel.IsCCOptionalPayment = true;
                                }

                            }
                        }

                    }

                    // Clears voucher state only after a successful re-price without the voucher.
                    // The Offers and Manage Reservation journeys keep their type; every other
                    // journey returns to Normal.
                    if (IsRemoveVoucher)
                    {
                        VoucherInfoModel.SelectedVoucher = null;
                        VoucherInfoModel.IsCashDiscountVoucherCodeApplied = false;
                        SelectedVoucherCode = String.Empty;
                        if (NBJourneyType != NativeBookingJourneyType.BookingFromOffers && NBJourneyType != NativeBookingJourneyType.BookingFromManageReservation)
                        {
                            NBJourneyType = NativeBookingJourneyType.Normal;
                        }
                        // Recalculated because the allowed apartment count can depend on whether a
                        // voucher is applied.
                        ApartmentInfoModel.SetMaxNoOfApartment();
                    }

                    //TotalPoints
                    ApartmentInfoModel.TotalBonusPointsRedeemed = "0";
                    // Bonus totals default to "0" and are formatted only when at least one folio
                    // has a positive bonus amount. Empty folio values count as 0.
                    ApartmentInfoModel.TotalBonusAmountRedeemed = "0";
                    ApartmentInfoModel.TotalBonusAmountToRedeem = PaymentInfoModel.PriceDistributionResponse.Folio.Sum(item => (string.IsNullOrEmpty(item.BonusAmountRedeemed) ? 0 : item.BonusAmountRedeemed.ToDouble()));
                    if (ApartmentInfoModel.TotalBonusAmountToRedeem > 0)
                    {
                        var TotalBonusPointsFormmated = PaymentInfoModel.PriceDistributionResponse.Folio.Sum(item => (string.IsNullOrEmpty(item.BonusPointsRedeemed) ? 0 : item.BonusPointsRedeemed.ToDouble())).ToString(CultureInfo.InvariantCulture);
                        ApartmentInfoModel.TotalBonusPointsRedeemed = GetFormattedPointsString(TotalBonusPointsFormmated);
                        ApartmentInfoModel.TotalBonusAmountRedeemed = GetAmountStringWithProprtyCurrency(ApartmentInfoModel.TotalBonusAmountToRedeem.ToString(CultureInfo.InvariantCulture));
                    }
                    // Points availability is refreshed before the amount due and the slider check
                    // below, which read its results.
                    GetRedeemablePoints();
                    PaymentInfoModel.AmountDueDisplay = GetAmountStringWithProprtyCurrency(CalculateAmountDue().ToString(CultureInfo.InvariantCulture));

                    // If the slider asks for more points than are now available, the redeem amount
                    // is recalculated at the available maximum and copied into the reservation
                    // fields. For example, 5000 requested with 3000 available is reduced to 3000.
                    if (SliderPointsReedemed.ToDouble() > 0 && Convert.ToInt32(SliderPointsReedemed.ToDouble()) > PaymentInfoModel.TotalPointsAvailableToRedeem)
                    {

                        GetReedemAmount(PaymentInfoModel.TotalPointsAvailableToRedeem);
                        ReservationAmountredeemed = SliderAmountredeemed;
                        ReservationPointsReedemed = SliderPointsReedemed;
                    }
                    // Set only at the end, so an exception in any of the mapping steps above
                    // returns false even though the server call itself succeeded.
                    IsSuccess = response.IsSuccess;
                }

                return IsSuccess;

            }
            catch (Exception ex)
            {
                // Errors are reported to crash analytics and the log, then swallowed, so callers
                // see only a false result.
                CrashAnalytics(ex, new Dictionary<string, string>()
                {
                    {  "Method Name", "PriceDistribution" }
                });
                CommonUtility.ReportLog(ex, "PriceDistribution");
                return IsSuccess;
            }
            finally
            {
                // Clears IsBusy on every exit, including the early offline return.
                this.IsBusy = false;
            }
        }

    }
}
