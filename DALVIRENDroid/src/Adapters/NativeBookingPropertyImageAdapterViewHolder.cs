/*
 * Declares an empty holder class derived from Java.Lang.Object, so Android's Java APIs can store
 * its instances.
 */
using System;
using Android.Views;
using Android.Widget;

namespace DALVIREN.Droid.Adapters
{
    class NativeBookingPropertyImageAdapterViewHolder : Java.Lang.Object
    {
        public NativeBookingPropertyImageAdapterViewHolder()
        { }
    }
}
