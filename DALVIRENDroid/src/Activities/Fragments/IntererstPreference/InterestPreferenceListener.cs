/*
 * A single callback through which interest preference views ask their host to refresh its save
 * button.
 */
using DALVIREN.Core;
using DALVIREN.Core.Models;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using Java.Lang;

namespace DALVIREN.Droid.Activities.Fragments.IntererstPreference
{
    public interface InterestPreferenceListener
    {
        void UpdateSaveButton();
    }
}
