using System;
using Java.Lang;

namespace DALVIREN.Droid.PlatformHelper
{
    public class AndroidPlatformRunnable : Java.Lang.Object, IRunnable
    {
        /// <summary>
        /// The action is also held strongly, so it stays alive until Run executes it.
        /// </summary>
        private readonly WeakReference<Action> actionRef;

        private readonly Action actionHold;

        public AndroidPlatformRunnable(Action action)
        {
            actionRef = new WeakReference<Action>(action);
            actionHold = action;
        }

        public void Run()
        {
            actionRef.TryGetTarget(out Action target);
            target?.Invoke();
        }
    }
}
