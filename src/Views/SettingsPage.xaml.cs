/*
 * Settings page that greets the stored user, shows the hardware id and lists the databases held on
 * HttpApiClient. Choosing a database writes its key to HttpApiClient.databaseId, reapplies the
 * client settings and stores the key under "databaseId". restoreDefaultValues reads that stored
 * key back.
 */
using Belbeza.Repositories;
using Belbeza.Utils;
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;

namespace Belbeza.Views
{
	public partial class SettingsPage : ContentPage
    {
		public SettingsPage()
		{
			InitializeComponent();

			lblTitle.Text = string.Format("Hi {0}", Preferences.Default.Get("userName", ""));
			labHardwareId.Text= HttpApiClient.hardwareId;

			cbxDatabase.ItemsSource = HttpApiClient.databaseList;

            int di;
            // Preselects the current database only when its id is found in the list; otherwise the
            // picker stays unselected.
            di = Utils.Tools.findIndexOfKeyInList(HttpApiClient.databaseId, HttpApiClient.databaseList);
            if (di >= 0)
            {
                cbxDatabase.SelectedIndex = di;
            }
        }

        private async void btnHome_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new NavigationPage(new Dashboard()));
        }

        private async void btnBaleScan_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new NavigationPage(Result.openResultWindow(true)));
        }

        private async void btnLogout_Clicked(object sender, EventArgs e)
        {
            // Removes every stored preference, including userName and databaseId, before opening
            // the login page.
            Preferences.Clear();

            await Navigation.PushAsync(new NavigationPage(new LoginPage()));
        }

        private void cbxDatabase_SelectedIndexChanged(object sender, EventArgs e)
		{
			int i;
			i = cbxDatabase.SelectedIndex;
			
			// A negative index means nothing is selected, so no setting is changed or saved.
			if (i < 0)
			{
				return;
			}

			HttpApiClient.databaseId = Utils.Tools.getKeyOfText(HttpApiClient.databaseList[i]);
			HttpApiClient.updateApiClientSettings();
            saveDefaultValues();
        }

        public static void restoreDefaultValues()
        {
            // Falls back to an empty id when no database was saved earlier.
            HttpApiClient.databaseId = Preferences.Default.Get("databaseId", "");

            HttpApiClient.updateApiClientSettings();
        }

		private void saveDefaultValues()
		{
            Preferences.Default.Set("databaseId", HttpApiClient.databaseId);
        }
    }
}
