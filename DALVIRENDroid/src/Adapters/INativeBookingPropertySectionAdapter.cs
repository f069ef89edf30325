/*
 * Callbacks from the property list adapter. For a tapped BookingPropertyList, the implementer is
 * asked to show either apartment details or property details. Both methods take the same argument
 * and differ only in where they lead.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels;
using Object = Java.Lang.Object;

namespace DALVIREN.Droid.Adapters
{
    public interface INativeBookingPropertySectionAdapter
    {
        void CallApartmentDetailsFromScreen(BookingPropertyList SelectedProperty);

        void CallPropertyDetailsFromScreen(BookingPropertyList SelectedProperty);
    }

}
