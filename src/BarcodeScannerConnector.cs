/*
 * Starts a software-triggered scan by passing the call on to MainActivity.SoftScanTrigger.
 */
namespace Belbeza;

public class BarcodeScannerConnector
{
    public static void SoftScanTrigger()
    {

        BarcodeScannerConnector.SoftScanTriggerNative();
    }

    public static void SoftScanTriggerNative()
    {
        MainActivity.SoftScanTrigger();
    }
}
