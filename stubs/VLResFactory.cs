// Stand-in for the editor's VLResFactory: a cache folder under the temp folder is the resource server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace VLResFactory
{
    public enum FileCategory
    {
        Fbx,
        Material
    }

    public class DownloadModel
    {
        public DownloadModel(string packIdentifier, int lod, string style, FileCategory category, bool isAsset)
        {
            PackIdentifier = packIdentifier;
        }

        public string PackIdentifier { get; }
    }

    public class DownloadData
    {
        public string ResourceId;

        public string LocalPath;

        public string Error;
    }

    public class ResFactory
    {
        public static ResFactory Instance { get; } = new ResFactory();

        private readonly string _cacheFolder = Path.Combine(Path.GetTempPath(), "VLResFactory");

        public void SaveLocalFileToCahce(string filePath, Action<Dictionary<string, string>, string> finished,
            Action<float> progress)
        {
            var files = new Dictionary<string, string>();
            if (File.Exists(filePath))
            {
                var identifier = Guid.NewGuid().ToString("N");
                var folder = Directory.CreateDirectory(Path.Combine(_cacheFolder, identifier)).FullName;
                files[identifier] = Path.Combine(folder, Path.GetFileName(filePath));
                File.Copy(filePath, files[identifier]);
            }

            finished(files, files.Count == 0 ? "file not found: " + filePath : string.Empty);
        }

        public void GetAssetFile(string identifier, Action<DownloadData> finished, Action<float> progress,
            bool forceUpdate, string vrlifeCategory)
        {
            var folder = Path.Combine(_cacheFolder, identifier);
            var path = Directory.Exists(folder) ? Directory.GetFiles(folder).FirstOrDefault() : null;
            finished(new DownloadData
            {
                ResourceId = identifier,
                LocalPath = path ?? string.Empty,
                Error = path == null ? "not cached: " + identifier : string.Empty
            });
        }

        public void GetAssetFile(DownloadModel model, Action<DownloadData> finished, Action<float> progress,
            bool forceUpdate)
        {
            GetAssetFile(model.PackIdentifier, finished, progress, forceUpdate, null);
        }
    }
}
