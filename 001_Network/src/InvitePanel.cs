/*
 * Shows one teacher or disciple entry in the roster and drives the requests started from it. A
 * caller passes the user data through SetParam, which fills the widgets. For disciple panels it
 * chooses between the cheer button and a countdown to the re-study time, and Update polls that
 * time once a second until it passes. Button callbacks open confirmation dialogs and send cheer,
 * propose or cancel requests. CallbackMessage copies each successful reply into InviteManager and
 * then opens the follow-up dialog, which after a proposal fetches the roster again and refreshes
 * the owning screen.
 */
using UnityEngine;
using UnityEngine.UI;

//===========================================================
// <summary>弟子名簿の弟子パネルクラス</summary>
//===========================================================
public class InvitePanel : MonoBehaviour {

	public enum PanelType
	{
		TEACHER = 0,	//師匠.
		DISCIPLE,		//弟子.
	}

	// Inspector
	public Text e_ClubName = null;	//クラブ名表示用オブジェクト.
	public Text e_ShortClubName = null;	//クラブ似表示用オブジェクト(クラブ名が登録されていない人用).
	public NickNamePanel e_NickNamePanel;	//二つ名用.
	public GameObject e_EmblemObj = null;	//エンブレム表示用オブジェクト.
	public GameObject e_NationalityObj = null;	//国旗表示用オブジェクト.
	public Text e_LoginText = null;	//ログイン日時テキスト.
	public Text e_LoginTimeText = null;	//ログイン日時用オブジェクト.
	public Text e_LevelText = null;		// レベル表示用オブジェクト.
	public Text e_DiscipleText = null;	// 弟子数テキスト.
	public Text e_DiscipleNumText = null;	// 弟子数表示用オブジェクト.
	public GameObject e_DivisionObj = null;		// ディビジョン表示用オブジェクト.
	public GameObject e_DiscipleButton = null;	// 弟子入りボタン.
	public Text e_DiscipleButtonText = null;	// 弟子入りボタンテキスト.
	public GameObject e_DiscipleCancelButton = null;	// 弟子入り解除ボタン.
	public Text e_DiscipleCancelButtonText = null;		// 弟子入り解除ボタンテキスト.
	public GameObject e_CheerButton = null;				// 応援ボタン.
	public Text e_CheerButtonText = null;				// 応援ボタンテキスト.
	public GameObject e_LimitTimeObject = null;			// "後●●以降は弟子に出来ます"テキスト.
	public RemainingTime e_LimitTimeText = null;		// "後●●以降は弟子に出来ます"テキスト.

	// Member
	private readonly float WAIT_TIME = 1.0f;	// メッセージ表示更新時間

	/// <summary>
	/// Set only by updateParam while a disciple's re-study time is still ahead; cleared by
	/// updateTime once it has passed.
	/// </summary>
	private bool m_isTime = false;		// 時間制限判定
	/// <summary>
	/// Counts down in unscaled seconds, so polling goes on while the time scale is paused; it
	/// starts at 0, so the first check comes on the frame after m_isTime is set.
	/// </summary>
	private float m_waitTime = 0.0f;	// 時間制限判定用表示更新時間

	private OtherUser m_otherUser;			// 対象の画像情報
	private int m_discipleNum;				// 弟子保持数
	private string m_reStudiedTime;			// 再弟子入り日時
	private PanelType m_panelType;			// 弟子パネル種別
	private TeacherSearch m_teacherSearch;	// 師匠探し画面
	/// <summary>
	/// CallbackMessage refreshes at most one of these two screens, trying m_teacherSearch first.
	/// </summary>
	private DiscipleWanted m_discipleWanted;	// 弟子募集状況画面

	/// <summary>
	/// Only fixed captions are set here; the per-user values are written later by SetParam.
	/// </summary>
	void Awake() {
		// テキスト.
		if (e_LoginText != null) {
			e_LoginText.text = TextDataManager.Change("MSG_CLUBINFO_T_FINALPLAY");
		}
		if (e_DiscipleText != null) {
			e_DiscipleText.text = TextDataManager.Change("MSG_FOLLOWINFO_T_INFO4");
		}
		if (e_DiscipleButtonText != null) {
			e_DiscipleButtonText.text = TextDataManager.Change("MSG_COMMON_B_APPRENTICESHIP");
		}
		if (e_DiscipleCancelButtonText != null) {
			e_DiscipleCancelButtonText.text = TextDataManager.Change("MSG_FOLLOWERLIST_B_UNFOLLOWER");
		}
		if (e_CheerButtonText != null) {
			e_CheerButtonText.text = TextDataManager.Change("MSG_FOLLOWERLIST_B_SUPPORT");
		}
	}
	
	void Update() {
		updateTime();
	}

	/**
	 * @brief	時間切れ判定
	 */
	void updateTime() {
		// There is nothing to poll unless updateParam found a pending re-study time.
		if(!m_isTime) {
			return;
		}
		
		// Example: with WAIT_TIME 1.0 and frames of 0.016 s, the time check runs on about every
		// 63rd frame instead of every frame.
		m_waitTime -= Time.unscaledDeltaTime;
		if(m_waitTime > 0.0f) {
			return;
		}
		
		m_waitTime = WAIT_TIME;

		if(m_reStudiedTime != null) {
			System.TimeSpan rwith = new System.TimeSpan(0);
			// リミット外になったら応援ボタンを表示
			if(GameStateManager.IsWithinTheTime(0, null, m_reStudiedTime, out rwith)== false) {
				m_isTime = false;
				if(e_CheerButton != null) {
					e_CheerButton.SetActive(true);
				}
				if(e_LimitTimeObject != null) {
					e_LimitTimeObject.SetActive(false);
				}
			} 
		}
	}
	
	
	/**
	 * @brief パネルの表示情報を反映.
	 */
	void updateParam() {
		// Without user data nothing is drawn, and the panel keeps whatever it showed before.
		if(m_otherUser == null) {
			return;
		}

		// クラブ名を設定.
		if(e_ClubName != null) {
			e_ClubName.text = m_otherUser.club_name;
		}
		if(e_ShortClubName != null) {
			e_ShortClubName.text = m_otherUser.short_club_name;
		}

		// 二つ名ウィジェットの更新.
		if(e_NickNamePanel != null) {
			e_NickNamePanel.Init(NickNameDataManager.Get(m_otherUser.nickname_id));
		}
		
		// エンブレムを設定.
		if(e_EmblemObj != null) {
			GameCommonManager.SetEmblemItemImage(e_EmblemObj, m_otherUser.emblem_item_id, true);
		}

		// 国旗を設定.
		if(e_NationalityObj != null) {
			GameCommonManager.SetNationalityImage(e_NationalityObj, m_otherUser.nationality_id, true);
		}

		// ログイン日時を設定.
		if(e_LoginTimeText != null) {
			// played_at is parsed as a date string and converted to local time; a string
			// DateTime.Parse cannot read throws here.
			System.DateTime time = LocalTimeZone.ConvertToLocalTime(System.DateTime.Parse(m_otherUser.played_at));
			string date = time.ToString(GameCommonManager.GetYMD(GameCommonManager.YMDType.NORMAL));
			string hour = time.ToString(GameCommonManager.GetHMS(false));
			e_LoginTimeText.text = string.Format(TextDataManager.Change("MSG_CLUBINFO_T_FINALPLAY_NUM"),date, hour);
		}

		// レベルを設定.
		if(e_LevelText != null) {
			e_LevelText.text = m_otherUser.level.ToString();
		}

		// 弟子数を設定.
		if(e_DiscipleNumText != null) {
			e_DiscipleNumText.text = m_discipleNum.ToString();
		}
		
		// ディビジョンのアイコンを設定.
		if(e_DivisionObj != null) {
			// The icon is always assigned, and only the object's visibility follows
			// DisableDivision, so a later call with divisions enabled shows the right icon.
			GameCommonManager.SetDivisionImage(e_DivisionObj, m_otherUser.division_id);
			// 期間強化終了時はディビジョン非表示.
			if(GameStateManager.DisableDivision) {
				e_DivisionObj.SetActive(false);
			}
			else {
				e_DivisionObj.SetActive(true);
			}
		}
		
		// 弟子パネルの種別ごとのアイテムを設定.
		switch(m_panelType) {
		// Teacher panels leave the disciple buttons and countdown in whatever state they already
		// had.
		case PanelType.TEACHER:		// 師匠.
			break;
		case PanelType.DISCIPLE:	// 弟子.
			// 弟子入り解除ボタンを表示する.
			if(e_DiscipleCancelButton != null) {
				e_DiscipleCancelButton.SetActive(true);
			}
			// 応援ボタンを表示する.
			if(e_CheerButton != null) {
				e_CheerButton.SetActive(true);
			}
			// 後●●以降は弟子に出来ます
			if(e_LimitTimeObject != null) {
				e_LimitTimeObject.SetActive(false);
			}

			// The countdown is shown only when the time is still ahead and is not the placeholder
			// value InviteManager starts with; a null time skips the check entirely.
			if(m_reStudiedTime != null) {
				System.TimeSpan rwith = new System.TimeSpan(0);
				// リミット内なら残り時間表示
				if(GameStateManager.IsWithinTheTime(0, null, m_reStudiedTime, out rwith)&&!m_reStudiedTime.Equals("0000-00-00 00:00:00")) {
					m_isTime = true;
					e_LimitTimeText.SetType(RemainingTime.RemainingType.DETAIL_DAY_2, RemainingTime.WarningType.NONE);
					e_LimitTimeText.SetTime(0, m_reStudiedTime,true);
				}
			}

			// These lines override the unconditional activation above, so the cheer button and the
			// countdown are never both shown.
			if(e_CheerButton != null) {
				e_CheerButton.SetActive(!m_isTime);
			}
			if(e_LimitTimeObject != null) {
				e_LimitTimeObject.SetActive(m_isTime);
			}

			break;
		}
	}

	/**
	 * @brief 弟子パネルの表示情報を設定.
	 */
	public void SetParam(OtherUser other_user, int student_count, string re_studied_time, PanelType panel_type = PanelType.TEACHER, TeacherSearch teacher_search = null, DiscipleWanted disciple_wanted = null) {
		// 設定値をコピー.
		m_otherUser = other_user;
		// Every value is stored before updateParam runs, because it reads only these fields;
		// teacher_search and disciple_wanted decide which screen CallbackMessage redraws after the
		// roster is fetched again.
		m_discipleNum = student_count;
		m_reStudiedTime = re_studied_time;
		m_panelType = panel_type;
		m_teacherSearch = teacher_search;
		m_discipleWanted = disciple_wanted;

		// 表示更新.
		updateParam();
	}

	/**
	 * @brief パネルがクリックされた時のコールバック.
	 */
	public void OnButtonClickPanel() {
		// SE再生.
		Sound.PlayDecideSE();

		// 相手のクラブ情報へ.
		ClubInformation.CreateInstance();
		// IsInstance is checked after creation, before the club information view is shown for this
		// panel's user.
		if (ClubInformation.IsInstance) {
			ClubInformation.Instance.SetActive(true);
			ClubInformation.Instance.SetOtherClubInfo(m_otherUser);
		}
	}

	/**
	 * @brief 弟子入りボタンがクリックされた時のコールバック.
	 */
	public void OnButtonClickDisciple() {
		// SE再生.
		Sound.PlayDecideSE();
		
		// 確認ダイアログを表示する.
		procDiscipleDialog();
	}
	
	/**
	 * @brief 弟子入り解除ボタンがクリックされた時のコールバック.
	 */
	public void OnButtonClickDiscipleCancel() {
		// SE再生.
		Sound.PlayDecideSE();

		// 確認ダイアログを表示する.
		procDiscipleCancelDialog();
	}

	/**
	 * @brief 応援ボタンが押された時のコールバック.
	 */
	public void OnButtonClickCheer() {
		// SE再生.
		Sound.PlayDecideSE();
		
		// The reply comes back through CallbackMessage, which handles every request this panel
		// sends.
		new Network.MessageCheering(CallbackMessage,m_otherUser.user_id).Request();
	}

	/**
	 * @brief 通信完了コールバック.
	 */
	private bool CallbackMessage(Network.Message message) {
		// isNextMessage stays false for failed replies and for message ids not listed, except a
		// proposal refused with MAX_STUDENTS.
		bool isNextMessage = false;

		// Replies are written into the shared InviteManager so that other screens read the same
		// roster.
		InviteManager back = InviteManager.Instance;

		switch(message.message_id) {
		case Network.MessageID.CHEERING:		// 応援.
			{
				var msg = (Network.MessageCheering)message;
				if(msg.isSuccess) {
					// The cheer reply replaces the disciple list and the rewards that could not be
					// granted; the dialog chain started below reads those rewards.
					back.mStudentUsers = msg.mStudentUsers;
					back.mCheerAwardResults = msg.mAwardResults;
					// 応援完了ダイアログを表示する.
					procCheerDialog();
					isNextMessage = true;
				}
			}
			break;
		// 弟子入りメッセージ.
		case Network.MessageID.PROPOSE_DISCIPLES:
			{
				var msg = (Network.MessageProposeDisciples)message;
				if(msg.isSuccess) {
					back.mAwardItems = msg.mAwardItems;
					// 弟子完了ダイアログを表示する.
					procDiscipleAfterDialog();
					isNextMessage = true;
				}
				else{
					// Only the full-list status gets its own dialog; other failures return false
					// with no dialog.
					if(msg.status == Network.StatusCode.MAX_STUDENTS) {
						// 弟子満員ダイアログを表示する.
						procDiscipleOverDialog();
						isNextMessage = true;
					}
				}
			}
			break;
		// 弟子入り解除メッセージ.
		case Network.MessageID.CANCEL_DISCIPLES:
			{
				var msg = (Network.MessageCancelDisciples)message;
				if(msg.isSuccess) {
					// 解除完了ダイアログを表示する.
					procDiscipleCancelAfterDialog();
					isNextMessage = true;
				}
			}
			break;

			// 自分の再弟子入り日時確認メッセージ.
		case Network.MessageID.OTHER_USER_INFO:
			{
				var msg = (Network.MessageGetTeacherDisciples)message;
				if(msg.isSuccess) {
					// This reply replaces the roster fields in InviteManager before the owning
					// screen redraws from them.
					back.mReStudiedTime = msg.mReStudiedTime;
					back.mTeacherUser = msg.mTeacherUser;
					back.mStudentCount = msg.mStudentCount;
					back.mCheeringHistory = msg.mCheeringHistory;
					back.mStudentUsers = msg.mStudentUsers;
					back.mStudentGraduateCount = msg.mStudentGraduateCount;
					back.mStudentTotalCount =  msg.mStudentTotalCount;
					back.mSpreadTime = msg.mSpreadTime;

					// 師匠探し画面.
					if(m_teacherSearch != null) {
						m_teacherSearch.ChangeWindow();
					}
					else if(m_discipleWanted != null){
						// 弟子募集状況画面更新.
						m_discipleWanted.ListUpdate(true);
					}

					isNextMessage = true;
				}
			}
			break;
		}

		return isNextMessage;
	}

	/**
	 * @brief 弟子入りダイアログ表示処理.
	 */
	private void procDiscipleDialog() {
		string msg = string.Format(
						TextDataManager.Change("MSG_PUPILS_D_CHECK")
						,m_otherUser.club_name);

		// ダイアログを表示する.
		DialogManager.mInstance.CallAppliDialogBase(
				msg,
				BaseDialog.ButtonType.YesNoClose,
				(Dialog dialog, int result) => {
			
			// Only Yes sends the proposal; No and Close do nothing.
			if(result == (int)BaseDialog.Result.Yes) {
				// 弟子入りメッセージを送信する.
				new Network.MessageProposeDisciples(CallbackMessage, m_otherUser.user_id).Request();
			}
		});
	}

	/**
	 * @brief 弟子入り後ダイアログ表示処理.
	 */
	private void procDiscipleAfterDialog() {
		// Closing this dialog requests the teacher and disciple data again, and CallbackMessage
		// handles that reply.
		string msg = string.Format(
							TextDataManager.Change("MSG_FOLLOWSEARCH_D_FOLLOWING")
							,m_otherUser.club_name);
		
		// ダイアログを表示する.
		DialogManager.mInstance.CallAppliDialogBase(
				msg,
				BaseDialog.ButtonType.Ok,
				(Dialog dialog, int result) => {

			// 師弟情報を再取得する.
			new Network.MessageGetTeacherDisciples(CallbackMessage,1,SceneDefine.m_MasterCheckList[16]).Request();	// 自分-自身のIDを取得
		});
	}

	/**
	 * @brief 弟子入り後人数オーバーダイアログ表示処理.
	 */
	private void procDiscipleOverDialog() {
		// The full-list dialog only informs the player; closing it sends nothing.
		string msg = string.Format(
							TextDataManager.Change("MSG_FOLLOWSEARCH_D_OVER")
							,m_otherUser.club_name);
		
		// ダイアログを表示する.
		DialogManager.mInstance.CallAppliDialogBase(
				msg,
				BaseDialog.ButtonType.Ok,
				(Dialog dialog, int result) => {
			
			// 何もしない.
		});

	}

	/**
	 * @brief 応援後ダイアログ表示処理.
	 */
	private void procCheerDialog() {
		string msg = string.Format(
								TextDataManager.Change("MSG_YELL_D_COMPLETE_GIVE")
								,m_otherUser.club_name);
		string item = string.Empty;

		// The reward text comes from the cheer award master data, not from the server reply; each
		// entry is turned into text according to its target type.
		TeacherAwardData gettedAward = TeacherAwardDataManager.GetCheerAward();
		if(gettedAward != null) {
			if(gettedAward.m_TeacherAwardItemList != null) {
				for(int i=0;i<gettedAward.m_TeacherAwardItemList.Count;++i) {
					int type = gettedAward.m_TeacherAwardItemList[i].target_type;
					int id = gettedAward.m_TeacherAwardItemList[i].target_value;
					int cnt = gettedAward.m_TeacherAwardItemList[i].cnt;

					// Target types are compared with values read from the constant table on each
					// pass; a type matching none of the three adds no text but still gets a line
					// break.
					if(type == GameConstantDataManager.Get("TARGET_TYPE_ITEM").intValue) {
						// アイテム.
						ItemData itemData = ItemDataManager.Get(id);
						if(itemData!=null) {
							item += string.Format(TextDataManager.Change("MSG_COMMON_T_ITEMNAME_NUM"), itemData.name, cnt);
						}
					}
					else if(type == GameConstantDataManager.Get("TARGET_TYPE_PC_FOOTBALLER").intValue) {
						// 一般選手.
						CommonFootballerData footballerData = PcFootballerDataManager.Get(id);
						if(footballerData!=null) {
							// A positive specialty id puts the specialty name in front; if that
							// record is missing, the entry stays empty instead of falling back to
							// the plain name.
							if(footballerData.other_pc_footballers_specialty_id > 0) {
								PcFootballerSpecialtiesData specialtyData = PcFootballerSpecialtiesDataManager.Get(footballerData.other_pc_footballers_specialty_id);
								if(specialtyData!=null) {
									item += string.Format(TextDataManager.Change("MSG_ACHIEVEMENT_D_GETPLAYER"), specialtyData.name, footballerData.name, footballerData.playing_year);
								}
							}
							else {
								item += string.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), footballerData.name, footballerData.playing_year);
							}
						}
					} 
					else if(type == GameConstantDataManager.Get("TARGET_TYPE_MAX_FOOTBALLER").intValue) {
						// マックス選手.
						MaxFootballerData maxData = MaxFootballerDataManager.Get(id);
						if(maxData != null) {
							CommonFootballerData footballerData = PcFootballerDataManager.Get(maxData.pc_footballer_id);
							if(footballerData!=null) {
								if(footballerData.other_pc_footballers_specialty_id > 0) {
									PcFootballerSpecialtiesData specialtyData = PcFootballerSpecialtiesDataManager.Get(footballerData.other_pc_footballers_specialty_id);
									if(specialtyData!=null) {
										item += string.Format(TextDataManager.Change("MSG_ACHIEVEMENT_D_GETPLAYER"), specialtyData.name, footballerData.name, footballerData.playing_year);
									}
								}
								else {
									item += string.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), footballerData.name, footballerData.playing_year);
								}
							}
						}
					}

					// Entries are joined with newlines and none follows the last, so three rewards
					// give three lines with two breaks between them.
					if(i != gettedAward.m_TeacherAwardItemList.Count - 1) {
						item += "\n";
					}
				}
			}
		}

		// ダイアログを表示する.
		DialogManager.mInstance.CallAppliDialogBase(
				msg+item,
				BaseDialog.ButtonType.Ok,
				(Dialog dialog, int result) => {

			// 獲得できなかったアイテムがあれば獲得失敗ダイアログを表示する.
			if(InviteManager.Instance.mCheerAwardResults != null) {
				// The failure dialog follows whenever the cheer reply left a non-null list, even
				// an empty one.
				procCheerAwardDialog();
			}
		});
	}

	/**
	 * @brief 応援アイテム獲得失敗ダイアログ表示処理.
	 */
	private void procCheerAwardDialog() {
		string msg = string.Format(TextDataManager.Change("MSG_YELL_D_COMPLETE_GET"));
		string item = string.Empty;
		
		// Reads the ungranted rewards that CallbackMessage stored from the CHEERING reply.
		InviteManager back = InviteManager.Instance;
		if(back.mCheerAwardResults != null) {
			// Uses the same per-type formatting and newline joining as procCheerDialog, applied to
			// the rewards the server could not grant.
			for(int i=0;i<back.mCheerAwardResults.Count;++i) {
				int type = back.mCheerAwardResults[i].target_type;
				int id = back.mCheerAwardResults[i].target_value;
				int cnt = back.mCheerAwardResults[i].cnt;
				
				if(type == GameConstantDataManager.Get("TARGET_TYPE_ITEM").intValue) {
					// アイテム.
					ItemData itemData = ItemDataManager.Get(id);
					if(itemData!=null) {
						item += string.Format(TextDataManager.Change("MSG_COMMON_T_ITEMNAME_NUM"), itemData.name, cnt);
					}
				}
				else if(type == GameConstantDataManager.Get("TARGET_TYPE_PC_FOOTBALLER").intValue) {
					// 一般選手.
					CommonFootballerData footballerData = PcFootballerDataManager.Get(id);
					if(footballerData!=null) {
						if(footballerData.other_pc_footballers_specialty_id > 0) {
							PcFootballerSpecialtiesData specialtyData = PcFootballerSpecialtiesDataManager.Get(footballerData.other_pc_footballers_specialty_id);
							if(specialtyData!=null) {
								item += string.Format(TextDataManager.Change("MSG_ACHIEVEMENT_D_GETPLAYER"), specialtyData.name, footballerData.name, footballerData.playing_year);
							}
						}
						else {
							item += string.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), footballerData.name, footballerData.playing_year);
						}
					}
				} 
				else if(type == GameConstantDataManager.Get("TARGET_TYPE_MAX_FOOTBALLER").intValue) {
					// マックス選手.
					MaxFootballerData maxData = MaxFootballerDataManager.Get(id);
					if(maxData != null) {
						CommonFootballerData footballerData = PcFootballerDataManager.Get(maxData.pc_footballer_id);
						if(footballerData!=null) {
							if(footballerData.other_pc_footballers_specialty_id > 0) {
								PcFootballerSpecialtiesData specialtyData = PcFootballerSpecialtiesDataManager.Get(footballerData.other_pc_footballers_specialty_id);
								if(specialtyData!=null) {
									item += string.Format(TextDataManager.Change("MSG_ACHIEVEMENT_D_GETPLAYER"), specialtyData.name, footballerData.name, footballerData.playing_year);
								}
							}
							else {
								item += string.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), footballerData.name, footballerData.playing_year);
							}
						}
					}
				}

				if(i != back.mCheerAwardResults.Count-1) {
					item += "\n";
				}
			}
		}

		// ダイアログを表示する.
		DialogManager.mInstance.CallAppliDialogBase(
				msg+item,
				BaseDialog.ButtonType.Ok,
				(Dialog dialog, int result) => {

			// 弟子募集状況画面更新.
			if(m_discipleWanted!=null) {
				// The list is refreshed with false after cheering, while the cancel and
				// roster-fetch paths pass true.
				m_discipleWanted.ListUpdate(false);
			}
		});
	}

	/**
	 * @brief 弟子入り解除ダイアログ表示処理.
	 */
	private void procDiscipleCancelDialog() {
		string msg = string.Format(
						TextDataManager.Change("MSG_FOLLOWERLIST_D_UNFOLLOWER")
						,m_otherUser.club_name);
		
		// ダイアログを表示する.
		DialogManager.mInstance.CallAppliDialogBase(
				msg,
				BaseDialog.ButtonType.YesNoClose,
				(Dialog dialog, int result) => {
			
			// Only Yes sends the cancel request.
			if(result == (int)BaseDialog.Result.Yes) {
				// 弟子入り解除メッセージを送信する.
				new Network.MessageCancelDisciples(CallbackMessage, m_otherUser.user_id).Request();
			}
		});
	}

	/**
	 * @brief 弟子入り解除後ダイアログ表示処理.
	 */
	private void procDiscipleCancelAfterDialog() {
		// The message has no placeholder, so no club name is included.
		string msg = string.Format(
							TextDataManager.Change("MSG_FOLLOWINFO_D_EXCOMMUNICATION"));
		
		// ダイアログを表示する.
		DialogManager.mInstance.CallAppliDialogBase(
				msg,
				BaseDialog.ButtonType.Ok,
				(Dialog dialog, int result) => {

			// 弟子募集状況画面更新.
			if(m_discipleWanted!=null) {
				// Only the disciple list screen is refreshed after a cancel; teacher search is
				// left as it is.
				m_discipleWanted.ListUpdate(true);
			}
		});
	}
}
