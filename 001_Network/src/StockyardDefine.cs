using UnityEngine;

/// <summary>
/// 宿舎Sceneデファイン.
/// </summary>
public class StockyardDefine
{

	/// <summary>
	/// 次にどのSceneに飛ぶかを示す
	/// </summary>
	public enum NextScene
	{
		/// <summary>
		/// Invalid means no transition chosen yet; the scene keeps waiting while this value is set.
		/// </summary>
		Invalid = -1,

		End = 0,
		Formation,
		FormationReserve,
		PlayerListSell,
		PlayerList,
		Prev,
	}
}
