// Stand-in for Nice Vibrations (MoreMountains.NiceVibrations): there is no device to vibrate, so a
// haptic logs one line.
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes
    {
        LightImpact
    }

    public static class MMVibrationManager
    {
        public static void Haptic(HapticTypes type)
        {
            Debug.Log("NiceVibrations: haptic " + type);
        }
    }
}
