/*
 * Shared helpers for the payment tests. They sign in through the app's own LoginViewModel, submit
 * the gateway's payment page over HTTP as a browser would, and poll for a condition. Sign-in
 * registers the app configuration, and the reservation service if it is missing, before logging
 * in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Services.ReservationService;
using DALVIREN.Core.ViewModels.Authentication;
using DalvirenServer;
using TinyIoC;
using Xunit;

namespace DALVIREN.Tests.Payments
{
    /// <summary>Signing in as the app does, and the gateway's payment page used as a browser would.</summary>
    static class Session
    {
        public static async Task<Member> SignInAsync(ServerFixture server, string email = "alex.tan@example.com", string password = "Passw0rd!")
        {
            // Configuration is registered on every sign-in with version "1.0" and platform
            // "Android". The reservation service is registered only when the container cannot yet
            // resolve it.
            AppConfigHelper.RegisterSingleton(null, "1.0", "Android");
            if (!TinyIoCContainer.Current.CanResolve<IReservationService>())
                TinyIoCContainer.Current.Register<IReservationService, ReservationService>();
            await new LoginViewModel().PerformLoginAsync(email, password);
            // A failed login stops the test here. The member is then fetched from the store by the
            // same email.
            Assert.Equal(email, AppSingletonHelper.Current.User?.profile?.email);
            return server.Store.MemberByEmail(email);
        }

        /// <summary>Opens the page, submits its form and returns the address the page sends the app back to.</summary>
        public static async Task<string> SubmitPageAsync(string pageUrl, params (string Name, string Value)[] fields)
        {
            using (var http = new HttpClient())
            {
                Assert.Contains("<form", await http.GetStringAsync(pageUrl));
                var response = await http.PostAsync(pageUrl, new FormUrlEncodedContent(fields.Select(f => new KeyValuePair<string, string>(f.Name, f.Value))));
                // HttpClient follows redirects, so the final request URI is the address the page
                // sent the app back to, not pageUrl.
                return response.RequestMessage.RequestUri.ToString();
            }
        }

        public static async Task UntilAsync(Func<bool> condition)
        {
            // Checks every 50 ms up to 200 times, about 10 seconds, then asserts, so a timeout
            // fails the test.
            for (int i = 0; i < 200 && !condition(); i++)
                await Task.Delay(50);
            Assert.True(condition());
        }
    }
}
