// Stand-in for the app's backend: an ASP.NET Core app on the framework's own web server, bound to
// 127.0.0.1 (default http://127.0.0.1:5080, or --urls). DALVIREN_SEED names another data file.
using System;
using System.Linq;
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Logging;

namespace DalvirenServer
{
    public static class Server
    {
        public static void Main(string[] args)
        {
            var app = Build(args, null);
            if (!args.Contains("--urls"))
                app.Urls.Add("http://127.0.0.1:5080");
            app.Run();
        }

        /// <summary>Builds the server on a fresh store read from the data file; Start it or Run it.</summary>
        public static WebApplication Build(string[] args, ServerStore store)
        {
            var builder = WebApplication.CreateBuilder(args ?? Array.Empty<string>());
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var app = builder.Build();
            store ??= ServerStore.Load(Environment.GetEnvironmentVariable("DALVIREN_SEED")
                ?? Path.Combine(AppContext.BaseDirectory, "Data", "seed.json"));
            AccountApi.Map(app, store);
            PaymentsApi.Map(app, store);
            BookingApi.Map(app, store);
            StayApi.Map(app, store);
            SocialApi.Map(app, store);
            Gateway.Map(app, store);
            Store = store;
            return app;
        }

        /// <summary>The store of the last server built (tests read and set it).</summary>
        public static ServerStore Store { get; private set; }
    }
}
