/*
 * Stores a log message and its stack trace; Show draws both as GUILayout labels, so it belongs
 * inside OnGUI.
 */
using UnityEngine;

public class logdata {
	
	public static logdata Init(string o, string s)
	{
		return new logdata{output = o, stack = s};
	}
	
	public string output = "";
	
	public string stack = "";
	
	public void Show()
	{
		GUILayout.Label(output);
		GUILayout.Label(stack);
	}
}
