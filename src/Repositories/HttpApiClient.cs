/*
 * Logs a device user in through a login service, then builds and keeps a second HTTP client for
 * the data API that the login response names, and uses that client to look up bales by RFID tag
 * id. All state is static and shared. userLogin must succeed before updateApiClientSettings or
 * getBaleDataByTagIdList are used, because only it creates the API client, loads the tag prefix
 * list and fills databaseList. Failures come back as returned strings rather than thrown
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.Net.Http.Headers;
using System.Net;
using System.Text;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Controls.PlatformConfiguration;
using System.Net.Http;
using Microsoft.Maui.Storage;
using Newtonsoft.Json.Linq;
using Belbeza.Utils;

namespace Belbeza.Repositories;

public class HttpApiClient {

    /// <summary>
    /// Read once when the class is first used; the built-in address applies only when the
    /// environment variable is not set. The trailing slash lets relative paths such as
    /// Auth/GetEndpoint resolve beneath it.
    /// </summary>
    private static string loginBaseUrl = Environment.GetEnvironmentVariable("LOGIN_BASE_URL") ?? "https://rfid-login.example/v1/";
    public static string hardwareId = "TEST";
    /// <summary>
    /// Sent as the Belbeza-Database header on every API request. After changing it, call
    /// updateApiClientSettings so the existing client picks up the new value.
    /// </summary>
    public static string databaseId = "QU";
   
    // HttpClient is intended to be instantiated once per application, rather than per-use.
    static HttpClient loginHttpClient = null;
    static HttpClient apiHttpClient = null;
    static string userId;
    static string password;
    static string apiPassword;
    static string apiUrl;
    public static List<string> databaseList;

    /// <summary>
    /// Returns null on success and an error string on any failure. The first request authenticates
    /// with the user's own password. The API client built afterwards uses the apiPassword from the
    /// login response, under the same user name, and is replaced on each login that gets this far.
    /// </summary>
    public async static Task<string> userLogin(string user, string password)
    {
        if(loginHttpClient == null){
            loginHttpClient = new HttpClient();
            loginHttpClient.BaseAddress = new Uri(loginBaseUrl);
        }
        try
        {
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, "Auth/GetEndpoint");
            request.Headers.Add("accept", "application/json");
            request.Headers.Add("Belbeza-HardwareID", hardwareId);
            request.Headers.Add("Authorization", generateBasicAuthenticationString(user, password));
            HttpResponseMessage response = await loginHttpClient.SendAsync(request);
            HttpStatusCode code = response.StatusCode;
            if(code != HttpStatusCode.OK)
            {
                return "Status code " + code.ToString();
            }
            string responseData = await response.Content.ReadAsStringAsync();
            JObject json = JObject.Parse(responseData);
            String statusStr = (string)json["status"];
            // A 200 response can still carry a failed status in its JSON body, and this check runs
            // before any shared state is touched.
            if(!"success".Equals(statusStr))
            {
                return "status:" + statusStr;
            }
            // store user name to pref
            Preferences.Default.Set<string>("userName", user);
            // From here on shared state changes. The user name saved just above stays stored even
            // if a later step fails.
            apiUrl = (string)json["apiURL"];
            apiPassword = (string)json["apiPassword"];
            apiHttpClient = new HttpClient();
            apiHttpClient.BaseAddress = new Uri(apiUrl);
            apiHttpClient.DefaultRequestHeaders.Add("accept", "application/json");
            apiHttpClient.DefaultRequestHeaders.Add("Belbeza-Database", databaseId);
            apiHttpClient.DefaultRequestHeaders.Add("Belbeza-HardwareID", hardwareId);
            apiHttpClient.DefaultRequestHeaders.Add("Authorization", generateBasicAuthenticationString(user, apiPassword));
            // update rfid tag prefix list
            RfidTagPrefix.reloadPrefixList((JArray)json["prefixes"]);
            response = await apiHttpClient.GetAsync("User/GetDatabases");
            json = JObject.Parse(await response.Content.ReadAsStringAsync());
            statusStr = (string)json["status"];
            if(!"success".Equals(statusStr))
            {
                return "Get database failed : " + (string) json["message"];
            }
            JArray dbList = (JArray)json["list"];
            int dbSize = dbList.Count;
            databaseList = new List<string>();
            for(int i = 0; i < dbSize; i++){ 
                JObject db = (JObject)dbList[i];
                // Builds the display entry, e.g. code "A1" and name "Store" give "A1 : Store",
                // which Tools.getKeyOfText later splits back to "A1".
                String choose = ((string)db["code"]) + " : " + ((string)db["name"]);
                databaseList.Add(choose);
            }
            return null;
        }
        catch(Exception e)
        {
            return "login failed:" + e.Message;
        }
    }

    /// <summary>
    /// Removing first matters because Add would append a second Belbeza-Database value instead of
    /// replacing it. Needs a prior successful userLogin, since apiHttpClient is null until then.
    /// </summary>
    public static void updateApiClientSettings(){
        apiHttpClient.DefaultRequestHeaders.Remove("Belbeza-Database");
        apiHttpClient.DefaultRequestHeaders.Add("Belbeza-Database", databaseId);
    }

    /// <summary>
    /// Returns a JArray of bale records on success or a string message on failure, so callers must
    /// check the runtime type. Blank ids are dropped: ["A1", " ", "B2"] posts {"list":["A1","B2"]},
    /// and messages mention "A1,B2".
    /// </summary>
    public async static Task<object> getBaleDataByTagIdList(List<string> tagIdList)
    {
        JArray list = new JArray();
        StringBuilder codeList = new StringBuilder();
        foreach(String tagId in tagIdList){
            if(Tools.isEmpty(tagId)){
                continue;
            }
            list.Add(tagId);
            if(codeList.Length > 0){
                codeList.Append(",");
            }
            codeList.Append(tagId);
        }
        JObject request = new JObject();
        request.Add("list", list);
        try
        {
            StringContent content = new StringContent(request.ToString(), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await apiHttpClient.PostAsync(@"Bale/GetBales", content);
            HttpStatusCode code = response.StatusCode;
            if(HttpStatusCode.NotFound == code){
                return "No data match bale Id " + codeList.ToString();
            }
            if(code != HttpStatusCode.OK)
            {
                return "Match " + codeList.ToString() + " with error : " + code.ToString();
            }
            JObject json = JObject.Parse(await response.Content.ReadAsStringAsync());
            // The list field is returned as is; BaleData.loadBaleDataFromJsonArray treats a
            // missing list as empty.
            return (JArray)json["list"];
        }
        catch(Exception e){
            return "check bales failed:" + e.Message;
        }
    }

    /// <summary>
    /// Builds an HTTP Basic header value from user:password in Base64, e.g. user "u" and password
    /// "p" give "Basic dTpw". ASCII encoding turns any non-ASCII character into '?' before
    /// encoding.
    /// </summary>
    private static string generateBasicAuthenticationString(string user, string password)
    {
        var basicToken = $"{user}:{password}";
        var encodedToken = Convert.ToBase64String(Encoding.ASCII.GetBytes(basicToken));
        return $"Basic {encodedToken}";
    }

    private static void generateHardwareId()
    {

    }

  
}
