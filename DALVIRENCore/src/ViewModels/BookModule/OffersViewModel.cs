/*
 * Holds the data for an offers screen: the current offer and offer countries read from
 * FileManager, the displayed offer list, and the member's tier and points. On construction the
 * list is filled from cache. A guest gets a "join now" entry first, titled in the current
 * language, followed by either the single offer cached in preferences or FileManager's cached
 * offers. GetOffersAsync fetches live offers, sets the RWD failover flag, caches the first offer
 * and rebuilds the list, and it falls back to the cache on failure or an empty reply. An optional
 * OfferRefreshMessage subscription triggers the same fetch; Dispose removes it, and the finalizer
 * calls Dispose if it has not yet run.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.Messenger;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.ViewModels.RequestServiceModule;

namespace DALVIREN.Core.ViewModels.BookModule
{
    public class OffersViewModel : BaseViewModel<LangOffers>, IDisposable
    {
        /// <summary>
        /// Set by Dispose so the finalizer does not unsubscribe a second time.
        /// </summary>
        bool isDisposed;
        private OfferModel _offerModel;
        private IViewModelInteraction Interaction;
        private Subscription<OfferRefreshMessage> OfferRefreshSubscription;
        public OfferModel CurrentOffer
        {
            get
            {
                return _offerModel;
            }
            set
            {
                // Null assignments are ignored, so once set the offer can be replaced but not
                // cleared; the two list properties below behave the same way.
                if (value != null)
                {
                    _offerModel = value;
                }
            }
        }

        private List<OfferCountry> _offerCountryList;
        public List<OfferCountry> OfferCountryList
        {
            get
            {
                return _offerCountryList;
            }
            set
            {
                if (value != null)
                {
                    _offerCountryList = value;
                }
            }
        }


        private List<DalvirenOffer> _dalvirenOffer;
        public List<DalvirenOffer> LstDalvirenOffer
        {

            get
            {
                return _dalvirenOffer;
            }
            set
            {
                if (value != null)
                {
                    _dalvirenOffer = value;
                }
            }
        }
        public string OfferTitle
        {
            get
            {
                // Chooses the localized title by the exact upper-case language code; ZH, JA, KO
                // and FR have their own fields, and any other code uses the default Title.
                if(CopyWriteHelper.Instance().CurrentLanguage=="ZH")
                {
                    return CurrentOffer.Title_Zh;
                }
                else if(CopyWriteHelper.Instance().CurrentLanguage=="JA")
                {
                    return CurrentOffer.Title_Ja;
                }
                else if(CopyWriteHelper.Instance().CurrentLanguage=="KO")
                {
                    return CurrentOffer.Title_Ko;
                }
                else if (CopyWriteHelper.Instance().CurrentLanguage == "FR" )
                {
                    return CurrentOffer.Title_Fr;
                }
                else
                {
                    return CurrentOffer.Title;

                }
            }

        }
        /// <summary>
        /// Uses the same language mapping as OfferTitle, applied to the subtitle fields.
        /// </summary>
        public string OfferSubTitle
        {
            get
            {
                if (CopyWriteHelper.Instance().CurrentLanguage == "ZH")
                {
                    return CurrentOffer.SubTitle_Zh;
                }
                else if (CopyWriteHelper.Instance().CurrentLanguage == "JA")
                {
                    return CurrentOffer.SubTitle_Ja;
                }
                else if (CopyWriteHelper.Instance().CurrentLanguage == "KO")
                {
                    return CurrentOffer.SubTitle_Ko;
                }
                else if (CopyWriteHelper.Instance().CurrentLanguage == "FR" )
                {
                    return CurrentOffer.SubTitle_Fr;
                }
                else
                {
                    return CurrentOffer.SubTitle;

                }
            }

        }
        public string TierTitle { get; set; }
        public UserCardType TierType { get; set; }
        public string DalvirenPoints { get; set; }
        /// <summary>
        /// Index into LstDalvirenOffer, so for a guest index 0 is the join-now entry.
        /// </summary>
        public int SelectedOfferIndex { get; set; }
        public OffersViewModel(IViewModelInteraction interaction = null, bool needSubscribe = false)
        {
            Interaction = interaction;
            
            // CurrentOffer must be loaded before LoadCacheData, because the join-now entry reads
            // its titles from it.
            CurrentOffer = FileManager.GetInstance().GetCurrentOffer();
            OfferCountryList = FileManager.GetInstance().GetOfferProperties();
            LstDalvirenOffer = new List<DalvirenOffer>();
            LoadCacheData();
            // Subscribes only when asked to and when no subscription exists yet.
            if (OfferRefreshSubscription == null & needSubscribe)
                OfferRefreshSubscription = DALVIRENMessenger.GetInstance().Subscribe<OfferRefreshMessage>(GetLatestOffers);
        }

        ~OffersViewModel()
        {
            if (!isDisposed)
                Dispose();
        }

        public void Dispose()
        {
            DALVIRENMessenger.GetInstance().UnSubscribe(OfferRefreshSubscription);
            isDisposed = true;
        }

        /// <summary>
        /// Message handler for offer refreshes; it always shows the loader, and GetOffersAsync
        /// catches its own exceptions.
        /// </summary>
        async void GetLatestOffers(OfferRefreshMessage message)
        {
            await GetOffersAsync(true);
        }
        void LoadCacheData()
        {
            // The list is rebuilt from scratch on every call, so repeated calls do not add
            // duplicates.
            LstDalvirenOffer = new List<DalvirenOffer>();
            if (LoginType == LoginType.GuestLogin)
            {
                LstDalvirenOffer?.Add(GetJoinNowOffer());
            }
            // Preferences hold at most one offer, the first one of the last successful fetch;
            // FileManager's cached offers are used only when that key is empty.
            var value = GetFromPreferences("OfferCacheKey");
            if (!string.IsNullOrEmpty(value))
            {
                var cacheData = Newtonsoft.Json.JsonConvert.DeserializeObject<DalvirenOffer>(value, new Newtonsoft.Json.JsonSerializerSettings { Error = HandleDeserializationError });
                LstDalvirenOffer.Add(cacheData);
            }
            else
            {
                LstDalvirenOffer.AddRange(FileManager.GetInstance().GetCacheOffers());
            }
        }

        private void SaveOfferToCache(DalvirenOffer dalvirenOffer)
        {
            // Overwrites any earlier cached offer with this one, serialized as JSON.
            var cacheData = Newtonsoft.Json.JsonConvert.SerializeObject(dalvirenOffer);
            SaveToPreferences("OfferCacheKey", cacheData);
        }
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

        }
        /// <summary>
        /// Fetch the Latest Active Offer
        /// </summary>
        /// <returns>Task kind void</returns>
        public async Task GetOffersAsync(bool needLoader = true)
        {
            // Returns before touching IsBusy or the list, so the current list is kept while
            // offline.
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
                return;
            try
            {

                // With needLoader false, IsBusy is not raised, though the finally block still sets
                // it to false.
                if (needLoader)
                {
                    IsBusy = true;
                }

                // creating the offer input request model
                OfferInput input = new OfferInput();
                input.MemberId = User?.profile?.memberId ?? string.Empty;
                // The language code is sent in lower case, for example "ZH" becomes "zh".
                input.Language = CopyWriteHelper.Instance().CurrentLanguage.ToLower();
                // making the rest service call
                DalvirenResult result = await Helper.APIHelper.GetInstance().RestService.GetOffers(input, User?.token);
                if (result?.IsSuccess == true)
                {
                    LstDalvirenOffer = new List<DalvirenOffer>();
                    // deserializing the result into respective model
                    var response = Newtonsoft.Json.JsonConvert.DeserializeObject<List<DalvirenOffer>>(result.ResponseMessage, new Newtonsoft.Json.JsonSerializerSettings { Error = HandleDeserializationError });
                    if (response != null && response.Count > 0)
                    {
                        // The failover flag is true if any returned offer has IsRWDEnabled;
                        // navigation is then checked against the new value.
                        AppConfigHelper.Current.FailoverSwitchForRWDNavigation = response.Exists(x => x.IsRWDEnabled);
                        AppConfigHelper.Current.VerifyAndNavigateToRwd();
                        // Only the first offer is cached, which is why the cache fallback yields
                        // at most one live offer.
                        SaveOfferToCache(response[0]);

                        if (LoginType == LoginType.GuestLogin)
                        {
                            LstDalvirenOffer?.Add(GetJoinNowOffer());
                        }


                        LstDalvirenOffer.AddRange(response);
                    }
                    else
                    {
                        LoadCacheData();
                    }
                    // Signals success after any successful call, including one that fell back to
                    // cache because the reply was empty.
                    Interaction?.DidReceiveSuccess();
                }
                else
                {
                    LoadCacheData();
                }
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, nameof(GetOffersAsync));
            }
            finally
            {
                IsBusy = false;
            }
        }
        public List<PropertyOffer> HandleParticipateclick(DalvirenOffer offer)
        {
            if (offer != null)
            {
                // Turns the offer's participating properties into a list; a null conversion or a
                // null offer yields an empty list.
                var participatingProperties = InStayServiceManager.GetInstance().ConvertToParticipateList(offer?.ParticipatingProperties);
                if (participatingProperties != null)
                    return participatingProperties.OfferProperties;

            }
            return new List<PropertyOffer>();
        }
        public List<PropertyOffer> GetParticipatingProperties()
        {
            // Bounds check: with 2 offers, index 2 returns an empty list rather than throwing.
            if ((LstDalvirenOffer?.Count ?? 0) > SelectedOfferIndex)
            {
                var offer = LstDalvirenOffer?[SelectedOfferIndex];
                if (offer != null)
                    return HandleParticipateclick(offer);
            }
            return new List<PropertyOffer>();
        }
        private DalvirenOffer GetJoinNowOffer()
        {
            // The join-now entry is marked as a guest offer; its titles are null when no current
            // offer is loaded.
            return new DalvirenOffer()
            {
                Title = CurrentOffer != null ? OfferTitle : null,
                SubTitle = CurrentOffer != null ? OfferSubTitle : null,
                UserType = LoginType.GuestLogin
            };
        }
        public void RefreshData()
        {
            // Reads the member dashboard saved in preferences and takes the first points-and-tier
            // entry, so it shows cached values with no network call.
            var memberPoints = CommonUtility.GetFirstItem(PreferenceDataHelper.Instance.GetObjectFromKey<MemberDashboardOutput>("MemberDashboardProfile")?.memberDashboard?.memberPointsandTier);
            if (memberPoints != null)
            {
                TierTitle = GetTierName(memberPoints?.tierCode);
                // Formats with US-culture digit grouping and no decimals, for example 12345
                // becomes "12,345"; missing points show as "0".
                DalvirenPoints = (memberPoints?.points ?? 0).ToString("N0", CommonUtility.USCulture);
            }
        }

        public string GetTierName(string _tierCode)
        {
            // Matching ignores case through ToLower; null, empty or unknown codes fall to Classic.
            // Each branch also sets TierType as a side effect.
            _tierCode = _tierCode ?? string.Empty;
            if (_tierCode.ToLower().Equals("platinum"))
            {
                TierType = UserCardType.Platinum;
                return Language.Dashboard_Platinum;
            }
            else if (_tierCode.ToLower().Equals("silver"))
            {
                TierType = UserCardType.Silver;
                return Language.Dashboard_Silver;
            }
            else if (_tierCode.ToLower().Equals("gold"))
            {
                TierType = UserCardType.Gold;
                return Language.Dashboard_Gold;
            }
            else if (_tierCode.ToLower().Equals("diamond"))
            {
                TierType = UserCardType.Diamond;
                return Language.Account_view_diamond_tier;
            }
            else
            {
                TierType = UserCardType.Classic;
                return Language.Dashboard_Classic;
            }

        }

    }
}
