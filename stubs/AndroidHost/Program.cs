// Stands in for the Android device and its user: it starts the app's launcher activity, runs the app's main-thread
// work, prints the screen shown and carries out typed commands (click ID [N], type ID TEXT, back, show, push JSON)
// from stdin.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;

namespace DALVIREN.AndroidHost
{
    static class Program
    {
        static int toastsShown;
        static int intentsShown;
        // The screen goes to standard output; what the app itself writes (its log) goes to standard error.
        static TextWriter screen;

        static int Main(string[] args)
        {
            var resources = FindResources();
            if (resources == null)
            {
                Console.Error.WriteLine("DALVIRENDroid/Resources not found above " + AppContext.BaseDirectory);
                return 1;
            }
            screen = Console.Out;
            Console.SetOut(Console.Error);
            Application.RegisterResources(typeof(DALVIREN.Droid.Resource), resources);
            Safely(() => ActivityThread.Launch(typeof(DALVIREN.Droid.DALVIRENApplication).Assembly));
            Safely(() => ActivityThread.RunPending());
            Show();
            // The splash waits a few seconds before it moves on.
            Settle(3500, 20000);
            Show();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                screen.WriteLine("> " + line);
                Execute(line);
                // Main-thread work runs only while settling, so work that falls due while this
                // waits for input runs after the next command, not on time as it would on a
                // device.
                Settle(2500, 20000);
                Show();
            }
            return 0;
        }

        static string FindResources()
        {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                var candidate = Path.Combine(dir.FullName, "DALVIRENDroid", "Resources");
                if (Directory.Exists(candidate))
                    return candidate;
            }
            return null;
        }

        static void Execute(string line)
        {
            var parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            switch (parts[0])
            {
                case "show":
                    break;
                case "back":
                    Safely(ActivityThread.PressBack);
                    break;
                case "click":
                    if (parts.Length < 2)
                    {
                        screen.WriteLine("! usage: click ID [N]");
                        break;
                    }
                    var index = parts.Length > 2 && int.TryParse(parts[2], out var n) ? n : 1;
                    var target = Find(parts[1], index);
                    if (target == null)
                        screen.WriteLine("! no view " + parts[1] + (index > 1 ? " #" + index : "") + " on screen");
                    else if (!target.Enabled)
                        screen.WriteLine("! " + parts[1] + " is disabled");
                    else
                        Safely(() => target.PerformClick());
                    break;
                case "type":
                    if (parts.Length < 2)
                    {
                        screen.WriteLine("! usage: type ID TEXT");
                        break;
                    }
                    if (Find(parts[1], 1) is TextView field)
                        Safely(() =>
                        {
                            field.RequestFocus();
                            // The text is set in one step, so the app sees one text change rather
                            // than the keystrokes a keyboard would send.
                            field.Text = parts.Length > 2 ? parts[2] : "";
                        });
                    else
                        screen.WriteLine("! no text field " + parts[1] + " on screen");
                    break;
                case "push":
                    Safely(() => Push(line.Substring(4).Trim()));
                    break;
                case "select":
                    // select sets the spinner's item directly (ITEM counts from 1); no dropdown
                    // opens as it would on a device.
                    var numbers = parts.Length > 2 ? parts[2].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0];
                    var which = 1;
                    if (numbers.Length == 0 || !int.TryParse(numbers[0], out var item) || numbers.Length > 1 && !int.TryParse(numbers[1], out which))
                        screen.WriteLine("! usage: select ID ITEM [N]");
                    else if (Find(parts[1], which) is Spinner spinner)
                        Safely(() => spinner.SetSelection(item - 1));
                    else
                        screen.WriteLine("! no spinner " + parts[1] + " on screen");
                    break;
                case "link":
                    Safely(() => Com.Appsflyer.AppsFlyerLib.Instance.DeliverDeepLink(new Com.Appsflyer.Deeplink.DeepLinkResult(
                        new Com.Appsflyer.Deeplink.DeepLink(new Org.Json.JSONObject(line.Substring(4).Trim()), false))));
                    break;
                default:
                    screen.WriteLine("! commands: click ID [N], type ID TEXT, select ID ITEM [N], back, show, push JSON, link JSON");
                    break;
            }
        }

        // A push message arrives as the system hands it on: to the app's messaging service, with the message's data
        // (a JSON object of strings; an object value is passed as its JSON text). The notification the app posts for
        // it is then opened, as the user would tap it.
        static void Push(string json)
        {
            var data = Newtonsoft.Json.Linq.JObject.Parse(json).Properties().ToDictionary(p => p.Name,
                p => p.Value.Type == Newtonsoft.Json.Linq.JTokenType.String ? (string)p.Value : p.Value.ToString(Newtonsoft.Json.Formatting.None));
            var notifications = NotificationManager.FromContext(Application.Context);
            var before = notifications.Posted.Values.ToList();
            var service = new DALVIREN.Droid.FirebaseService();
            // Each push gets a fresh service that is created here but never destroyed.
            service.OnCreate();
            service.OnMessageReceived(new Firebase.Messaging.RemoteMessage(data));
            Settle(500, 5000);
            var posted = notifications.Posted.Values.Where(n => !before.Contains(n)).LastOrDefault();
            if (posted?.ContentIntent == null)
                screen.WriteLine("! the app posted no notification");
            else
                posted.ContentIntent.Send();
        }

        // Runs the main-thread work until none has come for quietMillis (background work such as an HTTP call posts
        // its continuation when it ends), at most maxMillis in all.
        static void Settle(int quietMillis, int maxMillis)
        {
            var clock = Stopwatch.StartNew();
            long lastWork = 0;
            while (clock.ElapsedMilliseconds < maxMillis)
            {
                var ran = 0;
                Safely(() => ran = ActivityThread.RunPending());
                if (ran > 0)
                {
                    lastWork = clock.ElapsedMilliseconds;
                    continue;
                }
                if (clock.ElapsedMilliseconds - lastWork >= quietMillis)
                    break;
                // Work that is queued but not yet due (a delayed post) keeps this from blocking.
                if (ActivityThread.WaitForWork(50))
                    Thread.Sleep(10);
            }
        }

        static void Safely(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                screen.WriteLine("! " + e.GetType().Name + ": " + e.Message);
                var frame = e.StackTrace?.Split('\n').FirstOrDefault(l => l.Contains("DALVIREN"));
                if (frame != null)
                    screen.WriteLine("!  " + frame.Trim());
            }
        }

        // The views the user sees: those of the top dialog if one shows, else the current activity's; a dialog that
        // is not touch-modal (a banner) lets touches reach the activity beneath, whose views follow its own.
        static IEnumerable<View> Screen()
        {
            var dialog = ActivityThread.Dialogs.LastOrDefault();
            var dialogViews = dialog == null ? Enumerable.Empty<View>() : Visible(dialog.Window.DecorView, new HashSet<View>());
            if (dialog != null && !dialog.Window.Attributes.Flags.HasFlag(WindowManagerFlags.NotTouchModal))
                return dialogViews;
            var activity = ActivityThread.CurrentActivity;
            if (activity == null)
                return dialogViews;
            var fragmentViews = new HashSet<View>();
            if (activity is FragmentActivity fragmentActivity)
                FragmentViews(fragmentActivity.SupportFragmentManager, fragmentViews);
            return dialogViews.Concat(Visible(activity.Window.DecorView, fragmentViews));
        }

        static void FragmentViews(Android.Support.V4.App.FragmentManager manager, HashSet<View> views)
        {
            foreach (var fragment in manager.Fragments)
            {
                if (fragment.View != null)
                    views.Add(fragment.View);
                FragmentViews(fragment.ChildFragmentManager, views);
            }
        }

        // A fragment added over others in the same container covers them, as on a device: of a container's fragment
        // views only the last one is on screen.
        static IEnumerable<View> Visible(View view, HashSet<View> fragmentViews)
        {
            // Only visibility and parent bounds are checked, so a view hidden behind an
            // overlapping sibling that is not a fragment view still counts as on screen.
            if (view == null || view.Visibility != ViewStates.Visible || !ActivityThread.InParentBounds(view))
                yield break;
            yield return view;
            if (view is ViewGroup group)
            {
                View top = null;
                // A pager's pages lie side by side, not over each other.
                for (int i = 0; i < group.ChildCount && !(group is Android.Support.V4.View.ViewPager); i++)
                    if (fragmentViews.Contains(group.GetChildAt(i)) && group.GetChildAt(i).Visibility == ViewStates.Visible)
                        top = group.GetChildAt(i);
                for (int i = 0; i < group.ChildCount; i++)
                {
                    var child = group.GetChildAt(i);
                    if (top != null && child != top && fragmentViews.Contains(child))
                        continue;
                    foreach (var shown in Visible(child, fragmentViews))
                        yield return shown;
                }
            }
        }

        static View Find(string name, int index)
        {
            return Screen().Where(v => IdName(v) == name).Skip(index - 1).FirstOrDefault();
        }

        static string IdName(View view)
        {
            if (view.Id <= 0)
                return null;
            try
            {
                return view.Resources.GetResourceEntryName(view.Id);
            }
            catch (Exception)
            {
                return "0x" + view.Id.ToString("x");
            }
        }

        static void Show()
        {
            var activity = ActivityThread.CurrentActivity;
            if (activity == null)
            {
                screen.WriteLine("== (no activity: the app has ended)");
                return;
            }
            screen.WriteLine("== " + activity.GetType().Name + "   [stack: " + string.Join(" > ", ActivityThread.Activities.Select(a => a.GetType().Name)) + "]");
            if (activity is FragmentActivity fragmentActivity)
            {
                var fragments = new List<string>();
                Fragments(fragmentActivity.SupportFragmentManager, "", fragments);
                if (fragments.Count > 0)
                    screen.WriteLine("fragments: " + string.Join(", ", fragments) + "   [back stack: " + fragmentActivity.SupportFragmentManager.BackStackEntryCount + "]");
            }
            foreach (var dialog in ActivityThread.Dialogs)
                screen.WriteLine("dialog: " + dialog.GetType().Name);
            foreach (var view in Screen())
            {
                var name = IdName(view);
                if (view is EditText edit)
                    screen.WriteLine("  " + (name ?? "-") + ": " + (string.IsNullOrEmpty(edit.Text) ? (string.IsNullOrEmpty(edit.Hint) ? "" : "<" + edit.Hint + ">") : Flat(edit.Text)) + State(view));
                else if (view is TextView text && !string.IsNullOrEmpty(text.Text))
                    screen.WriteLine("  " + (name ?? "-") + ": " + Flat(text.Text) + State(view));
                else if (view.Clickable && name != null)
                    screen.WriteLine("  " + name + " (clickable)" + State(view));
            }
            foreach (var toast in ActivityThread.Toasts.Skip(toastsShown))
                screen.WriteLine("toast: " + toast);
            toastsShown = ActivityThread.Toasts.Count;
            foreach (var intent in ActivityThread.ExternalIntents.Skip(intentsShown))
                screen.WriteLine("outside the app: " + intent.Action + " " + intent.Data);
            intentsShown = ActivityThread.ExternalIntents.Count;
        }

        static void Fragments(Android.Support.V4.App.FragmentManager manager, string parent, List<string> names)
        {
            foreach (var fragment in manager.Fragments)
            {
                if (!fragment.IsAdded)
                    continue;
                var name = parent + fragment.GetType().Name + (fragment.IsVisible ? "" : " (hidden)");
                names.Add(name);
                Fragments(fragment.ChildFragmentManager, name + "/", names);
            }
        }

        static string State(View view)
        {
            var state = "";
            if (view is CompoundButton button)
                state += button.Checked ? " [x]" : " [ ]";
            if (!view.Enabled)
                state += " (disabled)";
            return state;
        }

        static string Flat(string text)
        {
            text = text.Replace("\r", "").Replace("\n", " / ");
            return text.Length > 160 ? text.Substring(0, 157) + "..." : text;
        }
    }
}
