using System;

namespace FormationMenu
{
	/// <summary>
	/// 初回エントリーガイドの進行
	/// </summary>
	public enum FirstEntryTutorialSeq
	{
		INIT,
		END,
	}
}
