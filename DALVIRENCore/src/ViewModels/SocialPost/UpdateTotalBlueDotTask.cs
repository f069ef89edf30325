/*
 * Holds one shared callback for the total blue-dot count: GetInstance lazily creates the single
 * instance, UpdateTotalNumberOfBlueDot forwards counts to the callback, and ClearAllTasks removes
 * every subscriber.
 */
using System;

namespace DALVIREN.Core.ViewModels.SocialPost
{
    public class UpdateTotalBlueDotTask
    {
        public Action<int> OnUpdateTotalNumberOfBlueDot;
        private static UpdateTotalBlueDotTask _updateTotalBlueDotTask;
        public static UpdateTotalBlueDotTask GetInstance()
        {
            if (_updateTotalBlueDotTask == null)
            {
                _updateTotalBlueDotTask = new UpdateTotalBlueDotTask();
            }
            return _updateTotalBlueDotTask;
        }
        public void ClearAllTasks()
        {
            OnUpdateTotalNumberOfBlueDot = null;
        }
        public void UpdateTotalNumberOfBlueDot(int number)
        {
            // Negative counts such as -1 are dropped; zero is passed on.
            if (number > -1)
            {
                OnUpdateTotalNumberOfBlueDot?.Invoke(number);
            }
        }
    }
}
