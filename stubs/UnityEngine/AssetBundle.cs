// Stand-in for the Unity engine: AssetBundle, Resources and TextAsset. Bundles keep their bytes; what they hold comes from AssetBundle.loader (set by the start program or tests), else null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this(new byte[0]) { }
        public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text ?? "")) { }
        internal TextAsset(byte[] data) { this.data = data; }
        public byte[] bytes => data;
        public string text => Encoding.UTF8.GetString(data);
        public override string ToString() => text;
    }

    public class AssetBundle : Object
    {
        /// <summary>Finds an asset by name and type in a bundle's bytes; null when it can't.</summary>
        public static Func<byte[], string, Type, Object> loader = (bytes, name, type) => null;
        internal byte[] data;
        bool unloaded;

        /// <summary>
        /// This stub builds the bundle synchronously and returns a request that is already done,
        /// with progress 1. Unity loads it over the following frames.
        /// </summary>
        public static AssetBundleCreateRequest CreateFromMemory(byte[] binary) => new AssetBundleCreateRequest(CreateFromMemoryImmediate(binary));
        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) => CreateFromMemory(binary);
        public static AssetBundle CreateFromMemoryImmediate(byte[] binary) => binary == null ? null : new AssetBundle { data = binary };
        public static AssetBundle LoadFromFile(string path) => File.Exists(path) ? new AssetBundle { data = File.ReadAllBytes(path), name = Path.GetFileName(path) } : null;

        public Object Load(string name) => Load(name, typeof(Object));
        public Object Load(string name, Type type) => unloaded ? null : loader(data, name, type);
        public T LoadAsset<T>(string name) where T : Object => Load(name, typeof(T)) as T;
        public AssetBundleRequest LoadAsync(string name, Type type) => new AssetBundleRequest(Load(name, type));
        public bool Contains(string name) => Load(name) != null;
        /// <summary>
        /// This stub ignores the argument and only makes later loads return null. Unity with true
        /// also destroys the objects already loaded from the bundle.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { unloaded = true; }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundleCreateRequest(AssetBundle b) { assetBundle = b; isDone = true; progress = 1f; }
        public AssetBundle assetBundle { get; }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal AssetBundleRequest(Object a) { asset = a; isDone = true; progress = 1f; }
        public Object asset { get; }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal ResourceRequest(Object a) { asset = a; isDone = true; progress = 1f; }
        public Object asset { get; }
    }

    public static class Resources
    {
        /// <summary>Assets made in code (prefabs...), by their Resources path; looked up before the disk.</summary>
        public static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        /// <summary>Folder of the Resources files on disk (default: Application.dataPath/Resources).</summary>
        public static string folder;

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            if (assets.TryGetValue(path, out var a) && type.IsInstanceOfType(a)) return a;
            string dir = folder ?? Path.Combine(Application.dataPath, "Resources");
            string full = Path.Combine(dir, path);
            string file = Directory.Exists(Path.GetDirectoryName(full))
                ? Directory.GetFiles(Path.GetDirectoryName(full), Path.GetFileName(full) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            // A request for Object matches here first, so any file, an image included, comes back
            // as a TextAsset. Types other than TextAsset and Texture2D always give null, unlike
            // Unity, which loads any asset type.
            if (type.IsAssignableFrom(typeof(TextAsset))) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            if (type.IsAssignableFrom(typeof(Texture2D))) { var t = new Texture2D(2, 2) { name = Path.GetFileName(path) }; t.LoadImage(File.ReadAllBytes(file)); return t; }
            return null;
        }
        public static ResourceRequest LoadAsync(string path) => new ResourceRequest(Load(path));
        public static ResourceRequest LoadAsync(string path, Type type) => new ResourceRequest(Load(path, type));
        /// <summary>
        /// This stub frees nothing and returns an operation that is already done.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1f };
    }
}
