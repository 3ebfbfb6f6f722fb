/*
 * Fills the club info panel. OnEnable localizes each static label through TextDataManager by
 * message id, and the public Set methods display values and images supplied by the caller. Counts
 * pass through GameCommonManager.GetCounterString and are inserted into a localized format string.
 * Image setters act only on image fields that are still assigned, and OnDestroy drops those
 * references.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClubMyInfoPanel : MonoBehaviour
{
	public RawImage e_RawImageSecretaryBtn;
	public Text e_TextSecretaryBtn;
	public Text e_TextSecretaryChange;
	public RawImage e_RawImageShirtBtn;
	public Text e_TextShirtBtn;
	public Text e_TextShirtChange;
	public RawImage e_RawImagePantsBtn;
	public Text e_TextPantsBtn;
	public Text e_TextPantsChange;
	public RawImage e_RawImageSocksBtn;
	public Text e_TextSocksBtn;
	public Text e_TextSocksChange;
	public RawImage e_RawImageGkShirtBtn;
	public Text e_TextGkShirtBtn;
	public Text e_TextGkShirtChange;
	public RawImage e_RawImageGkPantsBtn;
	public Text e_TextGkPantsBtn;
	public Text e_TextGkPantsChange;
	public RawImage e_RawImageGkSocksBtn;
	public Text e_TextGkSocksBtn;
	public Text e_TextGkSocksChange;
	public Text e_TextBattleDetailBtn;

	public Text e_TextInvitationId;
	public Text e_TextInvitationIdValue;
	public Text e_TextTollMoney;
	public Text e_TextTollMoneyValue;
	public Text e_TextFreeMoney;
	public Text e_TextFreeMoneyValue;
	public Text e_TextTotalMoney;
	public Text e_TextTotalMoneyValue;
	public Text e_TextGamePoint;
	public Text e_TextGamePointValue;
	public Text e_TextMedal;
	public Text e_TextMedalValue;
	public Text e_TextGuildPoint;
	public Text e_TextGuildPointValue;
	public GameObject e_ObjGuildPointBase;
	public Text e_TextRaid;
	public Text e_TextRaidValue;

	/// <summary>
	/// Unassigned labels are skipped, so one missing label in the prefab does not stop the others
	/// being filled.
	/// </summary>
	private static void setText(Text text_component, string msg_id)
	{
		if (text_component != null)
		{
			text_component.text = TextDataManager.Change(msg_id);
		}
	}

	/// <summary>
	/// Runs on every enable, so the label text is looked up again each time the panel is shown.
	/// </summary>
	private void OnEnable()
	{
		setText(e_TextSecretaryBtn, "MSG_CLUBINFO_B_CLUBSETTING1");
		setText(e_TextShirtBtn, "MSG_CLUBINFO_B_CLUBSETTING2");
		setText(e_TextPantsBtn, "MSG_CLUBINFO_B_CLUBSETTING3");
		setText(e_TextSocksBtn, "MSG_CLUBINFO_B_CLUBSETTING4");
		setText(e_TextGkShirtBtn, "MSG_CLUBINFO_B_CLUBSETTING5");
		setText(e_TextGkPantsBtn, "MSG_CLUBINFO_B_CLUBSETTING6");
		setText(e_TextGkSocksBtn, "MSG_CLUBINFO_B_CLUBSETTING7");
		setText(e_TextBattleDetailBtn, "MSG_CLUBINFO_B_BATTLEDETAIL");
		setText(e_TextInvitationId, "MSG_COMMON_T_USERID");
		setText(e_TextTollMoney, "MSG_CLUBINFO_T_SPOINTS1");
		setText(e_TextFreeMoney, "MSG_CLUBINFO_T_SPOINTS2");
		setText(e_TextTotalMoney, "MSG_CLUBINFO_T_SPOINTS3");
		setText(e_TextGamePoint, "MSG_CLUBINFO_T_CLUBMONEY");
		setText(e_TextMedal, "MSG_CLUBINFO_T_MEDAL");
		setText(e_TextGuildPoint, "MSG_CLUBINFO_T_UNIONPENNANT");
		setText(e_TextRaid, "MSG_CLUBINFO_T_RAIDBATTLEINFO");
		// All seven change prompts share one message id.
		setText(e_TextSecretaryChange, "MSG_CLUBINFO_T_TAPCHANGE");
		setText(e_TextShirtChange, "MSG_CLUBINFO_T_TAPCHANGE");
		setText(e_TextPantsChange, "MSG_CLUBINFO_T_TAPCHANGE");
		setText(e_TextSocksChange, "MSG_CLUBINFO_T_TAPCHANGE");
		setText(e_TextGkShirtChange, "MSG_CLUBINFO_T_TAPCHANGE");
		setText(e_TextGkPantsChange, "MSG_CLUBINFO_T_TAPCHANGE");
		setText(e_TextGkSocksChange, "MSG_CLUBINFO_T_TAPCHANGE");
	}

	/// <summary>
	/// Only the secretary image has its texture removed, since SetSecretary assigns a texture
	/// directly. The six uniform fields are just set to null, which turns their Set methods into
	/// no-ops.
	/// </summary>
	protected virtual void OnDestroy()
    {
		if (e_RawImageSecretaryBtn != null)
		{
			e_RawImageSecretaryBtn.GetComponent<RawImage>().texture = null;
		}
		e_RawImageShirtBtn = null;
		e_RawImagePantsBtn = null;
		e_RawImageSocksBtn = null;
		e_RawImageGkShirtBtn = null;
		e_RawImageGkPantsBtn = null;
		e_RawImageGkSocksBtn = null;
	}

	// 招待ＩＤ設定
	public void SetInvitationId(long invitation_id)
    {
		// The value fields are used without null checks, so each must be assigned before its
		// setter is called. The localized message is a format string that gets the id as its only
		// argument.
		e_TextInvitationIdValue.text = string.Format(TextDataManager.Change("MSG_COMMON_T_USERNUMBER"), invitation_id);
	}

	// 有料マネー設定
	public void SetTollMoney(int toll_money)
    {
		// The amount is formatted by counter type first and then inserted as the single argument
		// of the localized text.
		string toll_money_string = GameCommonManager.GetCounterString(GameCommonManager.CounterType.MONEY, toll_money);
		e_TextTollMoneyValue.text = string.Format(TextDataManager.Change("MSG_CLUBINFO_T_SPOINTS1NUM"), toll_money_string);
	}

	// 無料マネー設定
	public void SetFreeMoney(int free_money)
    {
		string free_money_string = GameCommonManager.GetCounterString(GameCommonManager.CounterType.MONEY, free_money);
		e_TextFreeMoneyValue.text = string.Format(TextDataManager.Change("MSG_CLUBINFO_T_SPOINTS2NUM"), free_money_string);
	}

	// 合計マネー設定
	public void SetTotalMoney(int toll_money, int free_money)
    {
		// The sum uses unchecked int arithmetic, so a total above int.MaxValue wraps negative. For
		// example, 100 and 250 give 350 before formatting.
		int sum_money =  toll_money + free_money;
		string total_money_string = GameCommonManager.GetCounterString(GameCommonManager.CounterType.MONEY, sum_money);
		e_TextTotalMoneyValue.text = string.Format(TextDataManager.Change("MSG_CLUBINFO_T_SPOINTS3NUM"), total_money_string);
	}

	// タウンコイン設定
	public void SetGamePoint(int game_point)
    {
		string game_point_string = GameCommonManager.GetCounterString(GameCommonManager.CounterType.GAME_POINT, game_point);
		e_TextGamePointValue.text = string.Format(TextDataManager.Change("MSG_CLUBINFO_T_CLUBMONEYNUM"), game_point_string);
	}

	// 名誉ポイント設定
	public void SetMedal(int medal)
	{
		string medal_string = GameCommonManager.GetCounterString(GameCommonManager.CounterType.MEDAL, medal);
		e_TextMedalValue.text = string.Format(TextDataManager.Change("MSG_CLUBINFO_T_MEDALNUM"), medal_string);
	}

	// クラブポイント設定
	public void SetGuildPoint(int guild_point)
    {
		string guild_point_string = GameCommonManager.GetCounterString(GameCommonManager.CounterType.GUILD_POINT, guild_point);
		e_TextGuildPointValue.text = string.Format(TextDataManager.Change("MSG_CLUBINFO_T_UNIONPENNANTNUM"), guild_point_string);
		// The guild point label and its base are shown only in non-debug builds, while the value
		// text is updated in every build.
		bool is_active = (Debug.isDebugBuild == false);
		e_TextGuildPoint.gameObject.SetActive(is_active);
		e_ObjGuildPointBase.SetActive(is_active);
	}

	// レイドログ表示
	public void SetRaidLog(int win, int lose, int draw)
	{
		// Win, lose and draw are formatted separately and passed in that order as format arguments
		// 0, 1 and 2.
		string win_num = GameCommonManager.GetCounterString(GameCommonManager.CounterType.RAID, win);
		string lose_num = GameCommonManager.GetCounterString(GameCommonManager.CounterType.RAID, lose);
		string draw_num = GameCommonManager.GetCounterString(GameCommonManager.CounterType.RAID, draw);
		e_TextRaidValue.text = string.Format(TextDataManager.Change("MSG_CLUBINFO_T_RAIDBATTLE_RESULTS"), win_num, lose_num, draw_num);
	}

	// 秘書画像
	public void SetSecretary(int item_id)
    {
		if (e_RawImageSecretaryBtn != null)
		{
			// The texture from AssistantImage replaces the current one, and OnDestroy removes it
			// again.
			var tex = AssistantImage.GetAssistantTexture(item_id);
			e_RawImageSecretaryBtn.GetComponent<RawImage>().texture = tex;
		}
	}

	// ユニフォーム：上画像
	public void SetShirt(int item_id)
	{
		if (e_RawImageShirtBtn != null)
		{
			// Each uniform image setter passes the RawImage's GameObject and the item id to
			// GameCommonManager.SetItemImage with true, and does nothing once its field is null.
			GameCommonManager.SetItemImage(e_RawImageShirtBtn.gameObject, item_id, true);
		}
	}

	// ユニフォーム：下画像
	public void SetPants(int item_id)
	{
		if (e_RawImagePantsBtn != null)
		{
			GameCommonManager.SetItemImage(e_RawImagePantsBtn.gameObject, item_id, true);
		}
	}

	// ユニフォーム：靴下画像
	public void SetSocks(int item_id)
	{
		if (e_RawImageSocksBtn != null)
		{
			GameCommonManager.SetItemImage(e_RawImageSocksBtn.gameObject, item_id, true);
		}
	}

	// ユニフォーム(GK用)：上画像
	public void SetGkShirt(int item_id)
	{
		if (e_RawImageGkShirtBtn != null)
		{
			GameCommonManager.SetItemImage(e_RawImageGkShirtBtn.gameObject, item_id, true);
		}
	}

	// ユニフォーム(GK用)：下画像
	public void SetGkPants(int item_id)
	{
		if (e_RawImageGkPantsBtn != null)
		{
			GameCommonManager.SetItemImage(e_RawImageGkPantsBtn.gameObject, item_id, true);
		}
	}

	// ユニフォーム(GK用)：靴下画像
	public void SetGkSocks(int item_id)
	{
		if (e_RawImageGkSocksBtn != null)
		{
			GameCommonManager.SetItemImage(e_RawImageGkSocksBtn.gameObject, item_id, true);
		}
	}
}
