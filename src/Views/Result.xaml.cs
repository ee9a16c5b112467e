/*
 * Lists one bale for each tag id that is read. A barcode scan, or an RFID read whose EPC passes
 * the prefix check, goes to showBaleData. That method skips ids that are empty or already listed,
 * asks the server about that one id, and adds a row. The row is the matching bale, or one that
 * carries the server's answer or a no-match text. Rows go onto baleList through the main thread,
 * since that collection feeds lstBales.
 */
using System.Collections.ObjectModel;
using Belbeza.Interfaces;
using Belbeza.Repositories;
using Belbeza.Utils;
using Newtonsoft.Json.Linq;

namespace Belbeza.Views;

// Bale Scan: each tag that is read is looked up and listed with its bale's data
public partial class Result : ContentPage, BarcodeScanningDeviceListener, RfidReaderDeviceListener
{
    ObservableCollection<BaleData> baleList = new ObservableCollection<BaleData>();

    public Result()
    {
        InitializeComponent();
        lstBales.ItemsSource = baleList;
    }

    // listen: the page takes what the scanner and the RFID reader read
    public static Result openResultWindow(bool listen)
    {
        Result page = new Result();
        if (listen)
        {
            // The App's static listeners are overwritten, so this page replaces any earlier
            // listener. A page opened with false gets no reads at all.
            App.barcodeScanningDeviceListener = page;
            App.rfidReaderDeviceListener = page;
        }
        return page;
    }

    private void btnScan_Clicked(object sender, EventArgs e)
    {
        BarcodeScannerConnector.SoftScanTrigger();
    }

    public void OnBarcodeScan(string barcode)
    {
        showBaleData(barcode);
    }

    public void OnRfidTagRead(RfidTagData data)
    {
        if (RfidTagPrefix.isTagIdMatchPrefix(data.EPC))
        {
            showBaleData(data.EPC);
        }
    }

    private async void showBaleData(string tagId)
    {
        if (Tools.isEmpty(tagId) || BaleData.findBaleDataByTagId(tagId, baleList.ToList()) != null)
        {
            return;
        }
        object answer = await HttpApiClient.getBaleDataByTagIdList(new List<string> { tagId });
        BaleData bale;
        if (answer is JArray rows)
        {
            bale = BaleData.findBaleDataByTagId(tagId, BaleData.loadBaleDataFromJsonArray(rows))
                ?? new BaleData(tagId, "No data match bale Id " + tagId);
        }
        else
        {
            // Any answer that is not a JArray is taken to be a message text and shown as the
            // bale's row.
            bale = new BaleData(tagId, (string)answer);
        }
        Device.BeginInvokeOnMainThread(() => baleList.Add(bale));
    }
}
