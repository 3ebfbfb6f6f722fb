/*
 * Fills one footballer card for a SkillBallDialog and handles its two buttons. SetParam stores the
 * dialog and the owned footballer record. When the record is not null, it writes position art,
 * rarity, nationality, name, level, power, awakening and stars into the serialized widgets.
 * Tapping the card builds a temporary GoalKeeper or FieldPlayer under this panel, attaches an
 * AvatarController to it and opens a ProfileWindow; closing that window deletes the window and
 * destroys the temporary object. Both button handlers read the record stored by SetParam, so
 * SetParam must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using PlayerAvatar;

// ミサ消しぽんのアイテムパネルクラス
public class ItemUseMisaEraserPanel : MonoBehaviour
{
	[SerializeField]
	public RawImage ePosition = null;		// ポジション用のRawImage
	/// <summary>
	/// Indexed directly by the footballer's position_id in SetParam, so every position_id value
	/// must be a valid index into this array.
	/// </summary>
	[SerializeField]
	public Texture[] ePositionTex = new Texture[5];	// ポジション用のテクスチャ
	[SerializeField]
	public RawImage eRareImage;			// レアリティ（トレカ版）のRawImage
	[SerializeField]
	public RawImage eNationality = null;	// 国籍用のRawImage
	/// <summary>
	/// One star per rarity step; SetParam shows the first rarity_id entries and hides the rest.
	/// </summary>
	[SerializeField]
	public Image[] eRareStar = new Image[7];// レアリティ用のImage
	[SerializeField]
	public Text ePlayerNameText = null;	// プレイヤー名のTextコンポーネント
	[SerializeField]
	public Text eLevelText = null;			// レベルのTextコンポーネント
	[SerializeField]
	public Text ePlayerPowerText = null;	// 戦力値のTextコンポーネント
	[SerializeField]
	public Text eAwakeText = null;		// 覚醒値のTextコンポーネント
	[SerializeField]
	public GameObject eBtnOk = null;
	[SerializeField]
	public Text eBtnOkText = null;

	/// <summary>
	/// Set by SetParam and read by both button handlers and by the subclass; it stays null until
	/// SetParam receives a record.
	/// </summary>
	protected OwnedFootballerData mOwnedFootballerData = null;
	// スキル選択ダイアログ
	private SkillBallDialog mSkillBallDialog = null;

	/// <summary>
	/// Avatar built by the last tap on the card; the ProfileWindow close callback destroys its
	/// GameObject, which is the temporary player object, and clears this field.
	/// </summary>
	PlayerAvatar.AvatarController	m_avatar = null;


	void Start () {
	}
	void Update () {
	}

	// パネルを初期化
	public virtual void SetParam(SkillBallDialog skillBallDialog, OwnedFootballerData data)
	{
		mSkillBallDialog = skillBallDialog;

		// With a null record the dialog is still stored, but every widget keeps its previous
		// content because nothing below runs.
		mOwnedFootballerData = data;

		// ユーザーデータ
		if (mOwnedFootballerData != null)
		{
			// ポジション
			ePosition.texture = ePositionTex[(int)mOwnedFootballerData.commonData.position_id];

			// レアリティ画像（シリアル番号付き）
			if(GameCommonManager.SetRarityShortImage(eRareImage.gameObject,mOwnedFootballerData.commonData.other_pc_footballers_specialty_id) == false)
			{
				// When SetRarityShortImage returns false the rarity widget is hidden; a true
				// result leaves its active state unchanged.
				eRareImage.gameObject.SetActive(false);
			}
			// 国籍
			GameCommonManager.SetNationalityImage(eNationality.gameObject,mOwnedFootballerData.commonData.nationality_id,true);

			// プレイヤー名
			ePlayerNameText.text = string.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), mOwnedFootballerData.commonData.name,mOwnedFootballerData.commonData.playing_year);

			// レベル
			eLevelText.text = TextDataManager.Change("MSG_COMMON_T_LEVEL") + string.Format(TextDataManager.Change("MSG_COMMON_T_LEVELNUM"), mOwnedFootballerData.level.ToString());
			// 戦力値
			ePlayerPowerText.text = string.Format(TextDataManager.Change("MSG_ITEM_T_PLAYERPOWER"), mOwnedFootballerData.GetTotal().ToString());
			// 覚醒値
			if(eAwakeText != null)
			{
				eAwakeText.text = string.Format( TextDataManager.Change("MSG_COMMON_T_PLAYER_AWAKE"), mOwnedFootballerData.awake_level.ToString());
				// The awakening text is always written but only shown when awake_level is above
				// zero, e.g. level 0 hides it and level 2 shows it.
				eAwakeText.gameObject.SetActive(mOwnedFootballerData.awake_level > 0);
			}
			
			// 星型画像
			for( int starIndex = 0; starIndex < eRareStar.Length; starIndex ++)
			{
				Image img = eRareStar[starIndex];
				// Stars below rarity_id are shown: with rarity_id 3, indexes 0 to 2 are active and
				// 3 to 6 hidden; a rarity_id above the array length shows every star.
				if(starIndex < mOwnedFootballerData.commonData.rarity_id)
				{
					img.gameObject.SetActive(true);
				}
				else
				{
					img.gameObject.SetActive(false);
				}
			}
			// A missing OK label is skipped rather than treated as an error.
			if(eBtnOkText != null)
			{
				eBtnOkText.text = TextDataManager.Change("MSG_COMMON_B_SELECT");
			}
		}
	}
	
	// パネルが押された
	public void OnButtonClickPanel()
	{
		// Expects SetParam to have stored a non-null record; if InstantiateProfileWindow returns
		// null, nothing is built.
		ProfileWindow profileWindow = ProfileWindow.InstantiateProfileWindow();
		Player player = null;
		if (profileWindow != null)
		{
			// 読み込んだら値をセット
			if(mOwnedFootballerData.commonData.IsGoalKeeper)
			{
				// Both branches create a child GameObject under this panel, and its name is later
				// replaced by the footballer's name.
				GameObject obj = new GameObject("Field Player");
				obj.transform.SetParent(this.transform, false);
				GoalKeeper gk = obj.AddComponent<GoalKeeper>();
				// パラメータを渡す
				gk.SetParameter(mOwnedFootballerData);
				// The goalkeeper gets its values through SetParameter with only the position id
				// set by hand, while the field player branch fills each field explicitly before
				// calling SetParameter.
				gk.mPositionID = (int)mOwnedFootballerData.commonData.position_id;
				
				gk.gameObject.tag = "Goal Keeper";
				
				player = gk;
			}
			else
			{
				GameObject obj = new GameObject("Field Player");
				obj.transform.SetParent(this.transform, false);
				FieldPlayer	fp = obj.AddComponent<FieldPlayer>();
				fp.mPositionID = (int)mOwnedFootballerData.commonData.position_id;
				fp.mMaxLevel = FootballerLevelDataManager.GetLevelMax(mOwnedFootballerData.commonData.rarity_id, mOwnedFootballerData.limit_break);	// 別テーブルからレベルマックスを取得
				fp.mCurrentLevel = mOwnedFootballerData.level;
				// Current experience and allocatable points are set to zero here, before
				// SetParameter runs below.
				fp.mCurrentEXP = 0;
				fp.mNeededEXP = FootballerLevelDataManager.Get(mOwnedFootballerData.commonData.rarity_id, mOwnedFootballerData.level).experience;
				fp.mAllocatablePt = 0;
				
				fp.m_PcFootballerID = (int)mOwnedFootballerData.id;
				
				fp.mName = mOwnedFootballerData.commonData.name;
				fp.mPlayingYear = mOwnedFootballerData.commonData.playing_year;
				fp.mWeight = mOwnedFootballerData.commonData.weight;
				fp.mNationalityID = mOwnedFootballerData.commonData.nationality_id;
				
				// Slots 0 to 2 take the three skills from the common data and slot 3 the set-play
				// skill; the passive skill goes through SetPassiveSkill instead.
				fp.mSkillIdByName[0] = mOwnedFootballerData.commonData.skill_id1;
				fp.mSkillIdByName[1] = mOwnedFootballerData.commonData.skill_id2;
				fp.mSkillIdByName[2] = mOwnedFootballerData.commonData.skill_id3;
				fp.mSkillIdByName[3] = mOwnedFootballerData.commonData.setplay_skill_id;
				fp.SetPassiveSkill(mOwnedFootballerData.commonData.passive_skill_id);
				
				// パラメータ値
				fp.SetParameter(mOwnedFootballerData);
				// 配置
				fp.Positioning(0);
				
				fp.tag = "Field Player";
				
				player = fp;
			}

			// 取得したプレイヤー情報からアバター情報を作る
			AvatarInfomation introAvatarInfo = new AvatarInfomation();

			// プロフィール情報のコピー
			introAvatarInfo.SetInfomation(mOwnedFootballerData.commonData.GetPersonAvatarInfomation());
			// 固定のユニフォーム情報を作成
			UniformAvatarInfomation uniformInfo = new UniformAvatarInfomation();
			// Applies a default UniformAvatarInfomation for the footballer's position; the switch
			// below then overrides the uniform number.
			introAvatarInfo.SetInfomation(uniformInfo, mOwnedFootballerData.commonData.position_id);
			// 背番号が固定な所は背番号も修正
			switch (mOwnedFootballerData.commonData.position_id)
			{
				// Fixed shirt numbers per position: FW 9, MF 7, DF 5, GK 1; any other position
				// keeps the number set by the uniform info.
				case A.FootballerPosition.FW:
					introAvatarInfo.uniformNumber = 9;
					break;

				case A.FootballerPosition.MF:
					introAvatarInfo.uniformNumber = 7;
					break;

				case A.FootballerPosition.DF:
					introAvatarInfo.uniformNumber = 5;
					break;

				case A.FootballerPosition.GK:
					introAvatarInfo.uniformNumber = 1;
					break;
			}

			// アバター生成
			m_avatar = player.gameObject.AddComponent<PlayerAvatar.AvatarController>();
			// The AvatarController sits on the player object, so destroying m_avatar.gameObject
			// later removes the GoalKeeper or FieldPlayer as well.
			m_avatar.mInfomation.CopyFrom(introAvatarInfo);
			m_avatar.Generate(false, PlayerAvatar.AvatarController.AccessFlag.Normal);
			// デフォルトモーションで初期化
			m_avatar.PlayAnimation(PlayerAvatar.AnimationId.F_StandB, PlayMode.StopSameLayer);

			// fp オブジェクト名をアバター側へ委譲する
			m_avatar.gameObject.name = mOwnedFootballerData.commonData.name;
			
			// The window is activated before Init receives the player and the close callback.
			profileWindow.gameObject.SetActive(true);
			profileWindow.Init(player, (p) =>
			                   {
				// On close the window is deleted first, then the avatar object is destroyed and
				// the field cleared, so a later tap builds a fresh player.
				ProfileWindow.DeleteProfileWindow(profileWindow);
				if(m_avatar != null)
				{
					GameObject.Destroy(m_avatar.gameObject);
					m_avatar = null;
				}
			}, ProfileWindow.Type.POINT_ERASER);
		}
	}
	// 決定ボタンが押された
	public void OnButtonClickOk()
	{
		// 指定されたプレイヤーでスキルの決定
		mSkillBallDialog.OnButtonClickFootballer((int)mOwnedFootballerData.id);
	}
}
