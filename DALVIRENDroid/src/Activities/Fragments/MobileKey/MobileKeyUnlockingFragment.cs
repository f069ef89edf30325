/*
 * Inflates the mobile-key notification layout and keeps a reference to its unlocking text view. No
 * view-model data or language strings are applied, so what the screen shows comes from the layout
 * resource alone.
 */
using Android.OS;
using Android.Views;
using Android.Widget;

namespace DALVIREN.Droid.Activities.Fragments.MobileKey
{
    public class MobileKeyUnlockingFragment : DalvirenBaseFragment
    {
        private CustomRenderers.DalvirenCustomTextView TimerText;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.dalviren_mobilekey_notification_fragment, container, false);
            InitializeViews(view);
            return view;
        }
        private void InitializeViews(View view)
        {
            TimerText = view.FindViewById<CustomRenderers.DalvirenCustomTextView>(Resource.Id.MobileKeyUnlockingText);

            // Making the view clickable lets it take taps, which then go to the handler registered
            // below.
            TimerText.Clickable = true;
            TimerText.Click += (s, e) =>
            {
            };
        }

        public override void SetCopyRightLanguage()
        {
        }
    }
}
