/*
 * Fills a parameter panel for one player, using the row layouts from the StatusSet on the same
 * object. SetPlayerParams treats a player without a FieldPlayer component as a goalkeeper,
 * switches both label sets to that view, and then sets up one row per layout entry, numbered from
 * 0.
 */
using UnityEngine;

[RequireComponent(typeof(StatusSet))]
public class StatusViewer : MonoBehaviour
{
	public LabelSet eLabel;
	public ParameterLabel eParamLabel;

	protected Player m_player;
	protected StatusSet m_statusSet;
	int m_id;
	
	void Awake()
	{
		// RequireComponent guarantees that this lookup finds a StatusSet. SetPlayerParams relies
		// on it, so it must run after Awake.
		m_statusSet = gameObject.GetComponent<StatusSet>();
	}

	// 能力値の設定
	public virtual void SetPlayerParams(Player _player)
	{
		m_id = 0;
		
		//キーパーかどうかを判定
		m_player = _player;
		FieldPlayer fPlayer = m_player.GetComponent<FieldPlayer>();
		bool isGKParam = ((null == fPlayer) && true);
		
		eLabel.SetView( isGKParam );
		eParamLabel.eParam.SetView( isGKParam );
		if(isGKParam)
		{//キーパー
			setupGoalKeeper();
		}
		else
		{//フィールドプレイヤー
			setupFieldPlayer( fPlayer );
		}
	}
	
	// フィールドプレイヤーをセットアップ
	protected void setupFieldPlayer(FieldPlayer _player)
	{
		foreach(PlayerParameterDefine.View view in m_statusSet.mFiledList)
		{
			eParamLabel.SetUp( m_id, _player, PlayerParameterDefine.GetLabelType(view), null, false );
			++m_id;
		}
	}
	
	// キーパーをセットアップ
	protected void setupGoalKeeper()
	{
		GoalKeeper keeper = m_player.GetComponent<GoalKeeper>();
		
		// A player with neither FieldPlayer nor GoalKeeper gets the keeper view but no rows.
		if(keeper)
		{
			foreach(PlayerParameterDefine.View view in m_statusSet.mKeeperList)
			{
				eParamLabel.SetUp( m_id, keeper, PlayerParameterDefine.GetLabelType(view), null, false );
				++m_id;
			}
		}
	}
}
