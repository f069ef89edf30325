/*
 * Declares RegisterReservationDialogListAdapter as a class whose only member is a parameterless
 * constructor with an empty body, so it holds no state and has no behavior.
 */
using Android.Content;
using Android.Views;
using DALVIREN.Core.Models.Output;
using Android.Support.V7.Widget;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Droid.CustomRenderers;
using Android.Graphics;
using Android.Net;
using Android.Locations;
using Plugin.CurrentActivity;
using DALVIREN.Core.Helpers;
using Android.Widget;
using Android.Content.PM;
using DALVIREN.Core.ViewModels.AccountModule;
using static Android.Views.View;
using static DALVIREN.Core.Helpers.CommonUtility;

namespace DALVIREN.Droid.Adapters
{
	public class RegisterReservationDialogListAdapter
	{
		public RegisterReservationDialogListAdapter()
		{
		}
	}
}
