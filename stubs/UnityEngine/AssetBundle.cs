// Stand-in for UnityEngine.AssetBundle: the game's bundles hold art, which is not on this machine,
// so a bundle is a blank placeholder whose assets are Resources' placeholders of the asked type.
using System;
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        public static AssetBundle LoadFromFile(string path)
        {
            return new AssetBundle { name = Path.GetFileNameWithoutExtension(path) };
        }

        public AssetBundleRequest LoadAssetAsync(string assetName, Type type)
        {
            return new AssetBundleRequest { asset = LoadAsset(assetName, type) };
        }

        public Object LoadAsset(string assetName, Type type) { return Resources.Load(assetName, type); }

        public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset;
    }
}
