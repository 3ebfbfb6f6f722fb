/*
 * Drives a training-screen panel for one owned footballer: fixed labels, level and awakening
 * texts, and a face image rendered from an avatar. SetPlayerParams hands the player to the base
 * ProfileInfo and then to PlayerDataInit. PlayerDataInit looks the id up in GameStateManager,
 * fills the texts and calls CreateAvatarImage, which builds the avatar and asks RenderPlayer for a
 * texture that later arrives in SetFaceImage. Button clicks set flags that the owner polls through
 * GetSelectButton and GetProfileButton, and each read clears its flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using PlayerAvatar;

public class TrainingPlayerDetail : ProfileInfo
{
	public Text e_Lv;						// レベルのText
	public Text e_Awake;					// 覚醒回数
	public Text e_NowExp;					// 現在の経験値
	public Text e_NextExp;					// 次のレベルまでの経験値
	public Text e_PlayerSelectText;			// プレイヤー選択表記
	public Text e_TapPlayerSelect;			// タップしてプレイヤー選択
	public GameObject e_ExpGuage;			// 経験値ゲージ

	public RawImage e_PlayerImage;					// 顔表示用テクスチャ
	public GameObject e_NoDataScreen;				// プレイヤー情報なしの場合のオブジェクト
	public GameObject e_PlayerDataObj;				// プレイヤー情報ありの場合のオブジェクト
	/// <summary>
	/// 0, or an id not in the owned data, means no player, and PlayerDataInit then shows the
	/// no-data object.
	/// </summary>
	public long m_PlayerId;							// プレイヤーID
	private bool m_isSelect;						// 選択ボタン
	private bool m_isProfile;						// プロフィールボタン
	/// <summary>
	/// The single live avatar. CreateAvatarImage destroys the previous one before creating another,
	/// and OnDestroy cleans it up.
	/// </summary>
	private AvatarController m_avatar;

	protected Player m_playerData;
	/// <summary>
	/// Motion and camera used for every render request. They are protected, so subclasses can set
	/// their own shot.
	/// </summary>
	protected string m_renderMotion = "StatusStandA";	// 顔写真表示時のモーション
	protected RenderPlayer.CameraType m_renderCameraType = RenderPlayer.CameraType.TRANING;	// 顔表示用カメラ位置

	// Use this for initialization
	public virtual void Awake()
	{
		string buf = string.Empty;
		
		if(e_TapPlayerSelect != null)
		{
			buf = "MSG_TRAINING_T_PLAYERSELECT";
			buf = TextDataManager.Change(buf);
			e_TapPlayerSelect.text = buf;
		}

		if(e_PlayerSelectText != null)
		{
			buf = "MSG_COMMON_T_PLAYERSELECTION";
			buf = TextDataManager.Change(buf);
			e_PlayerSelectText.text = buf;
		}
	}
	
	public virtual void OnEnable()
	{
		// Clears any click left from before the panel was disabled, so a stale press is not
		// reported after re-enabling.
		m_isSelect = false;
		m_isProfile = false;
	}

	public virtual void SetDisable()
	{
		m_isSelect = false;
		m_isProfile = false;
	}
	
	protected override void OnDestroy()
	{
		// Releases the avatar from CreateAvatarImage. SetFaceImage returns early when
		// e_PlayerImage is null, so clearing it below makes a late render callback leave the image
		// alone.
		if( m_avatar != null )
		{
			m_avatar.CleanAvatar();
		}
		e_PlayerImage = null;
		base.OnDestroy();
	}

	// プレイヤーの名前のセット
	protected override void SetName()
	{
		if( eNameText == null ) return;
		
		string textKey = TextDataManager.Change("MSG_COMMON_T_PLAYERNAME");
		
		// A user-set name takes priority over mName, and both are formatted together with the
		// playing year.
		if (m_player.mUserFootballerName != null)
		{
			eNameText.text = TextFormatter.Format(textKey , m_player.mUserFootballerName, m_player.mPlayingYear);
		}
		else
		{
			eNameText.text = TextFormatter.Format(textKey , m_player.mName, m_player.mPlayingYear);
		}
	}

	// 選択ボタン処理
	public void ClickSelectButton()
	{
		m_isSelect = true;
		Sound.PlayDecideSE();
	}

	// プロフィールボタン処理
	public void ClickProfileButton()
	{
		m_isProfile = true;
		Sound.PlayDecideSE();
	}

	// プレイヤー選択ボタンが押されたかどうかの取得
	public bool GetSelectButton()
	{
		// Read-and-clear, so a caller polling every frame sees each click only once.
		bool buf = m_isSelect;
		m_isSelect = false;
		return buf;
	}

	// プロフィールボタンが押されたかどうかの取得
	public bool GetProfileButton()
	{
		bool buf = m_isProfile;
		m_isProfile = false;
		return buf;
	}

	// プレイヤー選択ウィンドウで選択しなかった場合
	public virtual void SetNoPlayer()
	{
		if (e_NoDataScreen != null)
		{
			e_NoDataScreen.SetActive(true);
		}

		if (e_PlayerDataObj != null)
		{
			e_PlayerDataObj.SetActive(false);
		}

		if (e_PlayerImage != null)
		{
			e_PlayerImage.gameObject.SetActive( false );
		}
	}

	public override void SetPlayerParams(Player _player)
	{
		// Keeps the player, lets the base class fill its profile fields, then loads the
		// owned-footballer data for m_OwnedFootballerID.
		m_playerData = _player;
		base.SetPlayerParams(_player);

		PlayerDataInit(m_playerData.m_OwnedFootballerID);
	}

	public void PlayerDataInit(long playerid)
	{
		// IDの保持
		m_PlayerId = playerid;
		// The face image stays hidden until the render callback supplies a texture.
		e_PlayerImage.gameObject.SetActive( false );

		// 一回所持プレイヤーのチェック
		bool isExistPlayer = false;

		if(m_PlayerId > 0)
		{
			foreach(OwnedFootballerData ownedFootballerData in GameStateManager.mOwnedFootballerData.mValue.Values)
			{
				if(ownedFootballerData.id == m_PlayerId)
				{
					// レベル
					if(e_Lv != null)
					{
						string buf = "MSG_COMMON_T_LEVEL";
						buf = TextDataManager.Change(buf);
						string buf2 = "MSG_COMMON_T_LEVELNUM";
						buf2 = TextDataManager.Change(buf2);
						buf2 = TextFormatter.Format(buf2, (ownedFootballerData.level));
						e_Lv.text = buf + buf2;
					}

					// 覚醒度
					if(e_Awake != null)
					{
						int awakelevel = ownedFootballerData.awake_level;
						string buf = "MSG_COMMON_T_PLAYER_AWAKE";
						buf = TextDataManager.Change(buf);
						buf = TextFormatter.Format(buf, awakelevel);
						e_Awake.text = buf;
						
						// The awakening text is hidden when the awakening level is 0.
						e_Awake.gameObject.SetActive(awakelevel > 0);
					}
					
					int uniformNumber = 0;
					Team playerTeam = TeamManager.mInstance.mPlayerTeam;

					if(playerTeam != null)
					{
						// The team's uniform number is passed on. It stays 0 without a team, and
						// then CreateAvatarImage searches for a number itself.
						uniformNumber = playerTeam.GetUniformNumber(ownedFootballerData.id);
					}
					
					CreateAvatarImage(ownedFootballerData.footballer_id, uniformNumber);

					isExistPlayer = true;
					break;
				}
			}
		}

		// Both objects are toggled from whether the id was found, so a zero or unowned id shows
		// the no-data screen.
		if(e_NoDataScreen != null)
		{
			e_NoDataScreen.SetActive(!isExistPlayer);
		}

		if(e_PlayerDataObj != null)
		{
			e_PlayerDataObj.SetActive(isExistPlayer);
		}
	}
	
	private void CreateAvatarImage(int footballer_id, int uniform_no)
	{
		CommonFootballerData footballer = PcFootballerDataManager.Get(footballer_id);

		if( footballer == null )
		{
			// An unknown footballer id falls back to the entry with id 1, so an avatar can still
			// be built.
			footballer = PcFootballerDataManager.Get(1); 
		}

		AvatarInfomation avatarInfomation = new AvatarInfomation();
		avatarInfomation.SetInfomation(footballer.GetPersonAvatarInfomation());
		
		UniformAvatarInfomation uniformInfo = new UniformAvatarInfomation();
		avatarInfomation.SetInfomation(uniformInfo, footballer.position_id);

		int uniformNumber = uniform_no;
		
		// Only when no number was given: the team's candidate list is tried, and a result of -1
		// falls back to the position's dummy number.
		if(uniformNumber == 0)
		{
			Team playerTeam = TeamManager.GetInstance().mPlayerTeam;
			if(playerTeam != null)
			{
				List<int> candidateNumberList = new List<int>();
				playerTeam.GetUniformNumberList(candidateNumberList);
				uniformNumber = playerTeam.GetUniformNumber(footballer_id, candidateNumberList);
				if(uniformNumber == -1)
				{
					// Uses the data resolved above, including the fallback, so it is set even when
					// the earlier lookup failed.
					CommonFootballerData commonData = footballer;
					uniformNumber = Team.GetDummyIndexInTeam((PositionType)commonData.position_id);
				}
			}
		}
		
		avatarInfomation.uniformNumber = uniformNumber;
		
		// Any earlier avatar is cleaned and destroyed first, so repeated calls do not leave extra
		// avatars under this object.
		if( m_avatar != null )
		{
			m_avatar.CleanAvatar();
			Object.Destroy(m_avatar.gameObject);
			m_avatar = null;
		}

		m_avatar = AvatarController.Create(avatarInfomation, true);

		m_avatar.transform.SetParent(this.transform, false);

		m_avatar.PlayAnimation(AnimationId.F_Halfspeed);
		m_avatar.gameObject.name = footballer.name;
		// Hidden in the scene; the face appears through the rendered texture instead.
		m_avatar.SetVisible(false);

		Transform t = m_avatar.GetComponent<Transform>();
		t.localPosition = Vector3.zero;
		t.localScale = Vector3.one;

		RenderPlayer.RenderSetting renderSetting = new RenderPlayer.RenderSetting();
		renderSetting.mMotion = m_renderMotion;
		renderSetting.mMotionNormalizedTime = 0.5f;
		renderSetting.mCameraType = m_renderCameraType;
		renderSetting.mSize = RenderPlayer.ResolutionSize.SIZE_256;
		
		// SetFaceImage receives the finished texture. The request is queued with Priority.LAST.
		RenderPlayer.mInstance.RenderRequest(m_avatar, renderSetting,SetFaceImage, false, RenderPlayer.Priority.LAST);
	}

	// 顔写真テクスチャ切り替え
	public void SetFaceImage(Texture2D _texture)
	{
		if(e_PlayerImage == null)
		{
			return;
		}

		// The image becomes visible only once a texture has arrived.
		e_PlayerImage.texture = _texture;
		e_PlayerImage.gameObject.SetActive( true );
	}

	public AvatarController GetAvatar()
	{
		Team team = TeamManager.mInstance.mPlayerTeam;
		int no = -1;
		int footballerID = 0;

		// Without an owned entry, footballerID stays 0 and the avatar is returned without updating
		// its number.
		if (GameStateManager.mOwnedFootballerData.mValue.ContainsKey(m_PlayerId))
		{
			footballerID = GameStateManager.mOwnedFootballerData.mValue[m_PlayerId].footballer_id;	
		}

		if(team != null && footballerID != 0)
		{
			List<int>	candidateNumberList = new List<int>();
			team.GetUniformNumberList(candidateNumberList);
			no = team.GetUniformNumber(footballerID, candidateNumberList);

			CommonFootballerData commonData = PcFootballerDataManager.Get(footballerID) ?? PcFootballerDataManager.Get(1);
			// Same rule as CreateAvatarImage: when the team has no listed number, the position's
			// dummy number is used.
			if(no == -1)
			{
				no = Team.GetDummyIndexInTeam((PositionType)commonData.position_id);
			}
			m_avatar.UpdateUniformNumber(no);
		}

		return m_avatar;
	}
}
