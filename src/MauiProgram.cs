/*
 * Builds the MAUI host: sets App as the root application, enables the ZXing barcode reader,
 * registers two font files under aliases, and maps the ZXing camera, reader and generator views to
 * their handlers.
 */
using Microsoft.Extensions.Logging;
using Belbeza.Repositories;
using ZXing.Net.Maui;
using ZXing.Net.Maui.Controls;
using Microsoft.Maui.Handlers;

namespace Belbeza
{
    public static class MauiProgram
    {
        public static MauiApp CreateMauiApp()
        {
            var builder = MauiApp.CreateBuilder();
            builder
                .UseMauiApp<App>()
                .UseBarcodeReader()
                .ConfigureFonts(fonts =>
                {
                    // The second argument is the alias that XAML gives as FontFamily to use this
                    // font file.
                    fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
                    fonts.AddFont("OpenSans-Semibold.ttf", "OpenSansSemibold");
                }).ConfigureMauiHandlers(h =>
                {
                    h.AddHandler(typeof(CameraBarcodeReaderView), typeof(CameraBarcodeReaderViewHandler));
                    h.AddHandler(typeof(CameraView), typeof(CameraViewHandler));
                    h.AddHandler(typeof(BarcodeGeneratorView), typeof(BarcodeGeneratorViewHandler));
                })
                ;
            return builder.Build();
        }
    }
}
