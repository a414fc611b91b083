// Stand-in for the taptic feedback plug-in (TapticPlugin): logs and counts each impact.
using UnityEngine;

namespace TapticPlugin
{
    public enum ImpactFeedback { Light, Medium, Heavy }

    public static class TapticManager
    {
        public static int impacts;

        public static void Impact(ImpactFeedback feedback)
        {
            impacts++;
            Debug.Log("Taptic impact " + feedback);
        }
    }
}
