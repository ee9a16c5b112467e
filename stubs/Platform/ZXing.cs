// Stand-in for ZXing.Net.Maui (not served): the camera barcode views and their handlers that
// MauiProgram registers. There is no camera here; no page of the app shows these views.
namespace ZXing.Net.Maui.Controls
{
    public class CameraBarcodeReaderView : View { }
    public class CameraView : View { }
    public class BarcodeGeneratorView : View { }

    public static class AppHostBuilderExtensions
    {
        public static MauiAppBuilder UseBarcodeReader(this MauiAppBuilder builder) => builder;
    }
}

namespace ZXing.Net.Maui
{
    using Microsoft.Maui.Handlers;

    public class CameraBarcodeReaderViewHandler : ViewHandler<IView, object>
    {
        public CameraBarcodeReaderViewHandler() : base(ViewMapper) { }
        protected override object CreatePlatformView() => new object();
    }

    public class CameraViewHandler : CameraBarcodeReaderViewHandler { }
    public class BarcodeGeneratorViewHandler : CameraBarcodeReaderViewHandler { }
}
