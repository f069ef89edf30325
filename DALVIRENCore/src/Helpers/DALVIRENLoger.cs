/*
 * Write stamps each line with local time, traces it if asked, and appends it to a bounded
 * in-memory buffer shared under a lock. SyncAsync drains that buffer and sends it, together with
 * new text, through the reservation service's mobile key log call. If the send fails, it puts the
 * drained text back as a single entry. The Saflok and token-renewal methods trigger that send with
 * a prefix, while SyncLogsAsync only buffers. LogWebViewInformation sends through its own service
 * call and does not touch the buffer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Services.ReservationService;
using TinyIoC;

namespace DALVIREN.Core.Helpers
{
    /// <summary>
    /// App log. Lines written with isCacheFile are kept (the latest MaxCachedLines) and go out
    /// with the next sync to the "logs" endpoint.
    /// </summary>
    public static class DALVIRENLoger
    {
        /// <summary>
        /// Success is an alias of SUCCESS; both have the value 0, and FAILED has the value 1.
        /// </summary>
        public enum Status
        {
            SUCCESS,
            Success = SUCCESS,
            FAILED
        }

        const int MaxCachedLines = 500;
        static readonly List<string> CachedLines = new List<string>();
        static readonly Random random = new Random();

        public static void Write(object message, bool printToConsole = true, bool isCacheFile = true)
        {
            // The timestamp uses local time to the millisecond.
            var line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + message;
            if (printToConsole)
            {
                Trace.WriteLine(line);
            }
            if (isCacheFile)
            {
                // The lock is taken on the list itself because SyncAsync clears it under the same
                // lock, possibly from another thread.
                lock (CachedLines)
                {
                    CachedLines.Add(line);
                    if (CachedLines.Count > MaxCachedLines)
                    {
                        CachedLines.RemoveAt(0);
                    }
                }
            }
        }

        public static void WriteLine(object message, bool writeInFile = true)
        {
            Write(message, true, writeInFile);
        }

        /// <summary>
        /// labels is the list of key labels on the device, or a note in their place.
        /// </summary>
        public static void LogMobileKeyStatus(MobileKeyLogState state, object labels = null, object data = null, string provider = null)
        {
            // A list of strings is joined with commas, e.g. A and B give "A,B". A string note is
            // not IEnumerable<string>, so it and any other object go through ToString. Null gives
            // an empty slot.
            var keyLabels = labels is IEnumerable<string> list ? string.Join(",", list) : labels?.ToString();
            // A string in data is logged as it stands; any other value, null included, is written
            // as JSON, and null becomes "null".
            Write(string.Format("MobileKey {0} {1} Labels: {2} Data: {3}", provider, state, keyLabels,
                data is string ? data : Newtonsoft.Json.JsonConvert.SerializeObject(data)));
        }

        /// <summary>
        /// Called by APIManager while its headers are set on the shared HttpClient, so the text is
        /// only cached here and goes out with the next sync.
        /// </summary>
        public static Task SyncLogsAsync(string logs)
        {
            // Nothing is traced or sent here; the text only enters the buffer and waits for the
            // next SyncAsync.
            Write(logs, false);
            return Task.CompletedTask;
        }

        public static Task SyncSaflockEventsAsync(string events)
        {
            return SyncAsync("Saflok events: " + events);
        }

        public static Task SyncTValLogsAsync(string logs)
        {
            return SyncAsync("Token renewal: " + logs);
        }

        public static string RequestWebViewRandomString()
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            lock (random)
            {
                // Builds 16 characters drawn from 62 letters and digits. The lock is needed
                // because System.Random is not thread-safe, and both the random id and the static
                // instance are shared.
                return new string(Enumerable.Range(0, 16).Select(i => chars[random.Next(chars.Length)]).ToArray());
            }
        }

        /// <summary>
        /// Because this is async void, callers cannot await it or see its failures, so every
        /// exception is caught here.
        /// </summary>
        public static async void LogWebViewInformation(string information, string messageId, Status status, string url)
        {
            try
            {
                var logs = string.Format("WebView {0} Url: {1}\n{2}", status, url, information);
                await GetReservationService().LogWebViewCalls(AppSingletonHelper.Current.User, logs, messageId);
            }
            catch (Exception ex)
            {
                // Failures are traced but not buffered (isCacheFile is false), so they are not
                // sent with the next sync.
                Write(ex.Message, true, false);
            }
        }

        static async Task SyncAsync(string logs)
        {
            try
            {
                string cached;
                // The copy and the clear happen in one locked step, so lines written during the
                // await below go into the emptied buffer and are not lost or sent twice.
                lock (CachedLines)
                {
                    cached = string.Join("\n", CachedLines);
                    CachedLines.Clear();
                }
                var user = AppSingletonHelper.Current.User;
                // With no user, the token is null and memberId is empty. The body is the buffered
                // lines, then the new text, each followed by a newline, and the request id is a
                // new random string.
                var result = await GetReservationService().LogMobileKeyDataAsync(user?.token, RequestWebViewRandomString(), user?.profile?.memberId ?? string.Empty, cached + "\n" + logs + "\n");
                // A null result or a failed result puts the drained lines back as one entry for
                // the next sync. The new text is not put back.
                if (result == null || !result.IsSuccess)
                {
                    Write(cached, false);
                }
            }
            catch (Exception ex)
            {
                Write(ex.Message, true, false);
            }
        }

        static IReservationService GetReservationService()
        {
            // ReservationService is registered only when nothing is registered yet, so any earlier
            // registration of IReservationService takes precedence.
            if (!TinyIoCContainer.Current.CanResolve<IReservationService>())
            {
                TinyIoCContainer.Current.Register<IReservationService, ReservationService>();
            }
            return TinyIoCContainer.Current.Resolve<IReservationService>();
        }
    }
}
