/*
 * Maintains the add-on step of a native booking, using one shared instance whose running totals
 * are rebuilt from the rooms selected on a parent booking view model. HandleAddOnSelection walks
 * each selected room's selected add-ons. It sums amounts in the preferred currency and in the
 * property currency, writes per-room charges and display text, and then calls CalculateFinalValues
 * to push payable, due and outstanding amounts into the parent's payment model. DeleteAddOn
 * changes an item and then reruns that whole recalculation. InsertAddOn and ModifyAddOnValue only
 * set per-item amounts and leave the totals to a later pass. GetTotalTax reads the list built by
 * the last HandleAddOnSelection, and BaseNativeBookingViewModel must be assigned before any of
 * these methods run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Extensions;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.CopyWrite.LanguageBundel;
using DALVIREN.Core.Models.Output;
namespace DALVIREN.Core.ViewModels.BookModule
{
    /// <summary>
    /// Callers normally get the object through GetInstance so they all see the same totals; the
    /// public constructor still allows separate, unshared instances.
    /// </summary>
    public class NativeBookingAddOnsViewModel
    {
        #region private Properties
        /// <summary>
        /// Created lazily by GetInstance and kept in a static field, so totals from an earlier
        /// booking stay in place until HandleAddOnSelection resets them.
        /// </summary>
        private static NativeBookingAddOnsViewModel _instance;
        #endregion
        #region public Properties
        /// <summary>
        /// Sum of selected add-on amounts in the preferred currency, built from TotalPricePrefCurr
        /// for transfers and AddOnLineItemAmount for other add-ons; set to zero at the start of
        /// each pass.
        /// </summary>
        public double TotalAddOnsAmount = 0;
        /// <summary>
        /// Property-currency counterpart of TotalAddOnsAmount, built from TotalPrice for transfers
        /// and AddOnLineItemAmountPropertyCurrency for other add-ons.
        /// </summary>
        public double TotalAddOnsAmountPropertyCurrency = 0;
        /// <summary>
        /// Set to zero for each add-on item in HandleAddOnSelection, so after a pass it holds only
        /// the last processed item's points.
        /// </summary>
        double TotalPoints = 0;
        /// <summary>
        /// Part of the property-currency add-on total that comes from rooms whose rate plan
        /// identifier matches NB or NP, ignoring case.
        /// </summary>
        public double TotalNpNbAddOnsAmountPropertyCurrency = 0;
        #endregion

        #region public Properties
        /// <summary>
        /// Assigned only through GetInstance.
        /// </summary>
        LoginType LoginType { get; set; }
        /// <summary>
        /// Supplies the localized format strings for the quantity, night, adult, child and count
        /// text.
        /// </summary>
        LangNativeBooking Language { get; set; }
        public NativeBookingAddOnsResponse NativeBookingAddOnsResponse { get; set; }
        /// <summary>
        /// Formatted preferred-currency add-on total, written at the end of each
        /// HandleAddOnSelection pass.
        /// </summary>
        public string DisplayTotalAmountForAddOnsWithCurrency { get; set; }
        /// <summary>
        /// Parent booking model whose apartment, payment and currency data every method except
        /// GetInstance and AddOnDescription reads or writes.
        /// </summary>
        public NativeBookingViewModel BaseNativeBookingViewModel { get; set; }
        public string FlightNo { get; set; }
        public string ArrivalTime { get; set; }
        /// <summary>
        /// Flattened list of selected add-ons across all selected rooms, rebuilt on each pass;
        /// GetTotalTax sums taxes from it.
        /// </summary>
        public List<AddOnList> SelectedAddOnList { get; set; }  
        /// <summary>
        /// Room subtotal without add-ons, set by callers; each pass copies it into TotalAmount as
        /// the starting value.
        /// </summary>
        public string SelectedRoomsTotalAmount = string.Empty;
        /// <summary>
        /// Starts each pass as the room subtotal and ends as a formatted string that includes
        /// add-ons.
        /// </summary>
        public string TotalAmount = string.Empty;
        public string TotalAmountPropertyCurrency = string.Empty;
        public string TotalPropertyCurrencyAmount = string.Empty;
        public string DisplayTotalPropertyCurrencyAmount = string.Empty;
        public string DisplayTotalAddOnsAmountPropertyCurrency = string.Empty;
        /// <summary>
        /// Localized text for the number of selected add-ons, summed from the per-room counts.
        /// </summary>
        public string NoOfAddOnsSelected = string.Empty;
        public string UserCurrency = string.Empty;
        #endregion
        public NativeBookingAddOnsViewModel()
        {
        }

        #region GetInstance
        /// <summary>
        /// Every call overwrites the login type, language and user currency on the shared instance,
        /// so the latest caller's values apply to everyone holding it.
        /// </summary>
        public static NativeBookingAddOnsViewModel GetInstance(LoginType LoginType, LangNativeBooking Language, string UserCurrency)
        {
            if (_instance == null)
            {
                _instance = new NativeBookingAddOnsViewModel();
            }

            _instance.LoginType = LoginType;
            _instance.Language = Language;
            _instance.UserCurrency = UserCurrency;

            return _instance;
        }
        #endregion

        #region Add On Selection
        /// <summary>
        /// Does nothing when there is no apartment info or no selected room. An exception inside
        /// the pass is logged and swallowed, which can leave totals partly updated. IsManageAddons
        /// chooses whether redemption values are cleared before the final calculation.
        /// </summary>
        public void HandleAddOnSelection(bool IsManageAddons = false)
        {
            if (BaseNativeBookingViewModel.ApartmentInfoModel != null)
            {
                if (BaseNativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList?.Count > 0)
                {
                    try
                    {
                        // Every accumulator is reset before the walk; without this, repeated calls
                        // would count the same add-ons twice.
                        SelectedAddOnList = new List<AddOnList>();
                        TotalAddOnsAmount = 0;
                        TotalAddOnsAmountPropertyCurrency = 0;
                        TotalAmount = SelectedRoomsTotalAmount;
                        TotalPropertyCurrencyAmount = BaseNativeBookingViewModel.ApartmentInfoModel.TotalAmountPropertyCurrency;
                        TotalNpNbAddOnsAmountPropertyCurrency = 0;
                        // Select is used only for its side effects, and the ToList after the
                        // lambda forces it to run; LINQ is lazy, so removing that ToList would
                        // skip the whole walk.
                        BaseNativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList.Select(SelectedRoom =>
                        {
                            // Per-room selected count, summed later for NoOfAddOnsSelected.
                            SelectedRoom.Value.SelectedAddOnsCount = SelectedRoom.Value.AddOnList.Where(AddOnItem => AddOnItem.IsAddOnSelected).Count();
                            // Per-room totals restart at "0" because the steps below add to them
                            // by parsing and rewriting the strings.
                            SelectedRoom.Value.TotalAddOnsChargesRoomWisePropertyCurrency = "0";
                            SelectedRoom.Value.TotalChargesRoomWisePropertyCurrency = "0";
                            // An empty or null identifier counts as neither NB nor NP, so that
                            // room's add-ons stay out of TotalNpNbAddOnsAmountPropertyCurrency.
                            bool IsNBRate = !string.IsNullOrEmpty(SelectedRoom.Value.RatePlanIdentifier) && SelectedRoom.Value.RatePlanIdentifier.Equals(NativeBookingRoomRatePlanType.NB.ToString(), StringComparison.OrdinalIgnoreCase);
                            bool IsNPRate = !string.IsNullOrEmpty(SelectedRoom.Value.RatePlanIdentifier) && SelectedRoom.Value.RatePlanIdentifier.Equals(NativeBookingRoomRatePlanType.NP.ToString(), StringComparison.OrdinalIgnoreCase);
                            // The inner Select is forced by the ToList that ends it and runs only
                            // over selected add-ons.
                            SelectedRoom.Value.AddOnList.Where(AddOnItem => AddOnItem.IsAddOnSelected).Select(AddOnItem =>
                             {
                                 TotalPoints = 0;
                                // An add-on with a non-empty AirportTransfer dictionary is handled
                                // only in this branch, which returns early. The pricing-type
                                // descriptions and the line-amount sums below never apply to it.
                                // An empty but non-null dictionary falls through to the general
                                // path.
                                if (AddOnItem.AirportTransfer != null)
                                 {
                                     if (AddOnItem.AirportTransfer?.Count > 0)
                                     {
                                         foreach (var addOnitem in AddOnItem.AirportTransfer)
                                         {
                                             // Only the first option flagged as selected in each
                                             // transfer group is counted; a group with no selected
                                             // option adds nothing.
                                             var selectedItem = addOnitem.Value.FirstOrDefault(item => item.IsAirportTranferSelected);
                                             if (selectedItem != null)
                                             {
                                                 // The preferred-currency sum uses TotalPricePrefCurr
                                                 // and the property-currency sum uses TotalPrice from
                                                 // the same option.
                                                 TotalAddOnsAmount += selectedItem.TotalPricePrefCurr.ToDouble();
                                                 TotalAddOnsAmountPropertyCurrency += selectedItem.TotalPrice.ToDouble();
                                                 if (IsNPRate || IsNBRate)
                                                 {
                                                     TotalNpNbAddOnsAmountPropertyCurrency = TotalNpNbAddOnsAmountPropertyCurrency + selectedItem.TotalPrice.ToDouble();
                                                 }
                                                 AddOnItem.DisplaySelectedAddOnDescription = selectedItem.DisplayAirportTansferListItemTitle;
                                                 AddOnItem.DisplayAddOnLineItemAmountPropertyCurrency = BaseNativeBookingViewModel.GetAmountStringWithProprtyCurrency(AddOnItem.AddOnLineItemAmountPropertyCurrency);
                                                 TotalPoints = TotalPoints + AddOnItem.TotalRedeemDALVIRENPoints.ToDouble();
                                                 // Room add-on charges build up across groups through
                                                 // an invariant-culture string round trip, for
                                                 // example "0" plus 40 gives "40", then plus 25.5
                                                 // gives "65.5".
                                                 SelectedRoom.Value.TotalAddOnsChargesRoomWisePropertyCurrency = (SelectedRoom.Value.TotalAddOnsChargesRoomWisePropertyCurrency.ToDouble() +
                                                                                                                                  selectedItem.TotalPrice.ToDouble()).ToString(CultureInfo.InvariantCulture);

                                                 // Recomputed from this add-on's line amount plus
                                                 // room tax, stay rate and summed tax list, replacing
                                                 // the previous value rather than adding to it. If
                                                 // Taxes is null the nullable sum is null, so
                                                 // ?.ToString stores null.
                                                 SelectedRoom.Value.TotalChargesRoomWisePropertyCurrency = ((AddOnItem.AddOnLineItemAmountPropertyCurrency).ToDouble() + (SelectedRoom.Value.TotalTax).ToDouble() + (SelectedRoom.Value.TotalStayRate).ToDouble() + (SelectedRoom.Value.Taxes?.Sum(item => (item.CalculatedTaxAmount).ToDouble())))?.ToString(CultureInfo.InvariantCulture);
                                             }
                                         }
                                         return AddOnItem;
                                     }
                                 }

                                 // Nights are the AddOnPrice entry count minus one: 3 entries give
                                 // the plural text with 2, 2 entries give the singular text with
                                 // 1, and 1 entry, none or a null list give the quantity text
                                 // alone.
                                 if (AddOnItem.PricingType == AddOnsPricingType.PerNight || AddOnItem.PricingType == AddOnsPricingType.FlatFee)
                                 {
                                     string text = string.Format(Language.NB_AddOns_Selected_addons_Quantity, AddOnItem.Quantity);
                                     if ((AddOnItem.AddOnPrice?.Count - 1) > 0)
                                     {
                                         if ((AddOnItem.AddOnPrice?.Count - 1) == 1)
                                         {
                                             AddOnItem.DisplaySelectedAddOnDescription = text + ", " + string.Format(Language.NB_AddOns_selected_addons_no_of_night, 1);
                                         }
                                         else
                                         {
                                             AddOnItem.DisplaySelectedAddOnDescription = text + ", " + string.Format(Language.NB_AddOns_selected_addons_no_of_nights, AddOnItem.AddOnPrice?.Count - 1);
                                         }

                                     }
                                     else
                                     {
                                         AddOnItem.DisplaySelectedAddOnDescription = text;
                                     }

                                 }

                                 // The adult and child fragments are joined with no separator
                                 // here, and either one is left out when its count is zero, before
                                 // the same night logic is applied.
                                 if (AddOnItem.PricingType == AddOnsPricingType.PerPersonPerNight || AddOnItem.PricingType == AddOnsPricingType.PerPersonPerStay)
                                 {

                                     var text = string.Empty;
                                     if (AddOnItem.SelectedAdultsCount > 0)
                                     {
                                         text += string.Format(Language.NB_AddOns_Selected_addons_no_of_Adults, AddOnItem.SelectedAdultsCount);
                                     }
                                     if (AddOnItem.SelectedChildsCount > 0)
                                     {
                                         text += string.Format(Language.NB_AddOns_Selected_addons_no_of_Children, AddOnItem.SelectedChildsCount);
                                     }
                                     if ((AddOnItem.AddOnPrice?.Count - 1) > 0)
                                     {
                                         if ((AddOnItem.AddOnPrice?.Count - 1) == 1)
                                         {
                                             AddOnItem.DisplaySelectedAddOnDescription = text + ", " + string.Format(Language.NB_AddOns_selected_addons_no_of_night, 1);
                                         }
                                         else
                                         {
                                             AddOnItem.DisplaySelectedAddOnDescription = text + ", " + string.Format(Language.NB_AddOns_selected_addons_no_of_nights, AddOnItem.AddOnPrice?.Count - 1);
                                         }

                                     }
                                     else
                                     {
                                         AddOnItem.DisplaySelectedAddOnDescription = text;
                                     }

                                 }

                                 // Add-ons that are not transfers add their precomputed line
                                 // amounts, which ModifyAddOnValue, InsertAddOn or the selection
                                 // screens set.
                                 TotalPoints = TotalPoints + AddOnItem.TotalRedeemDALVIRENPoints.ToDouble();
                                 TotalAddOnsAmount = TotalAddOnsAmount + AddOnItem.AddOnLineItemAmount.ToDouble();
                                 TotalAddOnsAmountPropertyCurrency = TotalAddOnsAmountPropertyCurrency + AddOnItem.AddOnLineItemAmountPropertyCurrency.ToDouble();
                                 // Same NB/NP filter as for transfers, applied to the
                                 // property-currency line amount.
                                 if (IsNPRate || IsNBRate)
                                 {
                                     TotalNpNbAddOnsAmountPropertyCurrency = TotalNpNbAddOnsAmountPropertyCurrency + AddOnItem.AddOnLineItemAmountPropertyCurrency.ToDouble();
                                 }
                                 AddOnItem.DisplayAddOnLineItemAmountPropertyCurrency = BaseNativeBookingViewModel.GetAmountStringWithProprtyCurrency(AddOnItem.AddOnLineItemAmountPropertyCurrency);
                                 // Adds this add-on's property-currency amount to the room's
                                 // running add-on charges, in the same way as the transfer branch.
                                 SelectedRoom.Value.TotalAddOnsChargesRoomWisePropertyCurrency = (SelectedRoom.Value.TotalAddOnsChargesRoomWisePropertyCurrency.ToDouble() +
                                                                                                  AddOnItem.AddOnLineItemAmountPropertyCurrency.ToDouble()).ToString(CultureInfo.InvariantCulture);
                                 SelectedRoom.Value.TotalChargesRoomWisePropertyCurrency = ((AddOnItem.AddOnLineItemAmountPropertyCurrency).ToDouble() + (SelectedRoom.Value.TotalTax).ToDouble() + (SelectedRoom.Value.TotalStayRate).ToDouble() + (SelectedRoom.Value.Taxes?.Sum(item => (item.CalculatedTaxAmount).ToDouble())))?.ToString(CultureInfo.InvariantCulture);

                                 return AddOnItem;
                             }).ToList();
                            // Appends this room's selected add-ons that are not already collected;
                            // Except also drops duplicates within the room's own sequence, using
                            // AddOnList equality.
                            SelectedAddOnList.AddRange(SelectedRoom.Value.AddOnList.Where(AddOnItem => AddOnItem.IsAddOnSelected).Except<AddOnList>(SelectedAddOnList));
                            return SelectedRoom;
                        }).ToList();


                        //Calculation of Background Grid View Due Display.
                        TotalAmount = (TotalAmount.ToDouble() + TotalAddOnsAmount).ToString(CultureInfo.InvariantCulture);
                        // Example: subtotal "200" plus 35.5 of add-ons gives "235.5", which
                        // GetAmountString then formats for display.
                        TotalAmount = BaseNativeBookingViewModel.GetAmountString(TotalAmount);
                        TotalPropertyCurrencyAmount = (TotalPropertyCurrencyAmount.ToDouble() + TotalAddOnsAmountPropertyCurrency).ToString(CultureInfo.InvariantCulture);
                        // Formatted with the property currency code and copied into the payment
                        // model; CalculateFinalValues overwrites that copy straight after.
                        TotalPropertyCurrencyAmount = BaseNativeBookingViewModel.GetAmountString(TotalPropertyCurrencyAmount, BaseNativeBookingViewModel.PropertyCurrencyCode);
                        BaseNativeBookingViewModel.PaymentInfoModel.TotalPropertyCurrencyAmount = TotalPropertyCurrencyAmount;
                        DisplayTotalAmountForAddOnsWithCurrency = BaseNativeBookingViewModel.GetAmountStringWithUserCurrency(TotalAddOnsAmount.ToString(CultureInfo.InvariantCulture));
                        DisplayTotalAddOnsAmountPropertyCurrency = BaseNativeBookingViewModel.GetAmountStringWithProprtyCurrency(TotalAddOnsAmountPropertyCurrency.ToString(CultureInfo.InvariantCulture));
                        NoOfAddOnsSelected = string.Format(Language.NB_AddOns_total_selected_addons_count, BaseNativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList.Sum(selectedItems => selectedItems.Value.SelectedAddOnsCount));
                        // A fresh selection clears slider and reservation redemption and zeroes
                        // the redeemed and due displays. The manage-add-ons flow keeps the
                        // existing redemption. Both paths then run CalculateFinalValues.
                        if (!IsManageAddons)
                        {
                            BaseNativeBookingViewModel.SliderPointsReedemed = "0";
                            BaseNativeBookingViewModel.SliderAmountredeemed = "0";
                            BaseNativeBookingViewModel.ReservationPointsReedemed = "0";
                            BaseNativeBookingViewModel.ReservationAmountredeemed = "0";
                            BaseNativeBookingViewModel.PaymentInfoModel.AmountRedeemedDisplay = BaseNativeBookingViewModel.GetAmountStringWithProprtyCurrency("0.00");
                            BaseNativeBookingViewModel.PaymentInfoModel.AmountDueDisplay = BaseNativeBookingViewModel.GetAmountStringWithProprtyCurrency("0.00");
                            CalculateFinalValues();
                        }
                        else
                        {
                            CalculateFinalValues();
                        }
                    }
                    catch (Exception e)
                    {
                        e.ReportLog("HandleAddOnSelection");
                    }
                }
            }
        }


        /// <summary>
        /// Needs TotalPropertyCurrencyAmount from the latest HandleAddOnSelection. It adds
        /// apartment tax to get the total, derives the due display, the prepaid payable amounts and
        /// the outstanding amounts, and finally asks the parent to run
        /// ResetCalculationOnAddOnDeletion.
        /// </summary>
        public void CalculateFinalValues()
        {
            string AmountRedeemedDisplay = string.Empty;
            AmountRedeemedDisplay = (TotalPropertyCurrencyAmount.ToDouble() + BaseNativeBookingViewModel.ApartmentInfoModel.TotalTaxPropertyCurrency.ToDouble()).ToString(CultureInfo.InvariantCulture);
            BaseNativeBookingViewModel.PaymentInfoModel.TotalPropertyCurrencyAmount = AmountRedeemedDisplay;
            BaseNativeBookingViewModel.PaymentInfoModel.TotalPropertyCurrencyAmountWithOutRedemption = AmountRedeemedDisplay;
            // The due display is the total minus this result, for example a total of 500 and a
            // result of 120 give "380" before formatting.
            double AmountDue = BaseNativeBookingViewModel.CalculateAmountDue();
            BaseNativeBookingViewModel.PaymentInfoModel.AmountDueDisplay = (BaseNativeBookingViewModel.PaymentInfoModel.TotalPropertyCurrencyAmount.ToDouble() - AmountDue).ToString(CultureInfo.InvariantCulture);
            BaseNativeBookingViewModel.PaymentInfoModel.AmountDueDisplay = BaseNativeBookingViewModel.GetAmountStringWithProprtyCurrency(BaseNativeBookingViewModel.PaymentInfoModel.AmountDueDisplay);

            // For prepaid plans the payable amount is the prepaid room amount plus add-on charges
            // from rooms paid as Prepaid. For example, 300 plus 40 gives 340, and with a rate of
            // 1.1 the preferred-currency figure is 374 before formatting.
            if (BaseNativeBookingViewModel.ApartmentInfoModel.IsRatePlanPaymentTypePrepaid)
            {
                //To Make Charges Only for Prepaid Rates
                //In both Apartment Info and Addons if's are used to validate Prepaid or NonPrepaid Rates
                double TotalAddOnsChargesRoomWisePropertyCurrencyForPrePaid = BaseNativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList.Where(roomItem => roomItem.Value.RatePlanPaymentType.Equals(NativeBookingRoomPaymentType.Prepaid.ToString(), StringComparison.OrdinalIgnoreCase)).Sum(roomItem => roomItem.Value.TotalAddOnsChargesRoomWisePropertyCurrency.ToDouble());
                BaseNativeBookingViewModel.PaymentInfoModel.TotalPayableAmountPropertyCurrency = (BaseNativeBookingViewModel.ApartmentInfoModel.PrepaidAmountPropertyCurrency.ToDouble() + TotalAddOnsChargesRoomWisePropertyCurrencyForPrePaid).ToString(CultureInfo.InvariantCulture);
                BaseNativeBookingViewModel.PaymentInfoModel.TotalPayablePrefCurrencyAmount = BaseNativeBookingViewModel.GetAmountString((BaseNativeBookingViewModel.PaymentInfoModel.TotalPayableAmountPropertyCurrency.ToDouble() * BaseNativeBookingViewModel.PrefCurrencyConversionRate.ToDouble()).ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                // In the non-prepaid case only the preferred-currency payable is set to "0";
                // TotalPayableAmountPropertyCurrency keeps whatever value it had before.
                BaseNativeBookingViewModel.PaymentInfoModel.TotalPayablePrefCurrencyAmount = string.Format("{0}", 0);
            }
            // The property-currency outstanding amount is floored at "0". The preferred-currency
            // figure on the next line multiplies the same difference by the rate without that
            // floor.
            var tmpOutstandingAmount = BaseNativeBookingViewModel.PaymentInfoModel.TotalPropertyCurrencyAmount.ToDouble() - BaseNativeBookingViewModel.PaymentInfoModel.TotalPayableAmountPropertyCurrency.ToDouble();
            BaseNativeBookingViewModel.PaymentInfoModel.OutstandingAmountPropertyCurrency = (tmpOutstandingAmount < 0) ? "0" : tmpOutstandingAmount.ToString(CultureInfo.InvariantCulture);
            BaseNativeBookingViewModel.PaymentInfoModel.OutstandingAmountPrefCurrency = ((BaseNativeBookingViewModel.PaymentInfoModel.TotalPropertyCurrencyAmount.ToDouble() - BaseNativeBookingViewModel.PaymentInfoModel.TotalPayableAmountPropertyCurrency.ToDouble()) * BaseNativeBookingViewModel.PrefCurrencyConversionRate.ToDouble()).ToString(CultureInfo.InvariantCulture);
            // Lets the parent rerun its own dependent calculations after the totals change.
            BaseNativeBookingViewModel.ResetCalculationOnAddOnDeletion();
        }
        #endregion

        #region Get Total Tax
        /// <summary>
        /// Returns the apartment's property-currency tax plus add-on taxes from SelectedAddOnList,
        /// or only the apartment tax when that list is null or empty. Example: a per-person add-on
        /// with tax 5, 2 adults, child tax 3 and 1 child adds 13.
        /// </summary>
        public double GetTotalTax()
        {
            double AddOnsTaxAmount = 0;
            if (SelectedAddOnList != null && SelectedAddOnList.Count > 0)
            {
                // Select runs only for its side effects, which the ToList forces.
                SelectedAddOnList.Where(AddOnItem => AddOnItem.IsAddOnSelected).Select(AddOnItem =>
                {
                    if (AddOnItem.AirportTransfer != null)
                    {
                        if (AddOnItem.AirportTransfer?.Count > 0)
                        {
                            foreach (var addOnitem in AddOnItem.AirportTransfer)
                            {
                                // As in HandleAddOnSelection, only the first selected option per
                                // transfer group adds its tax, and transfer add-ons skip the
                                // pricing-type rules below.
                                if (addOnitem.Value.FirstOrDefault(item => item.IsAirportTranferSelected) != null)
                                {
                                    var selectedItem = addOnitem.Value.FirstOrDefault(item => item.IsAirportTranferSelected);
                                    AddOnsTaxAmount = AddOnsTaxAmount + selectedItem.TotalTaxAmount.ToDouble();
                                }

                            }
                            return AddOnItem;
                        }
                    }
                    // Flat-fee and per-night add-ons add adult and child tax once; every other
                    // pricing type multiplies them by the selected counts.
                    if ((AddOnItem.PricingType == AddOnsPricingType.FlatFee) || (AddOnItem.PricingType == AddOnsPricingType.PerNight))
                    {
                        AddOnsTaxAmount = AddOnsTaxAmount + AddOnItem.TotalTaxAmount.ToDouble() + AddOnItem.TotalChildTaxAmount.ToDouble();
                    }
                    else
                    {
                        AddOnsTaxAmount = AddOnsTaxAmount + (AddOnItem.TotalTaxAmount.ToDouble() * AddOnItem.SelectedAdultsCount) + (AddOnItem.TotalChildTaxAmount.ToDouble() * AddOnItem.SelectedChildsCount);
                    }
                    return AddOnItem;
                }).ToList();
            }
            return (AddOnsTaxAmount + BaseNativeBookingViewModel.ApartmentInfoModel.TotalTaxPropertyCurrency.ToDouble());
        }
        #endregion

        #region Delete Add On 
        /// <summary>
        /// Does nothing for a null or empty list. A transfer add-on stays in the list but is
        /// deselected, its amounts are cleared and its description is reset to the number of
        /// transfer groups. Any other add-on is removed. HandleAddOnSelection then rebuilds totals
        /// with redemption cleared.
        /// </summary>
        public void DeleteAddOn(List<AddOnList> AddOnList, AddOnList AddOnItem)
        {
            if (AddOnList?.Count > 0)
            {
                if (AddOnItem.AirportTransfer != null && AddOnItem.AirportTransfer.Count > 0)
                {
                    // The reset always targets AddOnItem and runs once per transfer group for each
                    // list entry that has transfers, writing the same values each time; if no
                    // entry has transfers, nothing is reset.
                    AddOnList.Select(AddOn =>
                    {
                        if (AddOn.AirportTransfer != null && AddOn.AirportTransfer.Count > 0)
                        {
                            foreach (var addOnitem in AddOnItem.AirportTransfer)
                            {
                                var selectedItem = addOnitem.Value.FirstOrDefault();
                                AddOnItem.IsAddOnSelected = false;
                                AddOnItem.IsAirportTranferSelected = false;
                                AddOnItem.AddOnNotAvailableErrMsg = string.Empty;
                                AddOnItem.AddOnLineItemAmount = string.Empty;
                                AddOnItem.DisplayTotalAddOnsAmount = string.Empty;
                                AddOnItem.AddOnLineItemAmountPropertyCurrency = string.Empty;
                                AddOnItem.DisplayDescription = string.Format(Language.NB_AddOns_airport_transfer_item_description, AddOnItem.AirportTransfer.Count());
                            }
                        }
                        return AddOn;
                    }).ToList();

                }
                else
                {
                    // Remove uses AddOnList equality; an item not in the list leaves it unchanged.
                    AddOnList.Remove(AddOnItem);
                }
                // Called with the default argument, so redemption values are cleared as for a
                // fresh selection.
                HandleAddOnSelection();
            }
        }
        #endregion

        #region Insert AddOn
        //Adding AddOn Which are Not part of Native Property
        public void InsertAddOn(List<AddOnList> addOnLists, ManageReservationAddonOutput addonOutput)
        {
            // Adds to the caller's list, not to the response list, which is only created when
            // missing; AddOnsInfoModel.NativeBookingAddOnsResponse itself must already be
            // non-null.
            AddOnList insertedAddOn = new AddOnList();
            if (BaseNativeBookingViewModel.AddOnsInfoModel.NativeBookingAddOnsResponse?.AddOnList == null)
            {
                BaseNativeBookingViewModel.AddOnsInfoModel.NativeBookingAddOnsResponse.AddOnList = new List<AddOnList>();
            }
            insertedAddOn.IsAddOnSelected = true;
            insertedAddOn.DisplayTitle = addonOutput.AddOnName;
            insertedAddOn.Title = addonOutput.AddOnName;
            // The after-tax amount is treated as property currency and converted with the
            // preferred rate, for example 50 times 1.2 gives "60".
            insertedAddOn.AddOnLineItemAmount = (addonOutput.AddOnAmountAfterTax * BaseNativeBookingViewModel.PrefCurrencyConversionRate.ToDouble()).ToString(CultureInfo.InvariantCulture);
            insertedAddOn.DisplayTotalAddOnsAmount = CommonUtility.GetAmountStringWithCurrency(insertedAddOn.AddOnLineItemAmount, UserCurrency);
            insertedAddOn.Quantity = addonOutput.Quantity;
            insertedAddOn.AddOnLineItemAmountPropertyCurrency = addonOutput.AddOnAmountAfterTax.ToString(CultureInfo.InvariantCulture);
            // Every inserted add-on carries the no-longer-available message from Language.
            insertedAddOn.AddOnNotAvailableErrMsg = Language.NB_Add_Ons_no_longer_available_error_msg;
            insertedAddOn.DisplaySelectedAddOnDescription = AddOnDescription(addonOutput);
            addOnLists.Add(insertedAddOn);
        }
        
        #region AddOn Description
        /// <summary>
        /// Builds English text without the Language strings. Codes containing "1W" or "2W" give the
        /// add-on name. Otherwise 2 adults, 1 child and quantity 3 give "2 adult(s), 1 child(ren),
        /// 3 nights ". With no people, quantity 2 gives "Quantity: 2 , 2 nights ".
        /// </summary>
        private string AddOnDescription(ManageReservationAddonOutput item)
        {
            string identifier = string.Empty;
            int adultCount = Convert.ToInt32(item.NoOfAdults);
            int childCount = Convert.ToInt32(item.NoOfChildren);
            int quantity = Convert.ToInt32(item.Quantity);

            if (item.ServiceInventoryCode.Contains("1W") || item.ServiceInventoryCode.Contains("2W"))
            {
                identifier = item.AddOnName;
            }
            else if (adultCount > 0 || childCount > 0)
            {
                if (adultCount > 0)
                {
                    identifier += string.Format("{0} adult(s)", item.NoOfAdults) + ", ";
                }
                if (childCount > 0)
                {
                    identifier += string.Format("{0} child(ren)", item.NoOfChildren) + ", ";
                }
                // Here Quantity stands in for the night count, and only a value above 1 switches
                // to the plural.
                if (quantity > 1)
                {
                    identifier += string.Format("{0} nights ", item.Quantity);
                }
                else
                {
                    identifier += string.Format("{0} night ", item.Quantity);
                }
            }
            else
            {
                if (quantity > 1)
                {
                    identifier = string.Format("Quantity: {0} ", item.Quantity) + ", " + string.Format("{0} nights ", item.Quantity);
                }
                else
                {
                    identifier = string.Format("Quantity: {0} ", item.Quantity);
                }
            }
            return identifier;
        }
        #endregion


        #endregion

        #region Modify AddOn Value
        /// <summary>
        /// Sets one item's amounts from a reservation output without recalculating totals.
        /// Transfers select the option whose ServiceInventoryCode matches. Other add-ons take
        /// people counts from the output and price by pricing type. Both paths end by writing the
        /// preferred- and property-currency line amounts.
        /// </summary>
        public void ModifyAddOnValue(AddOnList AddOnItem, ManageReservationAddonOutput addonOutput)
        {
            double finalAmount = 0;

            if (AddOnItem.AirportTransfer?.Count > 0)
            {
                bool matchFound = false;
                foreach (var addOnitem in AddOnItem.AirportTransfer)
                {
                    // Matching is exact string equality on ServiceInventoryCode, checked in every
                    // transfer group.
                    var selectedItem = addOnitem.Value.FirstOrDefault(item => item.ServiceInventoryCode == addonOutput.ServiceInventoryCode);
                    if (selectedItem != null)
                    {
                        matchFound = true;
                        selectedItem.IsAirportTranferSelected = true;
                        // Adds every selected option in the matching group, including any that
                        // were selected before this call.
                        finalAmount += addOnitem.Value.Where(item => item.IsAirportTranferSelected).Sum(selectedItems => selectedItems.TotalPrice.ToDouble());
                        AddOnItem.DisplaySelectedAddOnDescription = addOnitem.Value.FirstOrDefault(item => item.IsAirportTranferSelected)?.DisplayAirportTansferListItemTitle;
                    }
                }

                // With no match in any group, the output's after-tax amount, its text description
                // and a fixed English error message are used instead.
                if (!matchFound)
                {
                    AddOnItem.DisplaySelectedAddOnDescription = AddOnDescription(addonOutput);
                    finalAmount = addonOutput.AddOnAmountAfterTax;

                    AddOnItem.AddOnNotAvailableErrMsg = "Add-Ons no longer available. Please remove.";

                }
            }
            else
            {
                int adultCount = Convert.ToInt32(addonOutput.NoOfAdults);
                int childCount = Convert.ToInt32(addonOutput.NoOfChildren);
                // The counts are stored on the item so that the description below and later
                // HandleAddOnSelection passes use them.
                AddOnItem.SelectedAdultsCount=adultCount;
                AddOnItem.SelectedChildsCount=childCount;
                
                if ((AddOnItem.PricingType == AddOnsPricingType.FlatFee) || (AddOnItem.PricingType == AddOnsPricingType.PerNight))
                {
                    // Flat-fee and per-night add-ons add adult and child prices once. Other types
                    // multiply them by the counts: price 20 for 2 adults plus child price 10 for 1
                    // child gives 50.
                    finalAmount = finalAmount + AddOnItem.TotalPrice.ToDouble() + AddOnItem.TotalChildPrice.ToDouble();
                }
                else
                {
                    finalAmount = finalAmount + (AddOnItem.TotalPrice.ToDouble() * adultCount) + (AddOnItem.TotalChildPrice.ToDouble() * childCount);
                }
                if (AddOnItem.PricingType == AddOnsPricingType.PerNight || AddOnItem.PricingType==AddOnsPricingType.FlatFee)
                {
                    string text = string.Format(Language.NB_AddOns_Selected_addons_Quantity, AddOnItem.Quantity);
                    if ((AddOnItem.AddOnPrice?.Count - 1) > 0)
                    {                       
                        if ((AddOnItem.AddOnPrice?.Count - 1) == 1)
                        {
                            AddOnItem.DisplaySelectedAddOnDescription = text + ", " + string.Format(Language.NB_AddOns_selected_addons_no_of_night, 1);
                        }
                        else
                        {
                            AddOnItem.DisplaySelectedAddOnDescription = text + ", " + string.Format(Language.NB_AddOns_selected_addons_no_of_nights, AddOnItem.AddOnPrice?.Count - 1);
                        }

                    }
                    else
                    {
                        AddOnItem.DisplaySelectedAddOnDescription = text;
                    }

                }

                // Unlike HandleAddOnSelection, each person fragment here ends with ", ", so the
                // night text follows directly.
                if (AddOnItem.PricingType == AddOnsPricingType.PerPersonPerNight || AddOnItem.PricingType == AddOnsPricingType.PerPersonPerStay)
                {

                    var text = string.Empty;
                    if (AddOnItem.SelectedAdultsCount > 0)
                    {
                        text += string.Format(Language.NB_AddOns_Selected_addons_no_of_Adults, AddOnItem.SelectedAdultsCount) + ", ";
                    }
                    if (AddOnItem.SelectedChildsCount > 0)
                    {
                        text += string.Format(Language.NB_AddOns_Selected_addons_no_of_Children, AddOnItem.SelectedChildsCount) + ", ";
                    }
                    if ((AddOnItem.AddOnPrice?.Count - 1) > 0)
                    {                        
                        if ((AddOnItem.AddOnPrice?.Count - 1) == 1)
                        {
                            AddOnItem.DisplaySelectedAddOnDescription = text + string.Format(Language.NB_AddOns_selected_addons_no_of_night, 1);
                        }
                        else
                        {
                            AddOnItem.DisplaySelectedAddOnDescription = text + string.Format(Language.NB_AddOns_selected_addons_no_of_nights, AddOnItem.AddOnPrice?.Count - 1);
                        }

                    }
                    else
                    {
                        AddOnItem.DisplaySelectedAddOnDescription = text;
                    }

                }
            }
            // The property-currency amount is the computed total, and the preferred-currency
            // amount is that total times the conversion rate, formatted with UserCurrency for
            // display.
            AddOnItem.AddOnLineItemAmount = (finalAmount * BaseNativeBookingViewModel.PrefCurrencyConversionRate.ToDouble()).ToString(CultureInfo.InvariantCulture);
            AddOnItem.DisplayTotalAddOnsAmount = CommonUtility.GetAmountStringWithCurrency(AddOnItem.AddOnLineItemAmount, UserCurrency);
            AddOnItem.AddOnLineItemAmountPropertyCurrency = finalAmount.ToString(CultureInfo.InvariantCulture);
        }
        #endregion

    }
}
