// Stand-ins for what the phone gives MAUI's Preferences, SecureStorage and Connectivity: the two
// stores are kept in JSON files of the handheld's data folder, so a later start finds them; the
// network is the Internet until the user takes it away.
using Newtonsoft.Json.Linq;

namespace Handheld;

public class FileStore
{
    readonly string path;
    readonly JObject values;

    public FileStore(string path)
    {
        this.path = path;
        values = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
    }

    protected bool Has(string key) => values.ContainsKey(key);
    protected T Read<T>(string key, T defaultValue) => values.TryGetValue(key, out var v) ? v.ToObject<T>() : defaultValue;
    protected void Write(string key, object value) { values[key] = JToken.FromObject(value); Save(); }
    protected void Delete(string key) { values.Remove(key); Save(); }
    protected void DeleteAll() { values.RemoveAll(); Save(); }
    void Save() => File.WriteAllText(path, values.ToString());
}

public class FilePreferences(string path) : FileStore(path), IPreferences
{
    /// <summary>
    /// sharedName is ignored here, so every preference sits in one file, unlike MAUI, where each
    /// shared name is a separate store.
    /// </summary>
    public bool ContainsKey(string key, string sharedName = null) => Has(key);
    public void Remove(string key, string sharedName = null) => Delete(key);
    public void Clear(string sharedName = null) => DeleteAll();
    public void Set<T>(string key, T value, string sharedName = null) => Write(key, value);
    public T Get<T>(string key, T defaultValue, string sharedName = null) => Read(key, defaultValue);
}

/// <summary>
/// Values are kept as plain JSON text, unlike MAUI's SecureStorage, which encrypts them.
/// </summary>
public class FileSecureStorage(string path) : FileStore(path), ISecureStorage
{
    public Task<string> GetAsync(string key) => Task.FromResult(Read<string>(key, null));
    public Task SetAsync(string key, string value) { Write(key, value); return Task.CompletedTask; }
    public bool Remove(string key) { bool had = Has(key); Delete(key); return had; }
    public void RemoveAll() => DeleteAll();
}

public class PhoneNetwork : IConnectivity
{
    public NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;
    public IEnumerable<ConnectionProfile> ConnectionProfiles => NetworkAccess == NetworkAccess.None ? [] : [ConnectionProfile.WiFi];
    public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged { add { } remove { } }
}
