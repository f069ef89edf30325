/*
 * Callback reporting the chosen travel reason and any other-reason free text.
 */
using Android.Runtime;

namespace DALVIREN.Droid.Activities.Fragments.HealthDeclaration
{
   public interface IHealthDeclarationTravelreasonSelection
    {
        void OnTravelSelectionReason(string slectedreason,string selectedOtherText);
    }
}
