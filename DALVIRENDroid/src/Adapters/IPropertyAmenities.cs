/*
 * Lets an adapter ask its owner whether an unread message exists; it returns true if so.
 */
using Android.Content;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.ViewModels;
using Xamarin.Essentials;

namespace DALVIREN.Droid.Adapters
{
    public interface IPropertyAmenities
    {
        bool HasUnreadMessage();
    }
}
