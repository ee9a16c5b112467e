// Stand-in for the Android API that the app calls (Android.App, .Content, .Content.PM, .OS, .Provider,
// .Runtime): there is no Android here. Broadcasts travel as on a phone: a registered receiver gets, on
// the main thread, each broadcast whose action its filter holds.
using System.Security.Cryptography;
using System.Text;

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer, TransferLocalRef, TransferGlobalRef }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}

namespace Android.OS
{
    public class Bundle { }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80, ScreenLayout = 0x100, UiMode = 0x200, ScreenSize = 0x400,
        SmallestScreenSize = 0x800, Density = 0x1000
    }
}

namespace Android.Content
{
    public class ContentResolver { }

    public class IntentFilter
    {
        readonly List<string> actions = new List<string>();
        public void AddAction(string action) => actions.Add(action);
        public bool HasAction(string action) => actions.Contains(action);
    }

    public class Intent
    {
        readonly Dictionary<string, object> extras = new Dictionary<string, object>();
        public Intent(string action) { Action = action; }
        public string Action { get; set; }
        public Intent PutExtra(string name, object value) { extras[name] = value; return this; }
        public string GetStringExtra(string name) => extras.TryGetValue(name, out var v) ? v as string : null;
        public int GetIntExtra(string name, int defaultValue) => extras.TryGetValue(name, out var v) && v is int i ? i : defaultValue;
        public double GetDoubleExtra(string name, double defaultValue) => extras.TryGetValue(name, out var v) && v is double d ? d : defaultValue;
    }

    public abstract class BroadcastReceiver
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public abstract class Context
    {
        // the receivers registered on this phone, with their filters
        static readonly List<(BroadcastReceiver receiver, IntentFilter filter, Context context)> receivers = new();

        public ContentResolver ContentResolver { get; } = new ContentResolver();

        public void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (receivers) receivers.Add((receiver, filter, this));
        }

        public void UnregisterReceiver(BroadcastReceiver receiver)
        {
            // A receiver that was never registered is passed over silently here, unlike Android,
            // which throws IllegalArgumentException.
            lock (receivers) receivers.RemoveAll(r => r.receiver == receiver);
        }

        // delivered later on the main thread, as Android does, to the receivers registered by then
        public void SendBroadcast(Intent intent)
        {
            void Deliver(object _)
            {
                List<(BroadcastReceiver receiver, IntentFilter filter, Context context)> matching;
                lock (receivers) matching = receivers.FindAll(r => r.filter.HasAction(intent.Action));
                foreach (var r in matching) r.receiver.OnReceive(r.context, intent);
            }
            // With no synchronization context set, the broadcast reaches its receivers at once on
            // the calling thread, before SendBroadcast returns, unlike Android, which always
            // delivers later.
            if (SynchronizationContext.Current is SynchronizationContext main) main.Post(Deliver, null);
            else Deliver(null);
        }
    }
}

namespace Android.App
{
    using Android.OS;

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public bool UsesCleartextTraffic { get; set; }
    }

    public class Application : Android.Content.Context
    {
        public Application() { Context = this; }
        public static Android.Content.Context Context { get; private set; }
        public virtual void OnCreate() { }
    }

    public class Activity : Android.Content.Context
    {
        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnDestroy() { }
        // the system's side of the activity's life
        public void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);
        public void PerformDestroy() => OnDestroy();
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";

            // the Android id: 16 hex digits, stable on this machine
            public static string GetString(Android.Content.ContentResolver resolver, string name)
            {
                // Any name other than AndroidId gives null here, unlike Android, which returns
                // that setting's value. The id itself comes from a hash of the machine name.
                if (name != AndroidId) return null;
                var hash = SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
                return Convert.ToHexString(hash, 0, 8).ToLowerInvariant();
            }
        }
    }
}
