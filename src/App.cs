using Belbeza.Interfaces;
using Belbeza.Repository;
using Belbeza.Repositories;
using Belbeza.Resources.Styles;
using Belbeza.Views;
using Belbeza.Utils;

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
