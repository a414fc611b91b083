/*
 * Holds two static floats that any code can read or change; the first starts at ten.
 */
using UnityEngine;

public class ADTimer
{
	public static float ADtime=10;
    public static float ADtimer;
}
