/*
 * Picks the formation tutorial for the scene. While the user's tutorial status is below the
 * match-end tutorial id, the starting-order tutorial is tried, then the half-time one, and the
 * first non-null result wins; otherwise null. A subclass's Update returns true once it has
 * finished.
 */
using UnityEngine;

public abstract class FormationTutorial {
	public static FormationTutorial Create(FormationTutorialParam param) {
		FormationTutorial ret = null;

		if (isTutorial()) {
			ret = ret ?? StartingOrderTutorial.Create(param);
			ret = ret ?? HalfTimeOrderTutorial.Create(param);
		}

		return ret;
	}

	public abstract bool Update();

	protected static bool isTutorial() {
		int status_value = GameStateManager.mUserData.mValue.v260_tutorial_status;
		int endvalue = TutorialsDataManager.GetIdFromName(TutorialData.Define.V260_TUTORIAL_STATUS_MATCH_END);

		if (status_value < endvalue) {
			return true;
		}

		return false;
	}

	public static bool IsTutorialMatch() {
		return isTutorial();
	}

	public virtual bool IsTutorial
	{
		get {
			return isTutorial();
		}
	}

	public FormationTutorialParam Param {
		get;
		protected set;
	}
}
