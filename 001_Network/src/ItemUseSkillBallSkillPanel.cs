/*
 * Shows one selectable skill option for a SkillBallDialog. SetParam stores the dialog and a slot
 * id, writes the skill name, button text and slot label, and makes the OK button visible. The
 * other public methods adjust the name color, the two outlines and an optional error text,
 * skipping widgets that are not assigned. A press on the button reports the stored slot id back to
 * the dialog through OnButtonClickSkill, so SetParam must have run before it.
 */
using UnityEngine;
using UnityEngine.UI;

// スキルボールで使用するスキル情報のパネルクラス
public class ItemUseSkillBallSkillPanel : MonoBehaviour
{
	// パネル
	[SerializeField]
	public Text eSkillNameText = null;
	
	[SerializeField]
	public GameObject eBtnOk = null;
	[SerializeField]
	public Text eBtnText = null;
	
	[SerializeField]
	public Text eSkillText = null;
	[SerializeField]
	public Outline e_SkillNameTextOutline;
	[SerializeField]
	public Outline e_SkillTextOutline;
	[SerializeField]
	protected Text	e_SkillErrorText;

	// スキル選択ダイアログ
	private SkillBallDialog mSkillBallDialog = null;
	
	// 識別子
	private int mId = -1;


	// パネルを初期化
	public void SetParam(SkillBallDialog skillBallDialog, int id,string skillName)
	{
		mSkillBallDialog = skillBallDialog;
		// The id is kept as given; the slot label uses id plus one, e.g. id 2 reads
		// MSG_ITEM_T_SKILLSET3, while OnButtonClick sends the raw id.
		mId = id;
		
		// A null name clears the text instead of keeping the previous one.
		if(skillName != null)
		{
			this.eSkillNameText.text = skillName;
		}
		else
		{
			this.eSkillNameText.text = string.Empty;
		}
		
		if(eBtnText != null)
		{
			eBtnText.text = TextDataManager.Change("MSG_COMMON_T_SKILL02");
		}

		if(eSkillText != null)
		{
			string isSkillText = "MSG_ITEM_T_SKILLSET{0}";
			eSkillText.text = TextDataManager.Change(string.Format(isSkillText, mId + 1));
		}

		// 有効にするので表示
		eBtnOk.SetActive(true);
	}
	// スキルテキストの色（box)を変更
	public void SetSkillNameColor(float r,float g,float b)
	{
		// The float overloads build an opaque color with alpha 1.
		SetSkillNameColor(new Color(r,g,b,1));
	}
	// スキルテキストの色（テキスト)を変更
	public void SetSkillNameColor(Color color)
	{
		if(eSkillNameText != null)
		{
			eSkillNameText.color = color;
		}
	}


	// スキルのアウトラインを変更
	public void SetSkillNameOutlineColor(float r, float g, float b)
	{
		SetSkillNameOutlineColor(new Color(r,g,b,1));
	}
	// スキルのアウトラインを変更
	public void SetSkillNameOutlineColor(Color color)
	{
		if(e_SkillNameTextOutline != null)
		{
			e_SkillNameTextOutline.effectColor = color;
		}
	}
	// スキルのアウトラインを有効
	public void EnableSkillNameOutline(bool useTextOutlineColor)
	{
		// Both outlines are turned on, but the name outline color changes only when the slot label
		// outline exists, either copying its color or falling back to black.
		SetOutlineEnable(true);
		if(e_SkillTextOutline != null)
		{
			if(useTextOutlineColor)
			{
				// スキル種別枠の色をそのまま反映させる。
				SetSkillNameOutlineColor(e_SkillTextOutline.effectColor);
			}
			else
			{
				SetSkillNameOutlineColor(Color.black);
			}
		}
	}
	// スキルのアウトラインを無効
	public void DisableSkillNameOutlineColor()
	{
		// Only the enabled flags change; the outline colors stay as last set.
		SetOutlineEnable(false);
	}

	// スキルのアウトラインのオンオフ
	public void SetOutlineEnable(bool flg)
	{
		// スキル名のアウトラインの表示／非表示
		if(e_SkillNameTextOutline != null)
		{
			e_SkillNameTextOutline.enabled = flg;
		}
		// スキル種別のアウトラインの表示／非表示
		if(e_SkillTextOutline != null)
		{
			e_SkillTextOutline.enabled = flg;
		}
	}
	
	// ボタンが押された
	public void OnButtonClick()
	{
		// 渡されたスキル名で決定
		mSkillBallDialog.OnButtonClickSkill(mId);
	}
	// エラー表示用のテキストをセット
	public void SetErrorText(string error)
	{
		if(e_SkillErrorText != null)
		{
			e_SkillErrorText.text = error;
			// Writing an error also shows the text; DisableErrorText hides it but keeps the
			// string.
			e_SkillErrorText.gameObject.SetActive(true);
		}
	}
	// エラー表示用のテキストを無効化
	public void DisableErrorText()
	{
		if(e_SkillErrorText != null)
		{
			e_SkillErrorText.gameObject.SetActive(false);
		}
	}
}
