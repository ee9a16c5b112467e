namespace Belbeza.Interfaces;

// a page that takes the barcodes that the scanner reads
public interface BarcodeScanningDeviceListener
{
    void OnBarcodeScan(string barcode);
}
