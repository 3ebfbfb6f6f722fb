/// <summary>
/// Declares small numbered enums for steps, kinds, modes, grades and positions, plus a static class
/// of six private string fields. Every enum member has an explicit value, so reordering members
/// changes no value.
/// </summary>
public enum ProcessStep
{
	STEP_0 = 0,
	STEP_1 = 1,
	STEP_2 = 2,
	STEP_3 = 3,
	STEP_4 = 4,
	STEP_5 = 5,
}

public enum LoadStep
{
	STEP_0 = 0,
	STEP_1 = 1,
	STEP_2 = 2,
	STEP_3 = 3,
	STEP_4 = 4,
}

internal static class StoredStrings
{
	private static string value0;
	private static string value1;
	private static string value2;
	private static string value3;
	private static string value4;
	private static string value5;
}

public enum PairType
{
	FIRST = 1,
	SECOND = 2,
}

public enum PositionType
{
	[Label("GUI/Position/uiTeamForward")]
	FORWARD = 1,
	[Label("GUI/Position/uiTeamFieldMidfielder")]
	MIDFIELDER = 2,
	[Label("GUI/Position/uiTeamPositionDefense")]
	DEFENDER = 3,
	[Label("GUI/Position/GKButton")]
	GOALKEEPER = 4,
	/// <summary>
	/// MAX is one past GOALKEEPER. NONE, though listed last, is 0 and so is the default.
	/// </summary>
	MAX = 5,
	NONE = 0,
}

public enum ContentKind
{
	KIND_0 = 0,
	KIND_1 = 1,
	KIND_2 = 2,
	KIND_3 = 3,
	KIND_4 = 4,
	KIND_5 = 5,
	KIND_6 = 6,
}

public enum MenuKind
{
	KIND_0 = 0,
	KIND_1 = 1,
	KIND_2 = 2,
	KIND_3 = 3,
	KIND_4 = 4,
	KIND_5 = 5,
	KIND_6 = 6,
	KIND_7 = 7,
	KIND_8 = 8,
	KIND_9 = 9,
}

public enum StateFlag
{
	NONE = 0,
	FLAG_1 = 1,
	FLAG_2 = 2,
	FLAG_3 = 3,
	FLAG_7 = 7,
}

public enum LevelType
{
	TYPE_1 = 1,
	TYPE_2 = 2,
	TYPE_3 = 3,
}

public enum ViewMode
{
	MODE_0 = 0,
	MODE_1 = 1,
	MODE_2 = 2,
	MODE_3 = 3,
	MODE_4 = 4,
	MODE_5 = 5,
	MODE_6 = 6,
	MODE_7 = 7,
	MODE_8 = 8,
	/// <summary>
	/// ALT_MODE_6 to ALT_MODE_8 reuse the values 6 to 8, so each compares equal to its MODE_
	/// counterpart.
	/// </summary>
	ALT_MODE_6 = 6,
	ALT_MODE_7 = 7,
	ALT_MODE_8 = 8,
}

public enum GroupType
{
	TYPE_1 = 1,
	TYPE_2 = 2,
	TYPE_3 = 3,
	TYPE_4 = 4,
}

public enum GradeType
{
	GRADE_1 = 1,
	GRADE_2 = 2,
	GRADE_3 = 3,
	GRADE_4 = 4,
	GRADE_5 = 5,
}

public enum DisplayState
{
	STATE_0 = 0,
	STATE_1 = 1,
	STATE_2 = 2,
	STATE_3 = 3,
	STATE_4 = 4,
}
