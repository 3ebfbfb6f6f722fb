using System;

namespace FormationMenu
{
	/// <summary>
	/// メンバー交代ガイドの進行
	/// </summary>
	public enum ChangeTutorialSeq
	{
		INIT,
		END,
	}
}
