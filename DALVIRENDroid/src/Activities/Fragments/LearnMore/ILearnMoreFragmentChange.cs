/*
 * A one-method contract that lets a learn-more fragment ask its implementer to change the status
 * bar colour.
 */
using Android.OS;
using Android.Views;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels;
using DALVIREN.Droid.AndroidHelpers;
using Org.Json;

namespace DALVIREN.Droid.Activities.Fragments.LearnMore
{
    public interface ILearnMoreFragmentChange
    {
        void ChangeStatusBarColr();
    }
}
