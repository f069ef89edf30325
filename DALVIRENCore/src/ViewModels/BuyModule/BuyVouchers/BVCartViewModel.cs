/*
 * Backs the voucher cart screen. It loads cart items from a preference cache, refreshes their
 * catalogue details through a voucher search, totals them, validates the buyer form, and reserves
 * the purchase to obtain a payment URL. Cart state lives in LstCartItems. Changes to it are
 * written back under the key "BuyVoucherCartItems" and followed by CalculateData, which rebuilds
 * the summary and totals and asks Interaction to reload the UI. Reservation gives each cart item a
 * fresh unique id through GetVouchers, and server error entries are matched back to items by that
 * id to set per-item error codes that drive the delete icon, stock flag and option menu. The order
 * id made during reservation is reused by the receipt download.
 */
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Extensions;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.Base;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace DALVIREN.Core.ViewModels.BuyModule.BuyVouchers
{
    public class BVCartViewModel : BaseBuyViewModel<LangBuyVoucher>
    {
        /// <summary>
        /// The cart is loaded on a background task that is not awaited, so the constructor returns
        /// before LstCartItems is filled; until that task runs, LstCartItems is null and the menu
        /// list is unset. After loading, an empty error code builds the default edit/remove menu.
        /// </summary>
        public BVCartViewModel(ICartViewModelInteraction interaction)
        {
            Interaction = interaction;
            Task.Run(async () =>
            {
                await GetCartItemsFromCache();
                VoucherOptionClick(string.Empty);
            });
        }

        /// <summary>
        /// Callback used to ask the view to redraw after totals or per-item errors change; every
        /// use is null-conditional, so a null interaction only skips the redraw.
        /// </summary>
        ICartViewModelInteraction Interaction { get; set; }

        /// <summary>
        /// Working copy of the cart shown on screen; refresh, error processing and delete persist
        /// it (or the cached list) back under "BuyVoucherCartItems".
        /// </summary>
        public List<InCartVocuher> LstCartItems { get; set; }

        public List<VoucherChargesSummary> LstChargesSummary { get; set; }

        /// <summary>
        /// Options offered for a cart item, rebuilt from scratch on each VoucherOptionClick call.
        /// </summary>
        public List<VoucherMenuOption> LstMenuOption { get; set; }

        public string DisplayAmountDue { get; set; }

        /// <summary>
        /// Sum of CalculatedPrice times Quantity over all cart items, recomputed by
        /// CalculateTotalAmount and sent as the amount in reserve and receipt requests.
        /// </summary>
        public double AmountDue { get; set; }

        /// <summary>
        /// Same sum as AmountDue but using CalculatedPreferredPrice, shown through the
        /// preferred-currency formatter.
        /// </summary>
        public double PreferredCurrencyCharges { get; set; }

        public string DisplayPreferredCurrencyCharges { get; set; }

        /// <summary>
        /// Holds the registration outcome text from the last MakePaymentAsync call, or null when no
        /// registration was attempted.
        /// </summary>
        public string RegisterSuccessBubbleMessage { get; set; }

        /// <summary>
        /// Static, so the category chosen in SimilarVoucherClicked is shared by every instance and
        /// outlives this view model.
        /// </summary>
        public static string VoucherCategory;

        #region API Calls

        /// <summary>
        /// Returns null without a call when offline. Otherwise it returns the deserialized server
        /// reply from either the success or the error body, or null if deserialization produced
        /// nothing or an exception was logged. IsBusy is raised for the call and always cleared in
        /// finally.
        /// </summary>
        public async Task<ReserveVoucherResponse> ReserveVoucherAsync()
        {
           
            ReserveVoucherResponse reservePurchaseVoucherResponse = null;
            if(!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return reservePurchaseVoucherResponse;
            }
            try
            {
                // The default card supplies the payer token and channel unless OtherPaymentOption
                // is set, in which case both are sent empty.
                CreditCard card = LstCreditCards?.Find((a) => a.IsDefault);
                // Stored on the instance so DownloadReceiptAsync later sends the same order id.
                CurrentOrderId = GenerateOrderId();
                IsBusy = true;
              
                ReserverVoucherRequest request = new ReserverVoucherRequest()
                {
                    Token = User?.token,
                    MemberId = User?.profile?.memberId,
                    Amount = AmountDue,
                    LstVoucher = GetVouchers(),
                    OrderId = CurrentOrderId,
                    PayerId = OtherPaymentOption ? string.Empty : card?.OpgToken ?? string.Empty,
                    PaymentChannel = OtherPaymentOption ? string.Empty : card?.CcType ?? string.Empty,
                };

                var response = await Service?.ReservePurchaseVoucherAsync(request);

                if (response.IsSuccess)
                {
                    reservePurchaseVoucherResponse = JsonConvert.DeserializeObject<ReserveVoucherResponse>(response.ResponseMessage);

                    if (reservePurchaseVoucherResponse?.ErrorPayload != null)
                    {
                        ProcessErrorMessages(reservePurchaseVoucherResponse);
                        Interaction?.ReloadUI();
                    }
                }
                else
                {
                    // A failed call is parsed the same way as a success, so per-item errors in the
                    // error body still reach the cart items.
                    reservePurchaseVoucherResponse = JsonConvert.DeserializeObject<ReserveVoucherResponse>(response.ErrorMessage);
                    if (reservePurchaseVoucherResponse?.ErrorPayload != null)
                    {
                        ProcessErrorMessages(reservePurchaseVoucherResponse);
                        Interaction?.ReloadUI();
                    }
                }
                return reservePurchaseVoucherResponse;
            }
            catch (Exception e)
            {
                CommonUtility.ReportLog(e, "ReserveVoucherAsync");
                return reservePurchaseVoucherResponse;
            }
            finally
            {
                IsBusy = false;
            }
        }


        /// <summary>
        /// Refreshes catalogue data for the whole cart when voucherIndex is -1, or for the single
        /// item at that index. It returns true only when the search succeeds with no error code and
        /// at least one voucher; the cart is then persisted and recalculated. An index outside the
        /// cart throws inside the try, is logged, and yields false.
        /// </summary>
        public async Task<bool> RefreshVouchersAsync(int voucherIndex)
        {
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return false;
            }
            try
            {
                IsBusy = true;

                SearchVoucherRequest request = new SearchVoucherRequest();

                if (voucherIndex == -1)
                {
                    // Duplicate programme codes are collapsed; for example a cart with codes A, A,
                    // B sends [A, B]. A null cart sends an empty list.
                    request.VoucherProgrammeCode = LstCartItems?.Select(item => item.VoucherProgrammeCode)?.Distinct()?.ToList()??new List<string>();
                }
                else
                {
                    var item = LstCartItems[voucherIndex];
                    request.VoucherProgrammeCode = new List<string>() { item.VoucherProgrammeCode };
                }
                // A fixed first page of up to ten results sorted by latest; with -1, codes beyond
                // what that page returns get no update.
                request.StartNumber = 1;
                request.EndNumber = 10;
                request.Token = User?.token;
                request.Currency = UserCurrency;
                request.MemberId = User?.profile?.memberId;
                request.IsPrivate = false;
                request.VoucherName = string.Empty;
                request.CountryCode = string.Empty;
                request.City = string.Empty;
                request.PropertyCode = new List<string>();
                request.VoucherCategory = new List<string>();
                request.SortBy = "latest";
                var response = await Service?.SearchVoucherAsync(request);
                if (response.IsSuccess)
                {
                    SearchVoucherResponse getVoucherResponse = JsonConvert.DeserializeObject<SearchVoucherResponse>(response.ResponseMessage);

                    if (getVoucherResponse?.ErrorCode == null)
                    {
                        if (getVoucherResponse?.LstVoucher?.Count > 0)
                        {
                            if (voucherIndex > -1)
                            {
                                string errorCode = LstCartItems[voucherIndex].ErrorCode;
                                string errorMessage = LstCartItems[voucherIndex].ErrorMessage;

                                // Refreshing a single item takes the first search result and also
                                // clears that item's error code and message.
                                UpdateVoucherDetails(voucherIndex, getVoucherResponse?.LstVoucher?.First(), true);
                            }
                            else
                            {
                                // A full refresh keeps existing item errors and only updates items
                                // whose programme code appears in the results.
                                RefreshAllVouchers(getVoucherResponse?.LstVoucher);
                            }
                            PreferenceDataHelper.Instance.SetObjectKey("BuyVoucherCartItems", LstCartItems);
                            CalculateData();
                            return true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CommonUtility.ReportLog(e, "RefreshVouchersAsync");
            }
            finally
            {
                IsBusy = false;
            }
            return false;
        }

        /// <summary>
        /// Compares every result with every cart item by programme code, so all items sharing a
        /// code are updated; for results [A] and cart [A, A, B], items 0 and 1 change and B is left
        /// as it was. Errors are not cleared here.
        /// </summary>
        private void RefreshAllVouchers(List<BuyVoucher> lstUpdatedVoucher)
        {
            for (int i = 0; i < lstUpdatedVoucher.Count; i++)
            {
                for (int j = 0; j < LstCartItems.Count; j++)
                {
                    if (lstUpdatedVoucher[i].VoucherProgrammeCode == LstCartItems[j].VoucherProgrammeCode)
                    {
                        UpdateVoucherDetails(j, lstUpdatedVoucher[i], false);
                    }
                }
            }
        }

        /// <summary>
        /// Requests the purchase receipt for the current cart and order id, then decodes the
        /// Base64ReceiptPDF field into bytes. It returns null when offline, when the call fails, or
        /// when an exception such as invalid base64 is caught and logged.
        /// </summary>
        public async Task<byte[]> DownloadReceiptAsync()
        {
            byte[] pdfFileBytes = null;
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return pdfFileBytes;
            }
            try
            {
                IsBusy = true;

                var request = new BVDownloadReceiptRequest()
                {
                    Amount = AmountDue,
                    LstVoucher = GetVouchers(),
                    MemberId = User?.profile?.memberId ?? string.Empty,
                    OrderId = CurrentOrderId ?? string.Empty,
                    Token = User?.token ?? string.Empty,
                    Currency = UserCurrency
                };

                var response = await Service?.DownloadVoucherReceiptAsync(request);
                if (response?.IsSuccess == true)
                {
                    DownloadPdfResponse getVoucherResponse = JsonConvert.DeserializeObject<DownloadPdfResponse>(response.ResponseMessage);
                    pdfFileBytes = Convert.FromBase64String(getVoucherResponse.Base64ReceiptPDF);
                }
                return pdfFileBytes;
            }
            catch (Exception e)
            {
                CommonUtility.ReportLog(e, "DownloadReceiptAsync");
                return pdfFileBytes;
            }
            finally
            {
                IsBusy = false;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Uses the cached cart when it has items and then refreshes all of them from the server;
        /// otherwise starts an empty cart. CalculateData runs either way, so totals and the UI
        /// reflect the cart even if the refresh fails or returns nothing.
        /// </summary>
        public async Task GetCartItemsFromCache()
        {
            var cacheSaved = CartItems;
            if (cacheSaved?.Count > 0)
            {
                LstCartItems = cacheSaved;
                await RefreshVouchersAsync(-1);
            }
            else {
                LstCartItems = new List<InCartVocuher>();
            }
            CalculateData();
        }

        /// <summary>
        /// True for codes that leave removal as the only option: "329_Case7" is produced by
        /// GetMessageFromErrorCode when the purchase cap is reached, while "319" and "500" are
        /// stored as returned by the server.
        /// </summary>
        public bool ShowDeleteIcon(string errorCode)
        {
            if (errorCode == "329_Case7" || errorCode == "319" || errorCode == "500")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shares "319" and "500" with ShowDeleteIcon, so those items are both flagged out of stock
        /// and shown a delete icon; "330" is flagged here only.
        /// </summary>
        public bool IsItemOutOfStock(string errorCode)
        {
            return errorCode == "330" || errorCode == "319" || errorCode == "500";
        }

        /// <summary>
        /// Both validators are evaluated before combining, so neither is skipped when the other
        /// fails.
        /// </summary>
        public bool IsFormValid()
        {
            var userDetailsValid = IsUserDetailsValid();
            var registerationDetailsValid = IsRegisterationDetailsValid();
            var isValid = (userDetailsValid && registerationDetailsValid);
           
            return isValid;
        }

        /// <summary>
        /// Rebuilds LstMenuOption for an item's error code; null is treated like an empty code and
        /// falls to the default edit/remove pair. Every branch offers remove. Cart-cap code
        /// "329_Case6" and inventory code "333" keep edit, out-of-stock and expiry codes offer
        /// similar items, and a campaign end offers refresh. The return value is always true.
        /// </summary>
        public bool VoucherOptionClick(string errorCode)
        {
            LstMenuOption = new List<VoucherMenuOption>();
            switch (errorCode ?? string.Empty)
            {
                case "333":
                    // Quantity is more than the inventory limit
                case "329_Case6":
                    // exceed purchase limit - reselect the required amount
                    LstMenuOption.Add(new VoucherMenuOption() { Title = Language.Buy_vouchers_edit, Code = "edit" });
                    LstMenuOption.Add(new VoucherMenuOption() { Title = Language.Buy_vouchers_remove, Code = "remove" });
                    break;
                case "330":
                case "331":
                    // Item is out of stock
                    // Voucher expired
                    LstMenuOption.Add(new VoucherMenuOption() { Title = Language.Buy_vouchers_similar_items, Code = "similarVoucher" });
                    LstMenuOption.Add(new VoucherMenuOption() { Title = Language.Buy_vouchers_remove, Code = "remove" });
                    break;
                case "332":
                    // The voucher campaign has ended.
                    LstMenuOption.Add(new VoucherMenuOption() { Title = Language.Buy_vouchers_refresh, Code = "refresh" });
                    LstMenuOption.Add(new VoucherMenuOption() { Title = Language.Buy_vouchers_remove, Code = "remove" });
                    break;
                case "500":
                case "319":
                case "329_Case7":
                    // Max voucher purchased remove
                    LstMenuOption.Add(new VoucherMenuOption() { Title = Language.Buy_vouchers_remove, Code = "remove" });
                    break;
                default:
                    LstMenuOption.Add(new VoucherMenuOption() { Title = Language.Buy_vouchers_edit, Code = "edit" });
                    LstMenuOption.Add(new VoucherMenuOption() { Title = Language.Buy_vouchers_remove, Code = "remove" });
                    break;
            }

            return true;
        }

        /// <summary>
        /// Removes the item at index from both the working list and the cached list, so the index
        /// must point to the same item in both. It then saves the cache and recalculates. An index
        /// outside the cart changes nothing, and the method still returns true.
        /// </summary>
        public bool DeleteVoucherClicked(int index)
        {
            if (LstCartItems?.Count > index && index > -1)
            {
                var cache = CartItems;
                LstCartItems.RemoveAt(index);
                cache.RemoveAt(index);
                PreferenceDataHelper.Instance.SetObjectKey("BuyVoucherCartItems", cache);

                CalculateData();
            }
            return true;
        }

        /// <summary>
        /// No bounds check, so an index outside the cart throws.
        /// </summary>
        public void SimilarVoucherClicked(int index)
        {
            VoucherCategory = LstCartItems[index].Category;
        }

        /// <summary>
        /// Optionally registers the user, may update marketing preferences, then always attempts
        /// the reservation regardless of the registration outcome. Item1 of the result is null when
        /// no registration was tried, the formatted success text with MemberEmail on success, or
        /// the failure title otherwise. Item2 is the payment URL, or null when reservation returned
        /// nothing.
        /// </summary>
        public async Task<Tuple<string,string>> MakePaymentAsync()
        {
            bool? registrationResponse = null;
            // Registration is attempted only for a pre-registered user who opted to join and is
            // not already registered; in every other case registrationResponse stays null.
            if (LoginType == LoginType.PreRegisteredUser && JoinDalvirenForFreeAndEnjoy)
            {
                if (!IsUserRegistered)
                {
                    registrationResponse = await RegisterUserAsync();
                }
            }
            if ((LoginType == LoginType.RegisteredUser) && ILikeToJoinMailTnC)
            {
                UpdateMemberPreferenceAsync();// < = Update Marketing pref.
            }
          
                var response = await ReserveVoucherAsync(); // < = Reserve vouchers
            var successRegisterationMsg = string.Empty;
            if (registrationResponse == null)
            {
                successRegisterationMsg = null;
                RegisterSuccessBubbleMessage = null;
            }
            else {
                if (registrationResponse == true)
                {
                    successRegisterationMsg = string.Format(Language.Buy_points_confirmation_Registeration_Success_Message, MemberEmail);
                    RegisterSuccessBubbleMessage = successRegisterationMsg;
                }
                else {
                    successRegisterationMsg = Language.Buy_points_registration_failed_title;
                    RegisterSuccessBubbleMessage = successRegisterationMsg;
                }
            }
            
            return new Tuple<string, string>(successRegisterationMsg, response?.PaymentUrl);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The summary and totals are rebuilt before the reload so the view reads current values.
        /// </summary>
        private void CalculateData()
        {
            CalculateChargesSummary();
            CalculateTotalAmount();
            Interaction?.ReloadUI();
        }

        /// <summary>
        /// Produces one summary line per programme code, with the quantities summed and charges
        /// equal to the sum of quantity times CalculatedPrice. For example, two lines of code A
        /// with quantities 2 and 1 at 10 each give quantity 3 and charges 30. LstCartItems must be
        /// non-null here.
        /// </summary>
        private void CalculateChargesSummary()
        {
            LstChargesSummary = new List<VoucherChargesSummary>();
            var grpList = LstCartItems?.ToList().GroupBy(item => item.VoucherProgrammeCode)?.Select(grp => grp.ToList())?.ToList();

            foreach (var item in grpList)
            {
                var chargeObj = new VoucherChargesSummary();
                var grpItem = item.GetFirstItem();
                double calculatedCharges = 0;
                chargeObj.Quantity = item.Sum(voucherItem => voucherItem.Quantity);
                foreach (var voucherItem in item)
                {
                    calculatedCharges += voucherItem.Quantity * voucherItem.CalculatedPrice; 
                }
                // Invariant culture keeps a dot as the decimal separator in the string handed to
                // the currency formatter, whatever the device culture.
                var displayPopoints = DisplayAmoutWithLocalCurrency(calculatedCharges.ToString(CultureInfo.InvariantCulture));
                chargeObj.CalculatedCharges = displayPopoints;
                // The title comes from the item GetFirstItem returns for the group, or empty if
                // that is null.
                chargeObj.VoucherTitle = grpItem?.VoucherTitle ?? string.Empty;
                LstChargesSummary.Add(chargeObj);
            }
        }

        /// <summary>
        /// Resets and re-sums both totals over the cart; for example items at 10 with quantity 2
        /// and at 5 with quantity 3 give AmountDue 35. LstCartItems must be non-null.
        /// </summary>
        private void CalculateTotalAmount()
        {
            AmountDue = 0;
            PreferredCurrencyCharges = 0;
            foreach (var cartItem in LstCartItems)
            {
                AmountDue +=cartItem.CalculatedPrice * cartItem.Quantity;
                PreferredCurrencyCharges += cartItem.CalculatedPreferredPrice * cartItem.Quantity;
            }
            DisplayAmountDue = DisplayAmoutWithLocalCurrency(AmountDue.ToString(CultureInfo.InvariantCulture));
            DisplayPreferredCurrencyCharges = DisplayAmoutWithCurrency(PreferredCurrencyCharges.ToString(CultureInfo.InvariantCulture));
        }
        /// <summary>
        /// Callers pass a response whose ErrorPayload is non-null. Each cart item is matched to an
        /// error entry by its UniqueId from the latest GetVouchers call. Matched items get a new
        /// code and message, while unmatched items keep whatever error they already had. The cart
        /// is then persisted.
        /// </summary>
        private void ProcessErrorMessages(ReserveVoucherResponse response)
        {
            if (LstCartItems?.Count == 0)
            {
                return;
            }
            for (int index = 0; index < LstCartItems?.Count; index++)
            {
                var voucherObject = response.ErrorPayload.LstVoucher?.Find(item =>
                    item.UniqueOrderId == LstCartItems[index].UniqueId);

                if (voucherObject != null)
                {
                    GetMessageFromErrorCode(voucherObject, index);
                }
            }
            PreferenceDataHelper.Instance.SetObjectKey("BuyVoucherCartItems", LstCartItems);
        }

        /// <summary>
        /// Turns a server error code into a localized message and writes both onto the cart item at
        /// index. Unknown codes get the generic unexpected-error message but keep the server code,
        /// which is how "319" and "500" reach ShowDeleteIcon and VoucherOptionClick.
        /// </summary>
        private string GetMessageFromErrorCode(PurchaseVoucher voucherObject, int index)
        {
            if (voucherObject == null) return string.Empty;
            string message = string.Empty;
            var errorCode = voucherObject.ErrorCode;
            switch (voucherObject.ErrorCode ?? string.Empty)
            {
                case "333":
                    // Quantity is more than the inventory limit
                    message = Language.Buy_vouchers_quantity_is_more_than_the_inventory;
                    break;
                case "330":
                    // Item is out of stock
                    message = Language.Buy_vouchers_item_out_of_stock;
                    break;
                case "331":
                    // Voucher expired
                    message = Language.Buy_vouchers_voucher_expired;
                    break;
                case "332":
                    // The voucher campaign has ended.
                    message = Language.Buy_vouchers_voucher_promo_expired;
                    break;
                // Code 329 is split by how much of the cap is used. When purchased reaches or
                // exceeds the cap, it becomes "329_Case7" and only removal is offered. Otherwise
                // it becomes "329_Case6", and the message states the remaining allowance; for
                // example a cap of 5 with 3 purchased allows 2.
                case "329":
                    // exceed purchase limit - reselect the required amount
                    if (voucherObject.PurchasedQuantity >= voucherObject.VoucherCap)
                    {
                        errorCode = "329_Case7";
                        message = Language.Buy_voucher_max_voucher_purchased_remove;
                    }
                    else
                    {
                        errorCode = "329_Case6";
                        var allowedReselectCount = voucherObject.VoucherCap - voucherObject.PurchasedQuantity;
                        message = string.Format(Language.Buy_voucher_reselect_voucher_not_exceeding, allowedReselectCount);
                    }
                    break;
                default:
                    message = Language.Unexpected_error_popup_message;
                    break;
            }
            LstCartItems[index].ErrorMessage = message;
            LstCartItems[index].ErrorCode = errorCode;

            return message;
        }

        /// <summary>
        /// Builds one request line per cart item with purchaser details from the form. Gift items
        /// carry recipient name, email and message from GuestDetail (empty when missing), and other
        /// items carry the member id as receiver. Each call overwrites every cart item's UniqueId,
        /// so only ids from the most recent call match later error entries.
        /// </summary>
        private List<PurchaseVoucher> GetVouchers()
        {
            var reserveVoucher = new List<PurchaseVoucher>();
            foreach (var voucher in LstCartItems)
            {
                var purchaseVoucher = new PurchaseVoucher();
                purchaseVoucher.VoucherTitle = voucher.VoucherTitle;
                purchaseVoucher.VoucherProgrammeCode = voucher.VoucherProgrammeCode;
                purchaseVoucher.Quantity = voucher.Quantity;
                purchaseVoucher.PurchasePrice = voucher.CalculatedPrice;
                purchaseVoucher.PurchaserFirstName = Firstname;
                purchaseVoucher.PurchaserLastName = Lastname;
                purchaseVoucher.PurchaserEmail = MemberEmail;
                if (voucher.PurchaseAs == PurchaseType.AsGift)
                {
                    purchaseVoucher.ReceiverEmail = voucher?.GuestDetail?.RecipentEmail ?? string.Empty;
                    purchaseVoucher.ReceiverFirstName = voucher?.GuestDetail?.RecipientFirstname ?? string.Empty;
                    purchaseVoucher.ReceiverLastName = voucher?.GuestDetail?.RecipientLastname ?? string.Empty;
                    purchaseVoucher.Message = voucher?.GuestDetail?.PersonalisedMessage ?? string.Empty;
                }
                else
                {
                    purchaseVoucher.ReceiverMemberId = User?.profile?.memberId ?? string.Empty;
                }
                // The alternative receipt email is copied to every line when that option is on.
                if (SendReceiptToAnotherMail)
                {
                    purchaseVoucher.PurchaserAlternativeEmail = ReceiptMailId ?? string.Empty;
                }
                purchaseVoucher.ErrorCode = purchaseVoucher.ErrorCode ?? string.Empty; ;
                voucher.UniqueId = CommonUtility.GetUniqueId();
                purchaseVoucher.UniqueOrderId = voucher.UniqueId;

                reserveVoucher.Add(purchaseVoucher);
            }
            return reserveVoucher;
        }

        /// <summary>
        /// Requires first name, last name and email, plus a distinct email for a pre-registered
        /// user, and a receipt address when the receipt goes to another mail. For registered users
        /// it then adds a country requirement, and for country "CN" a contact code, number and
        /// distinct number; this second block can only turn a valid result invalid.
        /// </summary>
        private bool IsUserDetailsValid()
        {
            bool isValid = false;

            if (string.IsNullOrWhiteSpace(Firstname) || string.IsNullOrWhiteSpace(Lastname)
                || string.IsNullOrWhiteSpace(MemberEmail) || (LoginType == LoginType.PreRegisteredUser && !IsEmailDistinct))
            {
                isValid = false;
            }
            else if (SendReceiptToAnotherMail)
            {
                if (!string.IsNullOrWhiteSpace(ReceiptMailId))
                {
                    isValid = true;
                }
                else
                {
                    isValid = false;
                }
            }
            else
            {
                isValid = true;
            }

            if (LoginType == LoginType.RegisteredUser)
            {
                if (string.IsNullOrEmpty(CountryCode))
                {
                    isValid = false;
                }
                else
                {
                    if (CountryCode == "CN")
                    {
                        if (string.IsNullOrWhiteSpace(ContactNumberCode) || string.IsNullOrWhiteSpace(ContactNumber) || !IsContactNumberDistinct)
                        {
                            isValid = false;
                        }
                    }
                }
            }

            return isValid;
        }

        /// <summary>
        /// Only checks anything for a pre-registered user joining the programme; every other user
        /// passes. That user needs a country, an EU-residency answer (null means unanswered), and
        /// both password fields filled. A "CN" country additionally requires a contact code, number
        /// and distinct number.
        /// </summary>
        private bool IsRegisterationDetailsValid()
        {
            var isValid = true;
            if (LoginType == LoginType.PreRegisteredUser && JoinDalvirenForFreeAndEnjoy)
            {
                if (string.IsNullOrWhiteSpace(CountryCode) || IsEUResident == null
                        || (string.IsNullOrWhiteSpace(Password)
                        || string.IsNullOrWhiteSpace(ReEnterPassword)))
                {
                    isValid = false;
                }
                else
                {
                    if (CountryCode == "CN")
                    {
                        if (string.IsNullOrWhiteSpace(ContactNumberCode) || string.IsNullOrWhiteSpace(ContactNumber) || !IsContactNumberDistinct)
                        {
                            isValid = false;
                        }
                        else
                        {
                            isValid = true;
                        }
                    }
                    else
                    {
                        isValid = true;
                    }
                }
            }
            return isValid;
        }

        /// <summary>
        /// Copies catalogue fields from a search result onto the cart item at voucherIndex.
        /// Cart-only fields such as Quantity, PurchaseAs, GuestDetail, UniqueId and the error
        /// fields are not among those copied. Errors are cleared first only when isRemoveError is
        /// true.
        /// </summary>
        private void UpdateVoucherDetails(int voucherIndex, BuyVoucher buyVoucher, bool isRemoveError = false)
        {
            
            if (isRemoveError)
            {
                RemoveCartItemErrors(voucherIndex);
            }
           

            LstCartItems[voucherIndex].ExpiryDate = buyVoucher.ExpiryDate;
            LstCartItems[voucherIndex].Featured = buyVoucher.Featured;
            LstCartItems[voucherIndex].ImageThumbnail = buyVoucher.ImageThumbnail;
            LstCartItems[voucherIndex].Inventory = buyVoucher.Inventory;
            LstCartItems[voucherIndex].Language = buyVoucher.Language;
            LstCartItems[voucherIndex].BasePrice = buyVoucher.BasePrice;
            LstCartItems[voucherIndex].PromoPrice = buyVoucher.PromoPrice;
            //Update PreferredCurrencyBasePrice
            LstCartItems[voucherIndex].PreferredCurrencyBasePrice = buyVoucher.PreferredCurrencyBasePrice;
            LstCartItems[voucherIndex].PreferredCurrencyPromoPrice = buyVoucher.PreferredCurrencyPromoPrice;
            LstCartItems[voucherIndex].Private = buyVoucher.Private;
            LstCartItems[voucherIndex].PromoPrice = buyVoucher.PromoPrice;
            LstCartItems[voucherIndex].PropertyCode = buyVoucher.PropertyCode;
            LstCartItems[voucherIndex].PurchaeStartDate = buyVoucher.PurchaeStartDate;
            LstCartItems[voucherIndex].PurchaseEndDate = buyVoucher.PurchaseEndDate;
            LstCartItems[voucherIndex].Sequence = buyVoucher.Sequence;
            LstCartItems[voucherIndex].UrgencyTrigger = buyVoucher.UrgencyTrigger;
            LstCartItems[voucherIndex].UserCountryCode = buyVoucher.UserCountryCode;
            LstCartItems[voucherIndex].VoucherCap = buyVoucher.VoucherCap;
            LstCartItems[voucherIndex].VoucherProgrammeCode = buyVoucher.VoucherProgrammeCode;
            LstCartItems[voucherIndex].VoucherTitle = buyVoucher.VoucherTitle;
            LstCartItems[voucherIndex].VoucherUrl = buyVoucher.VoucherUrl;
        }

        /// <summary>
        /// Sets empty strings rather than null, so the item then matches none of the error codes
        /// and VoucherOptionClick gives it the default menu.
        /// </summary>
        private void RemoveCartItemErrors(int index)
        {
            LstCartItems[index].ErrorCode = string.Empty;
            LstCartItems[index].ErrorMessage = string.Empty;
        }

        #endregion
    }
}
