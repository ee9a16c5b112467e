/*
 * Android application class that allows cleartext HTTP traffic and builds the app through
 * MauiProgram.CreateMauiApp.
 */
using Android.App;
using Android.Runtime;

namespace Belbeza;

[global::Android.App.Application(UsesCleartextTraffic = true)]
public class MainApplication : MauiApplication
{
	public MainApplication(IntPtr handle, JniHandleOwnership ownership)
		: base(handle, ownership)
	{
	}

	protected override MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();
}
