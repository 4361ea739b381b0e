using System;
using System.IO;
using UnityEngine;

namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// Paths of the client's files, bundle names and small formatting helpers. Folder roots end
    /// with a separator, so callers append file names to them directly.
    /// </summary>
    public static class Utils
    {
        public static string GetFilePersistentPath(string path)
        {
            return Application.persistentDataPath + "/" + path;
        }

        public static string GetFileStreamingAssetsPath(string path)
        {
            return Application.streamingAssetsPath + "/" + path;
        }

        /// <summary>
        /// Where the build puts the bundles of this platform, beside the Assets folder.
        /// </summary>
        public static string GetBundleFileRootForFileSys()
        {
            return Application.dataPath + "/../AssetBundles/" + GetCurrentPlatform() + "/";
        }

        public static string GetBundleFileRootForDownloadPath()
        {
            return GetFilePersistentPath("DataRoot/AssetBundle/");
        }

        /// <summary>
        /// The bundle name of an asset: its path without the extension, with '.' for the folder
        /// separators, e.g. "Assets/UI/Login.prefab" gives "Assets.UI.Login".
        /// </summary>
        public static string GetAssetDNNameFromPath(string path)
        {
            string name = path;
            int dot = name.LastIndexOf('.');
            if (dot > name.LastIndexOf('/'))
            {
                name = name.Substring(0, dot);
            }
            return name.Replace('\\', '.').Replace('/', '.');
        }

        public static string GetCurrentPlatform()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    return "Android";
                case RuntimePlatform.IPhonePlayer:
                    return "iOS";
                default:
                    return "Standalone";
            }
        }

        public static void PrepareDirectory(string path)
        {
            if (!string.IsNullOrEmpty(path) && !Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }

        public static WWW OpenURL(string url)
        {
            return new WWW(url);
        }

        /// <summary>
        /// Countdown text "hh:mm:ss" with the days counted into the hours; a span at or below zero
        /// shows "00:00:00".
        /// </summary>
        public static string TimeSpanToString(TimeSpan timeSpan)
        {
            if (timeSpan.Ticks <= 0)
            {
                return "00:00:00";
            }
            return string.Format("{0}:{1}:{2}", ((int)timeSpan.TotalHours).ToString("00"), timeSpan.Minutes.ToString("00"), timeSpan.Seconds.ToString("00"));
        }
    }
}
