/*
 * Treats every runtime platform as mouse-based except the listed mobile, console, tvOS and ARM
 * Windows Store ones, so editor and desktop players return true.
 */
using UnityEngine;

namespace Fennelia.Utilities {
    public static class ApplicationUtilities {
        public static bool IsMouseBasedPlatform(RuntimePlatform platform) =>
            platform != RuntimePlatform.IPhonePlayer &&
            platform != RuntimePlatform.Android &&
            platform != RuntimePlatform.WSAPlayerARM &&
            platform != RuntimePlatform.PS4 &&
            platform != RuntimePlatform.XboxOne &&
            platform != RuntimePlatform.tvOS &&
            platform != RuntimePlatform.Switch;
    }
}
