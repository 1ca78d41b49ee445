// Stand-in for Nice Vibrations (MoreMountains.NiceVibrations): there is no vibration motor here;
// each haptic is written to the log.
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { Selection, MediumImpact }

    public static class MMVibrationManager
    {
        public static void Haptic(HapticTypes type) { Debug.Log("Haptic " + type); }
    }
}
