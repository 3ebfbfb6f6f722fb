/*
 * Fills a Unity screen about the player's teacher club from the state held in the InviteManager
 * singleton, and handles the screen's buttons. Start marks the component initialised and calls
 * Init, which starts the campaign telop, writes the localized labels and then calls setParam to
 * show the teacher's club data and the reward tied to the player's own level. A reward footballer
 * is drawn by building a hidden avatar in CreateAvatarImage and handing it to RenderPlayer, whose
 * callback SetFaceImage swaps in the texture and destroys the avatar. Cancel and friend requests
 * run as a confirm dialog, then a server message, then callbackMessage, which shows the follow-up
 * dialog; after a cancel, the teacher data is fetched again, stored in InviteManager, and the
 * scene is asked to change window.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using Network;

using UnityEngine;
using UnityEngine.UI;

	//--------------------------------------------------------
	// 指導者一覧表示 
	//--------------------------------------------------------
	public class TeacherAndStudent : MonoBehaviour
	{
		/// <summary>
		/// Indexes e_TeacherPanelTitle and e_TeacherPanelText, with NUM as the array length, so a
		/// new entry must go before NUM and, if it has a title, needs a key at the same position in
		/// TEACHER_PANEL_TEXT.
		/// </summary>
		public enum TeacherType
		{
			DISCIPLE = 0,
			ACHIEVEMENT,
			HOMETOWN,
			UNION,
			LOGIN,
			GREETING,

			NUM,
		}

		/// <summary>
		/// Indexes the reward panel arrays and REWARD_PANEL_TEXT; NUM sizes them.
		/// </summary>
		public enum RewardType
		{
			CONTITIONS = 0,
			REWARD,

			NUM,
		}

		/// <summary>
		/// Assigned in the Inspector; Init and setParam index these arrays directly by enum value,
		/// so each needs at least NUM slots, though any slot may be null and is then skipped.
		/// </summary>
		public Text[] e_TeacherPanelTitle = new Text[(int)TeacherType.NUM];
		public Text[] e_TeacherPanelText = new Text[(int)TeacherType.NUM];
		public Text[] e_RewardPanelTitle = new Text[(int)RewardType.NUM];
		public Text[] e_RewardPanelText = new Text[(int)RewardType.NUM];


		/// <summary>
		/// Title keys in TeacherType order. There are five, one for each type from DISCIPLE to
		/// LOGIN and none for GREETING, which matches the Init loop stopping before GREETING.
		/// </summary>
		private static string[] TEACHER_PANEL_TEXT = new string[]
			{
				"MSG_FOLLOWINFO_T_INFO4",
				"MSG_CLUBINFO_T_ITEM_TITLENAME",
				"MSG_CLUBINFO_T_ITEM_HOMETOWN",
				"MSG_CLUBINFO_T_ITEM_UNIONNAME",
				"MSG_CLUBINFO_T_FINALPLAY",
			};

		/// <summary>
		/// The array is sized by RewardType.NUM, so adding a RewardType without adding a key here
		/// fails to compile.
		/// </summary>
		private static string[] REWARD_PANEL_TEXT = new string[(int)RewardType.NUM]
			{
				"MSG_FOLLOWINFO_T_TEXT4",
				"MSG_FOLLOWINFO_T_TEXT2",
			};


		//----------------------------------------
		// キャンペーンお知らせ
		//----------------------------------------
		public readonly static string[] mCampaignTypeTbl = {
		"CAMPAIGN_TYPE_DISCIPLE_AWARD_UP",/// 指導者報酬アップ.
		"CAMPAIGN_TYPE_DISCIPLE_TELOP",		/// 指導者テロップ.
		};

		public InviteScene e_InviteScene;

		public CampaignTelopScroll e_CampaignTelopScroll;
		public Text e_TitleText;
		public Text e_TeacherSubTitleText;
		public GameObject e_EmblemObj;
		public GameObject e_NationalityObj;
		public Text e_ClubNameText;
		public Text e_ShortClubNameText;
		public Text e_LevelText;
		public NickNamePanel e_NickNamePanel;
		public Text e_CheerSubTitleText;
		public Text e_CheerHistoryText;
		public Text e_RewardSubTitleText;
		public Text e_RewardHistoryText;
		public GameObject e_ItemBase;
		public GameObject e_ItemObj;
		public GameObject e_PlayerBase;
		public RawImage e_PlayerImage;
		public Text e_ResolutionBtnText;
		public Text e_ClubBtnText;
		public Text e_FriendBtnText;
		public Text e_RewardBtnText;

		/// <summary>
		/// Set in Start just before Init runs, and read through IsInit; Init itself never sets it,
		/// so calling Init directly from elsewhere leaves it false.
		/// </summary>
		private bool m_isInit = false;
		/// <summary>
		/// The single avatar built for the reward portrait; CreateAvatarImage destroys any previous
		/// one before making a new one, and SetFaceImage destroys it once the render is delivered.
		/// </summary>
		private PlayerAvatar.AvatarController m_avatar = null;

		public bool IsInit()
		{
			return m_isInit;
		}


		/// <summary>
		/// キャンペーンAPI呼び出し完了.
		/// </summary>
		private void campaignInit()
		{
			// Clears the scroll first so that a repeated Init does not stack entries, then
			// registers the campaign types from mCampaignTypeTbl and the default information text
			// before starting at index 0.
			e_CampaignTelopScroll.AllClear();
			e_CampaignTelopScroll.AddType(mCampaignTypeTbl);
			e_CampaignTelopScroll.AddString(TextDataManager.Change("MSG_FOLLOWINFO_T_INFORMATION"));


			/// キャンペーンお知らせ 起動.
			e_CampaignTelopScroll.startTelop(0);

		}

		void Awake()
		{

		}

		void Start()
		{
			m_isInit = true;
			Init();
		}

		void Update()
		{
			if (!this.gameObject.activeInHierarchy)
			{
				return;
			}
		}

		//----------------------------------------------------------------
		public void Init()
		{
			Sound.Play(Sound.BGM.ID_001, true);/// 共通音.

			campaignInit();

			if (e_TitleText != null)
			{
				e_TitleText.text = TextDataManager.Change("MSG_FOLLOW_T_TITLE");
			}
			if (e_TeacherSubTitleText != null)
			{
				e_TeacherSubTitleText.text = TextDataManager.Change("MSG_FOLLOWINFO_T_FOLLOW1");
			}
			// Stops before GREETING because TEACHER_PANEL_TEXT holds only the five keys from
			// DISCIPLE to LOGIN.
			for (int i = 0; i < (int)TeacherType.GREETING; i++)
			{
				if (e_TeacherPanelTitle[i] != null)
				{
					e_TeacherPanelTitle[i].text = TextDataManager.Change(TEACHER_PANEL_TEXT[i]);
				}
			}
			if (e_CheerSubTitleText != null)
			{
				e_CheerSubTitleText.text = TextDataManager.Change("MSG_SUPPORTLOG_T_TITLE");
			}
			if (e_RewardSubTitleText != null)
			{
				e_RewardSubTitleText.text = TextDataManager.Change("MSG_FOLLOWINFO_T_PRESENT");
			}
			if (e_RewardHistoryText != null)
			{
				e_RewardHistoryText.text = TextDataManager.Change("MSG_FOLLOWINFO_T_TEXT1");
			}
			for (int i = 0; i < (int)RewardType.NUM; i++)
			{
				if (e_RewardPanelTitle[i] != null)
				{
					e_RewardPanelTitle[i].text = TextDataManager.Change(REWARD_PANEL_TEXT[i]);
				}
			}
			if (e_ResolutionBtnText != null)
			{
				e_ResolutionBtnText.text = TextDataManager.Change("MSG_FOLLOWINFO_B_UNFOLLOW");
			}
			if (e_ClubBtnText != null)
			{
				e_ClubBtnText.text = TextDataManager.Change("MSG_FOLLOWINFO_B_MENTOR_CLUBINFO");
			}
			if (e_FriendBtnText != null)
			{
				e_FriendBtnText.text = TextDataManager.Change("MSG_COMMON_B_FRIENDSAPPLICATION");
			}
			if (e_RewardBtnText != null)
			{
				e_RewardBtnText.text = TextDataManager.Change("MSG_FOLLOWINFO_B_AWARDSLIST");
			}
			// Data-driven fields are filled after the fixed labels; setParam returns at once when
			// InviteManager has no teacher, leaving only the labels above.
			this.setParam();
		}
		//----------------------------------------------------------------
		// ヘルプボタン押し
		//----------------------------------------------------------------
		public void OnButtonClickHelp()
		{
			HelpDefine.HelpID tag = HelpDefine.HelpID.help_119;
			StartCoroutine(HelpWindowManager.mInstance.Open(tag));
		}
		//----------------------------------------------------------------
		// 解消確認ボタン押し
		//----------------------------------------------------------------
		public void OnButtonClickResolution()
		{
			Sound.PlayDecideSE();
			this.procCancelDiscipleDialog();
		}
		//----------------------------------------------------------------
		// 教え子クラブ一覧ボタン押し
		//----------------------------------------------------------------
		public void OnButtonClickClub()
		{
			// With no teacher loaded the button does nothing, not even the decide sound.
			InviteManager invg = InviteManager.Instance;
			if (invg.mTeacherUser == null)
			{
				return;
			}
			Sound.PlayDecideSE();
			// CreateInstance is followed by an IsInstance check, so the club window is only shown
			// and filled when an instance exists.
			ClubInformation.CreateInstance();
			if (ClubInformation.IsInstance)
			{
				ClubInformation.Instance.SetActive(true);
				ClubInformation.Instance.SetOtherClubInfo(invg.mTeacherUser);
			}
		}
		//----------------------------------------------------------------
		// 友達になるボタン押し
		//----------------------------------------------------------------
		public void OnButtonClickFriend()
		{
			Sound.PlayDecideSE();
			this.procFriendDialog();
		}

		//----------------------------------------------------------------
		// 教え子報酬一覧ボタン押し
		//----------------------------------------------------------------
		public void OnButtonClickReward()
		{
			Sound.PlayDecideSE();
			// The web view opens only when both the URL type constant and a matching URL entry
			// exist; otherwise the press only plays the decide sound.
			if (GameConstantDataManager.Get("URL_WEBVIEW_TYPE_DISCIPLE_AWARD") != null)
			{
				WebViewUrlData urlData = WebViewUrlDataManager.GetUrlFromUrlType(
					GameStateManager.mUserData.mValue.division_id, 
					GameStateManager.mUserRegionGroup,
					GameConstantDataManager.Get("URL_WEBVIEW_TYPE_DISCIPLE_AWARD").intValue,
					true);
				if (urlData != null)
				{
					string url = urlData.GetURL();
					DialogManager.mInstance.CallWebViewDialog(
						WebViewDialog.ButtonType.Close,
						TextDataManager.Change("MSG_WEBCOMMON_T_TITLE_AWARDINFO"),
						string.Empty,
						url,
						false,
						delegate(Dialog dialog, int result)
						{
							//閉じるだけなので、処理無し.
						});
				}
			}
		}


		//----------------------------------------------------------------
		// ステータスのセット
		//----------------------------------------------------------------
		private void setParam()
		{
			InviteManager invg = InviteManager.Instance;
			if (invg.mTeacherUser == null)
			{
				return;
			}
			
			// クラブ名セット
			if (e_ClubNameText != null)
			{
				e_ClubNameText.text = invg.mTeacherUser.club_name;
			}
			if (e_ShortClubNameText != null)
			{
				e_ShortClubNameText.text = invg.mTeacherUser.short_club_name;
			}
			// クラブエンブレム画像セット
			if (e_EmblemObj != null)
			{
				GameCommonManager.SetEmblemItemImage(
					e_EmblemObj,
					invg.mTeacherUser.emblem_item_id,
					true
				);
			}
			// クラブ国旗画像セット
			if (e_NationalityObj != null)
			{
				GameCommonManager.SetNationalityImage(
					e_NationalityObj,
					invg.mTeacherUser.nationality_id,
					true
				);
			}
			// 教え子数セット
			if (e_TeacherPanelText[(int)TeacherType.DISCIPLE] != null)
			{
				e_TeacherPanelText[(int)TeacherType.DISCIPLE].text = invg.mStudentCount.ToString();
			}
			// 称号セット
			NickNameData nickNameData = NickNameDataManager.Get(invg.mTeacherUser.nickname_id);
			e_NickNamePanel.Init(nickNameData);
			// 出身地セット
			if (e_TeacherPanelText[(int)TeacherType.HOMETOWN] != null)
			{
				HometownData hometown = HometownDataManager.Get(invg.mTeacherUser.hometown_id);
				// An unknown hometown id leaves the panel text as it was in the scene.
				if (hometown != null)
				{
					e_TeacherPanelText[(int)TeacherType.HOMETOWN].text = string.Format(TextDataManager.Change("MSG_CLUBINFO_T_HOMENAME"), hometown.name);
				}
			}
			// 所属ユニオンセット
			if (e_TeacherPanelText[(int)TeacherType.UNION] != null)
			{
				e_TeacherPanelText[(int)TeacherType.UNION].text = string.Format(TextDataManager.Change("MSG_CLUBINFO_T_UNIONTEAMNAME"), invg.mTeacherUser.guild_name);
			}
			// 最終プレイ履歴セット
			if (e_TeacherPanelText[(int)TeacherType.LOGIN] != null)
			{
				// played_at is a string parsed with DateTime.Parse, converted to local time, and
				// shown as a date and a time, each formatted with the game's own patterns.
				DateTime dateTime = LocalTimeZone.ConvertToLocalTime(
					DateTime.Parse(invg.mTeacherUser.played_at)
				);
				string date = dateTime.ToString(GameCommonManager.GetYMD(GameCommonManager.YMDType.NORMAL));
				string time = dateTime.ToString(GameCommonManager.GetHMS(false));

				e_TeacherPanelText[(int)TeacherType.LOGIN].text = string.Format(TextDataManager.Change("MSG_CLUBINFO_T_FINALPLAY_NUM"), date, time);
			}
			// 挨拶セット
			if (e_TeacherPanelText[(int)TeacherType.GREETING] != null)
			{
				ClubPhraseData clubPhreseData = ClubPhraseDataManager.Get(invg.mTeacherUser.club_phrase_id);
				if (clubPhreseData != null)
				{
					e_TeacherPanelText[(int)TeacherType.GREETING].text = string.Format(TextDataManager.Change("MSG_COMMON_T_SALUTATIONNUM"), clubPhreseData.phrase);
				}
			}
			// レベルセット
			if (e_LevelText != null)
			{
				e_LevelText.text = invg.mTeacherUser.level.ToString();
			}
			// 応援履歴セット
			if (e_CheerHistoryText != null)
			{
				// A null history shows the "not yet" text instead of a time.
				if (invg.mCheeringHistory != null)
				{
					DateTime dateTime = LocalTimeZone.ConvertToLocalTime(
						DateTime.Parse(invg.mCheeringHistory.cheer_time)
					);
					string date = dateTime.ToString(GameCommonManager.GetYMD(GameCommonManager.YMDType.NORMAL));
					string time = dateTime.ToString(GameCommonManager.GetHMS(false));

					e_CheerHistoryText.text = string.Format(TextDataManager.Change("MSG_SUPPORTLOG_T_TIME"), date, time);
				}
				else
				{
					e_CheerHistoryText.text = TextDataManager.Change("MSG_SUPPORTLOG_T_NOTYET");
				}
			}
			// 報酬一覧セット
			if (TeacherAwardDataManager.Count == 0)
			{
				TeacherAwardDataManager.Instance.Load(-1);
			}
			// The award is chosen by the viewing player's own level from GameStateManager, not by
			// the teacher's level.
			TeacherAwardData awardData = TeacherAwardDataManager.GetDiscipleAward(GameStateManager.mUserData.mValue.level);
			if (awardData != null)
			{
				if (e_RewardPanelText[(int)RewardType.CONTITIONS] != null)
				{
					e_RewardPanelText[(int)RewardType.CONTITIONS].text = string.Format(TextDataManager.Change("MSG_FOLLOWINFO_T_TEXT5"), awardData.award_value);
				}
				// Both visual slots are hidden first; the branches below turn on at most the one
				// that fits the award's type.
				if (e_ItemBase != null) e_ItemBase.SetActive(false);
				if (e_PlayerBase != null) e_PlayerBase.SetActive(false);
				// 報酬アイテムセット
				string itemName = string.Empty;
				int itemCnt = 0;
				// Only the first entry of the award item list is shown. If the list is empty, or
				// the entry's target type is none of the three handled, itemName stays empty and
				// itemCnt stays 0, so the reward text is formatted with an empty name and 0.
				if (awardData.m_TeacherAwardItemList != null && awardData.m_TeacherAwardItemList.Count > 0)
				{
					int target_type = awardData.m_TeacherAwardItemList[0].target_type;
					int target_value = awardData.m_TeacherAwardItemList[0].target_value;
					if (target_type == GameConstantDataManager.Get("TARGET_TYPE_ITEM").intValue)
					{
						// The substituted id is used for the name lookup, while the icon below is
						// set from the raw target_value.
						int id = SubstituteItemDataManager.Substitute(target_value);
						ItemData itemData = ItemDataManager.Get(id);
						if (itemData != null)
						{
							itemName = itemData.name;
							itemCnt = (int)awardData.m_TeacherAwardItemList[0].cnt;
						}
						// The item slot is shown even when no item data was found; in that case
						// the name stays empty and the count 0.
						if (e_ItemBase != null) e_ItemBase.SetActive(true);
						if (e_ItemObj != null)
						{
							GameCommonManager.SetItemImage(e_ItemObj,
							awardData.m_TeacherAwardItemList[0].target_value);
						}
					}
					else if (target_type == GameConstantDataManager.Get("TARGET_TYPE_PC_FOOTBALLER").intValue)
					{
						int playerId = SubstituteFootballerDataManager.Substitute(target_value);
						PcFootballerData pfData = PcFootballerDataManager.Get(playerId);
						if (pfData != null)
						{
							itemName = pfData.name;
							itemCnt = (int)awardData.m_TeacherAwardItemList[0].cnt;
						}
						if (e_PlayerBase != null) e_PlayerBase.SetActive(true);
						// The avatar is requested even if pfData is null; CreateAvatarImage then
						// falls back to footballer id 1.
						StartCoroutine(CreateAvatarImage(playerId));
					}
					else if (target_type == GameConstantDataManager.Get("TARGET_TYPE_MAX_FOOTBALLER").intValue)
					{
						// A max-footballer entry points at a PC footballer through
						// pc_footballer_id, which is substituted as in the plain footballer case;
						// unlike that case, the avatar is only built when the footballer data is
						// found.
						MaxFootballerData mfData = MaxFootballerDataManager.Get(target_value);
						if (mfData != null)
						{
							int pcId = SubstituteFootballerDataManager.Substitute(mfData.pc_footballer_id);
							PcFootballerData pfData = PcFootballerDataManager.Get(pcId);
							if (pfData != null)
							{
								itemName = pfData.name;
								itemCnt = (int)awardData.m_TeacherAwardItemList[0].cnt;
								if (e_PlayerBase != null) e_PlayerBase.SetActive(true);
								StartCoroutine(CreateAvatarImage(pcId));
							}
						}
					}
				}
				if (e_RewardPanelText[(int)RewardType.REWARD] != null)
				{
					e_RewardPanelText[(int)RewardType.REWARD].text = string.Format(TextDataManager.Change("MSG_COMMON_T_ITEMNAME_NUM"), itemName, itemCnt);
				}
			}
			else
			{
				// With no award for the level, both reward texts are cleared, while the item and
				// player slots keep whatever state they had.
				if (e_RewardPanelText[(int)RewardType.CONTITIONS] != null)
				{
					e_RewardPanelText[(int)RewardType.CONTITIONS].text = string.Empty;
				}
				if (e_RewardPanelText[(int)RewardType.REWARD] != null)
				{
					e_RewardPanelText[(int)RewardType.REWARD].text = string.Empty;
				}
			}
		}

		/// <summary>
		/// Builds a hidden avatar for a footballer and asks RenderPlayer to draw it; the result
		/// comes back through SetFaceImage rather than through this coroutine, which ends after one
		/// yield.
		/// </summary>
		IEnumerator CreateAvatarImage(int player_id)
		{
			PcFootballerData pf = PcFootballerDataManager.Get(player_id);
			if (pf == null)
			{
				pf = PcFootballerDataManager.Get(1);
			}

			PlayerAvatar.AvatarInfomation info = new PlayerAvatar.AvatarInfomation();
			info.SetInfomation(pf.GetPersonAvatarInfomation());

			UniformAvatarInfomation uniform = new UniformAvatarInfomation();
			info.SetInfomation(uniform, pf.position_id);
			// Maps position_id to a shirt number: 1 gives 9, 2 gives 7, 3 gives 5, 4 gives 1; any
			// other value leaves the number AvatarInfomation already holds.
			switch ((int)pf.position_id)
			{
				case 1:
					{
						info.uniformNumber = 9;
					}
					break;
				case 2:
					{
						info.uniformNumber = 7;
					}
					break;
				case 3:
					{
						info.uniformNumber = 5;
					}
					break;
				case 4:
					{
						info.uniformNumber = 1;
					}
					break;
			}

			// Destroys the avatar from an earlier call so that only one exists at a time.
			if (m_avatar != null)
			{
				GameObject.Destroy(m_avatar.gameObject);
				m_avatar = null;
			}
			m_avatar = PlayerAvatar.AvatarController.Create(info, true);
			m_avatar.transform.SetParent(this.transform, false);
			m_avatar.PlayAnimation(PlayerAvatar.AnimationId.F_Halfspeed);
			m_avatar.gameObject.name = pf.name;
			// The avatar is made invisible and moved to y -1000 under this object while
			// RenderPlayer captures it.
			m_avatar.SetVisible(false);
			Transform avatar_transform = m_avatar.GetComponent<Transform>();
			avatar_transform.localPosition = new Vector3(0, -1000, 0);

			RenderPlayer.RenderSetting setting = new RenderPlayer.RenderSetting();
			setting.mMotion = "StatusStandB";
			setting.mMotionNormalizedTime = 0.5f;
			setting.mCameraType = RenderPlayer.CameraType.SHOP_ICON;
			setting.mSize = RenderPlayer.ResolutionSize.SIZE_256;
			// The render is queued with LAST priority at the 256 size, and SetFaceImage is the
			// callback that receives the finished texture.
			RenderPlayer.mInstance.RenderRequest(m_avatar, setting, SetFaceImage, false, RenderPlayer.Priority.LAST);

			yield return true;
		}

		void SetFaceImage(Texture2D _texture)
		{
			if(e_PlayerImage != null)
			{
				//desc: とりあえずアイコンが見えるようにする
				e_PlayerImage.gameObject.SetActive(true);

				// The old portrait texture is unloaded through Resources.UnloadAsset before it is
				// replaced, so repeated renders do not keep earlier textures loaded.
				if (e_PlayerImage.texture != null)
				{
					Resources.UnloadAsset(e_PlayerImage.texture);
				}
				e_PlayerImage.texture = _texture;
			}

			// Once the texture has arrived, the avatar is no longer needed, so it is cleaned and
			// destroyed, and m_avatar is reset for the next request.
			if(m_avatar != null)
			{
				m_avatar.CleanAvatar(PlayerAvatar.AvatarController.AccessFlag.Normal);
				GameObject.Destroy(m_avatar.gameObject);
				m_avatar = null;
			}
		}

		void changeWindow()
		{
			if(e_InviteScene != null)
			{
				e_InviteScene.ChangeWindowStart();
			}
		}

		/// <summary>
		/// Shared callback for the three server messages sent from this screen. It returns true
		/// when the message was handled here, and false for a failed cancel, a failed teacher
		/// fetch, or a friendship failure whose status code is not listed below.
		/// </summary>
		bool callbackMessage(MessageBase message)
		{
			bool is_consumed_event = false;
			InviteManager invg = InviteManager.Instance;

			switch (message.api)
			{
				case Api.cancel_disciples:
					{
						MessageCancelDisciples cancelMessage = (MessageCancelDisciples)message;
						if (cancelMessage.m_Result)
						{
							this.procCancelDiscipleAfterDialog();
							is_consumed_event = true;
						}
						break;
					}
				case MessageType.DEVELOPMENT_PROPOSE_FRIENDSHIPS:
					{
						MessageProposeFriendships friendMessage = (MessageProposeFriendships)message;
						if (friendMessage.m_Result)
						{
							this.procFriendAfterDialog();
							is_consumed_event = true;
						}
						else
						{
							// Each known failure code shows a one-button dialog; the club name is
							// filled in for the already-friend and already-invited cases, while
							// the friend-limit messages take no arguments.
							switch (friendMessage.m_ResultCode)
							{
								case StatusCode.ALREADY_FRIEND:
									is_consumed_event = true;
									string strFriendAlreadyFriend = string.Format(TextDataManager.Change("MSG_COMMON_D_FRIENDREQUEST03_2"), new object[]{
						invg.mTeacherUser.club_name});
									DialogManager.mInstance.CallAppliDialogBase(strFriendAlreadyFriend, BaseDialog.ButtonType.Ok, null, true);
									break;
								case StatusCode.ALREADY_INVITED:
									is_consumed_event = true;
									string strFriendAlreadyInvited = string.Format(TextDataManager.Change("MSG_COMMON_D_FRIENDREQUEST08"), new object[]{
						invg.mTeacherUser.club_name});
									DialogManager.mInstance.CallAppliDialogBase(strFriendAlreadyInvited, BaseDialog.ButtonType.Ok, null, true);
									break;
								case StatusCode.INVITER_REACHED_MAX_NUM_FRIEND:
									is_consumed_event = true;
									string strFriendInviterReachedMax = string.Format(TextDataManager.Change("MSG_COMMON_D_FRIENDREQUEST04"), new object[]{
						});
									DialogManager.mInstance.CallAppliDialogBase(strFriendInviterReachedMax, BaseDialog.ButtonType.Ok, null, true);
									break;
								case StatusCode.TARGET_REACHED_MAX_NUM_FRIEND:
									is_consumed_event = true;
									string strFriendTargetReachedMax = string.Format(TextDataManager.Change("MSG_COMMON_D_FRIENDREQUEST05"), new object[]{
						});
									DialogManager.mInstance.CallAppliDialogBase(strFriendTargetReachedMax, BaseDialog.ButtonType.Ok, null, true);
									break;
							}
						}
						break;
					}
				case Api.get_teacher_disciples:
					{
						MessageGetTeacherDisciples disciplesMessage = (MessageGetTeacherDisciples)message;
						if (disciplesMessage.m_Result)
						{
							// Copies every field of the reply into InviteManager before
							// changeWindow, so the next window reads the refreshed teacher and
							// student data.
							invg.mReStudiedTime = disciplesMessage.mReStudiedTime;
							invg.mTeacherUser = disciplesMessage.mTeacherUser;
							invg.mStudentCount = disciplesMessage.mStudentCount;
							invg.mCheeringHistory = disciplesMessage.mCheeringHistory;
							invg.mStudentUsers = disciplesMessage.mStudentUsers;
							invg.mStudentGraduateCount = disciplesMessage.mStudentGraduateCount;
							invg.mStudentTotalCount = disciplesMessage.mStudentTotalCount;
							invg.mSpreadTime = disciplesMessage.mSpreadTime;
							changeWindow();
							is_consumed_event = true;
						}
						break;
					}
			}
			return is_consumed_event;
		}
		/// <summary>
		///	クラブ解消
		/// </summary>
		void procCancelDiscipleDialog()
		{
			string strDialog = string.Format(TextDataManager.Change("MSG_FOLLOWINFO_D_UNFOLLOW"), new object[]{
						InviteManager.Instance.mTeacherUser.club_name});
			DialogManager.mInstance.CallAppliDialogBase(strDialog, BaseDialog.ButtonType.YesNoClose,
			delegate (Dialog dialog, int result)
			{
				// Only a dialog result of 1 sends the cancel request with the teacher's user id;
				// any other result just closes the dialog.
				if (result == 1)
				{
					new MessageCancelDisciples(callbackMessage, InviteManager.Instance.mTeacherUser.user_id).SendMessage();
				}
			}, true);
		}
		/// <summary>
		///	クラブ解消後
		/// </summary>
		void procCancelDiscipleAfterDialog()
		{
			string strDialog = string.Format(TextDataManager.Change("MSG_FOLLOWINFO_D_UNFOLLOW_COMPLETE"), new object[]{
						});
			DialogManager.mInstance.CallAppliDialogBase(strDialog, BaseDialog.ButtonType.Ok,
			delegate (Dialog dialog, int result)
			{
				// Runs on any close of the completion dialog. It fetches the teacher and disciple
				// data again, and callbackMessage stores the reply in InviteManager before
				// changing window.
				new MessageGetTeacherDisciples(callbackMessage, 1, SceneDefine.m_MasterCheckList[16]).SendMessage();
			}, true);
		}
		/// <summary>
		///	友達申請
		/// </summary>
		void procFriendDialog()
		{
			string strDialog = string.Format(TextDataManager.Change("MSG_COMMON_D_FRIENDREQUEST01"), new object[]{
						InviteManager.Instance.mTeacherUser.club_name});
			DialogManager.mInstance.CallAppliDialogBase(strDialog, BaseDialog.ButtonType.YesNoClose,
			delegate (Dialog dialog, int result)
			{
				// As in the cancel dialog, only a result of 1 sends the friendship request to the
				// teacher's user id.
				if (result == 1)
				{
					new MessageProposeFriendships(callbackMessage, InviteManager.Instance.mTeacherUser.user_id).SendMessage();
				}
			}, true);
		}
		/// <summary>
		///	友達申請後
		/// </summary>
		void procFriendAfterDialog()
		{
			string strDialog = string.Format(TextDataManager.Change("MSG_COMMON_D_FRIENDREQUEST02"), new object[]{
						InviteManager.Instance.mTeacherUser.club_name});
			// The callback is empty, so closing this dialog leaves the screen as it is.
			DialogManager.mInstance.CallAppliDialogBase(strDialog, BaseDialog.ButtonType.Ok,
			delegate (Dialog dialog, int result)
			{
			}, true);
		}
	}
