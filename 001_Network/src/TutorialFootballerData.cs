/*
 * Describes a tutorial footballer: a CommonFootballerData record with an id and avatar model
 * numbers that can be turned into an OwnedFootballerData. GetOwnedFootballerData first builds a
 * level-1 owned record with zeroed values apart from the five skill ids, then attaches a
 * PcFootballerData made from this record's stats and avatar, and last fills level data, the level
 * cap and dynamic data from the rarity. The two total methods sum field-player and goalkeeper
 * abilities, with toughness counted in both.
 */
using System;
using DataBase;

[Serializable]
public class TutorialFootballerData : CommonFootballerData
{
	public readonly int id;

	//====================================================================================================

	private TutorialFootballerData()
	{
	}

	public TutorialFootballerData(
		int rarity_id,
		A.FootballerPosition position_id,
		int nationality_id,
		string name,
		string playing_year,
		int kick_power,
		int kick_accuracy,
		int heading,
		int speed,
		int toughness,
		int finish,
		int assist,
		int control,
		int vision,
		int tackle,
		int defense,
		int stamina,
		int jump,
		int saving,
		int positioning,
		int reaction,
		int coarching,
		int skill_id1,
		int skill_id2,
		int skill_id3,
		int setplay_skill_id,
		int passive_skill_id,
		PersonAvatarInfomation avatar_info
	) : base(rarity_id, position_id, nationality_id, name, playing_year, kick_power, kick_accuracy, heading, speed, toughness, finish, assist, control, vision, tackle, defense, stamina, jump, saving, positioning, reaction, coarching, skill_id1, skill_id2, skill_id3, setplay_skill_id, passive_skill_id)
	{
		// Only the twelve model numbers listed are copied, and only when avatar_info is non-null;
		// otherwise the model fields keep what the base constructor gave them.
		if (avatar_info != null) {
			this.model_skin_no = avatar_info.skin_id;
			this.model_hair_shape_no = avatar_info.hair_shape_id;
			this.model_hair_texture_no = avatar_info.hair_texture_id;
			this.model_hair_color_no = avatar_info.hair_color_id;
			this.model_face_shape_no = avatar_info.face_shape_id;
			this.model_texture_whole_face_no = avatar_info.face_all_id;
			this.model_texture_wrinkle_no = avatar_info.wrinkle_id;
			this.model_texture_eye_no = avatar_info.eye_id;
			this.model_texture_eyebrow_no = avatar_info.eyebrow_id;
			this.model_texture_mouth_no = avatar_info.mouth_id;
			this.model_texture_beard_no = avatar_info.beard_id;
			this.model_body_no = avatar_info.body_id;
		}
	}

	protected TutorialFootballerData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	//====================================================================================================

	/// <summary>
	/// TutorialFootballerをOwnedFootballerに変換
	/// </summary>
	public OwnedFootballerData GetOwnedFootballerData()
	{
		// Created by SetupOwnedFootballerData through the ref parameter.
		OwnedFootballerData owndata = null;

		// OwnedFootballerData基本項目設定
		SetupOwnedFootballerData(ref owndata);

		// OwnedFootballerDataに選手情報をセット
		if (owndata != null)
		{
			// Built from this record's own ability values and skill ids, with the avatar taken
			// from GetPersonAvatarInfomation.
			PcFootballerData personaldata =
				new PcFootballerData(rarity_id, position_id, nationality_id, name, playing_year, ability_kick_power, ability_kick_accuracy, ability_heading, ability_speed, ability_toughness, ability_finish, ability_assist, ability_control, ability_vision, ability_tackle, ability_deffense, ability_stamina, ability_jump, ability_saving, ability_positioning, ability_reaction, ability_coaching, skill_id1, skill_id2, skill_id3, setplay_skill_id, passive_skill_id, GetPersonAvatarInfomation());
			personaldata.AfterSetup();

			// OwnedFootballerDataの個別の項目に対して入力
			owndata.pcData = personaldata;

			// OwnedFootballerDataの共通の項目に対して入力する
			owndata.commonData = owndata.pcData;

			// commonData points to the same PcFootballerData object as pcData.
			if (owndata.commonData != null)
			{
				// 必要な選手情報をセット
				owndata.levelData = FootballerLevelDataManager.Get(owndata.commonData.rarity_id, owndata.level);
				// Level data uses level 1 set in SetupOwnedFootballerData; the cap is read from
				// UnlimitedLevelMax by rarity_id, so the rarity must exist there.
				owndata.LimitedLevelMax	= FootballerLevelDataManager.Instance.UnlimitedLevelMax[owndata.commonData.rarity_id];
				// Built last from owndata, after pcData, commonData, levelData and LimitedLevelMax
				// are set.
				owndata.dynamicData		= new DynamicFootballerData(owndata);
			}
		}

		return owndata;
	}


	/// <summary>
	/// PersonAvatarInfomationクラスにセット
	/// </summary>
	public override PersonAvatarInfomation GetPersonAvatarInfomation()
	{
		// A new object on each call, so changing it does not touch this record's model fields;
		// body_size comes from model_body_size.
		return new PersonAvatarInfomation()
		{
			skin_id				= model_skin_no,
			hair_shape_id		= model_hair_shape_no,
			hair_texture_id		= model_hair_texture_no,
			hair_color_id		= model_hair_color_no,
			face_shape_id		= model_face_shape_no,
			face_all_id			= model_texture_whole_face_no,
			wrinkle_id			= model_texture_wrinkle_no,
			eye_id				= model_texture_eye_no,
			eyebrow_id			= model_texture_eyebrow_no,
			mouth_id			= model_texture_mouth_no,
			beard_id			= model_texture_beard_no,
			body_id				= model_body_no,
			body_size			= model_body_size
		};
	}


	/// <summary>
	/// OwnedFootballerの基本項目を設定
	/// </summary>
	void SetupOwnedFootballerData(ref OwnedFootballerData ownData)
	{
		// Owned id comes from this record's id, with OwnedFootballerType.Pc; all other values
		// below are 1 or 0 except the skill ids.
		ownData = new OwnedFootballerData(this.id, 0, OwnedFootballerType.Pc, 0);

		//管理
		ownData.level							= 1;		/// Lv
		ownData.experience						= 0;		/// 経験値現在量
		ownData.level_experience				= 0;		/// 選手1体あたりの経験値現在量
		ownData.limit_break						= 0;		/// 限界突破値

		//努力値
		ownData.ability_bonus_point				= 0;		/// 能力ボーナス値
		ownData.ability_finish					= 0;		/// ゴール力
		ownData.ability_heading					= 0;		/// ヘディング力
		ownData.ability_control					= 0;		/// トラップ
		ownData.ability_assist					= 0;		/// アシスト力
		ownData.ability_vision					= 0;		/// スルーパス
		ownData.ability_deffense				= 0;		/// ディフェンス力
		ownData.ability_tackle					= 0;		/// タックル力
		ownData.ability_kick_power				= 0;		/// キック力
		ownData.ability_kick_accuracy			= 0;		/// キックの安定性
		ownData.ability_speed					= 0;		/// 機動力
		ownData.ability_toughness				= 0;		/// 粘り強さ
		ownData.ability_stamina					= 0;		/// スタミナ
		ownData.ability_saving					= 0;		/// 防御力
		ownData.ability_jump					= 0;		/// ジャンプ力
		ownData.ability_positioning				= 0;		/// キーパリング力
		ownData.ability_reaction				= 0;		/// 反射神経
		ownData.ability_coaching				= 0;		/// 指揮力

		//その他
		ownData.other_trade						= 0;		/// トレード可・不可
		ownData.other_is_cup_helper				= 0;		/// サポート状態
		ownData.other_protect					= 0;		/// 保護状態
		ownData.other_abroad					= 0;		/// 留学状態
		ownData.other_can_present				= 0;		/// 贈与可能フラグ
		ownData.other_can_trade					= 0;		/// マーケット出品可能フラグ

		// The skill ids come from this record, while the matching skill ball item ids below stay
		// 0.
		ownData.skill_id1						= this.skill_id1;		/// スキル1
		ownData.skill_id2						= this.skill_id2;		/// スキル2
		ownData.skill_id3						= this.skill_id3;		/// スキル3
		ownData.setplay_skill_id				= this.setplay_skill_id;		/// セットプレイスキル
		ownData.passive_skill_id				= this.passive_skill_id;		/// パッシブスキル

		ownData.skill_ball_item_id1				= 0;		/// スキルに使用しているスキルボールのアイテムID
		ownData.skill_ball_item_id2				= 0;		/// スキルに使用しているスキルボールのアイテムID
		ownData.skill_ball_item_id3				= 0;		/// スキルに使用しているスキルボールのアイテムID
		ownData.setplay_skill_ball_item_id		= 0;		/// セットプレイスキルに使用しているスキルボールのアイテムID
		ownData.passive_skill_ball_item_id		= 0;		/// パッシブスキルに使用しているスキルボールのアイテムID
	}
	
	/// <summary>
	/// フィールドプレイヤーの能力トータルを取得
	/// </summary>
	public int GetFieldPlayerTotalParam()
	{
		// Example: twelve field abilities at 50 each give 600; jump, saving, positioning, reaction
		// and coaching are left out.
		return ability_finish
			+ ability_heading
			+ ability_control
			+ ability_speed
			+ ability_tackle
			+ ability_assist
			+ ability_vision
			+ ability_deffense
			+ ability_stamina
			+ ability_kick_power
			+ ability_kick_accuracy
			+ ability_toughness;
	}

	/// <summary>
	/// GKの能力トータルを取得
	/// </summary>
	public int GetGoalKeeperTotalParam()
	{
		// Toughness counts here and in the field-player total; the other five are goalkeeper-only.
		// Example: all six at 40 give 240.
		return ability_saving
			+ ability_jump
			+ ability_reaction
			+ ability_positioning
			+ ability_coaching
			+ ability_toughness;
	}
}
