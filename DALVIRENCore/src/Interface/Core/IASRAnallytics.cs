/*
 * Analytics hook: Setup, event tracking by name with optional string data, and screen state
 * tracking with context data.
 */
using System.Collections.Generic;

namespace DALVIREN.Core.Interface.Core
{
    public interface IASRAnallytics
    {
        void Setup();

        void TrackEvent(string eventName);

        void TrackEvent(string eventName, Dictionary<string, string> data);

        void TrackState(string screenName, Dictionary<string, string> additionalContextData);
    }
}
