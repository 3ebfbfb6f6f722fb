namespace Lifting
{
	/// <summary>
	/// Ball motions. The failure motions start at 62 in the order of
	/// LiftingDefineManager.FailedBallList; Num means none.
	/// </summary>
	public enum BallAnim
	{
		FailedHead = 62,
		FailedRightShoulder,
		FailedLeftShoulder,
		FailedRightKnee,
		FailedLeftKnee,
		FailedRightFoot,
		FailedLeftFoot,
		FailedTrickAOutSideRight,
		FailedTrickAOutSideLeft,
		FailedTrickAInSideRight,
		FailedTrickAInSideLeft,
		FailedTrickBRight,
		FailedTrickBLeft,
		FailedTrickCRight,
		FailedTrickCLeft,
		Num
	}
}
