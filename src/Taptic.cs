/*
 * Gives other code a single static call that fires a light haptic impact through TapticPlugin.
 */
using UnityEngine;
using TapticPlugin;

public class Taptic : MonoBehaviour
{
	public static void CallTapticLight ()
	{
		TapticManager.Impact(ImpactFeedback.Light);
	}
}
