// Stand-in for the Unity 4 engine's WWW (real HTTP in the background), AssetBundle (a zip of assets) and Caching.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        private static readonly HttpClient s_http = new HttpClient();
        private volatile bool _done;
        private string _error;
        private byte[] _bytes;
        private Texture2D _texture;
        private AssetBundle _assetBundle;
        private readonly string _url;

        public WWW(string url) : this(url, (byte[])null)
        {
        }

        // GET, or POST when there is post data; a file:// url reads the local file.
        public WWW(string url, byte[] postData)
        {
            _url = url;
            Task.Run(() => Fetch(postData));
        }

        private async Task Fetch(byte[] postData)
        {
            try
            {
                if (_url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                    _bytes = File.ReadAllBytes(new Uri(_url).LocalPath);
                else
                {
                    var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, _url);
                    if (postData != null)
                    {
                        req.Content = new ByteArrayContent(postData);
                        req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                    }
                    using (var resp = await s_http.SendAsync(req))
                    {
                        _bytes = await resp.Content.ReadAsByteArrayAsync();
                        if (!resp.IsSuccessStatusCode) _error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    }
                }
            }
            catch (Exception ex)
            {
                _error = ex.Message;
                _bytes = new byte[0];
            }
            finally
            {
                _done = true;
            }
        }

        public bool isDone { get { return _done; } }
        public string error { get { return _done ? _error : null; } }
        public byte[] bytes { get { return _done ? _bytes : new byte[0]; } }
        public string text { get { return _done ? Assets.Text(_bytes) : string.Empty; } }

        public Texture2D texture
        {
            get
            {
                if (_texture == null && _done)
                {
                    _texture = new Texture2D(2, 2);
                    _texture.LoadImage(_bytes);
                }
                return _texture;
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if ((object)_assetBundle == null && _done && _error == null) _assetBundle = AssetBundle.FromZip(_bytes);
                return _assetBundle;
            }
        }
    }

    // A bundle is a zip: each entry an asset named by its file name less its last extension (".prefab" a
    // placeholder prefab, ".png"/".jpg" a texture, anything else a TextAsset); the first entry is mainAsset.
    public sealed class AssetBundle : Object
    {
        private readonly List<Object> _assets = new List<Object>();

        private AssetBundle()
        {
        }

        internal static AssetBundle FromZip(byte[] bytes)
        {
            var bundle = new AssetBundle();
            try
            {
                using (var zip = new ZipArchive(new MemoryStream(bytes), ZipArchiveMode.Read))
                    foreach (var entry in zip.Entries)
                    {
                        if (entry.Name.Length == 0) continue;
                        var data = new MemoryStream();
                        using (var s = entry.Open()) s.CopyTo(data);
                        bundle._assets.Add(Assets.Create(Path.GetFileNameWithoutExtension(entry.Name), Path.GetExtension(entry.Name), data.ToArray()));
                    }
            }
            catch (InvalidDataException)
            {
                Debug.LogError("The asset bundle can't be loaded: it is not a valid bundle.");
                return null;
            }
            return bundle;
        }

        public static AssetBundleCreateRequest CreateFromMemory(byte[] binary)
        {
            return new AssetBundleCreateRequest(FromZip(binary));
        }

        public Object mainAsset { get { return _assets.Count > 0 ? _assets[0] : null; } }

        public Object Load(string name)
        {
            return Load(name, typeof(Object));
        }

        public Object Load(string name, Type type)
        {
            foreach (var a in _assets)
                if (a.name == name && type.IsInstanceOfType(a)) return a;
            foreach (var a in _assets)
                if (string.Equals(a.name, name, StringComparison.OrdinalIgnoreCase) && type.IsInstanceOfType(a)) return a;
            return null;
        }

        // The bundle is gone; with unloadAllLoadedObjects its assets are destroyed too.
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
                foreach (var a in _assets) DestroyNow(a);
            _assets.Clear();
            _destroyed = true;
        }
    }

    public sealed class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundleCreateRequest(AssetBundle bundle)
        {
            assetBundle = bundle;
        }

        public AssetBundle assetBundle { get; private set; }
    }

    public static class Caching
    {
        internal static string Folder
        {
            get
            {
                var dir = Path.Combine(Application.temporaryCachePath, "UnityCache");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static long spaceFree
        {
            get
            {
                var path = Path.GetFullPath(Folder);
                DriveInfo best = null;
                foreach (var d in DriveInfo.GetDrives())
                    if (path.StartsWith(d.Name) && (best == null || d.Name.Length > best.Name.Length)) best = d;
                return best == null ? 0L : best.AvailableFreeSpace;
            }
        }

        public static bool CleanCache()
        {
            foreach (var f in Directory.GetFiles(Folder)) File.Delete(f);
            foreach (var d in Directory.GetDirectories(Folder)) Directory.Delete(d, true);
            return true;
        }
    }
}
