// Stand-in for the device vibration plug-in (HapticFeedback): not the package. No device here; each
// vibration is logged.
using UnityEngine;

public static class HapticFeedback
{
    public enum HapticForce
    {
        Light,
        Medium,
        Heavy,
    }

    public static void DoHaptic(HapticForce _Force)
    {
        Debug.Log("[HapticFeedback] " + _Force);
    }
}
