/// <summary>
/// 選手のポジション. 番号は Player.Category、EntireTraining.ResultPattern の FW～GK と同じ.
/// </summary>
public enum PositionId
{
	NONE = 0,
	FW = 1,
	MF = 2,
	DF = 3,
	GK = 4,
}
