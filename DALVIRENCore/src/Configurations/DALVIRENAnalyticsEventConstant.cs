using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.AppCenter.Crashes;

namespace DALVIREN.Core.Configurations
{
    /// <summary>
    /// Shared analytics helper: reports handled exceptions with their context and numbers form
    /// events.
    /// </summary>
    public class DALVIRENAnalyticsEventConstant
    {
        static readonly DALVIRENAnalyticsEventConstant instance = new DALVIRENAnalyticsEventConstant();
        static int serialNumber;

        private DALVIRENAnalyticsEventConstant()
        {
        }

        public static DALVIRENAnalyticsEventConstant GetAnalyticsInstance()
        {
            return instance;
        }

        public void TraceViewModelCrashes(Exception exception, Dictionary<string, string> properties)
        {
            Crashes.TrackError(exception, properties);
        }

        /// <summary>
        /// A new id for each form journey: the time in ticks and a running number.
        /// </summary>
        public string GenerateSerialNumber()
        {
            return DateTime.UtcNow.Ticks + "-" + Interlocked.Increment(ref serialNumber);
        }
    }
}
