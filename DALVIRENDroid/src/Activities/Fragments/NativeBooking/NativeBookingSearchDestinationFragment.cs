/*
 * Lets the user search for a booking destination and pick a country, city or property to continue
 * a booking. When the view is created it loads the destination lists through the booking view
 * model and may offer to resume a saved cart. It then fills one recycler view with the results.
 * Each edit to the search box passes the text to the view model's filter and posts a list rebuild
 * on a handler. The view model is passed on to the calendar, search list and rooms listing screens
 * opened from here, so the destination code, display name and destination type written here go
 * with it. Where a click leads depends on how the fragment was entered: from the book or property
 * screen it opens the calendar, otherwise it clears earlier result screens and opens a new search
 * list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Droid.Activities.Fragments.NativeBooking.NativeBookingCalender;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.LocalStorage;
using Android.Content;
using Android.Icu.Text;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Java.Lang;
using Java.Util;
using Newtonsoft.Json;
using Color = Android.Graphics.Color;


namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    public class NativeBookingSearchDestinationFragment : Fragment, ITextWatcher, Core.ViewModels.Base.IViewModelInteraction
    {
        /// <summary>
        /// Bound to the looper of the thread that builds the fragment. FilterData posts its list
        /// rebuild here, so the adapter is replaced in a later message and not inside the
        /// text-change callback.
        /// </summary>
        private Handler DestinationHadnler = new Handler();
        private LinearLayoutManager CombinedLayoutManager;
        private RelativeLayout nomatchingmsglayout;
        private int containerViewId;
        /// <summary>
        /// Set when the fragment is entered from the property screen. Together with
        /// IsComeFromBookFragment it decides where a result click goes, and whether the voucher
        /// reset and cart popup run on load.
        /// </summary>
        private bool IsComeFromPropertyScreen;
        private DalvirenCustomEditText SearchText;
        private DalvirenCustomTextView nomsgText, CheckyourKeywordTV, searchalldestmsg, CancelTextView;
        private ImageView CrossButtonImageview;
        private NativeBookingViewModel nativebookingviewmodel;
        private IUpdateComeBackBuyPoints mListener;
        private bool IsComeFromBookFragment;
        /// <summary>
        /// Becomes true once the user confirms the search-all-destinations dialog. After that,
        /// Cancel with no destination name set also opens a search list instead of only going back.
        /// </summary>
        private bool IsSearchAllDestinationCancelClick = false;
        private INativeBookingSearchListFragment nativeBookingSearchListFragmentlistener;
        private NativeBookingSearchDestinationCombineAdapter CombineAdapter;
        private RecyclerView CombinedRecyclerView;
        private IReplaceBookParentFragment replaceBookParentFragmentLisetener;
        private bool isFromVoucher;
        private NativeBookingSearchDestination SelectedDestinationType;
        private VoucherModal SelectedVoucherModal;
        /// <summary>
        /// Adapter source rebuilt on every reload. Each entry pairs the destination kind with a
        /// row, and countries and cities are copied into BookingSearchPropertyList so one row type
        /// serves all three kinds.
        /// </summary>
        private List<KeyValuePair<NativeBookingSearchDestination, BookingSearchPropertyList>> combinedList;
        private NativeBookingSearchDestination tempnativebookingpref;
        private string tempfilterdestination;
        private string tempdisplaydestination;
        private BookingSearchPropertyList tempitem;

        /// <summary>
        /// Used when navigating from code. It stores the container id that every later fragment
        /// transaction targets. A view model passed in is reused, so the caller's booking state is
        /// shared; with none, a new one is made with this fragment as its interaction target.
        /// </summary>
        public NativeBookingSearchDestinationFragment(int containerViewId1, bool iscomefrompropertyscreen,
            IUpdateComeBackBuyPoints listener, bool IsComeFromBookFragment1, INativeBookingSearchListFragment lsietner = null, NativeBookingViewModel nativebookingviewmodel1 = null, IReplaceBookParentFragment replaceBookParentListener = null, bool isFromVoucher1 = false, VoucherModal SelectedVoucherModal1 = null)
        {
            containerViewId = containerViewId1;
            IsComeFromPropertyScreen = iscomefrompropertyscreen;
            mListener = listener;
            if (nativebookingviewmodel1 == null)
            {
                nativebookingviewmodel = new NativeBookingViewModel(this);
            }
            else
            {
                nativebookingviewmodel = nativebookingviewmodel1;
            }

            IsComeFromBookFragment = IsComeFromBookFragment1;
            nativeBookingSearchListFragmentlistener = lsietner;
            replaceBookParentFragmentLisetener = replaceBookParentListener;
            isFromVoucher = isFromVoucher1;
            SelectedVoucherModal = SelectedVoucherModal1;
        }

        /// <summary>
        /// Only the view model is set here, so containerViewId stays 0, every flag stays false and
        /// every listener stays null.
        /// </summary>
        public NativeBookingSearchDestinationFragment()
        {
            if (nativebookingviewmodel == null)
                nativebookingviewmodel = new NativeBookingViewModel(this);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.FragmentNativeDestinationSearch, container, false);
            // Entering from the book screen starts a direct booking, so the previously selected
            // rooms are cleared before the view is wired up.
            if (IsComeFromBookFragment)
            {
                nativebookingviewmodel.ApartmentInfoModel?.DisplaySelectedRoomsList?.Clear();
                nativebookingviewmodel.NBJourneyType = NativeBookingJourneyType.DirectBooking;
            }

            // InitializeView must run first, because InitializeData and SetCopyRightLanguage write
            // to the views it looks up.
            InitializeView(view);
            ChangeStatusBarColor();
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            InitializeData();

            SetCopyRightLanguage();
        }

        private void InitializeView(View view)
        {
            CombinedRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.recyclerView);
            nomsgText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.noResultMessageTv);
            CheckyourKeywordTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.CheckyourKeywordTV);
            nomatchingmsglayout = view.FindViewById<RelativeLayout>(Resource.Id.nomatchingmsglayout);
            CancelTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.CancelTextView);
            CancelTextView.Clickable = true;
            CancelTextView.Click += CancelTextView_Click;
            searchalldestmsg = view.FindViewById<DalvirenCustomTextView>(Resource.Id.searchalldestmsg);
            searchalldestmsg.Clickable = true;
            searchalldestmsg.Click += Searchalldestmsg_Click;

            CombinedLayoutManager = new LinearLayoutManager(Activity);
            CombinedRecyclerView.SetLayoutManager(CombinedLayoutManager);

            SearchText = view.FindViewById<DalvirenCustomEditText>(Resource.Id.SearchText);
            // The fragment is its own text watcher, so every change to the text, including changes
            // made in code, reaches OnTextChanged and refilters.
            SearchText.AddTextChangedListener(this);
            SearchText.EditorAction += SearchText_EditorAction;

            CrossButtonImageview = view.FindViewById<ImageView>(Resource.Id.CrossButtonImageview);
            // Stays hidden until the search text is non-empty; OnTextChanged switches it on and
            // off.
            CrossButtonImageview.Visibility = ViewStates.Gone;

            CrossButtonImageview.Clickable = true;
            CrossButtonImageview.Click += (s, e) =>
            {
                // Clearing the text fires OnTextChanged with an empty string, which refilters to
                // the full list and hides this button again.
                SearchText.Text = "";
                HideKeybaord(SearchText);
            };
            var toolbarlayout = view.FindViewById<LinearLayout>(Resource.Id.toolbarlayout);
            // Anonymous users get the toolbar with all padding removed.
            if (nativebookingviewmodel?.LoginType == LoginType.Anonymous)
            {
                toolbarlayout.SetPadding(0, 0, 0, 0);
            }
        }

        private void SetCopyRightLanguage()
        {
            SearchText.Hint = nativebookingviewmodel.Language.NB_Search_Destination_Placeholder_text;
            CancelTextView.Text = nativebookingviewmodel.Language.NB_Search_Destination_Cancel;
        }

        public override void OnResume()
        {
            base.OnResume();
            ChangeStatusBarColor();
            // The direct cast throws for any other activity type; the ?. only guards against a
            // null result.
            var dashboardActivity = (DashboardActivity)Activity;
            dashboardActivity?.HideTabBar();
        }

        private void ChangeStatusBarColor()
        {
            // Returns early below API 21, where Window.SetStatusBarColor does not exist.
            if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
            {
                return;
            }

            Activity.Window.DecorView.SystemUiVisibility = StatusBarVisibility.Visible;
            Activity.Window.SetStatusBarColor(new Color(Activity.GetColor(Resource.Color.clrPrimary)));
            // This assignment replaces the flags set two lines above, leaving only LightStatusBar,
            // so the status bar icons are drawn dark on the primary colour.
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
        }

        private void Searchalldestmsg_Click(object sender, EventArgs e)
        {
            // The callback runs only when the user confirms the dialog. It discards the voucher,
            // clears the chosen destination name and reloads the list through the view model.
            // Setting the text to empty then fires OnTextChanged, which queues its own reload, and
            // ReloadData also runs directly.
            var popupDialog = new SearchDestnationContinueSearchDialog(Activity, nativebookingviewmodel.Language, async () =>
            {
                IsSearchAllDestinationCancelClick = true;
                nativebookingviewmodel.VoucherInfoModel.HandleVoucherDiscarded();
                nativebookingviewmodel.DisplayDestinationName = string.Empty;
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, false);
                await nativebookingviewmodel.GetBookingSearchList();
                SearchText.Text = "";
                ReloadData(SearchText.Text);
            }
            );
            popupDialog.ShowDialog();
        }

        private void CancelTextView_Click(object sender, EventArgs e)
        {
            // Goes back first. Then, only if search-all was confirmed and no destination name is
            // set, it pops one more entry and adds a search list with no destination preselected.
            Activity.OnBackPressed();
            if (string.IsNullOrEmpty(nativebookingviewmodel.DisplayDestinationName) && IsSearchAllDestinationCancelClick)
            {
                Activity.SupportFragmentManager.PopBackStack();
                var trans = Activity.SupportFragmentManager.BeginTransaction();
                trans.Add(containerViewId, new NativeBookingSearchListFragment(containerViewId, nativebookingviewmodel, SelectedDestinationType, null, null, null, false, false, null, false, false, null, false));
                trans.SetTransition(FragmentTransaction.TransitFragmentOpen);
                trans.AddToBackStack(null);
                trans.Commit();
            }
        }

        /// <summary>
        /// async void that runs once the view exists. It shows the loader and relies on ReloadData
        /// at the end to stop it.
        /// </summary>
        private async void InitializeData()
        {
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, false);


            // On a fresh start from the book screen the voucher is discarded before the list is
            // fetched, so the fetch runs with it already cleared.
            if (IsComeFromBookFragment && !IsComeFromPropertyScreen)
            {
                nativebookingviewmodel.VoucherInfoModel.HandleVoucherDiscarded();
            }
            await nativebookingviewmodel.GetBookingSearchList();
            // Only signed-in users who enter fresh from the book screen are asked about an
            // existing cart. The cart is fetched with ShoppingCartOp, and the popup appears only
            // when it holds at least one item.
            if (IsComeFromBookFragment && !IsComeFromPropertyScreen && nativebookingviewmodel?.LoginType != LoginType.Anonymous)
            {
                await nativebookingviewmodel.NativeBookingCart(NativeBookingCartAction.ShoppingCartOp, null, null);
                if (nativebookingviewmodel.ApartmentInfoModel.BookingCartResponse?.CartItems?.Count > 0)
                {
                    // The first handler resumes the earlier room selection. The second clears the
                    // cart, and only if the clear reports success does it reset destination and
                    // apartment state.
                    var cartPopUp = new DalvirenTwoHandlersPopUpDialog(Activity, nativebookingviewmodel.Language.NB_Shopping_Cart_popup_would_you_like_to_review_your_previous_room_selections, nativebookingviewmodel.Language.NB_Shopping_Cart_popup_message, () =>
                    {
                        OnClickViewPreviousSelection();
                    }, async () =>
                    {
                        var iscartClearResponce = await nativebookingviewmodel.NativeBookingCart(NativeBookingCartAction.ClearCartItems, null, null, true);
                        if (iscartClearResponce)
                        {
                            nativebookingviewmodel.ResetDataOnDestinationChange();
                            nativebookingviewmodel.ApartmentInfoModel.ResetApartmentInfo();
                        }
                    }, nativebookingviewmodel.Language.NB_Shopping_Cart_popup_view_previous_selections, nativebookingviewmodel.Language.NB_Shopping_Cart_popup_start_a_new_search);
                    var dialog = cartPopUp?.GetPopUpdialog();
                    if (dialog != null)
                    {
                        var window = dialog.Window;
                        if (window != null)
                        {
                            // The popup is sized to 80% of the screen width; a 1080 px wide screen
                            // gives 864 px. It is shown only when both the dialog and its window
                            // exist.
                            var width = (int)(Resources.DisplayMetrics.WidthPixels * .8);
                            cartPopUp.GetPopUpdialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
                            cartPopUp.ShowDialog();
                        }
                    }
                }
            }


            // A destination already held by the view model is written into the search box. That
            // fires OnTextChanged and filters to it before the final reload below.
            if (!string.IsNullOrEmpty(nativebookingviewmodel.DisplayDestinationName))
            {
                SearchText.Text = nativebookingviewmodel.DisplayDestinationName;
            }

            ReloadData(string.IsNullOrEmpty(SearchText.Text) ? "" : SearchText.Text);
        }

        /// <summary>
        /// Without a stored voucher code it goes straight to the rooms listing. With a code, the
        /// voucher is validated again first. A rejected voucher, an error message or a failed
        /// apartment fetch clears the code, sets IsVoucherErrorFromCart and falls back to the
        /// search list. A voucher that passes switches the journey to Voucher before resuming. A
        /// null validation result only stops the loader.
        /// </summary>
        private async void OnClickViewPreviousSelection()
        {
            if (string.IsNullOrEmpty(nativebookingviewmodel.SelectedVoucherCode))
            {
                ViewPreviousSelectionJourney();
            }
            else
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);

                var voucherOutput = await nativebookingviewmodel.VoucherInfoModel.ValidateRedeemableVoucherAsync(nativebookingviewmodel.SelectedVoucherCode, false);
                if (voucherOutput != null)
                {
                    if (nativebookingviewmodel.VoucherInfoModel.InvalidVoucherError(voucherOutput))
                    {
                        nativebookingviewmodel.IsVoucherErrorFromCart = true;
                        nativebookingviewmodel.SelectedVoucherCode = string.Empty;
                        MoveToSearchListScreenFromCartPopUp();
                    }
                    else
                    {
                        // Item2 of the returned pair carries the error text for the stored stay
                        // dates, both passed as yyyy-MM-dd; an empty Item2 means no error.
                        var errorMessage = nativebookingviewmodel.VoucherInfoModel.ShowErrorMesagesForVouchers(voucherOutput, CommonUtility.GetFormattedDate(nativebookingviewmodel.CheckInDate.ToString(), "yyyy-MM-dd"),
                            CommonUtility.GetFormattedDate(nativebookingviewmodel.CheckOutDate.ToString(), "yyyy-MM-dd"));

                        if (string.IsNullOrEmpty(errorMessage.Item2))
                        {
                            // A non-empty response string from the apartment fetch is treated as
                            // failure.
                            var response = await nativebookingviewmodel.GetApartmentList(false, true);
                            if (!string.IsNullOrEmpty(response) || !string.IsNullOrEmpty(errorMessage.Item2))
                            {
                                nativebookingviewmodel.SelectedVoucherCode = string.Empty;
                                nativebookingviewmodel.IsVoucherErrorFromCart = true;
                                MoveToSearchListScreenFromCartPopUp();
                            }
                            else
                            {
                                // The validated voucher becomes the selected one, and the room
                                // limit is recomputed for the voucher journey before the rooms
                                // listing opens.
                                nativebookingviewmodel.VoucherInfoModel.SelectedVoucher = voucherOutput;
                                nativebookingviewmodel.NBJourneyType = NativeBookingJourneyType.Voucher;
                                nativebookingviewmodel.VoucherInfoModel.IsCashDiscountVoucherCodeApplied = nativebookingviewmodel.VoucherInfoModel.IsCashOrDiscountVoucher(voucherOutput.Category);
                                nativebookingviewmodel.ApartmentInfoModel.SetMaxNoOfApartment();
                                ViewPreviousSelectionJourney();
                            }
                        }
                        else
                        {
                            nativebookingviewmodel.SelectedVoucherCode = string.Empty;
                            nativebookingviewmodel.IsVoucherErrorFromCart = true;
                            MoveToSearchListScreenFromCartPopUp();
                        }
                    }
                }

                DalvirenProgressIndicator.Instance.StopLoader();
            }
        }

        /// <summary>
        /// Refreshes the apartment list and copies the room, adult and child counts into the Droid
        /// properties. It then adds the rooms listing under the back-stack name
        /// "RoomsListingFragment". Finally it removes every search-destination fragment, so going
        /// back from the rooms listing does not return here.
        /// </summary>
        private async void ViewPreviousSelectionJourney()
        {
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);

            await nativebookingviewmodel?.GetApartmentList(false, true);
            nativebookingviewmodel.SelectedNoOfRoomsDroid = nativebookingviewmodel.SelectedNoOfRooms;
            nativebookingviewmodel.SelectedNoOfAdultsDroid = nativebookingviewmodel.SelectedNoOfAdults;
            nativebookingviewmodel.SelectedNoOfChildrenDroid = nativebookingviewmodel.SelectedNoOfChildren;
            var trans = Activity.SupportFragmentManager.BeginTransaction();
            trans.Add(containerViewId, new NativeBookingRoomsListingFragment(containerViewId, nativebookingviewmodel, null, nativeBookingSearchListFragmentlistener, true, false));
            trans.AddToBackStack("RoomsListingFragment");
            trans.Commit();
            DalvirenProgressIndicator.Instance.StopLoader();
            RemoveSearchDestinationScreenFromStack();
        }

        private void RemoveSearchDestinationScreenFromStack()
        {
            // Each removal uses CommitNow, so the fragment is gone before the next iteration; the
            // list includes this instance.
            List<Fragment> fragmentsList = Activity.SupportFragmentManager?.Fragments?
                .Where(item => item is NativeBookingSearchDestinationFragment)?.ToList();
            for (int i = 0; i < fragmentsList?.Count; i++)
            {
                var nativeBookingFragmentTemp = fragmentsList[i];

                var transaction = Activity.SupportFragmentManager.BeginTransaction();
                transaction.Remove(nativeBookingFragmentTemp);
                transaction.CommitNow();
            }
        }

        /// <summary>
        /// Pops the top back-stack entry on the UI thread. It then opens a search list preselected
        /// to the stored property as a HOTEL, using the property's name and data looked up by code.
        /// propertyData is null when no loaded property matches the code.
        /// </summary>
        private void MoveToSearchListScreenFromCartPopUp()
        {
            Activity.RunOnUiThread(() =>
            {
                Activity.SupportFragmentManager.PopBackStack();
            });
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);

            if (!string.IsNullOrEmpty(nativebookingviewmodel.SelectedPropertyCode))
            {
                // A stored property code means the search resumes at hotel level, so the
                // destination type is forced to HOTEL.
                nativebookingviewmodel.PropertyInfoModel.SelectedDestinationType = NativeBookingSearchDestination.HOTEL;
            }
            var propertyData = nativebookingviewmodel.BookingSearchListResponse?.PropertyList.Find(item => item.PropertyCode == nativebookingviewmodel.SelectedPropertyCode);
            // The Droid count properties are refreshed from the selected counts before the next
            // screen is built, in the same way as ViewPreviousSelectionJourney.
            nativebookingviewmodel.SelectedNoOfRoomsDroid = nativebookingviewmodel.SelectedNoOfRooms;
            nativebookingviewmodel.SelectedNoOfAdultsDroid = nativebookingviewmodel.SelectedNoOfAdults;
            nativebookingviewmodel.SelectedNoOfChildrenDroid = nativebookingviewmodel.SelectedNoOfChildren;
            var trans = Activity.SupportFragmentManager.BeginTransaction();
            trans.Add(containerViewId, new NativeBookingSearchListFragment(containerViewId, nativebookingviewmodel, NativeBookingSearchDestination.HOTEL, nativebookingviewmodel.SelectedPropertyCode, propertyData?.PropertyName, propertyData, false, false, null, false, false, SelectedVoucherModal, isFromVoucher));
            trans.AddToBackStack(null);
            trans.Commit();
            DalvirenProgressIndicator.Instance.StopLoader();
        }

        public void AfterTextChanged(IEditable s)
        {
        }

        public void BeforeTextChanged(ICharSequence s, int start, int count, int after)
        {
        }

        public void OnTextChanged(ICharSequence s, int start, int before, int count)
        {
            // A null sequence becomes a null filter text here, and the clear button below treats
            // it as empty.
            FilterData(s?.ToString());

            if (string.IsNullOrEmpty(s?.ToString()))
                CrossButtonImageview.Visibility = ViewStates.Gone;
            else CrossButtonImageview.Visibility = ViewStates.Visible;
        }

        private void FilterData(string filterText)
        {
            // The view model narrows its city, country and property lists for the text. The
            // rebuild is posted with zero delay, so it runs as the handler's next message, after
            // this text callback returns.
            nativebookingviewmodel?.SearchFilterTextChange(filterText);
            Java.Lang.Runnable r = new Java.Lang.Runnable(() =>
            {
                ReloadData(filterText);
            });
            DestinationHadnler.PostDelayed(r, 0);
        }

        private void SearchText_EditorAction(object sender, TextView.EditorActionEventArgs e)
        {
            // The keyboard action button refilters the current text, using empty when the text is
            // null, and closes the keyboard.
            FilterData(string.IsNullOrEmpty(SearchText.Text) ? "" : SearchText.Text);
            HideKeybaord(SearchText);
        }

        /// <summary>
        /// Shows either the list or the no-match panel, based on whether any of the three lists has
        /// entries, and then rebuilds the adapter.
        /// </summary>
        private void ReloadData(string text)
        {
            if (IsDataExistsInAnyList())
            {
                CombinedRecyclerView.Visibility = ViewStates.Visible;
                nomatchingmsglayout.Visibility = ViewStates.Gone;
            }
            else
            {
                CombinedRecyclerView.Visibility = ViewStates.Gone;
                nomatchingmsglayout.Visibility = ViewStates.Visible;
                SetNodataTextView();
            }

            CombineListAndSetAdapter(text);
            // When rows exist, the loader is stopped through a post to the recycler view, so it
            // stays up until the view's queued work, such as laying out the new adapter, has run;
            // otherwise it stops at once.
            if (CombineAdapter != null && CombineAdapter.ItemCount > 0)
            {
                CombinedRecyclerView.Post(() =>
                {
                    StopLoaderForeground();
                });
            }
            else
            {
                StopLoaderForeground();
            }
        }

        private void StopLoaderForeground()
        {
            DalvirenProgressIndicator.Instance.StopLoader();
        }

        /// <summary>
        /// Returns true when the city, country or property list holds at least one entry. A missing
        /// response or a missing list counts as empty.
        /// </summary>
        private bool IsDataExistsInAnyList()
        {
            if (nativebookingviewmodel?.BookingSearchListResponse?.CityList?.Count > 0) return true;
            if (nativebookingviewmodel?.BookingSearchListResponse?.CountryList?.Count > 0) return true;
            if (nativebookingviewmodel?.BookingSearchListResponse?.PropertyList?.Count > 0) return true;
            return false;
        }

        /// <summary>
        /// Merges the three lists into one adapter source in a fixed order: countries, then cities,
        /// then properties. Click positions index into combinedList, so this order and the rebuild on
        /// each reload must match the adapter.
        /// </summary>
        private void CombineListAndSetAdapter(string text)
        {
            combinedList = new List<KeyValuePair<NativeBookingSearchDestination, BookingSearchPropertyList>>();

            if (nativebookingviewmodel?.BookingSearchListResponse?.CountryList?.Count > 0)
            {
                foreach (var countryItem in nativebookingviewmodel?.BookingSearchListResponse?.CountryList)
                {
                    var list = new BookingSearchPropertyList();
                    // The country code and name go into the property fields because
                    // CombineAdapter_ItemClick reads PropertyCode as the destination input and
                    // PropertyName as the display name.
                    list.PropertyCode = countryItem.CountryCode;
                    list.PropertyName = countryItem.CountryName;
                    list.ChildAge = countryItem.ChildAge;
                    combinedList.Add(new KeyValuePair<NativeBookingSearchDestination, BookingSearchPropertyList>(
                        NativeBookingSearchDestination.COUNTRY, list));
                }

            }


            if (nativebookingviewmodel?.BookingSearchListResponse?.CityList?.Count > 0)
            {
                foreach (var cityItem in nativebookingviewmodel?.BookingSearchListResponse?.CityList)
                {
                    var list = new BookingSearchPropertyList();
                    // For cities the English name serves as the code and CityName as the displayed
                    // text.
                    list.PropertyCode = cityItem.CityNameEn;
                    list.PropertyName = cityItem.CityName;
                    list.ChildAge = cityItem.ChildAge;

                    combinedList.Add(new KeyValuePair<NativeBookingSearchDestination, BookingSearchPropertyList>(
                        NativeBookingSearchDestination.CITY, list));
                }
            }

            if (nativebookingviewmodel?.BookingSearchListResponse?.PropertyList?.Count > 0)
            {

                foreach (var propertyItem in nativebookingviewmodel?.BookingSearchListResponse?.PropertyList)
                {
                    // Property rows are added as they are, so ExternalBooking is carried only from
                    // them. Country and city rows keep the default of a new object.
                    combinedList.Add(new KeyValuePair<NativeBookingSearchDestination, BookingSearchPropertyList>(
                        NativeBookingSearchDestination.HOTEL, propertyItem));
                }
            }

            if (combinedList.Count > 0)
            {
                // A new adapter and click handler are made on each reload. The old adapter is
                // replaced, so clicks resolve against the new combinedList.
                CombineAdapter = new NativeBookingSearchDestinationCombineAdapter(Activity, combinedList, text);
                CombineAdapter.ItemClick += CombineAdapter_ItemClick;
                CombinedRecyclerView.SetAdapter(CombineAdapter);
                CombinedRecyclerView.Visibility = ViewStates.Visible;
            }
            else
            {
                CombinedRecyclerView.Visibility = ViewStates.Gone;
            }
        }


        private void CombineAdapter_ItemClick(object sender, int position)
        {
            // position indexes the combinedList that was current when this adapter was built.
            var item = combinedList[position];
            // The picked row is written into the view model: its code as the destination input,
            // its name for display, plus its kind and external flag.
            nativebookingviewmodel.SelectedDestionationInput = item.Value.PropertyCode;
            nativebookingviewmodel.DisplayDestinationName = item.Value.PropertyName;

            nativebookingviewmodel.PropertyInfoModel.SelectedDestinationType = item.Key;
            nativebookingviewmodel.PropertyInfoModel.SelectedDestinationIsExternal =
                item.Value.ExternalBooking;

            // ClearSelectedData runs after those writes and before SelectedPropertyCode is set,
            // and that code is set only for hotel rows.
            nativebookingviewmodel.ClearSelectedData();
            tempnativebookingpref = item.Key;
            tempfilterdestination = item.Value.PropertyCode;
            if (tempnativebookingpref == NativeBookingSearchDestination.HOTEL)
            {
                nativebookingviewmodel.SelectedPropertyCode = item.Value.PropertyCode;
            }
            tempdisplaydestination = item.Value.PropertyName;
            tempitem = item.Value;
            // Navigation happens before the keyboard is hidden, so the next screen is already
            // requested when focus is cleared.
            GotoNextScreen(item.Key, item.Value.PropertyCode, item.Value.PropertyName, item.Value);
            HideKeybaord(SearchText);
        }

        private void GoToCalenderScreen(NativeBookingSearchDestination nativebookingpref,
            string filterdestination, string displaydestination, BookingSearchPropertyList item)
        {
            // The calendar receives the first booking configuration entry, the chosen destination
            // and IsComeFromBookFragment. The fragment is added on top rather than replacing this
            // one, so back returns here.
            var config = nativebookingviewmodel?.BookingSearchListResponse?.BookingConfiguration[0];

            var trans = Activity.SupportFragmentManager.BeginTransaction();
            trans.Add(containerViewId, new NativeBookingCalender.NativeBookingCalenderFragment(containerViewId, null, config,
                nativebookingviewmodel, nativebookingpref, filterdestination, displaydestination, item, IsComeFromBookFragment, false));

            trans.SetTransition(FragmentTransaction.TransitFragmentOpen);
            trans.AddToBackStack(null);
            trans.Commit();
        }

        private void GotoNextScreen(NativeBookingSearchDestination nativebookingpref,
            string filterdestination, string displaydestination, BookingSearchPropertyList item)
        {
            // From the book or property screen, the calendar is the next step and the back stack
            // is left as it is.
            if (IsComeFromBookFragment || IsComeFromPropertyScreen)
            {
                GoToCalenderScreen(nativebookingpref,
                    filterdestination, displaydestination, item);
                return;
            }

            // Otherwise this fragment is popped at once. Every rooms-listing, property-result and
            // search-list fragment is then removed, with one more back-stack pop per removal. A
            // new search list for the chosen destination is added, so the new results replace the
            // old screens.
            Activity.SupportFragmentManager.PopBackStackImmediate();
            List<Fragment> fragmentsList = Activity.SupportFragmentManager.Fragments?
                .Where(p => p is NativeBookingRoomsListingFragment ||
                            p is NativeBookingPropertyResultFragment ||
                            p is NativeBookingSearchListFragment)?.ToList();
            for (int i = 0; i < fragmentsList?.Count; i++)
            {
                var nativeBookingFragmentTemp = fragmentsList[i];

                var transaction = Activity.SupportFragmentManager.BeginTransaction();
                transaction.Remove(nativeBookingFragmentTemp);
                transaction.CommitNow();
                Activity.SupportFragmentManager.PopBackStack();
            }

            var trans = Activity.SupportFragmentManager.BeginTransaction();
            trans.Add(containerViewId, new NativeBookingSearchListFragment(containerViewId, nativebookingviewmodel, nativebookingpref, filterdestination, displaydestination, item, false, false, null, false, false, SelectedVoucherModal, isFromVoucher));
            trans.SetTransition(FragmentTransaction.TransitFragmentOpen);
            trans.AddToBackStack(null);
            trans.Commit();
        }

        private void SetNodataTextView()
        {
            nomsgText.Text =
                nativebookingviewmodel.Language.NB_Search_Destination_No_matching_destination_found;
            CheckyourKeywordTV.Text =
                nativebookingviewmodel.Language.NB_Search_Destination_Please_check_your_keyword_text;
            // The search-all link appears only in the voucher journey, since its click discards
            // the voucher and reloads the list.
            if (nativebookingviewmodel.NBJourneyType == NativeBookingJourneyType.Voucher)
            {
                searchalldestmsg.Visibility = ViewStates.Visible;
                searchalldestmsg.Text = nativebookingviewmodel.Language.NB_Search_Destination_redeem_voucher_marketing_link_search_all_destinations;
            }
            else
            {
                searchalldestmsg.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Clears focus from v and hides the soft keyboard for its window. Any exception is logged
        /// and swallowed, so hiding the keyboard never breaks a click or navigation.
        /// </summary>
        private void HideKeybaord(View v)
        {
            try
            {

                if (v != null)
                {
                    v.ClearFocus();
                }
                InputMethodManager imm = (InputMethodManager)Context.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(v?.WindowToken, HideSoftInputFlags.None);
            }
            catch (System.Exception)
            {
                DALVIRENLoger.WriteLine("HideKeybaord Exception");
            }
        }

        public void DidReceiveSuccess()
        {
        }

        public override void OnStop()
        {
            try
            {
                // The buy-points listener is told on every stop. The parent is asked to replace
                // the book fragment only when sign-in happened in this flow and the confirmation
                // screen was not reached.
                mListener?.ComeBackFromBuyPoints();
                if (nativebookingviewmodel.IsSignInDoneAtNativeBooking && !nativebookingviewmodel.IsuserReachedToConfirmationNativeBooking)
                {
                    replaceBookParentFragmentLisetener?.ReplaceBookParentFragment();
                }
                // Restores the tab bar hidden in OnResume, but only when the fragment was entered
                // from the book screen.
                if (IsComeFromBookFragment)
                {
                    var dashboardActivity = (DashboardActivity)Activity;
                    dashboardActivity?.ShowTabBar();
                }
            }
            catch (System.Exception e)
            {
                DALVIRENLoger.WriteLine("OnStop of Exception in NativeBookingSearchDestinationFragment " + e.StackTrace);
            }
            finally
            {
                // base.OnStop runs in finally, so a failure above is only logged and never skips
                // the required base call.
                base.OnStop();
            }
        }

        public void UpdateDateSelectionList(IList<Date> datelist)
        {
            // The first entry is the check-in date and the last the check-out date; datelist needs
            // at least one entry, and with exactly one both are the same date.
            Date CheckIndate = datelist[0];
            Date CheckOutdate = datelist[datelist.Count - 1];
            Java.Util.Calendar CheckIndateCalendar = Java.Util.Calendar.Instance;
            CheckIndateCalendar.Time = CheckIndate;

            Java.Util.Calendar CheckOutdateCalendar = Java.Util.Calendar.Instance;
            CheckOutdateCalendar.Time = CheckOutdate;
        }

        private void UpdateDateUi(Java.Util.Calendar checkindate, Java.Util.Calendar checkoutDate)
        {
            // Two formats in the stored locale: "EEE, d MMM" for display, such as a short weekday,
            // day and month, and yyyy-MM-dd for the server.
            SimpleDateFormat UiDateSimpleDateFormat = new SimpleDateFormat("EEE, d MMM", LocalStorageUtility.CurrentLocacle);

            SimpleDateFormat serverSimpleDateFormat = new SimpleDateFormat("yyyy-MM-dd", LocalStorageUtility.CurrentLocacle);

            var UiCheckInDateFormat = UiDateSimpleDateFormat.Format(checkindate.Time);
            var serverCheckInDateFormat = serverSimpleDateFormat.Format(checkindate.Time);

            var UiCheckOutDateFormat = UiDateSimpleDateFormat.Format(checkoutDate.Time);
            var serverCheckOutDateFormat = serverSimpleDateFormat.Format(checkoutDate.Time);

            var serverCheckOutDateString = serverCheckOutDateFormat.ToString();
            var serverCheckInDateString = serverCheckInDateFormat.ToString();

            try
            {
                Date serverCheckOutDate = serverSimpleDateFormat.Parse(serverCheckOutDateString);
                CommonUtility commonUtility = new CommonUtility();
                // The yyyy-MM-dd strings are converted back into the view model's check-in and
                // check-out DateTime values; any parse or conversion exception is logged by the
                // catch below.
                nativebookingviewmodel.CheckInDate = Convert.ToDateTime(commonUtility.GetConvertedDate(serverCheckInDateFormat, "yyyy-MM-dd"));
                nativebookingviewmodel.CheckOutDate = Convert.ToDateTime(commonUtility.GetConvertedDate(serverCheckOutDateFormat, "yyyy-MM-dd"));

                var usCulture = new CultureInfo("en-US");
                DateTime checkInDate = Convert.ToDateTime(serverCheckInDateFormat, usCulture);
                long milliseconds1 = serverCheckOutDate.Time;

                Date serverCheckIndate = serverSimpleDateFormat.Parse(serverCheckOutDateString);
                long milliseconds2 = serverCheckIndate.Time;
            }
            catch (System.Exception e)
            {
                DALVIRENLoger.Write(e.Message);
            }
        }
    }
}
