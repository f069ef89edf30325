/*
 * Manages the signed-in member's saved payment cards through the reservation service: it lists
 * them, gets a payment page URL for adding a card, confirms a card after that page redirects back,
 * sets a card as default and removes one. Each successful call deserializes a CreditCardOutput and
 * hands its cards to ProcecssCrediCards, which sorts and formats them into CreditCards. It then
 * stores the raw response under the member's credit card key and notifies ViewInteraction. Adding
 * a card needs GetAddCreditCardUrl before GetTransactionStatus, because the order id passes
 * between them in CurrentOrderId. Failures are logged and shown as dialogs rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.Services.AccountService;
using DALVIREN.Core.Services.ReservationService;
using DALVIREN.Core.ViewModels.Base;
using Newtonsoft.Json;

namespace DALVIREN.Core.ViewModels.AccountModule
{
    public class CreditCardsViewModel : BaseViewModel<Models.CopyWrite.LangDashboard>
    {
        /// <summary>
        /// Optional view callback; every use goes through ?. so the view model also runs with no
        /// view attached.
        /// </summary>
        IViewModelInteraction ViewInteraction;

        List<CreditCard> _creditCards;
        /// <summary>
        /// The setter ignores null, so after construction the list is never null and assigning null
        /// keeps the previous cards.
        /// </summary>
        public List<CreditCard> CreditCards
        {
            get => this._creditCards;
            set
            {
                if (value != null)
                {
                    this._creditCards = value;
                }
            }
        }

        /// <summary>
        /// Set by a successful GetAddCreditCardUrl and read by GetTransactionStatus, whose finally
        /// block resets it to empty after every attempt.
        /// </summary>
        string CurrentOrderId;

        /// <summary>
        /// Resolved from the TinyIoC container each time an instance is created, before the
        /// constructor body runs.
        /// </summary>
        IReservationService reservationService = TinyIoC.TinyIoCContainer.Current.Resolve<IReservationService>();
        public CreditCardsViewModel(IViewModelInteraction interaction = null)
        {
            ViewInteraction = interaction;
            CreditCards = new List<CreditCard>();
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
        }

        /// <summary>
        /// Loads the member's cards from the service; forceRefresh only matters when
        /// creditCardString holds text.
        /// </summary>
        public async Task GetCreditCards(bool forceRefresh = false)
        {
            try
            {
                string creditCardString = string.Empty;
                if (!forceRefresh && !string.IsNullOrEmpty(creditCardString))
                {
                    CreditCardOutput creditCardOutput = JsonConvert.DeserializeObject<CreditCardOutput>(creditCardString);
                    ProcecssCrediCards(creditCardOutput.CreditCards);
                    ViewInteraction?.DidReceiveSuccess();
                }
                else
                {
                    // Requests the member's cards with an empty CcId and the user's token.
                    IsBusy = true;
                    var creditCardInput = new CreditCardInput();
                    creditCardInput.MemberId = User.profile.memberId;
                    creditCardInput.CcId = string.Empty;
                    DalvirenResult result = await this.reservationService.GetMemberCreditCards(creditCardInput, User.token);
                    if (result.IsSuccess)
                    {
                        var creditCardOutput = JsonConvert.DeserializeObject<CreditCardOutput>(result.ResponseMessage, new JsonSerializerSettings
                        {
                            Error = HandleDeserializationError
                        });
                        // Cards and cache are replaced only when the response has at least one
                        // card; an empty list keeps the current cards but still reports success.
                        if (creditCardOutput.CreditCards != null && creditCardOutput.CreditCards.Count > 0)
                        {
                            ProcecssCrediCards(creditCardOutput.CreditCards);
                            this.SaveToPreferences(LocalStorageHelper.GetCreditCardKey(User.profile.memberId), result.ResponseMessage);
                        }
                        ViewInteraction?.DidReceiveSuccess();
                    }
                    // When the result is not successful, neither an error nor the success callback
                    // is raised; the call just clears IsBusy.
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and a generic error shown, so the returned task still
                // completes normally.
                CommonUtility.ReportLog(ex, "GetCreditCards");
                ShowUnexpectedError();
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Builds the request from the input kept in preferences and fills in member, email,
        /// transaction type "C" and a new order id. It returns the output only when its PaymentUrl
        /// is non-empty; otherwise it shows an error and returns null.
        /// </summary>
        public async Task<AddCreditCardUrlOutput> GetAddCreditCardUrl()
        {
            try
            {
                IsBusy = true;
                var addCreditCardUrlInput = PreferenceDataHelper.Instance.GetCredicardUrlInpute();
                addCreditCardUrlInput.MemberId = User.profile.memberId;
                addCreditCardUrlInput.PayerEmail = User.profile.email;
                addCreditCardUrlInput.TransactionType = "C";
                addCreditCardUrlInput.OrderId = GenerateOrderId();
                DalvirenResult result = await this.reservationService.GetAddCreditCardUrl(addCreditCardUrlInput, User.token);
                IsBusy = false;
                if (result != null && result.IsSuccess)
                {
                    // The order id is kept before PaymentUrl is checked, so a response without a
                    // URL still leaves CurrentOrderId set.
                    CurrentOrderId = addCreditCardUrlInput.OrderId;
                    AddCreditCardUrlOutput input = JsonConvert.DeserializeObject<AddCreditCardUrlOutput>(result.ResponseMessage, new JsonSerializerSettings
                    {
                        Error = HandleDeserializationError
                    });
                    if (input != null && !string.IsNullOrEmpty(input.PaymentUrl))
                    {
                        return input;
                    }
                    else
                    {
                        ShowUnexpectedError();
                        return null;
                    }
                }

                ShowUnexpectedError();
                return null;
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, "GetCreditCards");
                ShowUnexpectedError();
                return null;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Sends a "tokenization" request using the transaction id from the redirect URL and the
        /// order id saved by GetAddCreditCardUrl, then refreshes the list from the response. It
        /// returns true on success; on failure it shows an add-card failure message and returns
        /// false.
        /// </summary>
        public async Task<bool> GetTransactionStatus(string redirectUrl)
        {
            try
            {
                IsBusy = true;
                var memberCardInput = new AddMemberCardInput();
                memberCardInput.MemberId = User.profile.memberId;
                memberCardInput.Process = "tokenization";
                // A null or empty URL sends an empty transaction id; otherwise, for example,
                // "done?tx=ABC" gives "ABC".
                memberCardInput.TransactionId = string.IsNullOrEmpty(redirectUrl) ? string.Empty : GetTransactionID(redirectUrl);
                memberCardInput.PayerEmail = User.profile.email;
                memberCardInput.OrderId = CurrentOrderId;
                DalvirenResult result = await this.reservationService.AddMemberCreditCard(memberCardInput, User.token);
                if (result != null && result.IsSuccess)
                {
                    var creditCardOutput = JsonConvert.DeserializeObject<CreditCardOutput>(result.ResponseMessage, new JsonSerializerSettings
                    {
                        Error = HandleDeserializationError
                    });
                    if (creditCardOutput.CreditCards != null && creditCardOutput.CreditCards.Count > 0)
                    {
                        ProcecssCrediCards(creditCardOutput.CreditCards);
                        this.SaveToPreferences(LocalStorageHelper.GetCreditCardKey(User.profile.memberId), result.ResponseMessage);
                    }
                    ViewInteraction?.DidReceiveSuccess();
                    return true;
                }
                else
                {
                    // Unlike the other calls, a failed result shows the specific add-card failure
                    // message instead of the generic error.
                    ShowMessageWithOneHandler(Language.Checkout_outstanding_payment_payment_method, Language.Payment_method_failed_to_add_card, Language.OkButtonText);
                    return false;
                }

            }
            catch (Exception ex)
            {
                IsBusy = false;
                CommonUtility.ReportLog(ex, "GetTransactionStatus");
                ShowUnexpectedError();
                return false;
            }
            finally
            {
                IsBusy = false;
                // Runs on success, failure and exception, so a second call without a new
                // GetAddCreditCardUrl sends an empty order id.
                CurrentOrderId = string.Empty;
            }
        }

        /// <summary>
        /// Makes the selected card the default by sending IsDefault true for its CcId. The returned
        /// list is re-sorted so the new default comes first. A null selectedCard throws inside the
        /// try, so it is logged, an error shown and false returned.
        /// </summary>
        public async Task<bool> UpdateCreditCard(CreditCard selectedCard)
        {
            try
            {
                IsBusy = true;
                var updateMemberCardInput = new UpdateCreditCardInput();
                updateMemberCardInput.MemberId = User.profile.memberId;
                updateMemberCardInput.CcId = selectedCard.CcId;
                updateMemberCardInput.IsDefault = true;
                DalvirenResult result = await this.reservationService.UpdateMemberCreditCard(updateMemberCardInput, User.token);
                if (result != null && result.IsSuccess)
                {
                    var creditCardOutput = JsonConvert.DeserializeObject<CreditCardOutput>(result.ResponseMessage, new JsonSerializerSettings
                    {
                        Error = HandleDeserializationError
                    });
                    if (creditCardOutput.CreditCards != null && creditCardOutput.CreditCards.Count > 0)
                    {
                        ProcecssCrediCards(creditCardOutput.CreditCards);
                        this.SaveToPreferences(LocalStorageHelper.GetCreditCardKey(User.profile.memberId), result.ResponseMessage);
                    }
                    ViewInteraction?.DidReceiveSuccess();
                    IsBusy = false;
                    return true;
                }
                else
                {
                    ShowUnexpectedError();
                    IsBusy = false;
                    return false;
                }
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, "RemoveCreditCard");
                ShowUnexpectedError();
                return false;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Deletes the selected card using its CcId, a new order id, its OpgToken as PayerId and
        /// transaction type "R", then applies the returned list.
        /// </summary>
        public async Task<bool> RemoveCreditCard(CreditCard selectedCard)
        {
            try
            {
                IsBusy = true;
                var removeCardInput = new RemoveCardInput();
                removeCardInput.MemberId = User.profile.memberId;
                removeCardInput.CcId = selectedCard.CcId;
                removeCardInput.OrderId = GenerateOrderId();
                removeCardInput.PayerEmail = User.profile.email;
                removeCardInput.PayerId = selectedCard.OpgToken;
                removeCardInput.TransactionType = "R";
                DalvirenResult result = await this.reservationService.RemoveMemberCreditCard(removeCardInput, User.token);
                if (result != null && result.IsSuccess)
                {
                    var creditCardOutput = JsonConvert.DeserializeObject<CreditCardOutput>(result.ResponseMessage, new JsonSerializerSettings
                    {
                        Error = HandleDeserializationError
                    });
                    // An empty list is accepted here, unlike the other calls, because removing the
                    // last card legitimately returns no cards.
                    if (creditCardOutput.CreditCards != null)
                    {
                        ProcecssCrediCards(creditCardOutput.CreditCards);
                        if (creditCardOutput.CreditCards.Count == 0)
                        {
                            // ProcecssCrediCards ignores an empty list, so the cards are cleared
                            // explicitly; the empty response is still written to the cache.
                            this.CreditCards.Clear();
                        }
                        this.SaveToPreferences(LocalStorageHelper.GetCreditCardKey(User.profile.memberId), result.ResponseMessage);
                    }
                    IsBusy = false;
                    ViewInteraction?.DidReceiveSuccess();
                    return true;
                }
                else
                {
                    ShowUnexpectedError();
                    IsBusy = false;
                    return false;
                }
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, "RemoveCreditCard");
                ShowUnexpectedError();
                return false;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Builds "3" plus the local time to the millisecond with a 12-hour hour and no AM/PM
        /// marker. For example, 14:05:09.123 contributes "020509123" after the date, giving 18
        /// characters in all.
        /// </summary>
        public string GenerateOrderId()
        {
            return "3" + DateTime.Now.ToString("yyyyMMddhhmmssfff");
        }

        /// <summary>
        /// Returns the text between the first and second '='; "a=b=c" gives "b". A URL without '='
        /// throws IndexOutOfRangeException, which GetTransactionStatus catches.
        /// </summary>
        public string GetTransactionID(string redirectUrl)
        {
            return redirectUrl.Split('=')[1];
        }

        /// <summary>
        /// Formats cards for display and publishes them; a null or empty list leaves CreditCards
        /// untouched.
        /// </summary>
        void ProcecssCrediCards(List<CreditCard> creditCards)
        {
            if (creditCards != null && creditCards.Count > 0)
            {
                // OrderBy is a stable sort, so default cards come first and the others keep the
                // server's order.
                creditCards = creditCards.OrderBy(x => x.IsDefault ? 0 : 1).ToList();
                foreach (var item in creditCards)
                {
                    // Shows only the last four characters, e.g. "XXXXXXXX1234" becomes "1234"; a
                    // number shorter than four characters throws.
                    item.CreditCardDisplayName = item.CcNumber.Substring((item.CcNumber.Length - 4), 4);
                    if (item.CcExpiryDate.Split('/').Length > 1)
                    {
                        string month = item.CcExpiryDate.Split('/')[0];
                        string year = item.CcExpiryDate.Split('/')[1];
                        // Years longer than three characters keep their last two, so "07/2027"
                        // becomes "07/27", while "07/27" is left as is. Because CcExpiryDate is
                        // overwritten on the card object itself, formatting the same card again
                        // does not change it further.
                        year = year.Length > 3 ? year.Substring(year.Length - 2) : year;
                        item.CcExpiryDate = month + "/" + year;
                    }
                }
                // Replaces the list reference rather than editing the existing list, so holders of
                // the old list do not see the new order.
                this.CreditCards = creditCards;
            }
        }

        /// <summary>
        /// Shows a two-button confirmation whose title and text depend on whether the card is the
        /// default. The decline button has no handler, and the confirm button runs RemoveCreditCard
        /// without using its bool result.
        /// </summary>
        public void ConfirmDeletePaymentMethod(bool isDefault, CreditCard creditCard)
        {
            string title = isDefault ? Language.Modal_remove_default_payment_method_title : Language.Modal_remove_payment_method_title;
            string meessage = isDefault ? Language.Modal_remove_default_payment_method_description : Language.Modal_remove_payment_method_description;
            ShowMessageWithTwoHandler(title, meessage,
                                          Language.Modal_remove_default_payment_method_no_thanks,
                                          Language.Modal_remove_default_payment_method_yes,
                                          null,
                                          async () => await RemoveCreditCard(creditCard));
        }
    }
}
