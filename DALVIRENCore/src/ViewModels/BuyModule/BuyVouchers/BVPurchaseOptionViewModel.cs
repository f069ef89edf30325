/*
 * Drives the purchase-option screen for a gift voucher, in two modes: editing an item already in
 * the cart, or adding a newly chosen voucher. Each constructor copies the incoming voucher into
 * SelectedVoucher and builds two options, for self and as a gift; only one option is expanded at a
 * time. The view feeds edits through UpdatePurchaseData and ExpandItem, and these recalculate
 * TotalAmount and ask the view to reload. AddToCartButtonClicked copies the expanded option into
 * SelectedVoucher, merges or places it in the cart list, and saves that list under
 * "BuyVoucherCartItems".
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.Base;

namespace DALVIREN.Core.ViewModels.BuyModule.BuyVouchers
{
    public class BVPurchaseOptionViewModel : BaseBuyViewModel<LangBuyVoucher>
    {
        IPurchaseOptionVMInteraction Interaction { get; set; }
        public InCartVocuher SelectedVoucher { get; set; }
        /// <summary>
        /// Snapshot of the cart item as it was before editing; used to find and replace that entry.
        /// </summary>
        public InCartVocuher PreviousSelectedVoucher { get; set; }
        public bool IsUpdateCartItem { get; set; }
        /// <summary>
        /// Edit-mode constructor: two separate JSON round-trips give two independent objects, so
        /// edits to SelectedVoucher leave PreviousSelectedVoucher intact.
        /// </summary>
        public BVPurchaseOptionViewModel(InCartVocuher selectedVoucher, IPurchaseOptionVMInteraction interaction)
        {
            Interaction = interaction;
            PreviousSelectedVoucher = Newtonsoft.Json.JsonConvert.DeserializeObject<InCartVocuher>(selectedVoucher?.ToJson());
            IsUpdateCartItem = true;
            SelectedVoucher =  SelectedVoucher = Newtonsoft.Json.JsonConvert.DeserializeObject<InCartVocuher>(selectedVoucher?.ToJson());
            PopulateVoucherOptions();
            CalculateTotalAmount();
        }

        public BVPurchaseOptionViewModel(BuyVoucher selectedVoucher, IPurchaseOptionVMInteraction interaction)
        {
            IsUpdateCartItem = false;
            Interaction = interaction;
            // Add mode: fields of the BuyVoucher are carried over to a new cart-item object
            // through JSON; no total is calculated until an option is expanded.
            SelectedVoucher = Newtonsoft.Json.JsonConvert.DeserializeObject<InCartVocuher>(selectedVoucher?.ToJson());
            PopulateVoucherOptions();
        }

        /// <summary>
        /// Index 0 is always the self option and index 1 the gift option, both capped at
        /// VoucherCap; the option that matches PurchaseAs is expanded and takes the stored
        /// quantity.
        /// </summary>
        private void PopulateVoucherOptions()
        {
            if (SelectedVoucher == null) SelectedVoucher = new InCartVocuher();
            int maxQuantity = SelectedVoucher.VoucherCap;
            SelectedVoucher.ErrorMessage = SelectedVoucher.ErrorCode = string.Empty;
            LstPurchaseOption = new List<VoucherPurchaseOption>() {
                new VoucherPurchaseOption()
                {
                    Title = Language.Buy_vouchers_i_would_like_to_purchase_myself,
                    PurchaseAs = PurchaseType.ForSelf,
                    MaxQuantity = maxQuantity,
                },
                new VoucherPurchaseOption()
                {
                    Title = Language.Buy_vouchers_i_would_like_to_purchase_gift,
                    PurchaseAs = PurchaseType.AsGift,
                    MaxQuantity = maxQuantity,
                }
            };

            if (SelectedVoucher.PurchaseAs == PurchaseType.ForSelf)
            {
                LstPurchaseOption[0].IsExpanded = true;
                LstPurchaseOption[0].Quantity = SelectedVoucher.Quantity;
            }
            else if (SelectedVoucher.PurchaseAs == PurchaseType.AsGift)
            {
                LstPurchaseOption[1].IsExpanded = true;
                LstPurchaseOption[1].Quantity = SelectedVoucher.Quantity;
                LstPurchaseOption[1].GuestDetail = SelectedVoucher?.GuestDetail ?? new UserDetail();
            }
            else LstPurchaseOption[1].GuestDetail = SelectedVoucher?.GuestDetail ?? new UserDetail();

        }
        public List<VoucherPurchaseOption> LstPurchaseOption { get; set; }
        public string TotalAmount { get; set; }
        /// <summary>
        /// Only the expanded option is validated; with none expanded, or no list, the form is
        /// invalid.
        /// </summary>
        public bool IsFormValid
        {
            get
            {
                return LstPurchaseOption?.Find(item => item.IsExpanded) is VoucherPurchaseOption item ? item.IsFormValid() : false;
            }
        }

        /// <summary>
        /// A quantity of -1 and null strings mean "leave unchanged"; the total is recalculated only
        /// when a quantity is given. The view reloads even when the index is out of range.
        /// </summary>
        public void UpdatePurchaseData(int index, int quantity = -1, string firstname = null, string lastname = null, string email = null, string message = null)
        {
            if (LstPurchaseOption?.Count > index)
            {
                if (quantity > -1)
                {
                    LstPurchaseOption[index].Quantity = quantity;
                    CalculateTotalAmount();
                }

                if (LstPurchaseOption[index].GuestDetail == null)
                {
                    LstPurchaseOption[index].GuestDetail = new UserDetail();
                }

                if (firstname != null)
                {
                    LstPurchaseOption[index].GuestDetail.RecipientFirstname = firstname;
                }
                if (lastname != null)
                {
                    LstPurchaseOption[index].GuestDetail.RecipientLastname = lastname;
                }

                if (email != null)
                {
                    LstPurchaseOption[index].GuestDetail.RecipentEmail = email;
                }

                if (message != null)
                {
                    LstPurchaseOption[index].GuestDetail.PersonalisedMessage = message;
                }
            }
            Interaction?.ReloadUI();
        }

        void CalculateTotalAmount()
        {
            double orignalTotalAmount = 0;
            // Example: price 25.5 with quantity 3 gives 76.5, passed as the invariant string
            // "76.5". With no option expanded, TotalAmount keeps its previous value.
            if (LstPurchaseOption.Find(item => item.IsExpanded) is VoucherPurchaseOption item)
            {
                orignalTotalAmount = SelectedVoucher.CalculatedPreferredPrice * item.Quantity;
                TotalAmount = DisplayAmoutWithCurrency(orignalTotalAmount.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Returns an empty string when valid and the assist text otherwise.
        /// </summary>
        public string IsValidtName(string name)
        {
            if (!ValidationHelper.GetInstance().ValidationService.IsValidName(name))
            {
                return Language.Buy_vouchers_name_assist;
            }
            else return string.Empty;

        }

        public string IsValidEmail(string username)
        {
            // A null or blank-only address trims to empty and is reported as invalid.
            username = (username ?? string.Empty).Trim();
            if (!(username.Length > 0 && ValidationHelper.GetInstance().ValidationService.IsValidEmail(username)))
            {
                return Language.Buy_vouchers_invalid_email_format;
            }
            else return string.Empty;
        }

        public bool IsValidtTextView(string message)
        {
            // Text equal to the placeholder message counts as not entered.
            if (message == Language.Buy_vouchers_recipient_personal_msg) return false;
            return true;
        }

        public string QuantityErrorMessage(double quantity, double limit)
        {
            string localError = string.Empty;

            // Reported only in edit mode; for example quantity 6 with limit 5 formats the message
            // with 5 and the voucher title.
            if (quantity > limit && IsUpdateCartItem)
                localError = string.Format(Language.Buy_vouchers_exceeded_the_maximum_number, limit, SelectedVoucher?.VoucherTitle);

            return localError;
        }
        public void AddToCartButtonClicked()
        {
            List<InCartVocuher> result = CartItems;
            VoucherPurchaseOption currentSelection = LstPurchaseOption.Find(item => item.IsExpanded);
            // With an empty or missing cart, the cart becomes just this voucher; otherwise
            // ValidateCartItem places or merges it.
            if (result == null || result.Count == 0)
            {
                UpdatedCurrentDetails(currentSelection);
                result = new List<InCartVocuher>() { SelectedVoucher };
            }
            else result = ValidateCartItem(currentSelection);

            PreferenceDataHelper.Instance.SetObjectKey("BuyVoucherCartItems", result);
        }

        public void ExpandItem(int index)
        {
            // ConvertAll is used only for its side effect of collapsing every option; its result
            // is discarded.
            LstPurchaseOption.ConvertAll(item => item.IsExpanded = false);
            // An out-of-range index leaves all options collapsed and the total unchanged.
            if (LstPurchaseOption?.Count > index && index > -1)
            {
                LstPurchaseOption[index].IsExpanded = true;
                CalculateTotalAmount();
            }
            Interaction?.ReloadUI();
        }

        void UpdatedCurrentDetails(VoucherPurchaseOption item)
        {
            SelectedVoucher.GuestDetail = item.GuestDetail;
            SelectedVoucher.PurchaseAs = item.PurchaseAs;
            SelectedVoucher.Quantity = item.Quantity;
            // Added or updated items are stored with their card collapsed.
            SelectedVoucher.IsCardExpanded = false;
        }

        List<InCartVocuher> ValidateCartItem(VoucherPurchaseOption currentSelection)
        {
            var result = CartItems;
            bool isShouldMerge = false;
            // The match is looked up before SelectedVoucher takes the edited details below.
            int existingIndex = result?.FindIndex(existingItem => existingItem.IsSameObject(currentSelection, SelectedVoucher)) ?? -1;
            UpdatedCurrentDetails(currentSelection);

            if (IsUpdateCartItem)
            {
                int selectedIndex;
                bool setEmptyErrMessage = true;
                // Unchanged item still in the cart: replaced in place.
                if (PreviousSelectedVoucher.IsSameObject(SelectedVoucher) && existingIndex > -1)
                {
                    result[existingIndex] = SelectedVoucher;
                    selectedIndex = existingIndex;
                }
                else
                {
                    int previousItemIndex = result?.FindIndex((item) => item.IsSameObject(PreviousSelectedVoucher)) ?? -1;
                    selectedIndex = previousItemIndex;
                    if (previousItemIndex > -1)
                    {
                        result.RemoveAt(previousItemIndex);
                        // Removing the old entry shifts later items left; for example, previous at
                        // 1 and match at 3 means the match is now at 2.
                        if (existingIndex > previousItemIndex)
                            existingIndex--;
                        setEmptyErrMessage = false;
                    }
                    //Same item already present try to merge
                    if (existingIndex > -1)
                        isShouldMerge = true;
                    else if (previousItemIndex > -1)
                    {
                        setEmptyErrMessage = true;
                        // No other match: the edited item returns to the old entry's position.
                        result.Insert(previousItemIndex, SelectedVoucher);
                    }
                    else
                    {
                        result.Add(SelectedVoucher);
                        selectedIndex = result.Count - 1;
                    }
                }

                // Error fields are cleared for a replaced, reinserted or appended item; after a
                // merge that removed the old entry they are left as they are.
                if (setEmptyErrMessage && selectedIndex > -1)
                {
                    result[selectedIndex].ErrorCode = string.Empty;
                    result[selectedIndex].ErrorMessage = string.Empty;
                }
            }
            else if (existingIndex > -1) isShouldMerge = true;
            else result.Add(SelectedVoucher);

            // Merging adds quantities, so 2 in the cart plus 3 new gives 5; the recipient details
            // and expanded state come from the new selection.
            if (isShouldMerge)
            {
                result[existingIndex].GuestDetail = SelectedVoucher.GuestDetail;
                result[existingIndex].Quantity += SelectedVoucher.Quantity;
                result[existingIndex].IsCardExpanded = SelectedVoucher.IsCardExpanded;
            }

            return result;
        }
    }
}
