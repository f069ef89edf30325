/*
 * Callback raised when a currency is picked from a currency adapter list.
 */
using Android.Runtime;
using DALVIREN.Core.Models;

namespace DALVIREN.Droid.Activities.Fragments
{
    public interface CurrencyAdapterChangeInterface
    {
        void OnCurrencyChange(CurrencyData currency);
    }
}
