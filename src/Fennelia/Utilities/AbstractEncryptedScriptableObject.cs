/*
 * Base ScriptableObject for encrypted settings, reading the ciphertext, key and IV each from its
 * own file under Application.dataPath.
 */
using System.IO;
using UnityEngine;

namespace Fennelia.Utilities {
    public abstract class AbstractEncryptedScriptableObject : ScriptableObject {
        protected abstract object SettingsObject { get; }
        public string RelativePath = "/Installers/SocialPlatforms/EpicBuildSettings.bytes";
        public string RelativeKeyPath = "/Installers/SocialPlatforms/EpicBuildSettings-First.bytes";
        public string RelativeIVPath = "/Installers/SocialPlatforms/EpicBuildSettings-Second.bytes";


        private void EncryptAndStore() {

        }

        private void ReadAndLog() {
            // Paths are appended to Application.dataPath with no separator, so each relative path
            // needs its leading slash.
            var key = File.ReadAllBytes(Application.dataPath + RelativeKeyPath);
            var iv = File.ReadAllBytes(Application.dataPath + RelativeIVPath);
            byte[] bytes = File.ReadAllBytes(Application.dataPath + RelativePath);
            // The decrypted text goes straight to the Unity log.
            string text = CryptoUtilities.DecryptFromBytes(bytes, key, iv);
            Debug.Log(text);
        }
    }
}
