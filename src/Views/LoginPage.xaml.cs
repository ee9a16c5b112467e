/*
 * Code-behind for the login page. The login button checks that both fields are filled and the
 * network is up, then saves the user name and, depending on the remember-me box, stores or clears
 * the password. It then calls HttpApiClient.userLogin and either shows the returned error text or
 * resets settings and opens the Dashboard. On load, the page refills the user name and, if
 * remembering is on, the saved password, moving any copy held in plain preferences into secure
 * storage.
 */
using Belbeza.Models;
using Belbeza.Repositories;
using Belbeza.Utils;

namespace Belbeza.Views;

public partial class LoginPage : ContentPage
{
    BelbezaRepository belbezaRepository = new BelbezaRepository();

    public LoginPage()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The checks return before the spinner starts, so an early exit leaves no busy state to undo.
    /// </summary>
    private async void Button_Clicked(object sender, EventArgs e)
    {
        string loginId = txtLoginId.Text;
        string password = txtPassword.Text;

        if (string.IsNullOrEmpty(loginId))
        {
            await Application.Current.MainPage.DisplayAlert("Login failed", "Please Enter Login Id", "Okay", "Cancel");
            return;
        }
        if (string.IsNullOrEmpty(password))
        {
            await Application.Current.MainPage.DisplayAlert("Login failed", "Please Enter Password", "Okay", "Cancel");
            return;
        }
        if (Tools.checkNetworkDisconnected(this)){
            return;
        }

        defaultActivityIndicator.IsRunning = true;
        Device.BeginInvokeOnMainThread(() =>
        {
            this.IsBusy = true;
        });

        // This is stored before the server call, so even a failed attempt prefills the login id on
        // the next load.
        Preferences.Default.Set("UserName", loginId); // Now it can be saved even if checkbox is not marked

        if (chkRememberMe.IsChecked)
        {
            try
            {
                // If secure storage throws, the error is ignored; the plain preferences copy below
                // is removed either way.
                await SecureStorage.Default.SetAsync("Password", password);
            }
            catch (Exception)
            {
            }
            Preferences.Default.Remove("Password");
            Preferences.Default.Set("rememberPassword", "true");
        }
        else
        {
            SecureStorage.Default.Remove("Password");
            Preferences.Default.Remove("Password");
            Preferences.Default.Set("rememberPassword", "false");
        }

        // userLogin signals success with an empty result; any other text is treated as the error
        // message and shown to the user.
        string response = await HttpApiClient.userLogin(loginId, password);

        if (!Tools.isEmpty(response)) {
            Device.BeginInvokeOnMainThread(() =>
            {
                this.IsBusy = false;
            });
            defaultActivityIndicator.IsRunning = false;
            await Application.Current.MainPage.DisplayAlert("Login failed", response, "Cancel");
            return;
        }
        Device.BeginInvokeOnMainThread(() =>
        {
            this.IsBusy = false;
        });

        defaultActivityIndicator.IsRunning = false;
        SettingsPage.restoreDefaultValues();   // restoring user default values to application pre defined values
        await Navigation.PushAsync(new NavigationPage(new Dashboard()));
    }

    public async void SetDefaultValues(Login login)
    {
        //Saving the login response data into preferences
        Preferences.Default.Set("loginRecNo", login.recNo);
        Preferences.Default.Set("userName", login.userName);
        Preferences.Default.Set("authToken", login.authToken);
    }

    /// <summary>
    /// Any exception from the repository becomes an alert and a null result, so callers must handle
    /// null.
    /// </summary>
    public async Task<Login> GetUserInfo(string userName, string password)
    {
        try
        {
            return await belbezaRepository.Login(userName, password);
        }
        catch (Exception)
        {
            await Application.Current.MainPage.DisplayAlert("Login failed", "Please Contact Administrator", "Cancel");
        }
        return null;
    }

    private async void ContentPage_Loaded(object sender, EventArgs e)
    {
        txtLoginId.Text = Preferences.Default.Get("UserName", "");
        // The flag defaults to true when it was never set, so the first load still tries to fill
        // in a remembered password.
        bool remember = Tools.toBoolean(Preferences.Default.Get("rememberPassword", "true"), true);
        if (remember)
            txtPassword.Text = await GetRememberedPassword();
        else
            txtPassword.Text = "";
    }

    private static async Task<string> GetRememberedPassword()
    {
        string password = null;
        try
        {
            password = await SecureStorage.Default.GetAsync("Password");
        }
        catch (Exception)
        {
        }
        // Moves a password held in plain preferences into secure storage. The plain copy is
        // deleted only if that save succeeds; otherwise it stays and is still returned.
        if (string.IsNullOrEmpty(password) && Preferences.Default.ContainsKey("Password"))
        {
            password = Preferences.Default.Get("Password", string.Empty);
            try
            {
                await SecureStorage.Default.SetAsync("Password", password);
                Preferences.Default.Remove("Password");
            }
            catch (Exception)
            {
            }
        }
        // Never returns null, so the password box gets an empty string when nothing is stored.
        return password ?? string.Empty;
    }

}
