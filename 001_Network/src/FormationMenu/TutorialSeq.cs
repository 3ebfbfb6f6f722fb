using System;

namespace FormationMenu
{
	/// <summary>
	/// チュートリアルメッセージの進行 (FormationSceneTutorial.TutorialMsgProc)
	/// </summary>
	public enum TutorialSeq
	{
		INIT,
		MSG_SET,
		MSG_WAIT,
		END,
	}
}
