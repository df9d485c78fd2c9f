// Part of the Android stand-in: the device itself. It creates the app's Application, keeps the activity stack
// (start, finish, results, back), the windows shown over it, the toasts, and answers the intents that go to other
// apps (camera, gallery, viewers) until the user comes back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.OS;

namespace StandIn
{
    public static class Device
    {
        static readonly Dictionary<Activity, KeyValuePair<Activity, int>> resultTo = new Dictionary<Activity, KeyValuePair<Activity, int>>();
        static readonly Dictionary<Activity, List<Action>> pendingResults = new Dictionary<Activity, List<Action>>();

        public static Assembly AppAssembly { get; private set; }

        public static Application Application { get; private set; }

        public static string PackageName { get; private set; } = "app";

        public static string VersionName { get; private set; } = "1.0";

        public static int VersionCode { get; private set; } = 1;

        /// <summary>The authorities of the FileProviders the manifest declares.</summary>
        public static List<string> Providers { get; } = new List<string>();

        /// <summary>The activities of the app's task, bottom first.</summary>
        public static List<Activity> Stack { get; } = new List<Activity>();

        /// <summary>Dialogs and popups, in the order shown.</summary>
        public static List<Overlay> Windows { get; } = new List<Overlay>();

        /// <summary>Toasts and notes since the screen was last printed.</summary>
        public static List<string> Messages { get; } = new List<string>();

        /// <summary>Another app the user is in (camera, gallery, a viewer), or null while in this app.</summary>
        public static OutsideApp Outside { get; private set; }

        /// <summary>The device's shared storage ($HOME/sdcard).</summary>
        public static string StorageRoot
        {
            get { return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), "sdcard"); }
        }

        public static Activity Top
        {
            get { return Stack.Count > 0 ? Stack[Stack.Count - 1] : null; }
        }

        /// <summary>Binds the UI loop to this thread, reads the app's resources and manifest (copied beside the app),
        /// and creates the app's [Application] class, as a phone does when the app's process starts.</summary>
        public static void Boot(Assembly app)
        {
            UiLoop.Main.Bind();
            AppAssembly = app;
            string dir = Path.GetDirectoryName(app.Location);
            AppResources.Current = new AppResources(app, Path.Combine(dir, "Resources"));
            ReadManifest(Path.Combine(dir, "AndroidManifest.xml"));
            MauiConnectivity.Install();
            var type = app.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ApplicationAttribute>() != null && typeof(Application).IsAssignableFrom(t));
            Application = type == null ? new Application() : (Application)Create(type);
            Application.OnCreate();
        }

        static void ReadManifest(string file)
        {
            if (!File.Exists(file))
            {
                return;
            }
            XNamespace android = "http://schemas.android.com/apk/res/android";
            var root = XDocument.Load(file).Root;
            PackageName = (string)root.Attribute("package") ?? PackageName;
            VersionName = (string)root.Attribute(android + "versionName") ?? VersionName;
            int.TryParse((string)root.Attribute(android + "versionCode"), out int code);
            VersionCode = code > 0 ? code : VersionCode;
            foreach (var provider in root.Descendants("provider"))
            {
                string authorities = ((string)provider.Attribute(android + "authorities") ?? "").Replace("${applicationId}", PackageName);
                Providers.AddRange(authorities.Split(';'));
            }
        }

        /// <summary>Creates an object of the app through its parameterless constructor, or the (IntPtr, JniHandleOwnership)
        /// one that .NET for Android uses to wrap objects Java created.</summary>
        static object Create(Type type)
        {
            var plain = type.GetConstructor(Type.EmptyTypes);
            if (plain != null)
            {
                return plain.Invoke(null);
            }
            var handle = type.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .First(c => c.GetParameters().Length == 2 && c.GetParameters()[0].ParameterType == typeof(IntPtr));
            return handle.Invoke(new[] { IntPtr.Zero, Activator.CreateInstance(handle.GetParameters()[1].ParameterType) });
        }

        /// <summary>The app's process ends (the user swipes it away): its activities, windows and queued work go.
        /// Boot and LaunchApp start it again.</summary>
        public static void EndApp()
        {
            foreach (var a in Stack.ToArray().Reverse())
            {
                Destroy(a);
            }
            Windows.Clear();
            Messages.Clear();
            Outside = null;
            UiLoop.Main.Clear();
        }

        /// <summary>The [Activity(MainLauncher = true)] class of the app.</summary>
        public static Type Launcher
        {
            get { return AppAssembly.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true && typeof(Activity).IsAssignableFrom(t)); }
        }

        /// <summary>Starts the launcher as the home screen does (action MAIN, category LAUNCHER).</summary>
        public static void LaunchApp()
        {
            if (Launcher == null)
            {
                throw new InvalidOperationException("the app has no [Activity(MainLauncher = true)] class");
            }
            var intent = new Intent(Application, Launcher).SetAction(Intent.ActionMain).AddCategory(Intent.CategoryLauncher).SetFlags(ActivityFlags.NewTask);
            StartActivity(Application, intent, -1);
        }

        internal static void StartActivity(Context from, Intent intent, int requestCode)
        {
            var caller = from as Activity;
            Type type = intent.Component?.Type ?? (intent.Component != null ? AppAssembly?.GetType(intent.Component.ClassName) : null);
            if (type == null)
            {
                UiLoop.Main.Post(() => GoOutside(caller, new Intent(intent), requestCode));
                return;
            }
            UiLoop.Main.Post(() => Launch(type, new Intent(intent), caller, requestCode));
        }

        static void Launch(Type type, Intent intent, Activity caller, int requestCode)
        {
            if ((intent.Flags & ActivityFlags.ClearTask) != 0 && (intent.Flags & ActivityFlags.NewTask) != 0)
            {
                foreach (var a in Stack.ToArray().Reverse())
                {
                    Destroy(a);
                }
            }
            else if ((intent.Flags & ActivityFlags.ClearTop) != 0)
            {
                int at = Stack.FindIndex(a => a.GetType() == type);
                if (at >= 0)
                {
                    foreach (var a in Stack.Skip(at).Reverse().ToArray())
                    {
                        Destroy(a);
                    }
                }
            }
            var previous = Top;
            previous?.PerformPause();
            var activity = (Activity)Create(type);
            activity.Intent = intent;
            if (caller != null && requestCode >= 0)
            {
                resultTo[activity] = new KeyValuePair<Activity, int>(caller, requestCode);
            }
            Stack.Add(activity);
            activity.PerformCreate(null);
            if (activity.IsFinishing)
            {
                return;
            }
            activity.PerformStart();
            activity.PerformResume();
            previous?.PerformStop();
        }

        internal static void Finish(Activity activity)
        {
            if (activity.IsFinishing)
            {
                return;
            }
            activity.IsFinishing = true;
            UiLoop.Main.Post(() => Remove(activity));
        }

        internal static void FinishAll()
        {
            foreach (var a in Stack.ToArray())
            {
                Finish(a);
            }
        }

        static void Remove(Activity activity)
        {
            if (!Stack.Contains(activity))
            {
                return;
            }
            bool wasTop = Top == activity;
            if (resultTo.TryGetValue(activity, out var to))
            {
                resultTo.Remove(activity);
                var code = activity.ResultCode;
                var data = activity.ResultData;
                Pending(to.Key).Add(() => to.Key.PerformActivityResult(to.Value, code, data));
            }
            Destroy(activity);
            if (Top != null && Outside == null && (wasTop || pendingResults.ContainsKey(Top)))
            {
                Resume(Top);
            }
        }

        static void Destroy(Activity activity)
        {
            activity.IsFinishing = true;
            Stack.Remove(activity);
            Windows.RemoveAll(w => w.Activity == activity);
            activity.PerformDestroy();
            activity.IsDestroyed = true;
            resultTo.Remove(activity);
            pendingResults.Remove(activity);
        }

        static List<Action> Pending(Activity a)
        {
            if (!pendingResults.TryGetValue(a, out var list))
            {
                pendingResults[a] = list = new List<Action>();
            }
            return list;
        }

        /// <summary>An activity comes back to the front: restart, start, the results waiting for it, resume.</summary>
        static void Resume(Activity activity)
        {
            if (activity.State == "stopped")
            {
                activity.PerformRestart();
                if (activity.IsFinishing)
                {
                    // As on Android: an activity that finishes in OnRestart is neither started nor resumed.
                    return;
                }
                activity.PerformStart();
            }
            if (pendingResults.TryGetValue(activity, out var results))
            {
                pendingResults.Remove(activity);
                foreach (var r in results)
                {
                    r();
                }
            }
            if (activity.State != "resumed")
            {
                activity.PerformResume();
            }
        }

        /// <summary>The back key: the top dialog or popup, else the other app, else the top activity.</summary>
        public static void Back()
        {
            if (Outside != null)
            {
                ComeBack(Result.Canceled, null);
                return;
            }
            var window = Windows.LastOrDefault();
            if (window != null)
            {
                window.Cancel?.Invoke();
                return;
            }
            Top?.OnBackPressed();
        }

        internal static void ShowWindow(Overlay overlay)
        {
            overlay.Activity = Top;
            Windows.Add(overlay);
        }

        internal static void HideWindow(object owner)
        {
            Windows.RemoveAll(w => w.Owner == owner);
        }

        internal static void Toast(string text)
        {
            Messages.Add("toast \"" + text + "\"");
        }

        static void GoOutside(Activity caller, Intent intent, int requestCode)
        {
            caller?.PerformStop();
            Outside = new OutsideApp(intent, caller, requestCode, null);
        }

        /// <summary>The gallery picker of an ActivityResultLauncher; the answer goes to its callback.</summary>
        internal static void Pick(Activity caller, Action<Java.Lang.Object> answer)
        {
            caller?.PerformStop();
            Outside = new OutsideApp(new Intent("android.provider.action.PICK_IMAGES"), caller, -1, answer);
        }

        /// <summary>The user took or picked photos (the files given) in the camera or gallery app.</summary>
        public static void AnswerPhotos(params string[] files)
        {
            var outside = Outside ?? throw new InvalidOperationException("no camera or gallery is open");
            if (outside.Intent.Action == Android.Provider.MediaStore.ActionImageCapture)
            {
                var output = outside.Intent.GetParcelableExtra(Android.Provider.MediaStore.ExtraOutput) as Android.Net.Uri;
                if (output != null)
                {
                    string target = Android.Net.Uri.FileOf(output);
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    File.Copy(files[0], target, true);
                }
                ComeBack(Result.Ok, new Intent());
                return;
            }
            var uris = files.Select(f => Android.Net.Uri.FromFile(new Java.IO.File(Path.GetFullPath(f)))).ToList();
            if (outside.Answer != null)
            {
                ComeBack(Result.Ok, null, Picked(uris));
                return;
            }
            var data = new Intent().SetData(uris[0]);
            if (uris.Count > 1)
            {
                data.ClipData = new ClipData(new ClipData.Item(uris[0]));
                foreach (var u in uris.Skip(1))
                {
                    data.ClipData.AddItem(new ClipData.Item(u));
                }
            }
            ComeBack(Result.Ok, data);
        }

        /// <summary>The uris as the picker contract gives them: a Java list (Android.Runtime.JavaList) of uris.</summary>
        static Java.Lang.Object Picked(List<Android.Net.Uri> uris)
        {
            var listType = typeof(Device).Assembly.GetType("Android.Runtime.JavaList");
            if (listType == null)
            {
                return uris[0];
            }
            var list = (System.Collections.IList)Activator.CreateInstance(listType);
            foreach (var u in uris)
            {
                list.Add(u);
            }
            return (Java.Lang.Object)list;
        }

        static void ComeBack(Result result, Intent data, Java.Lang.Object answer = null)
        {
            var outside = Outside;
            Outside = null;
            var caller = outside.Caller;
            if (outside.Answer != null)
            {
                var give = outside.Answer;
                Pending(caller).Add(() => give(answer));
            }
            else if (caller != null && outside.RequestCode >= 0)
            {
                Pending(caller).Add(() => caller.PerformActivityResult(outside.RequestCode, result, data));
            }
            if (caller != null && caller == Top)
            {
                Resume(caller);
            }
        }

        public sealed class OutsideApp
        {
            internal OutsideApp(Intent intent, Activity caller, int requestCode, Action<Java.Lang.Object> answer)
            {
                Intent = intent;
                Caller = caller;
                RequestCode = requestCode;
                Answer = answer;
            }

            public Intent Intent { get; }

            internal Activity Caller { get; }

            internal int RequestCode { get; }

            internal Action<Java.Lang.Object> Answer { get; }

            /// <summary>True for the camera or the gallery, which answer with photos.</summary>
            public bool WantsPhotos
            {
                get { return Intent.Action == Android.Provider.MediaStore.ActionImageCapture || Answer != null; }
            }
        }
    }
}
