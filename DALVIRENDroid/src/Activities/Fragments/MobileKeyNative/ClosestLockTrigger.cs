/*
 * Adapts the mobile key SDK's manual opening trigger so that the UI learns whether a lock is near
 * and can open the closest one on demand. The scan, no-reader, start and stop callbacks each push
 * a true or false in-range flag to the LockInRangeListener passed to the constructor, and scans
 * never open a lock by themselves. openClosestReader opens ClosestReader only when it exists and
 * is in motion range; otherwise it reports an out-of-range failure to the connection listener.
 */
using System;
using Android.Util;
using Com.Assaabloy.Mobilekeys.Api.Ble;

namespace DALVIREN.Droid.Activities.Fragments.MobileKeyNative
{
    public class ClosestLockTrigger : ManualOpeningTrigger
    {
        static string TAG = "ClosestLockTrigger";

        public interface LockInRangeListener
        {
            void onLockInRange(Boolean lockInRange);
        }

        LockInRangeListener listener;

        public ClosestLockTrigger(LockInRangeListener listener) : base()
        {
            this.listener = listener;
        }

        public override OpeningTriggerAction OnScanReceived(Reader reader)
        {
            // Only an in-range reader raises the flag. An out-of-range reader leaves the last
            // status unchanged until OnNoReadersInRange or OnStop sets it back to false.
            if (reader.IsInMotionRange)
                updateLockInRangeStatus(true);

            /* Returning NoOpening means that no automatic openings of the reader will happen.
             * Return for instance OpeningTriggerAction.open(reader) to trigger an automatic opening. */
            return OpeningTriggerAction.NoOpening();
        }

        public override void OnNoReadersInRange()
        {
            base.OnNoReadersInRange();
            updateLockInRangeStatus(false);
        }

        public override void OnStart()
        {
            base.OnStart();
            // The initial status is true only when the scanner already lists at least one reader;
            // a null list makes the lifted comparison false.
            updateLockInRangeStatus(BleScanner.ListReaders()?.Count > 0);
        }

        public override void OnStop()
        {
            base.OnStop();
            updateLockInRangeStatus(false);
        }

        public void openClosestReader()
        {
            var reader = ClosestReader;

            if (validReader(reader))
            {
                Android.Util.Log.Debug(TAG, "Open reader");
                OpenReader(reader, OpeningType.ApplicationSpecific);
            }


        }

        bool validReader(Reader bleReader)
        {
            if (bleReader == null || !bleReader.IsInMotionRange)
            {
                Log.Debug(TAG, "Reader out of range");
                // The failure is reported with a null reader, so the connection listener must cope
                // with a missing reader when the status is OutOfRange.
                ConnectionListener().OnReaderConnectionFailed(null, OpeningType.ApplicationSpecific, OpeningStatus.OutOfRange);
                return false;
            }

            return true;
        }

        void updateLockInRangeStatus(Boolean lockInRange)
        {
            listener.onLockInRange(lockInRange);
        }
    }
}
