/*
 * Holds shared string key names and the current level index as static fields; despite the class
 * name, none of these are enum types.
 */
using UnityEngine;

public static class GameEnums
{
    public static string Quality = "Quality";
    public static string Control = "Control";
	public static string Music = "Music";
	public static string FirstRun = "FirstRun";
	public static string TotalLevelUnlocked = "TotalLevelUnlocked";
	public static string LevelSelected = "LevelSelected";
	public static string FirstFortuneTruck = "FirstFortuneTruck";
	public static string SecondFortuneTruck = "SecondFortuneTruck";
	public static string NOADS_DONE = "NOADS_DONE";
	/// <summary>
	/// Stays 0 until some code assigns it.
	/// </summary>
	public static int currentLevel;
}
