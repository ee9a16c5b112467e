// Stand-in for the Cipherlab barcode and RFID service SDKs of the handheld: there is no reader here.
// Each service connects when asked and says so by its SERVICE_CONNECTED broadcast; the barcode
// reader's soft trigger reads the code in front of it and broadcasts it.
using Android.Content;

namespace Com.Cipherlab.Barcode.Decoder
{
    public enum KeyboardEmulationType { None, InputMethod }

    public static class Constant { }
}

namespace Com.Cipherlab.Barcode.Decoderparams
{
    using Com.Cipherlab.Barcode.Decoder;

    public class ReaderOutputConfiguration
    {
        public KeyboardEmulationType EnableKeyboardEmulation { get; set; } = KeyboardEmulationType.InputMethod;
    }
}

namespace Com.Cipherlab.Barcode
{
    using Com.Cipherlab.Barcode.Decoderparams;

    public class ReaderManager
    {
        // the barcode in front of the reader's window
        public static string CodeInFront = "";

        Context context;

        public ReaderOutputConfiguration OutputConfiguration { get; private set; } = new ReaderOutputConfiguration();

        public static ReaderManager InitInstance(Context context)
        {
            context.SendBroadcast(new Intent("com.cipherlab.barcodebaseapi.SERVICE_CONNECTED"));
            return new ReaderManager { context = context };
        }

        public int Set_ReaderOutputConfiguration(ReaderOutputConfiguration configuration)
        {
            OutputConfiguration = configuration;
            return 0;
        }

        public int SoftScanTrigger()
        {
            if (context == null) return -1;
            context.SendBroadcast(new Intent("com.cipherlab.barcodebaseapi.SOFTTRIGGER_DATA").PutExtra("Decoder_Data", CodeInFront));
            return 0;
        }

        public void Release() => context = null;
    }
}

namespace Com.Cipherlab.Rfid.Rfidmodels
{
    public class NotificationParams { }
}

namespace Com.Cipherlab.Rfidapi
{
    using Com.Cipherlab.Rfid.Rfidmodels;

    public class RfidManager
    {
        Context context;

        public string ServiceVersion => context == null ? null : "1.0";
        public string APIVersion => context == null ? null : "1.0";

        public static RfidManager InitInstance(Context context)
        {
            context.SendBroadcast(new Intent("com.cipherlab.rfidservice.SERVICE_CONNECTED").PutExtra("PackageName", "com.cipherlab.rfidservice"));
            return new RfidManager { context = context };
        }

        public int GetNotification(NotificationParams notificationParams) => context == null ? -1 : 0;

        public void Release() => context = null;
    }
}
