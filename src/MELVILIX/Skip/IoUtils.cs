/*
 * Resolves two writable folders once in the static constructor. They sit under the project folder
 * in the Windows or macOS editor and under persistentDataPath elsewhere, and are created if
 * missing. The getters return those cached paths, each ending in a slash.
 */
using System.IO;
using UnityEngine;

namespace MELVILIX.Skip
{
    public class IoUtils {
        private static string PersitentPath;
        private static string BundlePath;

        /// <summary>
        /// Runs before first use of the class; if folder creation throws, callers see a
        /// TypeInitializationException.
        /// </summary>
        static IoUtils(){
            RuntimePlatform rp = Application.platform;

            if (rp == RuntimePlatform.WindowsEditor || rp == RuntimePlatform.OSXEditor)
            {
                PersitentPath = Application.dataPath + "/../gad/";
                BundlePath = Application.dataPath +"/../bundle/";
            }
            else
            {
                PersitentPath = Application.persistentDataPath + "/gad/";
                BundlePath = Application.persistentDataPath +"/bundle/";
            }

            PreparePath(PersitentPath);
            PreparePath(BundlePath);
        }

        public static string GetDocumentPath()
        {
            return PersitentPath;
        }

        public static string GetBundlePath()
        {
            return BundlePath;
        }

        private static void PreparePath(string path)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

        
        }
    }   
}
