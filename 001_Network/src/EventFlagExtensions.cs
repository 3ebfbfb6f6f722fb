/*
 * Turns an EventFlag enum value into its numeric ID by looking up the value's name in
 * TutorialsDataManager.
 */
using UnityEngine;

public static class EventFlagExtensions {
	public static int ToID(this TutorialData.Define.EventFlag enum_value) {
		return TutorialsDataManager.GetIdFromName(enum_value.ToString());
	}
}
