using System;
using System.IO;
using System.Linq;
using DalvirenServer;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Xunit;

// The Core keeps its state in statics (signed-in user, preferences), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DALVIREN.Tests
{
    /// <summary>
    /// The server stand-in on a free port of 127.0.0.1, with a fresh store read from its data file,
    /// and the app pointed at it (DALVIREN_SERVER) with its preferences in a fresh folder.
    /// </summary>
    public sealed class ServerFixture : IDisposable
    {
        readonly WebApplication app;

        public ServerStore Store { get; }

        public string Url { get; }

        public ServerFixture()
        {
            var data = Path.Combine(Path.GetTempPath(), "dalviren-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("DALVIREN_APP_DATA", data);
            app = Server.Build(new[] { "--urls", "http://127.0.0.1:0" }, null);
            app.Start();
            Store = Server.Store;
            Url = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            Environment.SetEnvironmentVariable("DALVIREN_SERVER", Url);
        }

        /// <summary>Lets the key requests the app is still making in the background end (up to 10 s).</summary>
        public static void WaitForKeyRequests()
        {
            for (int i = 0; i < 100 && DALVIREN.Core.Configurations.DalvirenConfig.AutoMobileKeyInProgress; i++)
                System.Threading.Thread.Sleep(100);
        }

        /// <summary>The app's background key requests end before the server goes.</summary>
        public void Dispose()
        {
            WaitForKeyRequests();
            app.StopAsync().Wait();
            Environment.SetEnvironmentVariable("DALVIREN_SERVER", null);
        }
    }
}
