/*
 * Draws one footballer card and its selection overlay. UpdateView loads PcFootballerData by ID,
 * fills the name, rarity, position, speciality, nationality and total, resets the overlay, and
 * hides the level and badge. Each fill step does nothing when the data or its target element is
 * null. ChoiceEntry, ChoiceReset, Lock and UnLock all end in updateFrontText, which decides which
 * overlay texts, spirit images and select frame are shown. ReasonID should be set before a redraw,
 * since the spirit images depend on it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReleaseItemPanelInfo : MonoBehaviour
{
	[SerializeField]
	[Tooltip("マスク表示フラグ")]
	private bool m_IsShowMask = true;	//表示フラグ

	/// ポジション
	[SerializeField, Tooltip("ポジション"), Header("◆表示オブジェクト関係")]
	private RawImage ePosition = null;
	/// スペシャリティ
	[SerializeField, Tooltip("スペシャリティ")]
	private RawImage eSpeciality = null;
	/// 選手名
	[SerializeField, Tooltip("選手名")]
	private Text eNameText = null;
	/// レアリティアイコン
	[SerializeField, Tooltip("レアリティアイコン")]
	private RawImage eRareIcon = null;
	/// 国旗
	[SerializeField, Tooltip("国旗")]
	private RawImage eNationalityFlag = null;
	/// レベル
	[SerializeField, Tooltip("レベル")]
	private Text eLv = null;
	/// トータル
	[SerializeField, Tooltip("トータル")]
	private Text eTotal = null;
	/// バッヂ
	[SerializeField, Tooltip("バッヂ")]
	private CountBadge eBadge = null;
	/// 状態表示ルートノード
	[SerializeField, Tooltip("状態表示ルートノード")]
	private GameObject eFrontParts = null;
	/// 選択候補枠
	[SerializeField, Tooltip("選択候補枠")]
	private GameObject e_SelectFrame = null;
	/// 不可文言
	[SerializeField, Tooltip("不可文言")]
	private Text eNgText = null;
	/// 選択順番
	[SerializeField, Tooltip("選択順番")]
	private Text eSelectText = null;
	/// 選択禁止フラグ
	[SerializeField, Tooltip("選択禁止フラグ")]
	private bool mIsDisabled = false;

	[SerializeField, Tooltip("最前面NGテキスト表示フラグ")]
	private bool mHasFrontNgText = false;

	/// 放出候補表示
	[SerializeField, Tooltip("放出候補表示")]
	private Text eReleaseText = null;

	/// 放出キャンセルボタン
	[SerializeField, Tooltip("放出キャンセルボタン")]
	private GameObject eCancelBtn = null;

	[SerializeField, Tooltip("クラブハウスかどうか")]
	private bool mIsStockyard = false;

	[SerializeField, Tooltip("取得スピリット画像")]
	private Image eSpilitValidImage = null;

	[SerializeField, Tooltip("取得不能スピリット画像")]
	private Image eSpilitInvalidImage = null;

	[SerializeField, Tooltip("スピリット名")]
	private Text eSpilitName = null;

	/// fld_npc_footballerテーブルのデータ
	public PcFootballerData PcFootballerData
	{
		get;
		private set;
	}

	private int m_PcFootballerID = 0;
	/// pc_footballerのID
	public int PcFootballerID
	{
		get
		{
			return m_PcFootballerID;
		}
		set
		{
			// Setting the same ID again does nothing. A new ID drops the cached data and redraws
			// at once.
			if (m_PcFootballerID != value)
			{
				m_PcFootballerID = value;
				PcFootballerData = null;
				UpdateView();
			}
		}
	}

	public int ReasonID { get; set; }

	/// 選択禁止フラグ
	public bool IsLock { get { return mIsDisabled; } }

	/// <summary>
	/// 表示を更新する。
	/// </summary>
	public void UpdateView()
	{
		updateFootballerData();
		setName();
		setRare();
		setPosition();
		setSpeciality();		
		SetNationality();
		setTotal();
		ChoiceReset();

		// Unlike the other elements, eLv and eBadge are used without null checks, so both must be
		// assigned.
		eLv.gameObject.SetActive(false);	// レベルは非表示に
		eBadge.gameObject.SetActive(false);	// バッヂは非表示に
	}

	/// <summary>
	/// PcFootballerDataクラスのデータを更新する
	/// </summary>
	private void updateFootballerData()
	{
		PcFootballerData = PcFootballerDataManager.Get(m_PcFootballerID);
	}

	/// <summary>
	/// 選手名を設定する。
	/// </summary>
	private void setName()
	{
		if (PcFootballerData != null && eNameText != null)
		{
			string nameFormat = TextDataManager.Change("MSG_COMMON_T_PLAYERNAME");
			eNameText.text = TextFormatter.Format(nameFormat, PcFootballerData.name, PcFootballerData.playing_year);
		}
	}

	/// <summary>
	/// レアリティを設定する。
	/// </summary>
	private void setRare()
	{
		if (PcFootballerData != null && eRareIcon != null)
		{
			GameCommonManager.SetRareStarImage(eRareIcon.gameObject, PcFootballerData.rarity_id);
		}
	}

	/// <summary>
	/// ポジションを設定する。
	/// </summary>
	private void setPosition()
	{
		if (PcFootballerData != null && ePosition != null)
		{
			GameCommonManager.SetPositionImage(ePosition.gameObject, PcFootballerData.position_id);
		}
	}

	/// <summary>
	/// スペシャリティを設定する。
	/// </summary>
	private void setSpeciality()
	{
		if (PcFootballerData != null && eSpeciality != null)
		{
			bool specialityOn = GameCommonManager.SetRarityShortImage(eSpeciality.gameObject, PcFootballerData.other_pc_footballers_specialty_id);
			eSpeciality.gameObject.SetActive(specialityOn);
		}
	}

	/// <summary>
	/// 国籍画像を設定する。
	/// </summary>
	private void SetNationality()
	{
		if (PcFootballerData != null && eNationalityFlag != null)
		{
			var nationalitiId = PcFootballerData.nationality_id;
			GameCommonManager.SetNationalityImage(eNationalityFlag.gameObject, nationalitiId, true);
		}
	}

	/// <summary>
	/// トータルを設定する。
	/// </summary>
	private void setTotal()
	{
		if (PcFootballerData != null && eTotal != null)
		{
			// -1 acts as "no value": when the total getter returns a negative number, the label
			// keeps its previous text.
			var paramData = -1;

			if (PcFootballerData.IsGoalKeeper)
			{
				paramData = PcFootballerData.GetNpcGoalKeeperTotalParam();
			}
			else
			{
				paramData = PcFootballerData.GetNpcFieldPlayerTotalParam();
			}

			if (paramData >= 0)
			{
				var totalFormat = TextDataManager.Change("MSG_PLAYERLIST_T_PLAYER_INFO_06");
				eTotal.text = TextFormatter.Format(totalFormat, paramData);
			}
		}
	}

	//選択時
	public void ChoiceEntry(int selectIndex = 0)
	{
		//==マスクを表示==
		choiceUpdate(true);

		// An index of 0 or less clears the number and leaves the release text as choiceUpdate set
		// it. An index of 2 shows "2" and hides the release text, which choiceUpdate has just
		// switched on.
		if (selectIndex <= 0)//描かない
		{
			eSelectText.text = string.Empty;
		}
		else
		{
			eSelectText.text = selectIndex.ToString();

			eReleaseText.gameObject.SetActive(false);
		}
	}

	//選択状態解除
	public void ChoiceReset()
	{
		//==マスクを消す==
		choiceUpdate(false);
	}

	//選択不可に
	public void Lock()
	{
		// The overlay stays visible, but with isLock true the select text, release text, spirit
		// images and select frame are all hidden.
		mIsDisabled = true;
		eCancelBtn.SetActive(false);
		updateFrontText(true, true);
	}

	//ロック中のものを再び選択可能に
	public void UnLock()
	{
		mIsDisabled = false;
		updateFrontText(false, false);
	}

	//選択状態の表示を更新
	private void choiceUpdate(bool disp)
	{
		if (eCancelBtn != null)
		{
			// The cancel button is shown on both select and reset; only Lock hides it.
			eCancelBtn.SetActive(true);
		}

		updateFrontText(disp, false);
	}

	// 最前面テキスト、表示切り替え
	private void updateFrontText(bool disp, bool isLock)
	{
		if (eFrontParts != null)
		{
			// With the mask flag off, the whole overlay stays hidden whatever disp is.
			if (!m_IsShowMask)
			{
				eFrontParts.SetActive(false);
			}
			else
			{
				eFrontParts.SetActive(disp);

				if (eNgText != null)
				{
					eNgText.gameObject.SetActive(false);
					// The select text is toggled only when eNgText is assigned; the NG text itself
					// is always hidden here.
					eSelectText.gameObject.SetActive(!isLock);
				}
				if (eReleaseText != null)
				{
					eReleaseText.gameObject.SetActive(!isLock);

					if (eSpilitValidImage != null && eSpilitInvalidImage != null && eSpilitName != null)
					{
						// valid is true for any reason other than a trade. If the release text is
						// showing and data is loaded, invalid is its opposite, so exactly one
						// image shows. For a trade reason, valid is false, invalid is true and the
						// name becomes the "invalid" message. Otherwise both are false and neither
						// image shows.
						var valid = !UserBox.IsReasonTrade(ReasonID);
						var invalid = true;

						if (eReleaseText.gameObject.activeSelf && PcFootballerData != null)
						{
							//入手不可取得不可でスピリットが削除されている扱いであれば有効化もしない
							invalid = !valid;

							if (invalid)
							{
								eSpilitName.text = TextDataManager.Change("MSG_SPILIT_T_INVALID");
							}
							else
							{
								//データが無い場合は空欄になるがその場合は取得不可には入らない為この時点で有効のフラグは立っていない。
								var item = ProfileWindow.GetSpilitItemData(PcFootballerData);
								// With no spirit item found the name is empty, while the valid
								// image still shows.
								eSpilitName.text = item == null ? string.Empty : item.name;;
							}
						}
						else
						{
							valid = invalid = false;
						}

						// Locking hides both spirit images, whatever the flags say.
						eSpilitValidImage.gameObject.SetActive(valid && !isLock);
						eSpilitInvalidImage.gameObject.SetActive(invalid && !isLock);
					}
				}

				if (e_SelectFrame != null)
					e_SelectFrame.SetActive(!isLock);
			}
		}
	}
}
