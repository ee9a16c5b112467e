/*
 * Hosts the MAUI app on a CipherLab handheld and passes its barcode and RFID service events to the
 * shared App class. OnCreate creates each service's manager in a static field and registers a
 * broadcast receiver for that service's intent actions. OnDestroy unregisters both receivers and
 * releases the managers. The nested receivers handle each broadcast: the barcode receiver turns
 * off keyboard emulation once its service connects and forwards decoded text, and the RFID
 * receiver packs tag extras into a record for App. The static fields let SoftScanTrigger and the
 * receivers reach the managers without an activity instance.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Provider;
using Com.Cipherlab.Barcode;
using Com.Cipherlab.Barcode.Decoder;
using Com.Cipherlab.Barcode.Decoderparams;
using Com.Cipherlab.Rfid.Rfidmodels;
using Com.Cipherlab.Rfidapi;
using System.Diagnostics.Metrics;
using Application = Android.App.Application;
using Constant = Com.Cipherlab.Barcode.Decoder.Constant;

namespace Belbeza;

[Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density)]
public class MainActivity : MauiAppCompatActivity
{
    /// <summary>
    /// Static so SoftScanTrigger and the nested receivers can reach it. It stays null until
    /// OnCreate runs, so SoftScanTrigger must not be called before then.
    /// </summary>
    public static ReaderManager barcodeRM;
    BarcodeDataReceiver barcodeDataReceiver;
    public static RfidManager rfidRM;
    RfidDataReceiver rfidDataReceiver;

    protected override void OnCreate(Bundle? bundle)
    {
        base.OnCreate(bundle);
        var barcodeIntentFilter = new IntentFilter();
        barcodeIntentFilter.AddAction("com.cipherlab.barcodebaseapi.SERVICE_CONNECTED");
        barcodeIntentFilter.AddAction("com.cipherlab.barcodebaseapi.SOFTTRIGGER_DATA");
        barcodeIntentFilter.AddAction("com.cipherlab.barcodebaseapi.PASS_DATA_2_APP");
        // The manager is created before the receiver is registered, so no broadcast can reach
        // BarcodeDataReceiver while barcodeRM is still unset.
        barcodeRM = ReaderManager.InitInstance(this);
        barcodeDataReceiver = new BarcodeDataReceiver();
        RegisterReceiver(barcodeDataReceiver, barcodeIntentFilter);

        //RFID rssi
        var rfidIntentFilter = new IntentFilter();
        rfidIntentFilter.AddAction("com.cipherlab.rfidservice.SERVICE_CONNECTED");
        rfidIntentFilter.AddAction("com.cipherlab.rfidservice.SERVICE_TAG_DATA");
        rfidRM = RfidManager.InitInstance(this);
        rfidDataReceiver = new RfidDataReceiver();
        RegisterReceiver(rfidDataReceiver, rfidIntentFilter);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Each receiver is unregistered before its manager is released, so no later broadcast
        // reaches a released manager.
        UnregisterReceiver(barcodeDataReceiver);
        barcodeRM.Release();
        UnregisterReceiver(rfidDataReceiver);
        rfidRM.Release();
    }

    public static void SoftScanTrigger()
    { 
        barcodeRM.SoftScanTrigger();
    }

    class BarcodeDataReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            if(intent.Action == "com.cipherlab.barcodebaseapi.SERVICE_CONNECTED")
            {
                var readerConfig = new ReaderOutputConfiguration()
                {
                    EnableKeyboardEmulation = KeyboardEmulationType.None
                };
                // With emulation set to None, decoded data is not typed into the focused view as
                // keystrokes and reaches the app through these broadcasts instead.
                barcodeRM.Set_ReaderOutputConfiguration(readerConfig);
            } else if (intent.Action == "com.cipherlab.barcodebaseapi.SOFTTRIGGER_DATA")
            {
                // If a soft-trigger broadcast carries no Decoder_Data extra, an empty string is
                // forwarded.
                App.OnBarcodeScan(intent.GetStringExtra("Decoder_Data") ?? "");
            } else
            {
            // The filter registers only three actions, so this branch handles PASS_DATA_2_APP. A
            // missing extra is forwarded as the text "Start" rather than an empty string.
            App.OnBarcodeScan(intent.GetStringExtra("Decoder_Data") ?? "Start");
                
            }
        }
    };

    class RfidDataReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            if (intent.Action == "com.cipherlab.rfidservice.SERVICE_TAG_DATA")
            {
                // Missing extras fall back to defaults: -1 for type and response, 0 for rssi and
                // the three lengths. Missing string extras arrive as null and are passed on
                // unchanged.
                var type = intent.GetIntExtra("type", -1);
                var response = intent.GetIntExtra("response", -1);
                var RSSI = intent.GetDoubleExtra("rssi", 0);
                var PC = intent.GetStringExtra("PC");
                var EPC = intent.GetStringExtra("EPC");
                var TID = intent.GetStringExtra("TID");
                var readData = intent.GetStringExtra("ReadData");
                var EPCLength = intent.GetIntExtra("EPC_length", 0);
                var TIDLength = intent.GetIntExtra("TID_length", 0);
                var readDataLength = intent.GetIntExtra("ReadData_length", 0);

                var data = new Utils.RfidTagData(type, response, RSSI, PC, EPC, TID, readData, EPCLength, TIDLength, readDataLength);
                App.OnRfidTagRead(data);
            }
            else if(intent.Action == "com.cipherlab.rfidservice.SERVICE_CONNECTED")
            {
                var packageName = intent.GetStringExtra("PackageName");
                var serviceVersion = rfidRM.ServiceVersion;
                var APIVersion = rfidRM.APIVersion;

                var notificationParams = new NotificationParams();
                rfidRM.GetNotification(notificationParams);
            }
        }
    }
}
