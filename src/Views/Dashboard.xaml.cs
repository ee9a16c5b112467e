/*
 * The starting page. One button opens a Bale Scan page that listens to the readers, and the other
 * opens the settings page; each is pushed wrapped in its own NavigationPage.
 */
namespace Belbeza.Views;

public partial class Dashboard : ContentPage
{
    public Dashboard()
    {
        InitializeComponent();
    }

    private async void btnBaleScan_Clicked(object sender, EventArgs e)
    {
        await Navigation.PushAsync(new NavigationPage(Result.openResultWindow(true)));
    }

    private async void btnSettings_Clicked(object sender, EventArgs e)
    {
        await Navigation.PushAsync(new NavigationPage(new SettingsPage()));
    }
}
