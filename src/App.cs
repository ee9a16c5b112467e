/*
 * Sets up shared app state and forwards hardware scan events to whichever listener is registered.
 * The constructor builds the repository gateway from the saved auth token, stores the device ID
 * for HTTP calls, then opens the login page. The scan handlers drop events while no listener is
 * set.
 */
using Belbeza.Interfaces;
using Belbeza.Repository;
using Belbeza.Repositories;
using Belbeza.Views;
using Belbeza.Utils;
using Belbeza.Repository.Sql;
using Microsoft.EntityFrameworkCore;

namespace Belbeza
{
    public partial class App : Application
    {
        public static IBelbezaRepositoryGateway Repository { get; set; }
        public static BarcodeScanningDeviceListener barcodeScanningDeviceListener;
        public static RfidReaderDeviceListener rfidReaderDeviceListener;

        public App()
        {
            InitializeComponent();
            // A missing token falls back to an empty string, so the gateway is built even when
            // none has been saved.
            Repository = new BelbezaRepositoryGateway(new DbContextOptionsBuilder<BelbezaContext>(), Preferences.Default.Get("authToken", ""));
            HttpApiClient.hardwareId = (new DeviceInfo()).GetDeviceID();
            MainPage = new NavigationPage(new LoginPage());
        }

        public static async void OnBarcodeScan(string barcode)
        {
            if (barcodeScanningDeviceListener != null)
            {
                barcodeScanningDeviceListener.OnBarcodeScan(barcode);
            }
        }

        public static async void OnRfidTagRead(RfidTagData data)
        {
            if (rfidReaderDeviceListener != null)
            {
                rfidReaderDeviceListener.OnRfidTagRead(data);
            }
        }
    }
}
