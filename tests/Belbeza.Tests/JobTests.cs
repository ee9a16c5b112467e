/*
 * Drives the app end to end through a Phone harness that takes text commands such as type, tap,
 * check, pick, scan, aim, rfid and network, and answers with the screen text. ServerFixture
 * supplies one server for the whole collection. Tests that pass the same data folder to several
 * Start calls see what the app saved to preferences.json and secure.json, so each later start acts
 * as a restart of that device.
 */
using Android.Provider;
using Belbeza.Models;
using Belbeza.Repositories;
using Belbeza.Views;
using Com.Cipherlab.Barcode.Decoder;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Belbeza.Tests;

// each job as the user runs it on the handheld, against the server stand-in
[Collection("server")]
public class JobTests
{
    [Fact]
    public void StartFillsTheLoginOfTheLastStart()
    {
        // All three starts share this folder, so each start reads what the one before it saved.
        var data = Directory.CreateTempSubdirectory("handheld").FullName;
        using (var first = ServerFixture.Start(data, out _))
        {
            ServerFixture.LogIn(first, "sam", "sam-pass");
        }
        using (var second = ServerFixture.Start(data, out string screen))
        {
            // The second start fills both fields from the first start's login before anything is
            // typed.
            Assert.Contains("Entry txtLoginId: sam\n", screen);
            Assert.Contains("Entry txtPassword: sam-pass\n", screen);
            // logging in without remember-me forgets the password, also after a logout
            second.Run("check chkRememberMe off");
            second.Run("tap Login");
            second.Run("tap Settings");
            second.Run("tap btnLogout");
        }
        using var third = ServerFixture.Start(data, out string opened);
        // After the login without remember-me and the logout, only the password field is required
        // to be empty.
        Assert.Contains("Entry txtPassword: \n", opened);
    }

    [Fact]
    public void StartMovesAnOldPlainPasswordToSecureStorage()
    {
        var data = Directory.CreateTempSubdirectory("handheld").FullName;
        // A preferences file holding a plain Password key is written before the first start, so
        // the app finds it at startup.
        File.WriteAllText(Path.Combine(data, "preferences.json"), "{\"UserName\":\"jo\",\"Password\":\"jo-pass\"}");
        using var phone = ServerFixture.Start(data, out string screen);
        Assert.Contains("Entry txtPassword: jo-pass\n", screen);
        // The file may keep a rememberPassword key, so that text is removed first and any other
        // text holding Password still fails.
        Assert.DoesNotContain("Password", File.ReadAllText(Path.Combine(data, "preferences.json")).Replace("rememberPassword", ""));
        Assert.Contains("jo-pass", File.ReadAllText(Path.Combine(data, "secure.json")));
    }

    [Fact]
    public void LogInChecksItsFieldsTheNetworkAndTheServer()
    {
        using var phone = ServerFixture.Start(null, out _);
        // The checks fire in this order: empty login id, empty password, no network, refused
        // password, and then a database fetch the server refuses for kim although her password
        // passes.
        Assert.Contains("ALERT Login failed: Please Enter Login Id", ServerFixture.LogIn(phone, "", ""));
        Assert.Contains("ALERT Login failed: Please Enter Password", ServerFixture.LogIn(phone, "sam", ""));
        phone.Run("network none");
        Assert.Contains("ALERT Network status: No network access", ServerFixture.LogIn(phone, "sam", "sam-pass"));
        phone.Run("network internet");
        Assert.Contains("ALERT Login failed: Status code Unauthorized", ServerFixture.LogIn(phone, "sam", "wrong"));
        Assert.Contains("ALERT Login failed: Get database failed : API credentials not accepted", ServerFixture.LogIn(phone, "kim", "kim-pass"));
        Assert.StartsWith("== Home\n", ServerFixture.LogIn(phone, "sam", "sam-pass"));
    }

    [Fact]
    public void DashboardOpensSettingsAndBaleScan()
    {
        using var phone = ServerFixture.Start(null, out _);
        ServerFixture.LogIn(phone, "sam", "sam-pass");
        Assert.StartsWith("== Settings\n", phone.Run("tap Settings"));
        Assert.StartsWith("== Home\n", phone.Run("tap btnHome"));
        Assert.StartsWith("== Bale Scan\n", phone.Run("tap Bale Scan"));
    }

    [Fact]
    public void SettingsSwitchesAndKeepsTheDatabaseAndLogsOut()
    {
        var data = Directory.CreateTempSubdirectory("handheld").FullName;
        using (var first = ServerFixture.Start(data, out _))
        {
            // With database 0, LogIn goes on to Settings and picks the first entry, so the
            // returned text is the Settings page.
            string settings = ServerFixture.LogIn(first, "sam", "sam-pass", database: 0);
            Assert.Contains("Label: Hi sam\n", settings);
            Assert.Contains("Label: " + Settings.Secure.GetString(null, Settings.Secure.AndroidId) + "\n", settings);
            Assert.Contains("Picker cbxDatabase: 0 QU : Queensland\n  item: QU : Queensland\n  item: NS : New South Wales\n", settings);
            first.Run("tap btnBaleScan");
            // Under QU, tag E2801001 gives bale QB-1, while under NS the same tag gives NB-7, as
            // the bale scan test shows.
            Assert.Contains("item: Wool 1001 | Bale No: QB-1", first.Run("scan E2801001"));
        }
        using var second = ServerFixture.Start(data, out _);
        ServerFixture.LogIn(second, "sam", "sam-pass");
        Assert.Contains("Picker cbxDatabase: 0 QU : Queensland\n", second.Run("tap Settings"));
        second.Run("pick cbxDatabase 1");
        // Picking index 1 sets the static databaseId at once and also writes it to
        // preferences.json.
        Assert.Equal("NS", HttpApiClient.databaseId);
        Assert.Contains("\"databaseId\": \"NS\"", File.ReadAllText(Path.Combine(data, "preferences.json")));
        // Logout lands on a page with an empty title and leaves preferences.json as an empty
        // object.
        Assert.StartsWith("== \n", second.Run("tap btnLogout"));
        Assert.Equal("{}", File.ReadAllText(Path.Combine(data, "preferences.json")));
    }

    [Fact]
    public void BaleScanListsEachTagOnceWithItsBaleOrError()
    {
        using var phone = ServerFixture.Start(null, out _);
        ServerFixture.LogIn(phone, "sam", "sam-pass", database: 1);
        phone.Run("tap btnBaleScan");
        phone.Run("scan E2801001");
        phone.Run("scan E2809999");
        phone.Run("aim E2803003");
        phone.Run("tap Scan");
        phone.Run("rfid E2001002");
        phone.Run("rfid 3008AAAA");
        string screen = phone.Run("rfid E2801001");
        // Tags arrive by barcode scan, by aiming then tapping Scan, and by RFID read. The list
        // keeps arrival order, shows E2801001 once though it came twice, leaves out 3008AAAA, and
        // shows unknown tags with the error text in place of bale fields.
        Assert.EndsWith("== Bale Scan\n"
            + "  item: Wool 1001 | Bale No: NB-7 | Description: Crossbred | Stow Location: N-C2 | Lot Ref: LOT-21 | Gross kg: 210\n"
            + "  item: Wool 9999 | No data match bale Id E2809999\n"
            + "  item: Wool 3003 | Bale No: NB-8 | Description: Lambswool | Stow Location: N-C3 | Lot Ref: LOT-22 | Gross kg: 188.5\n"
            + "  item: Cotton 1002 | No data match bale Id E2001002\n"
            + "Button btnScan: Scan\n", screen);
    }

    [Fact]
    public void ScannerAndRfidServicesAreSetUpWhenTheyConnect()
    {
        using var phone = ServerFixture.Start(null, out string screen);
        // Connecting the scanner and RFID services during start must put no ERROR line on screen
        // and must turn keyboard emulation off.
        Assert.DoesNotContain("ERROR", screen);
        Assert.Equal(KeyboardEmulationType.None, MainActivity.barcodeRM.OutputConfiguration.EnableKeyboardEmulation);
    }

    [Fact]
    public async Task RestGatewayGivesUsersAndBalesWithTheSavedToken()
    {
        var data = Directory.CreateTempSubdirectory("handheld").FullName;
        using (var first = ServerFixture.Start(data, out _))
        {
            var page = new LoginPage();
            // refused starts as a non-null Login, so Assert.Null proves that GetUserInfo returned
            // null for the wrong password.
            Login login = null, refused = new Login();
            string screen = first.Act(async () =>
            {
                refused = await page.GetUserInfo("sam", "wrong");
                login = await page.GetUserInfo("sam", "sam-pass");
                page.SetDefaultValues(login);
            });
            Assert.Null(refused);
            Assert.Contains("ALERT Login failed: Please Contact Administrator", screen);
            Assert.Equal(("sam", 1, "tok-sam"), (login.userName, login.recNo, login.authToken));
        }
        // This start calls the repository without logging in, relying on the token that
        // SetDefaultValues saved in the shared folder.
        using var second = ServerFixture.Start(data, out _);
        Assert.Equal(["sam", "jo", "kim"], (await App.Repository.Login.GetUserList()).Select(u => u.userName));
        var bales = await App.Repository.Json.GetEquipmentList("E2801001", HttpApiClient.hardwareId);
        Assert.Equal(["QB-1", "NB-7"], bales.Select(b => b.bd_no));
    }

    [Fact]
    public async Task LookupLeavesOutEmptyIdsAndNamesTheUnmatched()
    {
        using var phone = ServerFixture.Start(null, out _);
        ServerFixture.LogIn(phone, "sam", "sam-pass", database: 1);
        // When some ids match, the result is a JArray of the matched rows only, so the empty id
        // and the unmatched E2001002 are left out.
        var rows = (JArray)await HttpApiClient.getBaleDataByTagIdList(["", "E2801001", "E2803003", "E2001002"]);
        Assert.Equal(["NB-7", "NB-8"], rows.Select(r => (string)r["bd_no"]));
        // When none match, the result is a string naming the unmatched ids in input order, comma
        // separated, with the blank id skipped.
        Assert.Equal("No data match bale Id E2001002,E2809999", await HttpApiClient.getBaleDataByTagIdList(["E2001002", " ", "E2809999"]));
    }
}
