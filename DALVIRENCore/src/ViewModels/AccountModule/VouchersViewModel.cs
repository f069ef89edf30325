/*
 * Runs the voucher screens: it loads the member's vouchers, fetches details and terms for a chosen
 * voucher, and validates, links and lists redeemable vouchers against a reservation. The
 * constructor used sets the mode. The interaction-only constructor starts loading vouchers at
 * once. The reservation constructor turns on the redeem-journey flag, which makes validate, link
 * and eligibility use the reservation's amounts, dates and property. Each network method first
 * checks connectivity, clears IsBusy in a finally block, logs exceptions through
 * CommonUtility.ReportLog and returns null, false or its input instead of throwing. Results reach
 * the view through ViewInteraction.DidReceiveSuccess and through the voucherResponse and
 * LstRedeemVoucher members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.Services.AccountService;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Core.ViewModels.RequestServiceModule;
using DALVIREN.Helper;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Xamarin.Essentials;
using DALVIREN.Core.Models.CopyWriteModels;
using TinyIoC;

namespace DALVIREN.Core.ViewModels.AccountModule
{
    public class VouchersViewModel : BaseViewModel<LangVoucher>
    {
        public const string VoucherExceed = "voucherExceed";
        public const string PointExceed = "pointExceed";

        /// <summary>
        /// Last parsed voucher list response; GetVouchersAsync and RedeemVoucher overwrite it, and
        /// LstVoucher reads it.
        /// </summary>
        public VoucherResponse voucherResponse;

        /// <summary>
        /// Set only by the reservation constructor; ListOfRedeemableVoucherAsync and the
        /// redeem-journey branches read it directly, so they need that constructor.
        /// </summary>
        ReservationChargesOutput reservationData;
        /// <summary>
        /// Voucher chosen on an earlier visit; ProcessRedeemVoucherList marks the list entry whose
        /// code equals this one's code as selected.
        /// </summary>
        RedeemVoucher previousSelectedVoucher;

        public IViewModelInteraction ViewInteraction;

        /// <summary>
        /// Chooses between active and past vouchers in LstVoucher; the reservation constructor
        /// never sets it, so there it keeps the enum's default value.
        /// </summary>
        public VoucherType CurrentVoucherType;

        /// <summary>
        /// True only when built with reservation data; it is sent as RedeemJourney and decides
        /// whether reservation amounts and dates go into validate and link requests.
        /// </summary>
        private bool IsRedeeemVoucherJourney { get; set; }

        public string PropertyCode
        {
            get
            {
                // Uses the first reservation's property code; when there is no reservation data
                // the null is passed on to CommonUtility.GetPropertyCode.
                return CommonUtility.GetPropertyCode(this.reservationData?.Reservations?.First()?.PropertyCode);
            }
        }

        private IAccountService Service
        {
            get;
            set;
        }

        public List<RedeemVoucher> LstRedeemVoucher
        {
            get; set;
        }

        public List<VoucherModal> LstVoucher
        {
            get
            {
                // A missing response yields a new empty list on each read, so binding never sees
                // null, but items added to that list are not kept anywhere.
                if(CurrentVoucherType == VoucherType.Active)
                {
                    return voucherResponse?.LstActiveVouchers ?? new List<VoucherModal>();
                }
                else
                {
                    return voucherResponse?.LstPastVouchers ?? new List<VoucherModal>();
                }
            }
        }

        public string RandomString
        {
            get
            {
                // Builds a fresh 16-character value from letters and digits on every read; it is
                // used as the per-request messageId.
                Random random = new Random();
                return new string(Enumerable.Repeat("ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789", 16).Select(s => s[random.Next(s.Length)]).ToArray());
            }
        }

        public string SelectedVoucherCode
        {
            get;
        }

        /// <summary>
        /// Matches any tag from "&lt;" to the next "&gt;"; for example "&lt;b&gt;Save&lt;/b&gt;
        /// 10%" becomes "Save 10%" once stripped.
        /// </summary>
        Regex _htmlRegx = new Regex("<[^>]*>");



        /// <summary>
        /// Screen mode for the member's own voucher list: voucher loading starts on the thread pool
        /// before Service is resolved. The order is harmless because GetVouchersAsync calls
        /// APIHelper, not Service, and catches its own exceptions, since the task is not awaited.
        /// </summary>
        public VouchersViewModel(IViewModelInteraction interaction)
        {
            this.ViewInteraction = interaction;
            this.CurrentVoucherType = VoucherType.Active;
            Task.Run(this.GetVouchersAsync);
            // Registers AccountService only when nothing can yet resolve the interface, so an
            // existing registration in the shared container is reused.
            if (!TinyIoCContainer.Current.CanResolve<IAccountService>())
            {
                TinyIoCContainer.Current.Register<IAccountService, AccountService>();
            }
            this.Service = TinyIoCContainer.Current.Resolve<IAccountService>();

            IsRedeeemVoucherJourney = false;
        }

        /// <summary>
        /// Redeem-journey mode: keeps the reservation and the previously chosen voucher for
        /// eligibility and selection marks, and does not load the voucher list on creation.
        /// </summary>
        public VouchersViewModel(ReservationChargesOutput reservatiionCharges, RedeemVoucher voucher, IRedeemVoucherViewInteraction interaction)
        {
            this.ViewInteraction = interaction;
            this.reservationData = reservatiionCharges;
            this.previousSelectedVoucher = voucher;
            if (!TinyIoCContainer.Current.CanResolve<IAccountService>())
            {
                TinyIoCContainer.Current.Register<IAccountService, AccountService>();
            }
            this.Service = TinyIoCContainer.Current.Resolve<IAccountService>();
            IsRedeeemVoucherJourney = true;
        }

        /// <summary>
        /// No ViewInteraction is set here, so every DidReceiveSuccess call in this class is skipped
        /// through the null-conditional.
        /// </summary>
        public VouchersViewModel()
        {
            this.CurrentVoucherType = VoucherType.Active;
            IsRedeeemVoucherJourney = false;
            if (!TinyIoCContainer.Current.CanResolve<IAccountService>())
            {
                TinyIoCContainer.Current.Register<IAccountService, AccountService>();
            }
            this.Service = TinyIoCContainer.Current.Resolve<IAccountService>();
        }

        /// <summary>
        /// Fetches all vouchers with an empty voucher code and the CopyWriteHelper language. On
        /// success it parses the body, updates the RWD failover switch, fills the lists and
        /// notifies the view. A failed call or exception shows the generic error, but being offline
        /// returns silently.
        /// </summary>
        public async Task GetVouchersAsync()
        {
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return;
            }
            try
            {
                IsBusy = true;
                VoucherInput paramenters = new VoucherInput()
                {
                    memberId = User?.profile?.memberId ?? string.Empty,
                    messageId = RandomString,
                    language = CopyWriteHelper.Instance().CurrentLanguage,
                    voucherCode = string.Empty
                };
                var result = await APIHelper.GetInstance().RestService.GetVouchers(paramenters, User.token);
                if (result.IsSuccess) {
                    // Parse problems go to HandleDeserializationError through the serializer
                    // settings rather than surfacing here as exceptions.
                    voucherResponse =
                        JsonConvert.DeserializeObject<VoucherResponse>(result.ResponseMessage,
                            new JsonSerializerSettings {Error = HandleDeserializationError});
                    // A null response turns the failover switch off.
                    AppConfigHelper.Current.FailoverSwitchForRWDNavigation = voucherResponse != null ? voucherResponse.IsRWDEnabled : false;
                    voucherResponse.PopulateList();
                    ViewInteraction?.DidReceiveSuccess();
                }
                else {
                    ShowUnexpectedError();
                }
            }
            catch (Exception ex)
            {
                ShowUnexpectedError();
                CommonUtility.ReportLog(ex, "GetVouchersAsync");
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Returns participating properties by one of two routes. Vouchers matched by
        /// IsNewVoucherTypeDetails convert the list already held on the modal, with no network
        /// call. Other vouchers fetch the list by programme code. Null comes back when offline,
        /// when there is no programme code, when the response is null or when anything throws.
        /// </summary>
        public async Task<List<PropertyOffer>> HandleParticipateclick(VoucherModal voucherModal)
        {
            try
            {
               
                if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
                {
                    return null;
                }
                IsBusy = true;

                if(IsNewVoucherTypeDetails(voucherModal))
                {
                    // Relies on LstParticipatingProperties having been filled earlier by
                    // GetVoucherDetailsAsync; this branch makes no request.
                    return InStayServiceManager.GetInstance().ConvertToParticipateList(voucherModal.LstParticipatingProperties).OfferProperties;
                }
                else
                {
                    // Empty when the voucher has no programme code, which ends the call with null.
                    var url = GetParticipateUrl(voucherModal);
                    if (string.IsNullOrEmpty(url))
                    {
                        return null;
                    }
                    var responce = await APIHelper.GetInstance().RestService.GetVoucherParticipateList(url);
                   
                    if (responce!=null)
                    {
                        var response = JsonConvert.DeserializeObject<Participate>(responce);
                        var offers = InStayServiceManager.GetInstance().ConvertToParticipateList(response?.ParticipatingProperties);
                        IsBusy = false;
                        if (offers!=null)
                        {
                            return offers.OfferProperties;
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }

                
                
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, "HandleParticipateclick");
                return null;
            }
            finally
            {
                IsBusy = false;
            }

        }


        /// <summary>
        /// Fills image, description and terms on the given modal and returns the same instance.
        /// New-type vouchers are handed to GetVoucherDetailsAsync. Other vouchers are fetched from
        /// the terms URL built by GetTncUrl. Offline returns the modal unchanged, while an empty
        /// URL, an empty or unparsable reply, empty texts or any exception return null through
        /// ProcessError.
        /// </summary>
        public async Task<VoucherModal> GetVoucherInfo(VoucherModal voucherModal)
        {
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return voucherModal;
            }
            try
            {
                if(IsNewVoucherTypeDetails(voucherModal))
                {
                    return await GetVoucherDetailsAsync(voucherModal);
                }
                // IsBusy is set only after the new-type branch, because GetVoucherDetailsAsync
                // manages IsBusy itself.
                IsBusy = true;
                var getVoucherInfoParams = new VoucherInfoInput()
                {
                    memberId = User?.profile?.memberId ?? string.Empty,
                    messageId = RandomString,
                    url = GetTncUrl(voucherModal.tncURL)
                };
                if(String.IsNullOrEmpty(getVoucherInfoParams.url))
                {
                    return ProcessError();
                }
                var result = await APIHelper.GetInstance().RestService.GetVoucherInfo(getVoucherInfoParams, User.token);
                if (!string.IsNullOrEmpty(result))
                {
                    var voucherInfoTncResult = JsonConvert.DeserializeObject<VoucherInfoModel>(result, new JsonSerializerSettings { Error = HandleDeserializationError });
                    if (voucherInfoTncResult != null)
                    {
                        // Each field prefers the V1 content block and falls back to the older
                        // block; the image path is joined to the configured host with a slash.
                        if (voucherInfoTncResult.Content?.ImageInfoV1 != null)
                        {
                            voucherModal.imageUrl = DalvirenConfig.Host("https://www.rewardstays.example") + "/" + voucherInfoTncResult.Content?.ImageInfoV1?.ImageUrl;
                        }
                        else
                        {
                            voucherModal.imageUrl = DalvirenConfig.Host("https://www.rewardstays.example") + "/" + voucherInfoTncResult.Content?.ImageInfo?.ImageUrl;
                        }

                        if (voucherInfoTncResult.Content?.DescriptionInfoV1 != null)
                        {
                            // Turning "<p>" into a newline before the tag regex runs keeps
                            // paragraph breaks, while closing "</p>" tags are stripped later.
                            voucherModal.description = voucherInfoTncResult.Content?.DescriptionInfoV1?.ContentText?.Replace("<p>", "\n");
                        }
                        else
                        {
                            voucherModal.description = voucherInfoTncResult.Content?.DescriptionInfo?.ContentText?.Replace("<p>", "\n");
                        }

                        if (voucherInfoTncResult.Content?.TermsAndConditionsInfoV1 != null)
                        {
                            voucherModal.termsAndConditions = voucherInfoTncResult.Content?.TermsAndConditionsInfoV1?.ContentText;
                        }
                        else
                        {
                            voucherModal.termsAndConditions = voucherInfoTncResult.Content?.TermsAndConditionsInfo?.ContentText;
                        }
                        // The entities are decoded one after another in this order: "&amp;quot;"
                        // becomes "&quot;", not a double quote, because &quot; is replaced before
                        // &amp;.
                        voucherModal.termsAndConditions = voucherModal.termsAndConditions?.Replace("&quot;", "\"").Replace("&amp;", "&").Replace("&gt;", ">").Replace("&lt;", "<");
                        // A null description makes Regex.Replace throw; the catch turns that into
                        // a null result.
                        voucherModal.description = _htmlRegx.Replace(voucherModal.description, "").Replace("&nbsp;", "");

                        // Both texts must be present after cleaning, otherwise the caller receives
                        // null.
                        if (string.IsNullOrEmpty(voucherModal.termsAndConditions)|| string.IsNullOrEmpty(voucherModal.description))
                        {
                            return ProcessError();
                        }
                    }
                    else
                    {
                        return ProcessError();
                    }
                    return voucherModal;
                }
                else
                {
                    // An empty reply is sent to App Center with the requested URL before returning
                    // null.
                    var ex = new Exception("GetVoucherInfo Null :" + getVoucherInfoParams?.url);
                    Crashes.TrackError(ex);
                    return ProcessError();
                }
            }
            catch (Exception ex)
            {
                 CommonUtility.ReportLog(ex, "GetVoucherInfo");
                return ProcessError();
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Loads voucher details from Service by programme code, and programCode overrides the
        /// voucher's own code when given. Tab "1" supplies the description and tab "4" the terms.
        /// Participating properties and the thumbnail are copied when present. Unlike
        /// GetVoucherInfo, a failed call, an error code or an exception returns the voucher as it
        /// came in; null is returned only when the parsed response is null or the description ends
        /// up empty.
        /// </summary>
        public async Task<VoucherModal> GetVoucherDetailsAsync(VoucherModal voucher,String programCode = null)
        {
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return voucher;
            }
            try
            {
                IsBusy = true;

                VoucherDetailRequest voucherDetailRequest = new VoucherDetailRequest()
                {
                    Token = User?.token,
                    MemberId = User?.profile?.memberId,
                    VoucherProgrammeCode = string.IsNullOrEmpty(programCode) ? voucher.VoucherProgrammeCode : programCode
                };
                
                var result = await Service?.GetVoucherDetailsAsync(voucherDetailRequest);
                if (result.IsSuccess)
                {
                    VoucherDetailResponse voucherDetailResponse = JsonConvert.DeserializeObject<VoucherDetailResponse>(result.ResponseMessage);
                    // A response carrying an ErrorCode skips all updates and falls through to
                    // return the untouched voucher.
                    if (voucherDetailResponse?.ErrorCode == null)
                    {
                        if (voucherDetailResponse != null)
                        {
                            // A null voucher can only get here when programCode was given, because
                            // the request above otherwise reads voucher.VoucherProgrammeCode.
                            if (voucher == null)
                            {
                                voucher = new VoucherModal();
                            }
                            if (voucherDetailResponse.Content?.LstVoucherTabs?.Count > 0)
                            {
                               // When no tab has the wanted ID, FirstOrDefault gives null, the
                               // property access throws, and the catch returns the voucher.
                               voucher.description = voucherDetailResponse.Content?.LstVoucherTabs?.Where(f => f.TabID == "1").FirstOrDefault().Description.Replace("<p>", "\n");
                                voucher.termsAndConditions = voucherDetailResponse.Content?.LstVoucherTabs?.Where(f => f.TabID == "4").FirstOrDefault().Description.Replace("<p>", "\n"); ;
                            }
                            if(voucherDetailResponse.Content.LstParticipatingProperties != null)
                            {
                                voucher.LstParticipatingProperties = voucherDetailResponse.Content.LstParticipatingProperties;
                            }
                            if (voucherDetailResponse.Content?.VoucherDetails?.ImageThumbnail != null)
                            {
                                voucher.imageUrl = voucherDetailResponse.Content?.VoucherDetails?.ImageThumbnail;
                            }
                            voucher.termsAndConditions = voucher.termsAndConditions?.Replace("&quot;", "\"").Replace("&amp;", "&").Replace("&gt;", ">").Replace("&lt;", "<");
                            // The terms are wrapped in an HTML page with a fixed viewport meta tag
                            // after entity decoding. Once wrapped they are never empty, so the
                            // check below can fail only on the description.
                            voucher.termsAndConditions = "<html>\r\n<head><meta name = 'viewport' content = 'width=device-width, initial-scale=1.0, maximum-scale=1.0, minimum-scale=1.0, user-scalable=no' ></head>\r\n<body>" + voucher.termsAndConditions + "</body </html>";

                            // Tags and non-breaking-space entities are stripped only from the
                            // description; the terms keep their markup for HTML display.
                            voucher.description = _htmlRegx.Replace(voucher.description, "").Replace("&nbsp;", "");

                            if (string.IsNullOrEmpty(voucher.termsAndConditions) || string.IsNullOrEmpty(voucher.description))
                            {
                                return ProcessError();
                            }
                        }
                        else
                        {
                            return ProcessError();
                        }
                    }
          
                }
                return voucher;
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, "GetVouchersAsync");
                return voucher;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Redeems one voucher code using UserLanguage, unlike GetVouchersAsync, which uses the
        /// CopyWriteHelper language. On success it replaces voucherResponse and notifies the view,
        /// but does not call PopulateList on the new response. A failed call shows the generic
        /// error and returns false.
        /// </summary>
        public async Task<bool> RedeemVoucher(VoucherModal voucherModal)
        {
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return false;
            }
            try
            {
                IsBusy = true;
                VoucherInput paramenters = new VoucherInput()
                {
                    memberId = User?.profile?.memberId ?? string.Empty,
                    messageId = RandomString,
                    language = this.UserLanguage,
                    voucherCode = voucherModal.voucherCode
                };
                var result = await APIHelper.GetInstance().RestService.RedeemVoucher(paramenters, User.token);

                if (result != null && result.IsSuccess)
                {
                    voucherResponse =
                        JsonConvert.DeserializeObject<VoucherResponse>(result.ResponseMessage,
                            new JsonSerializerSettings {Error = HandleDeserializationError});
                    ViewInteraction?.DidReceiveSuccess();
                    return true;
                    
                }
                else
                {
                    ShowUnexpectedError();
                }
                return false;
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, "GetVoucherInfo");
                return false;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Validates a typed code with spaces removed, so "AB 12 CD" is sent as "AB12CD", but the
        /// returned voucher keeps the code as typed. On success eligibility is computed locally. On
        /// failure the error body is parsed into a RedeemVoucher so the caller can read it, with
        /// IsEligible left at its default. Offline or on an exception the result is null.
        /// </summary>
        public async Task<RedeemVoucher> ValidateRedeemableVoucherAsync(string voucherCode)
        {
            RedeemVoucher voucherResult = null;
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return voucherResult;
            }
            try
            {
                IsBusy = true;
                ValidateVoucherRequest paramenters = new ValidateVoucherRequest()
                {
                    MemberId = User?.profile?.memberId ?? string.Empty,
                    RedeemJourney = this.IsRedeeemVoucherJourney
                };
                var trimmedVoucherCode = voucherCode.Replace(" ", "");
                paramenters.VoucherCode = trimmedVoucherCode;
                paramenters.Token = User?.token;
                DalvirenResult result;
                // Only the redeem journey adds currency, totals, reservation count and the first
                // reservation's dates as yyyy-MM-dd, so it needs at least one reservation.
                if (IsRedeeemVoucherJourney)
                {
                    paramenters.Currency = this.reservationData.Currency;
                    paramenters.PrefCurrency = this.UserCurrency;
                    paramenters.PropertyCode = this.PropertyCode;
                    paramenters.TotalReservationAmount = Convert.ToDouble(this.reservationData?.Total);
                    paramenters.AmountDue = this.reservationData.CalculatedAmountDue;
                    paramenters.NoOfReservations = this.reservationData?.Reservations?.Count ?? 0;
                    paramenters.CheckInDate = this.reservationData.Reservations[0].CheckinDate.ToString("yyyy-MM-dd");
                    paramenters.CheckOutDate = this.reservationData.Reservations[0].CheckoutDate.ToString("yyyy-MM-dd"); ;
                }
                result = await Service.ValidateVouchersAynsc(paramenters);
                if (result != null && result.IsSuccess)
                {
                    voucherResult = JsonConvert.DeserializeObject<RedeemVoucher>(result.ResponseMessage, new JsonSerializerSettings { Error = HandleDeserializationError});
                    voucherResult.IsEligible = IsVoucherEligible(voucherResult);
                }
                else{
                    // A null result reaches this branch, throws on ErrorMessage, and the catch
                    // returns null.
                    voucherResult = JsonConvert.DeserializeObject<RedeemVoucher>(result.ErrorMessage, new JsonSerializerSettings { Error = HandleDeserializationError});
                }
                if(voucherResult!=null)
                {
                    voucherResult.VoucherCode = voucherCode;
                }
                return voucherResult;
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, "GetVoucherInfo");
                return voucherResult;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Wraps raw text as a voucher code without trimming; the other overload compares codes
        /// with spaces removed.
        /// </summary>
        public async Task<Boolean> LinkRedeemableVoucherAsync(string text)
        {
            RedeemVoucher redeemVoucher = new RedeemVoucher();
            redeemVoucher.VoucherCode = text;
            return await LinkRedeemableVoucherAsync(redeemVoucher);
        }

        /// <summary>
        /// Links a voucher to the member and rebuilds LstRedeemVoucher from the returned list. In
        /// the redeem journey any successful call returns true. Otherwise success also requires the
        /// returned voucher with the same code, ignoring spaces and case, to have a null or
        /// "active" status. For example, linking "ab 12" against a returned "AB12" with status
        /// "Expired" gives false. Failed calls and exceptions return false.
        /// </summary>
        public async Task<bool> LinkRedeemableVoucherAsync(RedeemVoucher voucher)
        {
            bool isSuccess = false;
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return isSuccess;
            }
            try
            {
                IsBusy = true;
                LinkVoucherRequest paramenters = new LinkVoucherRequest()
                {
                    MemberId = User?.profile?.memberId ?? string.Empty,
                    VoucherCode = voucher?.VoucherCode,
                    RedeemJourney = IsRedeeemVoucherJourney,
                    Token = User?.token,
                };

                if (IsRedeeemVoucherJourney)
                {
                    paramenters.Currency = this.reservationData.Currency;
                    paramenters.PrefCurrency = this.UserCurrency;
                    paramenters.PropertyCode = this.PropertyCode;
                    paramenters.TotalReservationAmount = Convert.ToDouble(this.reservationData?.Total);
                    paramenters.AmountDue = this.reservationData.CalculatedAmountDue;
                    paramenters.NoOfReservations = this.reservationData?.Reservations?.Count ?? 0;
                    paramenters.CheckInDate = this.reservationData?.Reservations[0].CheckinDate.ToString("yyyy-MM-dd"); ;
                    paramenters.CheckOutDate = this.reservationData?.Reservations[0].CheckoutDate.ToString("yyyy-MM-dd"); ;
                }
                var result = await Service.LinkVouchersAynsc(paramenters);

                if (result != null && result.IsSuccess)
                {
                    LinkVoucherResponse linkVoucherResponse = JsonConvert.DeserializeObject<LinkVoucherResponse>(result.ResponseMessage, new JsonSerializerSettings { Error = HandleDeserializationError });
                    isSuccess = true;
                    // An empty or missing list still replaces LstRedeemVoucher, with an empty
                    // list.
                    LstRedeemVoucher = linkVoucherResponse?.Vouchers?.Count > 0 ? ProcessRedeemVoucherList(linkVoucherResponse.Vouchers) : new List<RedeemVoucher>();
                    if (!IsRedeeemVoucherJourney)
                    {
                        if (linkVoucherResponse != null)
                        {
                            if (linkVoucherResponse.Vouchers?.Count > 0)
                            {
                                RedeemVoucher vouData = linkVoucherResponse.Vouchers.FirstOrDefault(item => string.Equals(item.VoucherCode?.Replace(" ", ""), voucher.VoucherCode?.Replace(" ", ""), StringComparison.OrdinalIgnoreCase));
                                // No matching voucher also counts as success, since vouData is
                                // then null.
                                if (vouData?.Status == null || vouData.Status.ToLower() == "active")
                                {
                                    isSuccess = true;
                                }
                                else
                                {
                                    isSuccess = false;
                                }
                            }
                        }
                    }

                    ViewInteraction?.DidReceiveSuccess();
                    return isSuccess;
                }
                else
                {
                    // The parsed error body is not kept; the method returns false.
                    JsonConvert.DeserializeObject<LinkVoucherResponse>(result.ErrorMessage, new JsonSerializerSettings { Error = HandleDeserializationError });
                }
                return isSuccess;
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, "LinkRedeemableVoucherAsync");
                return isSuccess;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Lists redeemable vouchers for the stored reservation with an empty voucher code. It
        /// reads reservationData without null checks, so it needs the reservation constructor and
        /// at least one reservation. A failed call returns false with no message shown, and no
        /// change is made to LstRedeemVoucher.
        /// </summary>
        public async Task<Boolean> ListOfRedeemableVoucherAsync()
        {
            bool isSuccess = false;
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return isSuccess;
            }
            try
            {
                IsBusy = true;
                ListRedeemableVoucherRequest paramenters = new ListRedeemableVoucherRequest()
                {
                    MemberId = User?.profile?.memberId ?? string.Empty,
                    Currency = this.reservationData.Currency,
                    PrefCurrency = this.UserCurrency,
                    PropertyCode = this.PropertyCode,
                    Token = User?.token,
                    TotalReservationAmount = Convert.ToDouble(this.reservationData.Total),
                    NoOfReservations = this.reservationData.Reservations.Count,
                    VoucherCode = string.Empty,
                    AmountDue = this.reservationData.CalculatedAmountDue,
                    CheckInDate = this.reservationData.Reservations[0].CheckinDate.ToString("yyyy-MM-dd"),
                    CheckOutDate = this.reservationData.Reservations[0].CheckoutDate.ToString("yyyy-MM-dd")
                };

                var result = await Service.ListVouchersAynsc(paramenters);

                if (result != null && result.IsSuccess)
                {
                    ListRedeemableVoucherResponse listVoucresponse = JsonConvert.DeserializeObject<ListRedeemableVoucherResponse>(result.ResponseMessage, new JsonSerializerSettings { Error = HandleDeserializationError });

                    LstRedeemVoucher = listVoucresponse?.Vouchers?.Count > 0 ? ProcessRedeemVoucherList(listVoucresponse.Vouchers) : new List<RedeemVoucher>();
                    
                    isSuccess = true;
                    ViewInteraction?.DidReceiveSuccess();
                }
                return isSuccess;
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, "GetVoucherInfo");
                return isSuccess;
            }
            finally
            {
                IsBusy = false;
            }
        }



        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
        }

        /// <summary>
        /// Selecting a voucher is allowed exactly when IsVoucherEligible says so.
        /// </summary>
        public Boolean HandleSelectVoucher(RedeemVoucher voucher)
        {
            return IsVoucherEligible(voucher);
        }

        /// <summary>
        /// Eligibility requires reservation data with at least one reservation, so outside the
        /// redeem journey every voucher is ineligible. It also requires a cash or discount category
        /// (case-insensitive), a status of exactly "active" or null (case-sensitive here) and
        /// DisplayVoucher set. A cash voucher with MinSpent 100 passes for a total of 150 but fails
        /// for exactly 100, because the comparison is strict.
        /// </summary>
        public Boolean IsVoucherEligible(RedeemVoucher voucher)
        {
            var checkIfValidCategory = voucher.Category.ToLower() == "cash".ToLower() || voucher.Category.ToLower() == "discount".ToLower();
            var checkIfvalidForDate = true;
            if(voucher.Status == "active" || voucher.Status == null)
            {
                checkIfvalidForDate = true;
            }
            else
            {
                checkIfvalidForDate = false;
            }
            if (this.reservationData?.Reservations?.Count > 0 && checkIfvalidForDate && checkIfValidCategory && voucher.DisplayVoucher)
            {
                switch (voucher.Category.ToLower())
                {
                    case "cash":
                        // Cash vouchers are checked against the reservation Total, while discount
                        // vouchers below are checked against CalculatedAmountDue.
                        if (voucher.MinSpent < Convert.ToDouble(reservationData.Total.ToDouble()))
                        {
                            return true;
                        }
                        return false;
                    case "discount":
                        // Discount vouchers are refused whenever more than one reservation is
                        // being paid.
                        if (reservationData?.Reservations?.Count > 1 && voucher.Category.ToLower() == "discount".ToLower())
                        {
                            return false;
                        }
                        if (voucher.MinSpent < Convert.ToDouble(reservationData.CalculatedAmountDue))
                        {
                            return true;
                        }
                        return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Null is the failure value that GetVoucherInfo and GetVoucherDetailsAsync hand back to
        /// callers.
        /// </summary>
        VoucherModal ProcessError()
        {
            return null;
        }

		/// <summary>
		/// Updates each voucher in place with eligibility, selection mark, expiry text, issue text
		/// and subtitle. It then keeps only categories exactly "discount" or "cash", so "Cash"
		/// would be dropped here even though eligibility accepts it. The result is ordered by
		/// StatusFilter, then parsed expiry date, then title.
		/// </summary>
		List<RedeemVoucher> ProcessRedeemVoucherList(List<RedeemVoucher> redeemVouchers)
        {
            for (int i = 0; i < redeemVouchers.Count; i++)
            {
                redeemVouchers[i].IsEligible = IsVoucherEligible(redeemVouchers[i]);
                redeemVouchers[i].IsVoucherSelected = redeemVouchers[i].VoucherCode == previousSelectedVoucher?.VoucherCode;
                redeemVouchers[i].DisplayDate = GetDisplayExpiryDate(redeemVouchers[i]);
                redeemVouchers[i].DisplayIssueDate = GetIssuanceDate(redeemVouchers[i]);
                redeemVouchers[i].SubTitle = GetSubTitle(redeemVouchers[i]);
            }
            return redeemVouchers.Where(f => f.Category == "discount" || f.Category == "cash").OrderBy(st => st.StatusFilter).ThenBy(ob => CommonUtility.GetDateFromString(ob.ExpiryDate)).ThenBy(nm => nm.VoucherTitle).ToList();
        }

        /// <summary>
        /// Formats issue and expiry dates with the current culture's pattern inside a fixed English
        /// "Valid from" text. A date that fails to parse becomes an empty part, so an unparsable
        /// expiry leaves the text ending in a bare hyphen.
        /// </summary>
        public string GetIssuanceDate(RedeemVoucher voucher)
        {
            string issueDate = String.Empty;
            string expiryDate = String.Empty;

            string formatter = string.Empty;
            switch (CommonUtility.CultureInfo.Name) {
                case "zh-CN":
                    formatter = "yyyy年MMMdd日";
                    break;
                case "ja-JP":
                    //yyyy年MM月dd日
                    formatter = "yyyy'年'MM'月'dd'日'";
                    break;
                case "ko-KR":
                    //yyyy년MM월dd일
                    formatter = "yyyy'년'MM'월'dd'일'";
                    break;
                case "fr-FR":
                    //dd MMM yyyy
                    formatter = "dd MMM yyyy";
                    break;
                case "id-ID":
                    //dd MMM yyyy
                    formatter = "dd MMM yyyy";
                    break;
                default:
                    //dd MMM yyyy
                    formatter = "dd MMM yyyy";
                    break;
            }

            if (DateTime.TryParse(voucher.IssuedDate, CommonUtility.CultureInfo, System.Globalization.DateTimeStyles.None,
                out DateTime issuedDate))
            {
                issueDate = issuedDate.ToString(formatter, CommonUtility.CultureInfo);
            }

            if (DateTime.TryParse(voucher.ExpiryDate, CommonUtility.CultureInfo, System.Globalization.DateTimeStyles.None,
                out DateTime expDate))
            {
                expiryDate = expDate.ToString(formatter, CommonUtility.CultureInfo);
            }

            return "Valid from " + issueDate + "-" + expiryDate;

        }

        /// <summary>
        /// Builds the list subtitle from localized templates with a fixed currency prefix. Cash
        /// picks its template by whether MinSpent is above zero. Discount picks by MinSpent and
        /// MaxDiscountedAmount. For example, 10 percent with MinSpent 50 and cap 20 fills the first
        /// discount template with 10, "SGD 50" and "SGD 20". Other categories, compared
        /// case-sensitively, give an empty string.
        /// </summary>
        public string GetSubTitle(RedeemVoucher voucher)
        {
            string subTitle = string.Empty;
            var localCurrency = "SGD ";
            if (voucher == null)
            {
                return subTitle;
            }
            if (voucher.Category == "cash")
            {  
                if (voucher.MinSpent > 0)
                {
                    subTitle = string.Format(Language.Redeem_voucher_cash_voucher_min_spend_present, localCurrency + voucher.VoucherAmount, localCurrency + voucher.MinSpent);
                }
                else
                {
                    subTitle = string.Format(Language.Redeem_voucher_cash_voucher_min_spend_not_present, localCurrency + voucher.VoucherAmount);
                }
            }
            else if (voucher.Category == "discount")
            {
                if (voucher.MinSpent > 0 && voucher.MaxDiscountedAmount > 0)
                {
                    subTitle = string.Format(Language.Redeem_voucher_discount_voucher_min_spend_and_cap_amount_present, voucher.DiscountPercentage, localCurrency + voucher.MinSpent, localCurrency + voucher.MaxDiscountedAmount);
                }
                else if (voucher.MinSpent > 0)
                {
                    subTitle = string.Format(Language.Redeem_voucher_discount_voucher_min_spend_present_cap_amount_not_present, voucher.DiscountPercentage, localCurrency + voucher.MinSpent);
                }

                else if (voucher.MinSpent < 1 && voucher.MaxDiscountedAmount > 0)
                {
                    subTitle = string.Format(Language.Redeem_voucher_discount_voucher_min_spend_not_present_cap_amount_present, voucher.DiscountPercentage, localCurrency + voucher.MaxDiscountedAmount);
                }

                else if (voucher.MinSpent < 1 && voucher.MaxDiscountedAmount < 1)
                {
                    // This template still receives MinSpent as its second argument, although
                    // MinSpent is zero or less here.
                    subTitle = string.Format(Language.Redeem_voucher_discount_voucher_min_spend_and_cap_amount_not_present, voucher.DiscountPercentage, localCurrency + voucher.MinSpent);
                }
            }
            return subTitle;
        }

        /// <summary>
        /// Decides which detail source a voucher uses: listed categories, or any voucher with both
        /// a discount percentage and a cap above zero, go through GetVoucherDetailsAsync and the
        /// stored property list. For example, a "discount" voucher at 10 percent with no cap
        /// returns false and uses the terms-URL path. A null category throws.
        /// </summary>
        public Boolean IsNewVoucherTypeDetails(VoucherModal voucherModal)
        {
            return (voucherModal.category.ToLower() ==  "cash".ToLower() 
                    || voucherModal.category.ToLower() == "package".ToLower()
                    ||  voucherModal.category.ToLower() ==  "free-stay".ToLower()
                    ||  voucherModal.category.ToLower() ==  "rate".ToLower() 
                    ||  voucherModal.category.ToLower() ==  "discount_rate".ToLower()
                    ||  voucherModal.category.ToLower() ==  "discount_total".ToLower()
                    ||  voucherModal.category.ToLower() ==  "discount_room".ToLower()
                    || (voucherModal.discountPercentage > 0 && voucherModal.maxDiscountedAmount > 0));
        }

        /// <summary>
        /// Returns the localized "expiring on" label plus the date in the culture's pattern, or an
        /// empty string when the expiry does not parse.
        /// </summary>
        public string GetDisplayExpiryDate(RedeemVoucher redeemVoucher)
        {
            string expiryDate = string.Empty;

            if (DateTime.TryParse(redeemVoucher.ExpiryDate, CommonUtility.CultureInfo, System.Globalization.DateTimeStyles.None,
                out DateTime issuedDate))
            {
                string formatter = string.Empty;
                switch (CommonUtility.CultureInfo.Name)
                {
                    case "zh-CN":
                        formatter = "yyyy年MMMdd日";
                        break;
                    case "ja-JP":
                        //yyyy年MM月dd日
                        formatter = "yyyy'年'MM'月'dd'日'";
                        break;
                    case "ko-KR":
                        //yyyy년MM월dd일
                        formatter = "yyyy'년'MM'월'dd'일'";
                        break;
                    case "fr-FR":
                        //dd MMM yyyy
                        formatter = "dd MMM yyyy";
                        break;
                    case "id-ID":
                        //dd MMM yyyy
                        formatter = "dd MMM yyyy";
                        break;
                    default:
                        //dd MMM yyyy
                        formatter = "dd MMM yyyy";
                        break;
                }

                var issuedDateString = issuedDate.ToString(formatter, CommonUtility.CultureInfo);
                expiryDate = Language.Vouchers_expiring_on + " " + issuedDateString;

            }
            return expiryDate;
        }

        String GetTncUrl(String rawUrl)
        {
            if (rawUrl.IndexOf(".html", StringComparison.OrdinalIgnoreCase) < 0)
            {
                rawUrl += ".html";
            }
            if (!rawUrl.Contains("https://"))
            {
                rawUrl = DalvirenConfig.Host("https://www.rewardstays.example") + "/" + rawUrl;
            }
            rawUrl = rawUrl.Replace(".html", "/jcr:content.tidy.2.json");
            rawUrl = rawUrl.Replace(".HTML", "/jcr:content.tidy.2.json");

            return rawUrl;
        }

        /// <summary>
        /// Fills the programme code and lowercase user language into the bookable-properties path
        /// and prefixes the configured host; an empty string means there is no programme code.
        /// </summary>
        String GetParticipateUrl(VoucherModal voucherModal)
        {
            if (string.IsNullOrEmpty(voucherModal.VoucherProgrammeCode))
            {
                return string.Empty;
            }
            var url = "/apis/hotelgroup/voucher/bookable-properties.json?programmeCode=##code##&lang=##language##"
                            .Replace("##code##", voucherModal.VoucherProgrammeCode)
                            .Replace("##language##", UserLanguage.ToLower());
            return DalvirenConfig.Host("https://www.rewardstays.example")+url;
        }

        /// <summary>
        /// Returns the view only when it implements the redeem interface, otherwise null.
        /// </summary>
        IRedeemVoucherViewInteraction GetRedeemVoucherInteraction()
        {
            if (this.ViewInteraction is IRedeemVoucherViewInteraction)
                return this.ViewInteraction as IRedeemVoucherViewInteraction;

            return null;
        }

        public void ShowVoucherRedeemedPrompt()
        {
            ShowMessageWithOneHandler(Language.Vouchers_redeemed_success, Language.Vouchers_redeemed_success_message, Language.Go_green_ok);
        }

        public void ShowVoucherAddedPopup(Action OkAction)
        {
            ShowMessageWithOneHandler(Language.Redeem_voucher_voucher_added, Language.Buy_vouchers_successfully_added_your_voucher, Language.Go_green_ok, OkAction);
        }

        public void ShowIneligibleVoucherPopup(Action OkAction)
        {
            // Offers the add-to-my-vouchers and cancel buttons, passing OkAction to the base
            // two-button prompt.
            ShowMessageWithTwoHandler(Language.Redeem_voucher_ineligible_voucher, Language.Redeem_voucher_this_voucher_is_not_eligible_Desc,Language.Redeem_voucher_add_to_my_voucher, Language.Report_defect_gallery_cancel, OkAction);
        }

        public void ShowInvalidVoucherCodePopup(Action OkAction)
        {
            ShowMessageWithOneHandler(Language.Redeem_voucher_invalid_voucher_code, Language.Redeem_voucher_this_voucher_is_invalid_Desc, Language.Go_green_ok, OkAction);
        }

        public void ShowConfirmAddVoucherPopup(Action OkAction)
        {
            ShowMessageWithTwoHandler(Language.Redeem_voucher_voucher, Language.Redeem_voucher_confirm_link_voucher_desc,Language.Go_green_ok, Language.Report_defect_gallery_cancel, OkAction);
        }

        /// <summary>
        /// The English title is shown when present, otherwise the voucher code is used in the
        /// message.
        /// </summary>
        public void ShowVoucherAddedPopup(RedeemVoucher voucher, Action OkAction)
        {
            string voucherTitle = voucher.VoucherEnTitle ?? voucher.VoucherCode;
            string messageValue = string.Format(Language.Redeem_voucher_voucher_added_to_my_voucher_next_reservation, voucherTitle);
            ShowMessageWithOneHandler(Language.Redeem_voucher_voucher_added_to_my_voucher, messageValue, Language.Go_green_ok, OkAction);
        }

        /// <summary>
        /// Uses the same title fallback as the added prompt, with the failure texts instead.
        /// </summary>
        public void ShowCannotAddVoucherPopup(RedeemVoucher voucher, Action OkAction)
        {
            string voucherTitle = voucher.VoucherEnTitle ?? voucher.VoucherCode;
            string messageValue = string.Format(Language.Redeem_voucher_voucher_failed_to_added_to_my_voucher_next_reservation, voucherTitle);
            ShowMessageWithOneHandler(Language.Redeem_voucher_voucher_cannot_add_to_my_voucher, messageValue, Language.Go_green_ok, OkAction);
        }

    }
}
