using System.Collections.Generic;
using TinyIoC;

namespace DALVIREN.Core.Services.Core
{
  /// <summary>
  /// Static facade that resolves the analytics service from the current TinyIoC container on every
  /// call and forwards to it, so callers need no reference to the implementation.
  /// </summary>
  public static class DALVIRENAnalytics
  {
    public static void TrackEvent(string eventName)
    {
      // TryResolve leaves the out variable null when nothing is registered, rather than throwing.
      TinyIoCContainer.Current.TryResolve<DALVIREN.Core.Interface.Core.IASRAnallytics>(out var analistics);
      // With no registered implementation the call silently does nothing, so tracking stays
      // optional.
      if (analistics != null)
      {
        analistics.TrackEvent(eventName);
      }
    }

    public static void TrackEvent(string eventName, Dictionary<string, string> data)
    {
      TinyIoCContainer.Current.TryResolve<DALVIREN.Core.Interface.Core.IASRAnallytics>(out var analistics);
      if (analistics != null)
      {
        analistics.TrackEvent(eventName, data);
      }
    }

    /// <summary>
    /// Same resolve-then-forward pattern, routed to TrackState instead of TrackEvent.
    /// </summary>
    public static void TrackState(string eventName, Dictionary<string, string> data)
    {
      TinyIoCContainer.Current.TryResolve<DALVIREN.Core.Interface.Core.IASRAnallytics>(out var analistics);
      if (analistics != null)
      {
        analistics.TrackState(eventName, data);
      }
    }

    /// <summary>
    /// Setup only reaches an implementation that is already registered when this runs.
    /// </summary>
    public static void Setup()
    {
      TinyIoCContainer.Current.TryResolve<DALVIREN.Core.Interface.Core.IASRAnallytics>(out var analistics);
      if (analistics != null)
      {
        analistics.Setup();
      }
    }
  }
}
