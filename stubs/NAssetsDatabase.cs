// Stand-in for the editor's NAssetsDatabase: asset descriptions and the NDR loader's interface.
using System;

namespace NAssetsDatabase
{
    public enum Category
    {
        UNKONWN,
        Icon
    }

    public interface IAssetDescription
    {
        Category Category { get; }

        string PackIdentifier { get; }

        int LodValue { get; }

        string Style { get; }

        Action<bool, NAssetsBinder.AssetObject> OnApplayResultEvent { get; set; }
    }

    public delegate void OnAssetParseErrorDelegate(IAssetDescription description, string error);

    public interface INdrResourceFactory
    {
        event OnAssetParseErrorDelegate OnAssetParseErrorHandler;

        void Add(string filePath, Action<string, string> handler);

        void Get(string identifier, Action<string, string, string> handler, string vrlifeCategory);

        void Get(IAssetDescription description, Action<string, string, string> handler);
    }
}

namespace NAssetsDatabase.NAssetsBinder
{
    public class AssetObject : IAssetDescription
    {
        public virtual Category Category => Category.UNKONWN;

        public string PackIdentifier { get; set; }

        public int LodValue { get; set; }

        public string Style { get; set; }

        public Action<bool, AssetObject> OnApplayResultEvent { get; set; }
    }

    public class AssetSprite : AssetObject
    {
        public override Category Category => Category.Icon;
    }

    public class AssetAudio : AssetObject
    {
        public override Category Category => Category.Icon;
    }

    public class AssetVedio : AssetObject
    {
        public override Category Category => Category.Icon;
    }
}
