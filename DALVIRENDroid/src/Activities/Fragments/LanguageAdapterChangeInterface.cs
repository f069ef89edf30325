/*
 * Callback raised when a language, given as a key and value pair, is chosen.
 */
using Android.Runtime;
using System.Collections.Generic;

namespace DALVIREN.Droid.Activities.Fragments
{
    public interface LanguageAdapterChangeInterface
    {
        void OnLanguageChange(KeyValuePair<string, string> language);
    }
}
