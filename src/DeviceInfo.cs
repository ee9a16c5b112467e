/*
 * Returns the Android ID from secure settings, read through the application context's content
 * resolver.
 */
using Android.App;
using Android.Provider;

namespace Belbeza;

public class DeviceInfo
{
    public string GetDeviceID()
    {
        return Settings.Secure.GetString(global::Android.App.Application.Context.ContentResolver, Settings.Secure.AndroidId);
    }
}
