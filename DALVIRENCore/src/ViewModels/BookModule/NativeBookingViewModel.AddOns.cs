/*
 * Loads the add-ons for a native booking and attaches them to each selected room. GetAddOns first
 * resets the payment totals to the base room price plus tax, then calls the booking service and
 * parses the add-on response. Airport transfers that share a grouping key are merged into one
 * entry. Each displayed room then gets its own list of add-on objects, built from those transfers
 * and the add-ons for its rate plan. When the journey starts from an existing reservation, the
 * add-ons already booked are marked as selected or inserted into each room's list.
 */
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite.LanguageBundel;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.Base;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace DALVIREN.Core.ViewModels.BookModule
{
    public partial class NativeBookingViewModel : BaseViewModel<LangNativeBooking>
    {
        /// <summary>
        /// Returns true only when the service replies and reports success. It returns false when
        /// the network is down, when the service returns null, or when an exception is caught.
        /// </summary>
        public async Task<bool> GetAddOns()
        {
            // When offline it returns before the try block, so the earlier response, IsBusy and
            // the payment fields are left as they were.
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return false;
            }
            // The response is cleared before the call so that add-ons from an earlier search stay
            // cleared if this call fails.
            AddOnsInfoModel.NativeBookingAddOnsResponse = new NativeBookingAddOnsResponse();
            try
            {
                IsBusy = true;
                // Missing values fall back to "ZH" and "CNY". Adults are sent as at least 1 and
                // children as at least 0, and dates use the yyyy-MM-dd format. RatePlanCodes is
                // null when there is no displayed room list.
                var requestAddOns = new NativeBookingAddOnsRequest
                {
                    MemberId = User?.profile?.memberId ?? string.Empty,
                    Language = UserLanguage ?? "ZH",
                    Token = User?.token,
                    CurrencyCode = UserCurrency ?? "CNY",
                    PropertyCode = SelectedPropertyCode,
                    CheckinDate = CheckInDate.ToString("yyyy-MM-dd"),
                    CheckoutDate = CheckOutDate.ToString("yyyy-MM-dd"),
                    NoOfadults = SelectedNoOfAdults > 1 ? SelectedNoOfAdults : 1,
                    NoOfChildren = SelectedNoOfChildren > 0 ? SelectedNoOfChildren : 0,
                    RatePlanCodes = ApartmentInfoModel.DisplaySelectedRoomsList?.Select(a => a.Value.RatePlanCode).ToList()
                };

                // Base total is the room amount plus tax in property currency; for example "1000"
                // and "120" give 1120, stored as the invariant string "1120".
                var totalPropertyCurrencyAmount = ApartmentInfoModel.TotalAmountPropertyCurrency.ToDouble() + ApartmentInfoModel.TotalTaxPropertyCurrency.ToDouble();
                PaymentInfoModel.TotalPropertyCurrencyAmount = totalPropertyCurrencyAmount.ToString(CultureInfo.InvariantCulture);
                PaymentInfoModel.TotalPropertyCurrencyAmountWithOutRedemption = PaymentInfoModel.TotalPropertyCurrencyAmount;
                // With nothing redeemed yet, the redeemed display shows 0.00 and the amount due
                // shows the full base total.
                PaymentInfoModel.AmountRedeemedDisplay = GetAmountStringWithProprtyCurrency("0.00");
                PaymentInfoModel.AmountDueDisplay = GetAmountStringWithProprtyCurrency(PaymentInfoModel.TotalPropertyCurrencyAmount);
                AddOnsInfoModel.TotalNpNbAddOnsAmountPropertyCurrency = 0;
                PaymentInfoModel.DisplayTotalEarnedPoints = string.Empty;
                OriginalBookingDue = PaymentInfoModel.TotalPropertyCurrencyAmount;
                ApartmentInfoModel.IsCCOptionalPayment = false;
                // The card payment becomes optional only if a corporate code is applied and every
                // viewed room allows it. With 3 rooms and 2 marked YES, the counts differ and the
                // flag stays false.
                if (IsCorporateCodeApplied)
                {
                    List<KeyValuePair<Apartments, RatePlan>> optionalPaymentRooms = ApartmentInfoModel.ViewSelectedRooms.FindAll(item => item.Value.CorporateOptionalPayment == Configurations.CorporateOptionalPayment.YES);
                    if (optionalPaymentRooms != null)
                    {
                        if (optionalPaymentRooms.Count == ApartmentInfoModel.ViewSelectedRooms.Count)
                        {
                            ApartmentInfoModel.IsCCOptionalPayment = true;
                        }
                    }
                }
                // Runs after the payment fields above have been reset to the base total, and
                // before the service call.
                SetRedeemableAmount();
                var result = await Service.GetNativeBookingAddOns(requestAddOns);
                if (result != null)
                {
                    if (result.IsSuccess)
                    {
                        // Deserialization errors are sent to HandleDeserializationError instead of
                        // being thrown straight from this call.
                        AddOnsInfoModel.NativeBookingAddOnsResponse = JsonConvert.DeserializeObject<NativeBookingAddOnsResponse>(result.ResponseMessage,
                                        new JsonSerializerSettings
                                        {
                                            Error = HandleDeserializationError // Handling of serialization errors
                                        });

                        // Per-room add-on lists are only rebuilt when the response has at least
                        // one add-on. Otherwise the else branch empties the list.
                        if (AddOnsInfoModel.NativeBookingAddOnsResponse != null && AddOnsInfoModel.NativeBookingAddOnsResponse.AddOnList?.Count > 0)
                        {
                            // Cleared here so that the room loop below can set it again if any
                            // room is prepaid.
                            ApartmentInfoModel.IsRatePlanPaymentTypePrepaid = false;

                            AddOnsInfoModel.NoOfAddOnsSelected = string.Format(Language.NB_AddOns_total_selected_addons_count, 0);
                            // The after-tax amount of every displayed room, in the preferred currency of the add-ons added to it.
                            AddOnsInfoModel.SelectedRoomsTotalAmount = (ApartmentInfoModel.DisplaySelectedRoomsList.Sum(item => item.Value.AmountAfterTax.ToDouble()) * PrefCurrencyConversionRate.ToDouble())
                                                                        .ToString(CultureInfo.InvariantCulture);
                            // Running totals start at zero; the display string becomes the
                            // currency code followed by "0", for example "CNY0".
                            AddOnsInfoModel.TotalAddOnsAmount = 0;
                            AddOnsInfoModel.TotalAddOnsAmountPropertyCurrency = 0;
                            AddOnsInfoModel.DisplayTotalAmountForAddOnsWithCurrency = (UserCurrency ?? "CNY") + 0.ToString();

                            // These are the add-ons that carry both a transfer grouping key and a
                            // transfer list.
                            var AirportGrouping = AddOnsInfoModel.NativeBookingAddOnsResponse?.AddOnList?.Where(item => !string.IsNullOrEmpty(item.AirportTransferGroupingKey) && item.AirportTransfer != null)
                                                .ToList();
                            if (AirportGrouping != null && AirportGrouping.Count > 0)
                            {
                                // Groups are ordered by key, so the merged transfer entry lists
                                // its groups in ascending key order.
                                var transferGroups = AirportGrouping.Where(item => !string.IsNullOrEmpty(item.AirportTransferGroupingKey) && item.AirportTransfer != null)
                                    .GroupBy(item => item.AirportTransferGroupingKey)
                                    .OrderBy(key => key.Key).ToList();

                                // Every grouped transfer is taken out of the main list, and only
                                // the first one is added back below as the container for all the
                                // groups.
                                AddOnsInfoModel.NativeBookingAddOnsResponse?.AddOnList.RemoveAll(item => !string.IsNullOrEmpty(item.AirportTransferGroupingKey) && item.AirportTransfer != null);

                                if (AirportGrouping?[0].AirportTransfer == null)
                                {
                                    AirportGrouping[0].AirportTransfer = new List<GroupedAddOnList>();
                                }
                                foreach (var group in transferGroups)
                                {
                                    // Each group is added as a key plus the group's items, passed
                                    // through CommonUtility.CreateCopyOfObject. The first
                                    // transfer's list therefore gets one entry per key.
                                    AirportGrouping[0].AirportTransfer.Add(new GroupedAddOnList { Key = group.Key, Value = CommonUtility.CreateCopyOfObject(group.ToList()) });
                                }

                                AddOnsInfoModel.NativeBookingAddOnsResponse?.AddOnList.Add(AirportGrouping[0]);
                            }

                            // The list shows a grouped transfer under its category, with the count of transfers.
                            AddOnsInfoModel.NativeBookingAddOnsResponse.AddOnList.ForEach(AddOnItem =>
                            {
                                // A grouped transfer shows its category and a description
                                // formatted with its group count, while other add-ons show their
                                // own title and description.
                                AddOnItem.DisplayTitle = string.IsNullOrEmpty(AddOnItem.AirportTransferGroupingKey) ? AddOnItem.Title : AddOnItem.Category;
                                AddOnItem.DisplayDescription = string.IsNullOrEmpty(AddOnItem.AirportTransferGroupingKey) ? AddOnItem.Description : string.Format(Language.NB_AddOns_airport_transfer_item_description, AddOnItem.AirportTransfer?.Count ?? 0);
                                // Prices are formatted for the add-on itself and for every item
                                // inside its transfer groups, so nested items show prices too.
                                foreach (var priced in new[] { AddOnItem }.Concat(AddOnItem.AirportTransfer?.SelectMany(group => group.Value) ?? Enumerable.Empty<AddOnList>()))
                                {
                                    priced.DisplayTotalPricePrefCurr = GetAmountStringWithUserCurrency(priced.TotalPricePrefCurr);
                                    priced.DisplayChildTotalPricePrefCurr = GetAmountStringWithUserCurrency(priced.TotalChildPricePrefCurr);
                                }
                            });

                            // This query is deferred, so it runs again each time the room loop
                            // below enumerates it.
                            var airportTransferAddOns = AddOnsInfoModel.NativeBookingAddOnsResponse?.AddOnList.Where(item => !string.IsNullOrEmpty(item.AirportTransferGroupingKey) && item.AirportTransfer != null);

                            // Rooms are numbered from 1, so the second room gets index 2 and the
                            // label built from the room text, a space and "2".
                            var selectedRoomIndex = 1;
                            foreach (var item in ApartmentInfoModel.DisplaySelectedRoomsList)
                            {
                                item.Value.AddOnList = new List<AddOnList>();
                                item.Value.SelectedRoomIndex = selectedRoomIndex;
                                item.Value.SelectedRoomNumber = Language.NB_Property_Result_TopBar_Room + " " + item.Value.SelectedRoomIndex;
                                selectedRoomIndex++;

                                //To check Checked in Rate plan is Prepaid
                                if (item.Value.RatePlanPaymentType.Equals(NativeBookingRatePlanPaymentType.Prepaid.ToString(), StringComparison.OrdinalIgnoreCase))
                                {
                                    ApartmentInfoModel.IsRatePlanPaymentTypePrepaid = true;
                                }

                                // Keeps the add-ons whose RatePlanType contains this room's rate
                                // plan code.
                                var addOnList = AddOnsInfoModel.NativeBookingAddOnsResponse?.AddOnList.Where(addOn => addOn.RatePlanType.Contains(item.Value.RatePlanCode));

                                // Grouped transfers are added to every room ahead of the rate-plan
                                // add-ons. Each room gets new AddOnList instances filled by
                                // CopyPropertiesFrom, so selections are held on separate objects
                                // per room.
                                foreach (var itm in airportTransferAddOns)
                                {
                                    var newItem = new AddOnList();
                                    if (!string.IsNullOrEmpty(itm.AirportTransferGroupingKey) && itm.AirportTransfer != null)
                                    {
                                        if (itm.AirportTransfer.Count > 0)
                                        {
                                            // The shared source item's transfer list is replaced
                                            // through CreateCopyOfObject before its properties are
                                            // copied into the room's new item.
                                            itm.AirportTransfer = CommonUtility.CreateCopyOfObject(itm.AirportTransfer);
                                            itm.AirportTransfer.Select(itm => itm).ToList();
                                        }
                                        newItem.CopyPropertiesFrom(itm);
                                        item.Value.AddOnList.Add(newItem);
                                    }
                                    else
                                    {
                                        newItem.CopyPropertiesFrom(itm);
                                        item.Value.AddOnList.Add(newItem);
                                    }
                                }
                                // Same copy step for the add-ons that match this room's rate plan.
                                foreach (var itm in addOnList)
                                {
                                    var newItem = new AddOnList();
                                    if (!string.IsNullOrEmpty(itm.AirportTransferGroupingKey) && itm.AirportTransfer != null)
                                    {
                                        if (itm.AirportTransfer.Count > 0)
                                        {
                                            itm.AirportTransfer = CommonUtility.CreateCopyOfObject(itm.AirportTransfer);
                                            itm.AirportTransfer.Select(itm => itm).ToList();
                                        }
                                        newItem.CopyPropertiesFrom(itm);
                                        item.Value.AddOnList.Add(newItem);
                                    }
                                    else
                                    {
                                        newItem.CopyPropertiesFrom(itm);
                                        item.Value.AddOnList.Add(newItem);
                                    }
                                }

                                #region Modify

                                // When modifying a reservation, the add-ons already booked are
                                // merged into each room's list.
                                if (NBJourneyType == NativeBookingJourneyType.BookingFromManageReservation)
                                {
                                    if (ModifyReservation?.DisplayAddOnOutputList != null)
                                    {
                                        foreach (var bookedAddOn in ModifyReservation.DisplayAddOnOutputList)
                                        {
                                            // Codes containing "1W" or "2W" are treated as airport
                                            // transfers. Every room add-on with a non-empty
                                            // transfer list is marked selected and updated from
                                            // the booked one. If none exists, the booked add-on is
                                            // inserted.
                                            if (bookedAddOn.ServiceInventoryCode.Contains("1W") || bookedAddOn.ServiceInventoryCode.Contains("2W"))
                                            {
                                                var IsChangeAddOnOptionAvailable = true;
                                                foreach (var ItemAddOn in item.Value.AddOnList)
                                                {
                                                    if (ItemAddOn.AirportTransfer != null)
                                                    {
                                                        if (ItemAddOn.AirportTransfer?.Count > 0)
                                                        {
                                                            IsChangeAddOnOptionAvailable = false;
                                                            ItemAddOn.IsAddOnSelected = true;
                                                            AddOnsInfoModel.ModifyAddOnValue(ItemAddOn, bookedAddOn);
                                                        }
                                                    }
                                                }

                                                if (IsChangeAddOnOptionAvailable)
                                                {
                                                    AddOnsInfoModel.InsertAddOn(item.Value.AddOnList, bookedAddOn);
                                                }
                                            }
                                            else
                                            {
                                                // Other booked add-ons are matched by exact
                                                // ServiceInventoryCode. The first match is marked
                                                // selected and updated; otherwise the booked add-on
                                                // is inserted into the room's list.
                                                var itemAddOns = item.Value.AddOnList.FirstOrDefault(x => x.ServiceInventoryCode == bookedAddOn.ServiceInventoryCode);
                                                if (itemAddOns != null)
                                                {
                                                    itemAddOns.IsAddOnSelected = true;
                                                    AddOnsInfoModel.ModifyAddOnValue(itemAddOns, bookedAddOn);
                                                }
                                                else
                                                {
                                                    AddOnsInfoModel.InsertAddOn(item.Value.AddOnList, bookedAddOn);
                                                }
                                            }
                                        }
                                    }
                                }

                                #endregion

                                // Runs after the merge step, so inserted booked add-ons also get
                                // the apartment name and the max occupancy.
                                item.Value.AddOnList.ForEach(AddOnItem => { AddOnItem.SelectedApartmentName = item.Key.ApartmentName; AddOnItem.MaxOccupancyInRoom = item.Key.MaxOccupancy; });

                                // Sorts by Order, ascending. OrderBy is stable, so add-ons with
                                // equal Order keep their insertion order, with transfers first.
                                item.Value.AddOnList = item.Value.AddOnList.Select(addOn => addOn).OrderBy(x => x.Order).ToList();
                            }
                        }
                        else
                        {
                            // With no add-ons the list is set to empty. ResetReedemedAmount is
                            // started, and its task is discarded without being awaited.
                            AddOnsInfoModel.NativeBookingAddOnsResponse.AddOnList = new List<AddOnList>();
                            _ = ResetReedemedAmount(false);
                        }
                    }
                    // Returns the service's success flag even when the response held no add-ons.
                    return result.IsSuccess;
                }
            }
            catch (Exception exception)
            {
                // The exception is reported to crash analytics, tagged with the method name, and
                // logged through ReportLog. The method then returns false below.
                CrashAnalytics(exception, new Dictionary<string, string> {
                    { "Method Name", "GetAddOns" }
                });
                CommonUtility.ReportLog(exception, "GetAddOns");
            }
            finally
            {
                // IsBusy is cleared on every path through the try block, including exceptions.
                IsBusy = false;
            }
            return false;
        }
    }
}
