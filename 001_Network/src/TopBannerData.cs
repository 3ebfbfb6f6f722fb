/*
 * Describes one top-screen banner loaded from serialized data and, for footballer banners, turns
 * its uniform JSON into an avatar description. AfterSetup runs the base setup first, then parses
 * the five uniform item ids once and clears the JSON.
 */
using System;
using System.Runtime.Serialization;

/// <summary>
/// トップ画面のバナー（top_banners）。表示期間・レベル・リージョンで絞り、タップで link へ飛ぶ
/// </summary>
[Serializable]
public class TopBannerData : DataBasisRegionGroup
{
	/// <summary>バナーに重ねて描く画像の種類</summary>
	public enum DisplayType
	{
		NONE = 0,
		ASSISTANT = 1,		// 秘書
		ITEM = 2,			// アイテム
		FOOTBALLER = 3,		// 選手（uniform_items のユニフォームで描く）
	}

	public readonly int id;
	public readonly int seq;					// 並び順
	public string text;							// バナーの文言
	public readonly string image;				// 背景画像番号
	public readonly string link;				// 遷移先（シーン名・URL）
	public readonly DisplayType display_type;
	public readonly int display_target_id;		// 秘書・アイテム・選手のID
	public readonly int limit_level;			// 表示する上限クラブレベル（0 = 制限なし）
	public readonly int unlock_content_id;		// 遷移先の解放ステージ
	public readonly int time_zone_type;
	public readonly string start_at;
	public readonly string end_at;
	public readonly string countdown_display_start_at;	// 残り時間を出す期間
	public readonly string countdown_display_end_at;
	public string uniform_items;				// 選手のユニフォーム（JSON）

	/// <summary>選手バナーのユニフォーム</summary>
	[NonSerialized]
	public UniformAvatarInfomation mUniform;

	/// <summary>残り時間を出すバナー（表示期間がある）</summary>
	public bool IsDisplayCountdown
	{
		// Both countdown strings must be non-empty; a banner with only one of them shows no
		// countdown.
		get { return !string.IsNullOrEmpty(countdown_display_start_at) && !string.IsNullOrEmpty(countdown_display_end_at); }
	}

	private TopBannerData()
	{
	}

	protected TopBannerData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
		base.AfterSetup();

		// Banners without uniform JSON keep mUniform null. Because uniform_items is cleared after
		// parsing, a second AfterSetup call leaves the first mUniform in place.
		if (uniform_items != null)
		{
			mUniform = new UniformAvatarInfomation();
			mUniform.player_type = PlayerAvatarType.FieldPlayer;
			// Each part id is read by its own key from the same JSON, and the avatar is always
			// built as a field player.
			mUniform.shirt_id = JsonUtility.getIntValue(uniform_items, "shirt_item_id");
			mUniform.pants_id = JsonUtility.getIntValue(uniform_items, "pants_item_id");
			mUniform.socks_id = JsonUtility.getIntValue(uniform_items, "socks_item_id");
			mUniform.shoes_id = JsonUtility.getIntValue(uniform_items, "shoes_item_id");
			mUniform.gloves_id = JsonUtility.getIntValue(uniform_items, "gloves_item_id");
			uniform_items = null;
		}
	}
}
