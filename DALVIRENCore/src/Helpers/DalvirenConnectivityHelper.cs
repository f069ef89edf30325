/*
 * A single instance subscribes once, in its private constructor, to
 * NetworkChange.NetworkAvailabilityChanged and re-raises it as NetworkConnectionChanged.
 * IsNetworkAvailable asks NetworkInterface again on every read; nothing is cached.
 */
using System;
using System.Net.NetworkInformation;

namespace DALVIREN.Core.Helpers
{
    /// <summary>
    /// Network state of the device; NetworkConnectionChanged is raised when it changes.
    /// </summary>
    public class DalvirenConnectivityHelper
    {
        public static DalvirenConnectivityHelper Current { get; } = new DalvirenConnectivityHelper();

        public event EventHandler NetworkConnectionChanged;

        private DalvirenConnectivityHelper()
        {
            // The platform's availability flag is dropped and empty args are sent, so handlers
            // must read IsNetworkAvailable to learn the new state.
            NetworkChange.NetworkAvailabilityChanged += (sender, e) => NetworkConnectionChanged?.Invoke(this, EventArgs.Empty);
        }

        public bool IsNetworkAvailable => IsInternetConnectionAvailable();

        public static bool IsInternetConnectionAvailable()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }
    }
}
