/*
 * Works out, for a native booking, whether a promo, corporate or access code is accepted, what
 * share of the total can be paid with points, and how many points the member may redeem.
 * CheckCodePrefix sends the code to the booking service and reports whether the response marks it
 * valid. SetRedeemableAmount writes currency totals into PaymentInfoModel from the selected rooms,
 * the voucher and the add-ons. GetRedeemablePoints then adds up the point prices of rooms and
 * add-ons and applies any promo, voucher or bonus adjustments. The result is capped at the
 * member's balance, read from the cached dashboard profile.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite.LanguageBundel;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.Services.BookingService;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Core.ViewModels.BookModule.NativeBooking;
using Newtonsoft.Json;

namespace DALVIREN.Core.ViewModels.BookModule
{
    public partial class NativeBookingViewModel : BaseViewModel<LangNativeBooking>
    {
        //Promocode, Corp Code or Access Code Prefix check
        public async Task<bool> CheckCodePrefix(NativeBookingCodeType CodeType, string CodeValue)
        {
            // Stays false unless a successfully parsed response has IsValid set, so offline,
            // failed and exception paths all report the code as not accepted.
            bool IsSuccess = false;

            try
            {
                // Returns before IsBusy is raised; the finally block still runs and sets it to
                // false.
                if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable) return IsSuccess;

                // Raised for the service round trip and cleared in finally, whatever way the
                // method exits.
                IsBusy = true;

                // The code type is sent as the lower-cased enum name, and a missing profile sends
                // an empty member id.
                var checkCodePrefixRequest = new NativeBookingCheckCodePrefixRequest()
                {
                    MemberId = User?.profile?.memberId ?? string.Empty,
                    Token = User?.token,
                    CodeType = CodeType.ToString().ToLower(),
                    CodeValue = CodeValue
                };

                // The service result carries a success flag plus a raw JSON body in
                // ResponseMessage or ErrorMessage.
                var json = await Service.CheckCodePrefix(checkCodePrefixRequest);

                // Parse errors are routed to HandleDeserializationError rather than thrown.
                if (json != null && json.IsSuccess)
                {
                    NativeBookingCheckCodePrefixResponse checkCodePrefixResponse = JsonConvert.DeserializeObject<NativeBookingCheckCodePrefixResponse>(json.ResponseMessage,
                        new JsonSerializerSettings
                        {
                            Error = HandleDeserializationError,
                        });

                    // A null parse result counts the same as IsValid being false.
                    if (checkCodePrefixResponse != null && checkCodePrefixResponse.IsValid)
                        IsSuccess = true;
                }
                else //ErrorHandling
                    JsonConvert.DeserializeObject<NativeBookingCheckCodePrefixResponse>(json.ErrorMessage,
                        new JsonSerializerSettings
                        {
                            Error = HandleDeserializationError,
                        });

                return IsSuccess;
            }
            catch (Exception ex)
            {
                // Logged under the method name both to crash analytics and to the local log before
                // returning false.
                CrashAnalytics(ex, new Dictionary<string, string> { { "Method Name", "CheckCodePrefix" } });
                CommonUtility.ReportLog(ex, "CheckCodePrefix");

                return IsSuccess;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Fills PaymentInfoModel.TotalPointsRedeemableChargesPropertyCurrency, the currency amount
        /// that points may cover, and in the free-stay and package voucher case also the payable,
        /// total and voucher amounts. Every amount is written as an invariant-culture string.
        /// </summary>
        public void SetRedeemableAmount()
        {
            // With no rooms selected, every Count() == selectedRoomCount check below is 0 == 0, so
            // the booking is treated as all NP/NB.
            int selectedRoomCount = ApartmentInfoModel.ViewSelectedRooms.Count;
            var firstProperty = ApartmentInfoModel.BookingSearchResultResponse?.PropertyList?.FirstOrDefault();

            // Only the first property in the search result is used. A null or false participation
            // flag means nothing can be paid with points.
            if (firstProperty.DalvirenParticipating != true)
            {
                ApartmentInfoModel.IsAllSelectedRatesNPNB = true;
            }
            else if (IsCorporateCodeApplied && !firstProperty.IsPASR && !firstProperty.IsCASR)
            {
                // A corporate code on a property that is neither PASR nor CASR also rules out
                // points for every room.
                ApartmentInfoModel.IsAllSelectedRatesNPNB = true;
            }
            else if (IsCorporateCodeApplied && firstProperty.IsPASR == true && firstProperty.IsCASR != true)
            {
                // With a corporate code on a PASR-only property, a room counts as non-redeemable
                // if its rate plan is NB or NP, or its template is COBE. The flag is true only
                // when every selected room matches.
                ApartmentInfoModel.IsAllSelectedRatesNPNB = ApartmentInfoModel.ViewSelectedRooms.Where(item => (!string.IsNullOrEmpty(item.Value.RatePlanIdentifier) &&
                (item.Value.RatePlanIdentifier.Equals(NativeBookingRoomRatePlanType.NB.ToString(), StringComparison.OrdinalIgnoreCase) || item.Value.RatePlanIdentifier.Equals(NativeBookingRoomRatePlanType.NP.ToString(), StringComparison.OrdinalIgnoreCase)))
				|| item.Value.RatePlanTemplate.Equals("COBE", StringComparison.OrdinalIgnoreCase)).Count() == selectedRoomCount;
            }
            else
            {
                // Otherwise only NB and NP rate plans count, compared case-insensitively, and
                // rooms with an empty identifier never match.
                ApartmentInfoModel.IsAllSelectedRatesNPNB = ApartmentInfoModel.ViewSelectedRooms.Where(item => !string.IsNullOrEmpty(item.Value.RatePlanIdentifier) && (item.Value.RatePlanIdentifier.Equals(NativeBookingRoomRatePlanType.NB.ToString(), StringComparison.OrdinalIgnoreCase) ||
				 item.Value.RatePlanIdentifier.Equals(NativeBookingRoomRatePlanType.NP.ToString(), StringComparison.OrdinalIgnoreCase))).Count() == selectedRoomCount;

            }

            // When no room can be paid with points, the redeemable amount is zero and every other
            // payment field is left as it was.
            if (ApartmentInfoModel.IsAllSelectedRatesNPNB)
            {
                PaymentInfoModel.TotalPointsRedeemableChargesPropertyCurrency = "0.00";
                return;
            }

            // A voucher flagged with an error is handled like no voucher and falls through to the
            // final else branch.
            if (VoucherInfoModel.SelectedVoucher != null && !VoucherInfoModel.SelectedVoucher.IsVocherError)
            {
                // For free-stay and package vouchers the totals come from the per-room
                // after-voucher figures. If no rooms are selected, nothing is written.
                if (VoucherInfoModel.SelectedVoucher.Category.Equals("free-stay", StringComparison.OrdinalIgnoreCase) ||
                    VoucherInfoModel.SelectedVoucher.Category.Equals("package", StringComparison.OrdinalIgnoreCase))
                {
                    if (ApartmentInfoModel.ViewSelectedRooms != null && ApartmentInfoModel.ViewSelectedRooms.Count > 0)
                    {
                        // The pre-voucher room price plus tax, summed over the rooms; for example,
                        // rooms at 200+20 and 150+15 give 385.
                        var stayRate = ApartmentInfoModel.ViewSelectedRooms.Sum(item => item.Value.TotalStayRate.ToDouble() + item.Value.TotalTax.ToDouble());

                        // The same sum using the after-voucher rate and tax fields.
                        var afterRate = ApartmentInfoModel.ViewSelectedRooms.Sum(item => item.Value.TotalStayRateAfterVoucherApplied.ToDouble() + item.Value.TotalTaxAfterVoucherApplied.ToDouble());

                        // Only the first room's payment type decides whether the payable amount is
                        // updated, and only prepaid plans update it.
                        if (ApartmentInfoModel.ViewSelectedRooms.FirstOrDefault().Value.RatePlanPaymentType.Equals(NativeBookingRoomPaymentType.Prepaid.ToString(), StringComparison.OrdinalIgnoreCase))
                        {
                            PaymentInfoModel.TotalPayableAmountPropertyCurrency = (afterRate + AddOnsInfoModel.TotalAddOnsAmountPropertyCurrency).ToString(CultureInfo.InvariantCulture);
                        }

                        PaymentInfoModel.TotalPropertyCurrencyAmount = (afterRate + AddOnsInfoModel.TotalAddOnsAmountPropertyCurrency).ToString(CultureInfo.InvariantCulture);
                        // The voucher discount is the gap between the two sums; for example, 385
                        // before and 285 after gives 100.
                        PaymentInfoModel.TotalVoucherPropertyCurrencyAmount = (stayRate - afterRate).ToString(CultureInfo.InvariantCulture);
                        // The redeemable amount here uses the pre-voucher price plus add-ons, not
                        // the discounted total.
                        PaymentInfoModel.TotalPointsRedeemableChargesPropertyCurrency = (stayRate + AddOnsInfoModel.TotalAddOnsAmountPropertyCurrency).ToString(CultureInfo.InvariantCulture);

                        return;
                    }
                }
                else
                {
                    var totalcalculatedRate = ApartmentInfoModel.ViewSelectedRooms.Where(item =>
					!string.IsNullOrEmpty(item.Value.RatePlanIdentifier) && (item.Value.RatePlanIdentifier.Equals(NativeBookingRoomRatePlanType.NB.ToString(), StringComparison.OrdinalIgnoreCase) ||
					item.Value.RatePlanIdentifier.Equals(NativeBookingRoomRatePlanType.NP.ToString(), StringComparison.OrdinalIgnoreCase))
                    ).Sum(x => (!CommonUtility.IsLongCurrency(x.Value.CalculatedTotalStayRate) ? (x.Value.CalculatedTotalStayRate.ToDouble() + x.Value.CalculateTotalTaxValuePropertyCurrency.ToDouble())
                                 : Convert.ToInt32(x.Value.CalculatedTotalStayRate) + Convert.ToInt32(x.Value.CalculateTotalTaxValuePropertyCurrency)));

                    // Add-ons attached to NP/NB rooms cannot be paid with points either, so they
                    // join the excluded amount.
                    totalcalculatedRate = totalcalculatedRate + AddOnsInfoModel.TotalNpNbAddOnsAmountPropertyCurrency;

                    // Redeemable is the overall total minus the excluded part; for example, a
                    // total of 500 minus one NB room at 120+20 and 10 of its add-ons leaves 350.
                    PaymentInfoModel.TotalPointsRedeemableChargesPropertyCurrency = (PaymentInfoModel.TotalPropertyCurrencyAmount.ToDouble() - totalcalculatedRate).ToString(CultureInfo.InvariantCulture);
                    return;
                }
            }
            else
            {
                // Same exclusion as the voucher branch above, used when there is no usable
                // voucher.
                var totalcalculatedRate = ApartmentInfoModel.ViewSelectedRooms.Where(item =>
					!string.IsNullOrEmpty(item.Value.RatePlanIdentifier) && (item.Value.RatePlanIdentifier.Equals(NativeBookingRoomRatePlanType.NB.ToString(), StringComparison.OrdinalIgnoreCase) ||
					item.Value.RatePlanIdentifier.Equals(NativeBookingRoomRatePlanType.NP.ToString(), StringComparison.OrdinalIgnoreCase))
                ).Sum(x => (!CommonUtility.IsLongCurrency(x.Value.CalculatedTotalStayRate) ? (x.Value.CalculatedTotalStayRate.ToDouble() + x.Value.CalculateTotalTaxValuePropertyCurrency.ToDouble())
                                    : Convert.ToInt32(x.Value.CalculatedTotalStayRate) + Convert.ToInt32(x.Value.CalculateTotalTaxValuePropertyCurrency)));

                totalcalculatedRate = totalcalculatedRate + AddOnsInfoModel.TotalNpNbAddOnsAmountPropertyCurrency;

                // Depends on TotalPropertyCurrencyAmount having been filled before this method
                // runs.
                PaymentInfoModel.TotalPointsRedeemableChargesPropertyCurrency = (PaymentInfoModel.TotalPropertyCurrencyAmount.ToDouble() - totalcalculatedRate).ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Sums the point prices of the displayed rooms and their selected add-ons, then adjusts
        /// for promo codes, vouchers and redeemed bonus points. The total is capped at the member's
        /// balance and written with display strings into PaymentInfoModel. Nothing is written when
        /// no dashboard profile is cached.
        /// </summary>
        public void GetRedeemablePoints()
        {
            var TotalPoints = 0.0;
            var EarnedPoints = 0.0;
            var TotalAddOnsPoints = 0.0;
            var correctionValue = 0.0;

            // Select(...).ToList() is used only to run the lambda on each room; the rooms and
            // add-ons are returned unchanged and the lists are discarded.
            ApartmentInfoModel.DisplaySelectedRoomsList?
                 .Select(SelectedRoom =>
                 {
                     // An empty RedeemASRpoints string contributes zero points.
                     TotalPoints = TotalPoints + (string.IsNullOrEmpty(SelectedRoom.Value.RedeemASRpoints) ? 0 : SelectedRoom.Value.RedeemASRpoints.ToDouble());
                     EarnedPoints = EarnedPoints + (string.IsNullOrEmpty(SelectedRoom.Value.EarnASRpoints) ? 0 : SelectedRoom.Value.EarnASRpoints.ToDouble());

                     // NB/NP rooms keep their own room points, but their add-ons add no points.
                     bool IsNBRate = !string.IsNullOrEmpty(SelectedRoom.Value.RatePlanIdentifier) && SelectedRoom.Value.RatePlanIdentifier.Equals(NativeBookingRoomRatePlanType.NB.ToString(), StringComparison.OrdinalIgnoreCase);
                     bool IsNPRate = !string.IsNullOrEmpty(SelectedRoom.Value.RatePlanIdentifier) && SelectedRoom.Value.RatePlanIdentifier.Equals(NativeBookingRoomRatePlanType.NP.ToString(), StringComparison.OrdinalIgnoreCase);

                     if (SelectedRoom.Value.AddOnList != null && SelectedRoom.Value.AddOnList.Count > 0)
                     {
                         SelectedRoom.Value.AddOnList
                              .Where(AddOnItem => AddOnItem.IsAddOnSelected)
                              .Select(AddOnItem =>
                              {
                                  // Airport-transfer add-ons are priced per transfer group, taking
                                  // the first selected option in each group. Adult and child
                                  // counts are not used here.
                                  if (AddOnItem.AirportTransfer != null && AddOnItem.AirportTransfer?.Count > 0)
                                  {
                                      foreach (var item in AddOnItem.AirportTransfer)
                                      {
                                          // Groups with nothing selected add nothing.
                                          var selectedTransfer = item.Value.FirstOrDefault(item => item.IsAirportTranferSelected);
                                          if (selectedTransfer != null)
                                          {
                                              var selectedaddOnItem = item.Value.FirstOrDefault(item => item.IsAirportTranferSelected);

                                              TotalPoints = TotalPoints + ((IsNBRate || IsNPRate) ? 0 : selectedaddOnItem.RedeemASRpoints.ToDouble());
                                              TotalAddOnsPoints = TotalAddOnsPoints + ((IsNBRate || IsNPRate) ? 0 : selectedaddOnItem.RedeemASRpoints.ToDouble());
                                          }
                                      }
                                  }
                                  else
                                  {
                                      // An add-on on an NB/NP room adds zero points.
                                      if (IsNBRate || IsNPRate)
                                      {
                                          TotalPoints = TotalPoints + (0);
                                          TotalAddOnsPoints = TotalAddOnsPoints + (0);
                                      }
                                      else
                                      {
                                          // With no adult or child count set, the add-on is
                                          // charged its flat point price once.
                                          if (AddOnItem.SelectedAdultsCount <= 0 && AddOnItem.SelectedChildsCount <= 0)
                                          {
                                              TotalPoints = TotalPoints + (AddOnItem.RedeemASRpoints.ToDouble());
                                              TotalAddOnsPoints = TotalAddOnsPoints + (AddOnItem.RedeemASRpoints.ToDouble());
                                          }
                                          else if (AddOnItem.SelectedChildsCount > 0)
                                          {
                                              // For example, an adult price of 100 and a child
                                              // price of 50 with 2 adults and 1 child adds 250;
                                              // with 0 adults only the child part counts.
                                              TotalPoints = TotalPoints + (AddOnItem.RedeemASRpoints.ToDouble() * AddOnItem.SelectedAdultsCount) + (AddOnItem.RedeemASRpointsChild.ToDouble() * AddOnItem.SelectedChildsCount);
                                              TotalAddOnsPoints = TotalAddOnsPoints + (AddOnItem.RedeemASRpoints.ToDouble() * AddOnItem.SelectedAdultsCount) + (AddOnItem.RedeemASRpointsChild.ToDouble() * AddOnItem.SelectedChildsCount);
                                          }
                                          else
                                          {
                                              // Reached only when no children are selected and the
                                              // adult count is positive.
                                              TotalPoints = TotalPoints + (AddOnItem.RedeemASRpoints.ToDouble() * AddOnItem.SelectedAdultsCount);
                                              TotalAddOnsPoints = TotalAddOnsPoints + (AddOnItem.RedeemASRpoints.ToDouble() * AddOnItem.SelectedAdultsCount);
                                          }
                                      }
                                  }
                                  return AddOnItem;
                              }).ToList();
                     }

                     return SelectedRoom;
                 }).ToList();

            // For a promo code with a minimum payment amount and a supported card list, that
            // minimum is converted into points and taken off the total, clamped at zero.
            if (IsPromoCodeApplied)
            {
                var ccbinSupportedCard = ApartmentInfoModel.BookingSearchResultResponse.PropertyList[0]?.CCbinsupportedCardList;
                var amount = string.IsNullOrEmpty(ApartmentInfoModel.BookingSearchResultResponse.PropertyList[0]?.MinimumPaymentAmount)
                                    ? string.Empty
                                    : ApartmentInfoModel.BookingSearchResultResponse.PropertyList[0]?.MinimumPaymentAmount;

                if (amount.ToDouble() != 0 && ccbinSupportedCard != null)
                {
                    // The points value is the currency rate times the amount times the room count,
                    // divided by the point rate and floored; for example, 1.0 × 50 × 2 / 0.5 gives
                    // 200.
                    correctionValue = Convert.ToInt64(Math.Floor(_currencyConversionRate * amount.ToDouble() * ApartmentInfoModel.DisplaySelectedRoomsList.Count / _pointRate));
                }

                TotalPoints -= correctionValue;
                TotalPoints = TotalPoints >= 0 ? TotalPoints : 0;
            }

            // The member's points balance comes from the dashboard profile stored under this
            // preference key.
            var dashboardData = PreferenceDataHelper.Instance.GetObjectFromKey<MemberDashboardOutput>("MemberDashboardProfile");
            if (dashboardData != null)
            {
                if (VoucherInfoModel.SelectedVoucher != null)
                {
                    if (VoucherInfoModel.IsCashOrDiscountVoucher(VoucherInfoModel.SelectedVoucher.Category))
                    {
                        // A cash or discount voucher replaces the room-and-add-on total with the
                        // voucher's own TotalRedeemablePoints, which discards the promo
                        // subtraction made above.
                        TotalPoints = Convert.ToInt32(VoucherInfoModel.SelectedVoucher.TotalRedeemablePoints) > 0 ? Convert.ToInt32(VoucherInfoModel.SelectedVoucher.TotalRedeemablePoints) : VoucherInfoModel.SelectedVoucher.TotalRedeemablePoints;

                        // When the slider already asks for at least this many points, the promo
                        // correction is re-applied. The slider is then pulled down to the new
                        // total and the voucher amounts are recomputed for it.
                        if (Convert.ToInt32(SliderPointsReedemed) >= TotalPoints)
                        {
                            TotalPoints -= correctionValue;
                            TotalPoints = TotalPoints >= 0 ? TotalPoints : 0;

                            SliderPointsReedemed = TotalPoints.ToString(CultureInfo.InvariantCulture);
                            VoucherInfoModel.CalculateAmountForPointsExceed(TotalPoints);
                        }
                    }
                    else if (VoucherInfoModel.IsPackageOrSimilarVoucher(VoucherInfoModel.SelectedVoucher.Category))
                    {
                        // Package-type vouchers use the per-room after-voucher points.
                        // TotalAddOnsPoints sits inside the Sum, so it is added once for each
                        // selected room.
                        TotalPoints = ApartmentInfoModel.ViewSelectedRooms.Sum(item => (string.IsNullOrEmpty(item.Value?.RedeemASRpointsAfterVoucherApplied) ? 0 : Convert.ToInt32(item.Value?.RedeemASRpointsAfterVoucherApplied)) + TotalAddOnsPoints);
                        TotalPoints -= correctionValue;
                        TotalPoints = TotalPoints >= 0 ? TotalPoints : 0;
                    }
                }

                // Takes the balance from the first tier entry.
                double points = dashboardData.memberDashboard.memberPointsandTier.FirstOrDefault().points;
                if (NBJourneyType == NativeBookingJourneyType.BookingFromManageReservation)
                {
                    // When changing an existing reservation, the points already redeemed on it are
                    // counted as available again.
                    points = points + ModifyReservation.PointsRedeemed;
                }

				// Bonus points already redeemed are subtracted only when a price distribution is
				// loaded, a bonus amount is set, and the total exceeds those bonus points, so the
				// result stays positive.
				if (PaymentInfoModel.PriceDistributionResponse != null 
                    && ApartmentInfoModel.TotalBonusAmountToRedeem > 0
                    && TotalPoints > 0
                    && TotalPoints > ApartmentInfoModel.TotalBonusPointsRedeemed.ToDouble())
				{
					TotalPoints = TotalPoints - ApartmentInfoModel.TotalBonusPointsRedeemed.ToDouble();
				}

				// The redeemable figure is the smaller of the total and the balance; for example,
				// a total of 1200 with a balance of 800 gives 800.
				PaymentInfoModel.TotalPointsAvailableToRedeem = Convert.ToInt32(TotalPoints > points ? points : TotalPoints);
                // Both branches end up formatting that same smaller value into the localized
                // redeemable-points text.
                PaymentInfoModel.DisplayTotalPointsAvailableToRedeem = TotalPoints > points? string.Format(Language.NB_Payment_summary_page_Redeemable_DALVIREN_Points, GetFormattedPointsString(points.ToString(CultureInfo.InvariantCulture))): string.Format(Language.NB_Payment_summary_page_Redeemable_DALVIREN_Points,
					TotalPoints > points ? GetFormattedPointsString(points.ToString(CultureInfo.InvariantCulture)) : GetFormattedPointsString(TotalPoints.ToString(CultureInfo.InvariantCulture)));

                // The balance itself, including points returned from a modified reservation, is
                // shown in the same localized format.
                PaymentInfoModel.TotalMemberDashboardPoints = string.Format(Language.NB_Payment_summary_page_Redeemable_DALVIREN_Points,
                    GetFormattedPointsString(points.ToString(CultureInfo.InvariantCulture)));
            }
        }
    }
}
