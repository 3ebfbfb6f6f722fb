/*
 * Extends the footballer card with five skill slots. After the base SetParam fills the common
 * fields, it looks up the footballer's two regular skills, its third skill and its set-play skill
 * in the skill table, and its passive skill in the passive table. It then writes a label and a
 * name into each slot. A slot whose skill comes from a skill ball item gets the slot label's
 * outline color on its name; other slots get a black outline.
 */
using UnityEngine;
using UnityEngine.UI;

// スキルボールのアイテムパネルクラス
public class ItemUseSkillBallPanel : ItemUseMisaEraserPanel
{
	// スキルのオブジェクト
	[SerializeField]
	protected GameObject[] eSkillWindow = new GameObject[5];
	[SerializeField]
	protected Text[] eSkillText = new Text[5];
	[SerializeField]
	protected Text[] eSkillNameText = new Text[5];
	[SerializeField]
	protected Outline[] eSkillTextOutline = new Outline[5];
	[SerializeField]
	protected Outline[] eSkillNameOutline = new Outline[5];

	private static int SKILL_PANEL_NUM;

	// パネルを初期化
	public override void SetParam(
			SkillBallDialog skillBallDialog,
			OwnedFootballerData data)
	{
		// The base call runs first and stores mOwnedFootballerData, which the check below relies
		// on.
		base.SetParam(skillBallDialog, data);

		// ユーザーデータ
		if (mOwnedFootballerData != null)
		{
			// スキル名
			int[] skillIDs = {
						mOwnedFootballerData.skill_id1,
						mOwnedFootballerData.skill_id2,
						mOwnedFootballerData.skill_id3,
						mOwnedFootballerData.setplay_skill_id,
						mOwnedFootballerData.passive_skill_id
					};

			// Parallel to skillIDs by index: a non-zero item id marks that slot as filled by a
			// skill ball.
			int[] skillBallIDs = {
						mOwnedFootballerData.skill_ball_item_id1,
						mOwnedFootballerData.skill_ball_item_id2,
						mOwnedFootballerData.skill_ball_item_id3,
						mOwnedFootballerData.setplay_skill_ball_item_id,
						mOwnedFootballerData.passive_skill_ball_item_id
					};

			// The loop runs over eSkillText, so the serialized arrays must hold at most five
			// entries to stay within the two id arrays.
			for (int i = 0; i < eSkillText.Length; ++i)
			{
				// Index 4 is the passive slot and is looked up in the passive skill table; indexes
				// 0 to 3 use the regular skill table.
				if (i != 4)
				{
					SkillData skillData = DataBase.ManagerBase<SkillDataManager, SkillData>.Get(skillIDs[i]);
					if (skillData == null)
					{
						// An unknown skill id leaves the slot with an empty name and a black
						// outline.
						setSkillPanel(i, string.Empty, false);
					}
					else
					{
						setSkillPanel(i, skillData.name, skillBallIDs[i] != 0);
					}
				}
				else
				{
					PassiveSkillData skillData = DataBase.ManagerBase<PassiveSkillDataManager, PassiveSkillData>.Get(skillIDs[i]);
					if (skillData == null)
					{
						setSkillPanel(i, string.Empty, false);
					}
					else
					{
						setSkillPanel(i, skillData.name, mOwnedFootballerData.passive_skill_ball_item_id != 0);
					}
				}
			}
		}
	}

	/// <summary>
	/// スキルパネルの見た目をセットする
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="skillName">Skill name.</param>
	/// <param name="isSkillBall">If set to <c>true</c> is skill ball.</param>
	private void setSkillPanel(int index, string skillName, bool isSkillBall)
	{
		// The label key uses the 1-based slot number, e.g. index 0 reads MSG_ITEM_T_SKILLSET1.
		eSkillText[index].text = TextDataManager.Change(string.Format("MSG_ITEM_T_SKILLSET{0}", index + 1));
		eSkillNameText[index].text = string.Format(TextDataManager.Change("MSG_ITEM_T_PLAYERSKILL1"), skillName); 
		// スキルセットの名前枠のチェック
		if(isSkillBall == false)
		{
			eSkillNameOutline[index].effectColor = Color.black;
		}
		else
		{
			eSkillNameOutline[index].effectColor = eSkillTextOutline[index].effectColor;
		}
	}
}
