/*
 * Adapts ResFactory.Instance downloads and local caching to the INdrResourceFactory callbacks. Add
 * caches a local file and reports each resulting key with the message. The description-based Get
 * builds a DownloadModel, fetches the file, then checks its extension against the asset's category
 * and type before calling the handler. A failed check skips the handler and goes to
 * OnAssetParseError instead, which raises the public event and then reports failure on the
 * description's own result event. The string-based Get is marked obsolete.
 */
using System;
using System.IO;
using Autofac;
using NAssetsDatabase;
using NAssetsDatabase.NAssetsBinder;
using VLResFactory;
namespace Proxy3DP
{
    // ReSharper disable once ClassNeverInstantiated.Global
    [Register(Singleton = true)]
    public class NdrResourceFactory : INdrResourceFactory
    {
        public event OnAssetParseErrorDelegate OnAssetParseErrorHandler;
        
        public void Add(string filePath, Action<string, string> handler)
        {
            // The handler is called once per entry in the returned dictionary, each time with the
            // same message.
            ResFactory.Instance.SaveLocalFileToCahce(filePath, (dictFiles, msg) =>
            {
                foreach (var keyValuePair in dictFiles)
                {
                    handler?.Invoke(keyValuePair.Key, msg);
                }
            }, null);
        }

        [Obsolete("废弃接口，NDR采用新的资源定位方式")]
        public void Get(string identifier, Action<string, string, string> handler, string vrlifeCategory)
        {
            ResFactory.Instance.GetAssetFile(identifier,
                info =>
                {
                    // A result for a different resource id throws inside the callback instead of
                    // reaching the handler.
                    if (!identifier.Equals(info.ResourceId)) throw new NotSupportedException("identifier");
                    handler?.Invoke(info.ResourceId, info.LocalPath, info.Error);
                },
                null,
                false,
                vrlifeCategory);
        }

        public void Get(IAssetDescription description, Action<string, string, string> handler)
        {
            // Icon descriptions download as the Material category; every other category downloads
            // as Fbx.
            FileCategory fileCategory = FileCategory.Fbx;
            if (description.Category == Category.Icon)
            {
                fileCategory = FileCategory.Material;
            }
            
            DownloadModel model = new DownloadModel(description.PackIdentifier, description.LodValue, description.Style,
                fileCategory, true);
            ResFactory.Instance.GetAssetFile(model, info =>
            {
                string error = string.Empty;
                bool assertSuccess = AssetParse(description, info, ref error);
                if (assertSuccess)
                {
                    handler?.Invoke(info.ResourceId, info.LocalPath, info.Error);
                }
                else
                {
                    OnAssetParseError(description, error);
                }
            }, null, false);
        }

        private bool AssetParse(IAssetDescription description, DownloadData data, ref string error)
        {
            // The extension is lowercased so that ".PNG" matches ".png", and the null-conditional
            // keeps a null extension null.
            var extname = Path.GetExtension(data.LocalPath)?.ToLower();

            // An empty local path counts as a failed download, so it is checked before the format
            // rules.
            if (string.IsNullOrEmpty(data.LocalPath))
            {
                error = "资源下载失败,请确认资源类型、GUID、风格是否正确!";
                return false;
            }

            if(string.IsNullOrEmpty(extname))
            {
                error = "资源格式不对，请确认资源是否正确!";
                return false;
            }

            // Uncategorized assets must be AssetBundles; for example, a ".fbx" file with Category
            // UNKONWN fails here.
            if (description.Category == Category.UNKONWN && extname != ".assetbundle")
            {
                error = "资源必须是AssetBundle格式!";
                return false;
            }

            // Icon-category assets are checked further by their concrete type; a description of
            // any other type in this category passes.
            if (description.Category == Category.Icon)
            {
                if (description is AssetSprite && extname != ".gif" && extname != ".jpg" && extname != ".jpeg" &&
                    extname != ".png")
                {
                    error = "资源必须是原图格式";
                    return false;
                }
                
                if (description is AssetAudio && extname != ".mp3" && extname != ".wav" && extname != ".ogg")
                {
                    error = "资源必须是mp3, wav或ogg格式";
                    return false;
                }
                
                if (description is AssetVedio && extname != ".mp4" )
                {
                    error = "资源必须mp4格式";
                    return false;
                }
            }

            return true;
        }

        private void OnAssetParseError(IAssetDescription description, string error)
        {
            OnAssetParseErrorHandler?.Invoke(description, error);
            // The public event fires even when the description is null; only the per-description
            // result event is skipped.
            if (description == null) return;
            description.OnApplayResultEvent?.Invoke(false, (AssetObject)description);
        }
    }
}
