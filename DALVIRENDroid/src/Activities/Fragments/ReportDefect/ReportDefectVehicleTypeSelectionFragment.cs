/*
 * Two report-defect contracts: one refreshes the defect status a screen shows, and the other moves
 * a root host to the status list.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models.Output;
using DALVIREN.Droid.Adapters;

namespace DALVIREN.Droid.Activities.Fragments.ReportDefect
{
    public interface IUpdateReportDefect
    {
        void UpdateReportDefectStatus();
    }

    public interface IUpdateReportDefectRoot
    {
        void MoveToStatusList();
    }
}
