/*
 * Declares a single member through which callers hand over an exception for crash tracing.
 */
using System;

namespace DALVIREN.Core.Configurations
{
	public interface IASRAnalyticsEventInteraction
    {
		void TraceCrashes(Exception ex);
    }
}
