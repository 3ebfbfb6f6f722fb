using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// チーム情報窓.
/// 対戦相手のエンブレム情報を受け取って表示フィールドを作成する.
/// </summary>
public class TeamInfoWindowBase : MonoBehaviour
{
	/// <summary>
	/// Emblem and flag slots are passed as GameObjects to GameCommonManager helpers rather than as
	/// Image components.
	/// </summary>
	public GameObject ePlayerEmblem;         // プレイヤのエンブレム
	public GameObject eOpponentEmblem;       // 対戦相手のエンブレム
	public GameObject ePlayerFlag;           // プレイヤの国
	public GameObject eOpponentFlag;         // 対戦相手の国

	public Text ePlayerTeamName;             // プレイヤチーム名
	public Text eOpponentTeamName;           // 対戦相手のチーム名


	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="opponentEmblemID"></param>
	/// <param name="opponentDomainID"></param>
	public void Init( int opponentEmblemID, int opponentDomainID )
	{
		// プレイヤの情報を取得
		UserData _data = GameStateManager.mUserData.mValue;
		// With no user data nothing is set, including the opponent's emblem and flag, so the panel
		// keeps whatever its prefab or last call showed.
		if ( _data != null ) {
			// チーム名
			ePlayerTeamName.text = TextDataManager.Change( "MSG_MATCH_T_STATS_14" ).WFormat( _data.club_name );

			// プレイヤーの紋章画像
			GameCommonManager.SetEmblemItemImage( ePlayerEmblem, (int)_data.emblem_item_id, true );
			// 国旗
			GameCommonManager.SetNationalityImage( ePlayerFlag, (int)_data.nationality_id, true );


			// 対戦相手の紋章
			GameCommonManager.SetEmblemItemImage( eOpponentEmblem, opponentEmblemID, true );
			// 対戦相手の国旗
			GameCommonManager.SetNationalityImage( eOpponentFlag, opponentDomainID, true );
		}
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
	}
}
