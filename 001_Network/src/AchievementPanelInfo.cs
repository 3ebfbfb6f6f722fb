/*
 * Fills one achievement row with the achievement's name, its rewards and its current status.
 * Rewards can be a nickname title, a rendered footballer with its level, or an item icon with a
 * count. The status area shows one of three things: a deadline clock with a progress gauge, a
 * receive button with a badge, or a finished marker. The owning list positions the panel with
 * SetPos, registers a click handler with SetButtonEvent, and then calls SetParams. SetParams
 * stores the definition and the server records, builds the reward widgets and ends by calling
 * SetStatus, which reads those stored records. Inside SetStatus, checkRemainTimeDisp must run
 * before setRemainTimeDisp, because it sets m_clockEndTime, which the countdown subtracts from.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using A;
using DataBase;

public class AchievementPanelInfo : MonoBehaviour {

    /// <summary>
    /// Row index in the owning list's panel data, or -2 for the top panel. The list compares it to
    /// avoid rebinding a recycled panel that already shows the wanted row.
    /// </summary>
    public int e_ListNo = 0;
    public int e_AchievementId;
    public Text e_AchievementName;
    public Text e_AchievementLv;
    public Text e_NicknameTitle;
    public Text e_NicknameName;
    public GameObject e_PlayerData;
    public Text e_PlayerName;
    public Text e_PlayerLv;
    public RawImage ePosition;
    public RawImage eSpeciality;
    public RawImage eRareIcon;
    public RawImage eNationalityFlag;
    public GameObject e_PlayerImage;
    public GameObject e_ItemBase;

    public Text e_AwardName;
    public RawImage e_ItemImage;
    public GameObject e_ReceiveButton;

    public GameObject e_LimitClock;
    public Text e_ClockText;
    public RemainingTime e_RemainingTime;

    public GameObject e_ProgressGauge;
    public Image e_ProgressBar;
    public Text e_ProgressNum;

    public GameObject e_AlreadyMark;
    public Text e_AlreadyTime;

    public GameObject e_BadgeBox;
    public GameObject e_CheckMark;
    
    public Text e_ReceiveButtonText;
    public Text e_ReceivedText;

    /// <summary>
    /// Definition looked up by id in SetParams and read again by SetStatus and by both timer
    /// methods.
    /// </summary>
    private AchievementsData m_AchievementData;
	/// <summary>
	/// Server records passed to SetParams. Either may be null when the server sent nothing for this
	/// achievement.
	/// </summary>
	private GetAchievement m_GetAchievement;
	private AchievementStatus m_AchievementStatus;

    private RectTransform m_RectTransform;

    /// <summary>
    /// Set by SetStatus on each call. m_clockEndTime is filled by checkRemainTimeDisp and read by
    /// setRemainTimeDisp.
    /// </summary>
    private bool m_clockDisp = false;
    private DateTime m_clockEndTime;

    private AchievementDialog.ListType m_listType = AchievementDialog.ListType.DAILY;



    /// <summary>
    /// Matched by value against achievement_status. ARRIVAL and NORMAL both show the clock and
    /// gauge, WAIT shows the receive button, and ACHIEVE shows the finished markers.
    /// </summary>
    public enum STATUS {
        ARRIVAL = 0,
		NORMAL,
		WAIT,
		ACHIEVE,
	}
	//--------------
	void Awake()
	{
		// Both fixed labels are localized once from message keys when the component wakes, so
		// later SetParams calls never touch them.
		string str = string.Empty;
		if (this != null && e_ReceiveButtonText != null) {
			str = "MSG_ACHIEVEMENT_B_GET";	
			str = TextDataManager.Change( str );
			e_ReceiveButtonText.text = str;
		}
		if (this != null && e_ReceivedText != null) {
			str = "MSG_ACHIEVEMENT_T_ALREADYGOT";	
			str = TextDataManager.Change(str);
			e_ReceivedText.text = str;
		}
	}

    void Update() {
    }

    /// <summary>
    /// The RectTransform is fetched on first use and cached. The Vector2 becomes a Vector3 with z =
    /// 0.
    /// </summary>
    public void SetPos(float x, float y) {
        if(m_RectTransform == null) {
            m_RectTransform = gameObject.GetComponent<RectTransform>();
        }
        m_RectTransform.localPosition = new Vector2(x, y);
    }


    /// <summary>
    /// 情報セット
    /// </summary>
    /// <param name="_id">Achievemnets.Id</param>
    /// <param name="_gdata">GetAchievementsの一要素</param>
    /// <param name="_sdata">AchievementStatuseの一要素</param>
    public void SetParams(int _id, GetAchievement _gdata, AchievementStatus _sdata, AchievementDialog.ListType list_type) {

        // Everything is stored first because SetStatus, which runs at the end, works only from
        // these fields.
        e_AchievementId = _id;
		m_AchievementData = AchievementsDataManager.Get(_id);
        m_GetAchievement = _gdata;
        m_AchievementStatus = _sdata;
        m_listType = list_type;

        if (e_AchievementName != null) {
			string txt = string.Empty;
			txt = m_AchievementData.name;
			e_AchievementName.text = txt;
        }
        // All reward widgets are hidden before the award loop, so a recycled panel never keeps a
        // reward from the row it showed before. Each award type below re-shows only the widget it
        // fills.
        if (e_NicknameTitle != null) {
            e_NicknameTitle.gameObject.SetActive(false); 
        }
        if (e_NicknameName != null) {
            e_NicknameName.gameObject.SetActive(false); 
        }
        if (e_PlayerData != null) {
            e_PlayerData.SetActive(false);
        }
        if (e_ItemBase != null) {
            e_ItemBase.SetActive(false);
        }

        // One achievement can list several awards. Each switches on its own widget, and a later
        // award of the same kind overwrites the earlier one's text.
        foreach(AwardItem td in m_AchievementData.m_AwardItemList) {
            switch ((TARGET_TYPE)td.target_type) {
            case TARGET_TYPE.NICKNAMES:
                if(e_NicknameTitle != null) {
                    bool disp = false;
                    int nickid = td.target_value;
                    NickNameData target = NickNameDataManager.Get(nickid);
                    // The title is shown only when the nickname id resolves to a record. The text
                    // is the localized header, then the partition text, then the nickname.
                    if (target != null) {
                        disp = true;
                    } else {
                        disp = false;
                    }
                    if(disp) {
                        string header = "MSG_COMMON_T_TITLE";
                        header = TextDataManager.Change(header);
                        string partition = "MSG_COMMON_T_PARTITION4INDEX";
                        partition = TextDataManager.Change(partition);
                        e_NicknameTitle.text = "" + header + partition + target.text + "";
                    }
                    e_NicknameTitle.gameObject.SetActive(disp);
                }
                break;
            case TARGET_TYPE.FOOTBALLER:
            case TARGET_TYPE.STATUS_FOOTBALLER:
                if (e_PlayerData != null) {
                    int pcplyrId     = 0;
                    // The level shown defaults to the award count. For STATUS_FOOTBALLER it is
                    // replaced by the level stored in the max-footballer record.
                    int watchLevel             = td.cnt;
                    if (td.target_type == (int)TARGET_TYPE.FOOTBALLER)
                    {
                        pcplyrId = SubstituteFootballerDataManager.Substitute(td.target_value);
                    }
                    else if (td.target_type == (int)TARGET_TYPE.STATUS_FOOTBALLER)
                    {
                        // 人物＋レベルの状態からPCプレイヤーのIDを求める

                        if (MaxFootballerDataManager.Count == 0)
                        {
                            // The max-footballer table is loaded on demand when it is empty, so
                            // the Get below can find the record.
                            MaxFootballerDataManager.Instance.Load();
                        }

                        MaxFootballerData target = MaxFootballerDataManager.Get(td.target_value);
                        if (target != null)
                        {
                            pcplyrId = SubstituteFootballerDataManager.Substitute(target.pc_footballer_id);
                            watchLevel = target.level;
                        }
                    }

                    // If the resolved id has no footballer record, the player area stays hidden
                    // from the reset above.
                    CommonFootballerData pcdata = PcFootballerDataManager.Get(pcplyrId);
                    if (pcdata != null) {
                        // ポジション
                        SetPositionType((int)pcdata.position_id);
                        // レアリティー
                        SetRareStar(pcdata.rarity_id);
                        // 国籍
                        SetNationality(pcdata.nationality_id);
                        // 特技
                        SetSpeciality(pcdata.other_pc_footballers_specialty_id);
                        
                        string header = "MSG_COMMON_T_PLAYERNAME";
                        header = TextDataManager.Change(header);
                        // The name and the playing year are passed as format arguments 0 and 1 of
                        // the localized header.
                        e_PlayerName.text = string.Format(header , pcdata.name, pcdata.playing_year);
                        header = "MSG_ACHIEVEMENT_T_LVEL";
                        header = TextDataManager.Change(header);
                        string lvel = "MSG_ACHIEVEMENT_T_LVELNUM";
                        lvel = TextDataManager.Change(lvel);
                        // The level label is the header text with the number template appended,
                        // then formatted with watchLevel.
                        header += lvel;

                        e_PlayerLv.text = string.Format(header, watchLevel);
                        e_PlayerData.SetActive(true);

                        AwardItem item = GameCommonManager.GetSubsutituteAwardItem(td);
                        AwardImage.ITEM_PARAM param = new AwardImage.ITEM_PARAM(item);

                        // The preview is rendered from the substituted award item with the icon
                        // camera and the "StatusStandA" motion.
                        SetAwardImage(e_PlayerImage, param, RenderPlayer.CameraType.ICON, "StatusStandA");
                    }
                }
                break;
            case TARGET_TYPE.ITEM:
                if (e_ItemBase != null) {
                    // The substituted id is written back into the award item object, so the object
                    // in m_AwardItemList keeps the new id after this call.
                    td.target_value = SubstituteItemDataManager.Substitute(td.target_value);
                    ItemData itemdata = ItemDataManager.Get(td.target_value);
                    if (itemdata != null) {
                        string itemName = "MSG_ACHIEVEMENT_T_ITEMNAME";
                        itemName = TextDataManager.Change(itemName);
                        itemName = string.Format(itemName, itemdata.name);

                        string itemNum = "MSG_ACHIEVEMENT_T_ITEMNUM";
                        itemNum = TextDataManager.Change(itemNum);
                        itemNum = string.Format(itemNum, td.cnt);

                        if(e_AwardName != null) {
                            // The label is the formatted item name followed by the formatted
                            // count.
                            e_AwardName.text = "" + itemName + itemNum + "";
                        }

                        if(e_ItemImage != null) {
                            getItemTexture(e_ItemImage.gameObject, itemdata.id);
                        }

                        e_ItemBase.SetActive(true);
                    }
                }
                break;
            // Formation awards add nothing to the panel.
            case TARGET_TYPE.FORMATIONS:
                break;
            default: break;
            }
        }

        SetStatus();
    }

    private void SetPositionType(int position) {
        if (ePosition != null) {
            GameCommonManager.SetPositionImage(ePosition.gameObject, (PositionId)position);
        }
    }
    private void SetRareStar(int rare)
    {
        if (eRareIcon != null)
        {
            GameCommonManager.SetRareStarImage(eRareIcon.gameObject, rare);
        }
    }

    private void SetNationality(int nationality)
    {
        if (eNationalityFlag != null)
        {
            GameCommonManager.SetNationalityImage(eNationalityFlag.gameObject, nationality, true);
        }
    }
    private void SetSpeciality(int speciality)
    {
        if (eSpeciality != null)
        {
            GameCommonManager.SetRarityShortImage(eSpeciality.gameObject, speciality);
        }
    }

    /// <summary>
    /// Every status widget is hidden first, and the switch below re-shows only the ones that fit
    /// the status.
    /// </summary>
    public void SetStatus() {
        
        if (e_ReceiveButton != null) {
            e_ReceiveButton.SetActive(false);
        }

        if (e_LimitClock != null) {
            e_LimitClock.SetActive(false);
        }

        if (e_ProgressGauge != null) {
            e_ProgressGauge.SetActive(false);
        }

        if (e_AlreadyMark != null) {
            e_AlreadyMark.SetActive(false);
        }

        if (e_BadgeBox != null) {
            e_BadgeBox.SetActive(false);
        }

        if (e_CheckMark != null) {
            e_CheckMark.SetActive(false);
        }		

		// With no server record the status stays ARRIVAL, so the panel shows the clock and the
		// gauge with a value of 0.
		STATUS status = STATUS.ARRIVAL; 
		if ( m_GetAchievement != null ) {
			if (m_GetAchievement.achievement_status >= 0 || m_GetAchievement.achievement_status <= 3) {
				status = (STATUS)m_GetAchievement.achievement_status;
			}
		}

        switch (status ) {
        case STATUS.ARRIVAL:
        case STATUS.NORMAL:
            // The clock appears only when the achievement period is running and
            // checkRemainTimeDisp also allows it. Otherwise it stays hidden.
            if (e_LimitClock != null) {
                m_clockDisp = false;
				// 期間が終わっていないか
				if( GameStateManager.IsWithinTheTime( m_AchievementData.time_zone_type, m_AchievementData.start_at, m_AchievementData.end_at ) ) {
					// 時間表示できるか
					if (checkRemainTimeDisp()) {
                        setRemainTimeDisp();
                        m_clockDisp = true;
					}
                }
                e_LimitClock.SetActive(m_clockDisp);
            }
            if (e_ProgressGauge != null) {
                // Example: a value of 3 against a desired value of 10 gives a fill of 0.3. A
                // desired value of 0 leaves the rate at 0 instead of dividing. Image.fillAmount
                // clamps anything above 1.
                int desired = m_AchievementData.desired_value;
                int value = 0;
                if (m_AchievementStatus != null) {
                    value = m_AchievementStatus.value;
                }

                float rate = 0f;
                if (desired != 0) {
                    rate = (float)value / (float)desired;
                }

                if(e_ProgressBar != null) {
                    e_ProgressBar.fillAmount = rate;
                }
                
                if(e_ProgressNum != null) {
                    string progress = "MSG_ACHIEVEMENT_T_BIGPROGRESS";
                    progress = TextDataManager.Change(progress);
                    progress = string.Format(progress, value, desired);
                    e_ProgressNum.text = progress;
                }

                e_ProgressGauge.SetActive(true);
            }
            break;

        case STATUS.WAIT:
            if (e_ReceiveButton != null) {
                e_ReceiveButton.SetActive(true);
            }

            if (e_BadgeBox != null) {
                e_BadgeBox.SetActive(true);
            }

            break;

        case STATUS.ACHIEVE:
            // Lists other than ALREADY show only a check mark. The ALREADY list shows the date the
            // reward was received instead.
            if (m_listType != AchievementDialog.ListType.ALREADY) {
                if (e_CheckMark != null) {
                    e_CheckMark.SetActive(true);
                }

            } else {
                if (e_AlreadyMark != null && e_AlreadyTime != null) {
                    // getdateがnullの時がある

                    string _date = m_GetAchievement.last_updated;
                    DateTime dateTime = new DateTime();
                    bool parse = false;
                    if (_date != null) {
                        if (DateTime.TryParse(_date, out dateTime)) {
                            parse = true;
                        }
                    }

                    // If the date is missing or cannot be parsed, the received mark stays hidden.
                    if (parse) {

                        // The server time is converted to local time and formatted with the shared
                        // year-to-second pattern before it is placed into the localized "got on"
                        // text.
                        DateTime localTime = LocalTimeZone.ConvertToLocalTime(dateTime);

                        string dispformt = GameCommonManager.GetYMDHMS();
                        string _getday = localTime.ToString(dispformt);
                        _getday = string.Format(_getday);

                        string header = "MSG_ACHIEVEMENT_T_GETDAY";
                        header = TextDataManager.Change(header);
                        header = string.Format(header, _getday);

                        e_AlreadyTime.text = header;
                        e_AlreadyMark.SetActive(true);
                    }
                }

            }
            break;
		}
	}

	/// <summary>
	/// 残り時間表示可否　true　表示 false 非表示
	/// </summary>
	/// <returns></returns>
	private bool checkRemainTimeDisp() {
		// Returns false before start_at. It returns true only when end_at parses and
		// IsLimitedTimeOffer accepts it. Whenever end_at parses, it also sets m_clockEndTime as a
		// side effect. A missing start_at skips the start check.
		bool result = false;

		//現在の時間
		DateTime now = GameStateManager.GetTimeZoneTypeTime (m_AchievementData.time_zone_type);

		//開始時間の作成
		DateTime startAt = new DateTime();
		bool startParse = false;
		if (m_AchievementData.start_at != null ) { 
			if (DateTime.TryParse (m_AchievementData.start_at, out startAt)) {
				startParse = true;
			}
		}

		//終了時間の作成
		DateTime endAt = new DateTime();
		bool endParse = false;
		if (m_AchievementData.end_at != null ) { 
			if (DateTime.TryParse (m_AchievementData.end_at, out endAt)) {
				endParse = true;
			}
		}

		//開始時間前
		if (startParse) { 
			double startsub = (now - startAt).TotalSeconds;
			if (startsub < 0) {
				return false;
			}
		}

		//終了時間
		if (endParse) {

			if (m_AchievementData.achievement_type == (int)AchievementsData.ACHIEVEMENT_TYPE.DAILY) {

				// デイリーの場合はログインボーナスの時刻を最大として、achievements.end_atの時間と比較する

				int timeZoneType = 1;
				// For daily achievements the deadline is the next LOGIN_HOUR in time zone type 1.
				// For example, if LOGIN_HOUR is 5, at 14:00 the deadline is 05:00 tomorrow, while
				// at 03:00 it is 05:00 today.
				int login_hour = GameStateManager.LOGIN_HOUR;

				System.DateTime dateLogin = GameStateManager.GetTimeZoneTypeTime(timeZoneType);
				m_clockEndTime = new DateTime(dateLogin.Year, dateLogin.Month, dateLogin.Day, login_hour, 0 , 0);
				if(dateLogin.Hour >= login_hour) {
					// ログインボーナス時間を跨ぐので、次の日の時間にする
					m_clockEndTime = m_clockEndTime.AddDays(1.0f);
				}
				// end_at is converted into the same time zone and replaces the daily deadline only
				// when it comes earlier.
				System.DateTime dateEndAt = GameStateManager.GetTimeZoneTypeTime(timeZoneType, endAt);

				if(dateEndAt < m_clockEndTime) {
					// end_atの時刻を使用する
					m_clockEndTime = dateEndAt;
				}
			} else {
				// Other achievement types count down to end_at as parsed, without time-zone
				// conversion.
				m_clockEndTime = endAt;
			}

			if( GameStateManager.IsLimitedTimeOffer( endAt)) {

				return true;
            }
        }

        return result;

	}
	private void setRemainTimeDisp() {

		TimeSpan timeSpan = new TimeSpan();

		// Daily achievements measure "now" in time zone type 1, the same zone their deadline was
		// built in. Other types use the achievement's own zone.
		int timeZoneType = (int)m_AchievementData.time_zone_type;
		if(m_AchievementData.achievement_type == (int)AchievementsData.ACHIEVEMENT_TYPE.DAILY) {
			// デイリー達成条件の場合は、ログイン時移行の24時間対応
			timeZoneType = 1;
		}

		// 現在の時間
		DateTime now = GameStateManager.GetTimeZoneTypeTime( timeZoneType );
		// m_clockEndTime must already have been set by checkRemainTimeDisp, which SetStatus calls
		// first.
		timeSpan = m_clockEndTime - now;

		// The countdown is switched on and shown with minute detail and a one-hour warning.
		e_RemainingTime.enabled = true;
		e_RemainingTime.SetType(RemainingTime.RemainingType.DETAIL_MINUTE, RemainingTime.WarningType.HOUR_1);
		e_RemainingTime.SetTimer( timeSpan, true );
	}

    /// <summary>
    /// ボタン
    /// </summary>
    public virtual void OnClickButton() {
        // Passes this panel's achievement id to the handler. Nothing happens when no handler is
        // set.
        if (m_button_event != null) {
            m_button_event(e_AchievementId);
        }
    }

    public delegate void buttonEvent(int _id);

    private buttonEvent m_button_event = null;
    public void SetButtonEvent(buttonEvent eventMethod) {
        m_button_event = eventMethod;
    }

    /// <summary>
    /// Children of obj are destroyed first so an earlier render is removed. Destroy takes effect at
    /// the end of the frame. Then the camera, the motion and finally the award parameters are set
    /// on the AwardImage.
    /// </summary>
    private void SetAwardImage(GameObject obj, AwardImage.ITEM_PARAM param, RenderPlayer.CameraType type = RenderPlayer.CameraType.DEFAULT, string motion = "StandB") {

        foreach (Transform item in obj.transform) {
            Destroy(item.gameObject);
        }

        AwardImage image = obj.GetComponent<AwardImage>();
        image.SetCameraType(type);
        image.SetRenderMotion(motion);
        image.SetParam(param);
    }


    /// <summary>
    /// Hides the RawImage when the item has no icon. Otherwise it swaps in the icon and copies the
    /// anisoLevel of the texture that was there before, or 0 if there was none, onto the new
    /// texture.
    /// </summary>
    private void getItemTexture(GameObject obj, int itemid) {

		Texture ItemIcon = null;
		ItemData idata = ItemDataManager.Get(itemid);
		if (idata != null) {
			// 画像取得
			ItemIcon = idata.LoadIcon();
		}

		RawImage image = obj.GetComponent<RawImage>();
		if(image != null) {
			image.enabled = (ItemIcon != null) ;
			if(ItemIcon != null) {
				//テクスチャー反映粗さ対策
				int anisoLevel = 0;
				if(image.texture != null) {
					anisoLevel = image.texture.anisoLevel;
				}
				image.texture = ItemIcon;
				image.texture.anisoLevel = anisoLevel;
			}
		}				
	}
}
