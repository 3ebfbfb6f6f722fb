/*
 * Fills Text fields with a player's four active skill names and passive skill name, and opens the
 * skill dialog for the player last set.
 */
using UnityEngine;
using UnityEngine.UI;
public class SkillViewer : MonoBehaviour {

	/* Variable */

	public	Text[]		eSkillText;
	public	Text		ePassiveSkillText;
	private	Player		m_Player;

	/* Unity Events */

	private void Awake()
	{
		if(eSkillText != null
			&& eSkillText.Length == 4)
		{
			return;
		}
	}

	/* Public Methods */

	public virtual void SetPlayerParams(Player _player)
	{
		if(_player != null)
		{
			//スキルを設定する。
			for(int i=0;i<4;i++)
			{
				SetSkill(i,_player);
			}
			
			ePassiveSkillText.text = _player.mPassiveSkill.Name;
			ePassiveSkillText.color = Color.white;
			// Stored only for a non-null player; until then DisplaySkillDialog passes null.
			m_Player = _player;
		}
	}
	
	/* Private Methods */

	//SkillComponentで設定ずみの技の名前を、スキルビューアーに代入してあげるだけ。
	private void SetSkill(int _id,Player _player)
	{
		if(_player != null)
		{
			//設定されたスキルのID番号から、技名辞書テーブルにある
			//技名を引っ張ってきて、スキルビューアーの各要素に設定しています。
			string sSkillName = string.Empty;

			// An index outside 0 to 3 keeps an empty name, but the array is still indexed with it.
			if(_id >= 0 &&  _id < 4)
			{
				sSkillName = _player.GetSkillNameByIndex(_id);
			}

			eSkillText[_id].text = sSkillName;
			eSkillText[_id].color = Color.white;
		}
	}

	public void DisplaySkillDialog()
	{
		SkillDialog.Open (m_Player);
        Sound.PlayDecideSE();
	}
}
