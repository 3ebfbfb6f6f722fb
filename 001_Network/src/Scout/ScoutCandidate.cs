/*
 * Shows the scout candidate list for one of the user's gachas, split into a player tab and an item
 * tab, plus an explanation tab. SetGachaId builds both candidate arrays from schedule and step
 * master data, picks the starting tab and calls generate, which sizes the scrolling content and
 * lays out the first panels. Only a small pool of panels is created, about one viewport plus a
 * margin. Each frame, update turns the content's scroll position into a top-row index and, when
 * that index changes, generatePanel moves and refills the pool. clear runs on hide, on destroy and
 * before each SetGachaId; it blanks the texts, destroys the panels and drops the candidate arrays.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace Scout
{
	public class ScoutCandidate : ScoutBase
	{
#pragma warning disable 649
		/// <summary>
		/// Tab indices. PLAYER and ITEM also index m_gachaUnitsList and NUM sizes it, so the
		/// EXPLAIN slot of that array stays null.
		/// </summary>
		private enum Mode : int
		{
			PLAYER = 0,
			ITEM,
			EXPLAIN,
			NUM,
		}

		public ScoutScene eScoutScene = null;
		public ScrollRect eObjectPanel = null;			// 外枠
		public RectTransform eRectPanel = null;			// 外枠(RectTransform)
		public GameObject eObjectList = null;			// 内枠
		public RectTransform eRectList = null;			// 内枠(RectTransform)

		public Text eTitleText = null;
		public Text eTextSubTitle = null;
		public Text eTextTotal = null;
		public Text eTextTotalNum = null;

		public float eObjectListPositionX = 0.0f;

		public ToggleGroup eToggleGroup = null;
		public Toggle eTogglePlayer = null;
		public LockToggle eLockTogglePlayer = null;
		public LabelToggle eLabelTogglePlayer = null;
		public Toggle eToggleItem = null;
		public LockToggle eLockToggleItem = null;
		public LabelToggle eLabelToggleItem = null;
		public Toggle eToggleExplain = null;
		public LockToggle eLockToggleExplain = null;
		public LabelToggle eLabelToggleExplain = null;

		public GameObject eObjectCandidate = null;
		public GameObject eObjectExplain = null;
		public Text eTextExplain = null;

		public RectTransform[] eCandidatePanel = null; 
		public Text eTextEmpty = null;

		public Scrollbar eScrollbar = null;
		public ScrollRect eScrollRect = null;			//Contentを動かすためのScrollRect
		public GridLayoutGroup eLayout = null;

		public Text eTextBtnFootballer = null;
		public Text eTextBtnItem = null;
		public Text eTextBtnExplain = null;
		public Text eTextBtnOK = null;
#pragma warning restore 649

		/// <summary>
		/// Index into the messenger's mUserGachas list. SetGachaId sets it, and generatePanel reads
		/// it again for the explanation text.
		/// </summary>
		private int m_gachaId = 0;
		private Mode m_modeId = Mode.PLAYER;
		/// <summary>
		/// Index of the top candidate row in view, computed by update. generatePanel starts filling
		/// from one row above it.
		/// </summary>
		private int m_listedId = 0;

		/// <summary>
		/// eCandidatePanel slot whose height is the row height for all layout maths. Panels are
		/// cloned from other slots, chosen by each candidate's target_type.
		/// </summary>
		private readonly int CANDIDATE_PANEL_ID = 1;	// 写すCandidatePanel情報
		/// <summary>
		/// Divisor used to halve heights: positions here are centre-based, so half a height
		/// converts between a centre and an edge.
		/// </summary>
		private readonly int PANEL_HEIGHT_CORRECT = 2;
		// 生成しておくパネルの数がスクロール内容上にあるときの補正数
		private readonly int GENERATE_PANEL_COUNT_CORRECT = 4;

		/// <summary>
		/// Pooled panels, one slot per row on screen. Slot i shows candidate m_listedId - 1 + i,
		/// and the length is fixed when generatePanel first allocates it, until clearPanel drops
		/// the array.
		/// </summary>
		private ScoutBase[] m_candidatePanel = null;

		/// <summary>
		/// Candidates per tab, indexed by (int)Mode; rebuilt by SetGachaId and nulled by clear.
		/// </summary>
		private GachaUnitsData[][] m_gachaUnitsList = null;


		void Awake()
		{
			m_gachaId = 0;
			m_listedId = 0;
			m_candidatePanel = null;
		}

		void Start()
		{
			// Registers with the back-button manager; update then forwards back presses to
			// ClickCloseButton, and the close and OK handlers unregister again.
			BackButtonManager.Instance.AddList(this.gameObject, false);
		}

		void Update()
		{
			update();
		}

		void OnDestroy()
		{
			clear();
		}

		/// <summary>
		/// Hiding also runs clear, so after showing again, SetGachaId must rebuild the lists and
		/// panels.
		/// </summary>
		public override void SetActive(bool active)
		{
			base.SetActive(active);

			//非アクティブ時にリセットをする
			if (!active)
			{
				clear();
			}
		}

		public void ClickPlayerButton()
		{
			Mode mode = Mode.PLAYER;

			// Rebuilds only when the toggle is on and a different tab was shown; otherwise only
			// the label below is refreshed.
			if (eTogglePlayer != null && eTogglePlayer.isOn && m_modeId != mode)
			{
				Sound.PlayDecideSE();
				generate(mode);
				eObjectExplain.SetActive(false);
				eObjectCandidate.SetActive(true);
			}

			if (eLabelTogglePlayer != null)
			{
				eLabelTogglePlayer.UpdateView();
			}
		}

		public void ClickItemButton()
		{
			Mode mode = Mode.ITEM;

			if (eToggleItem != null && eToggleItem.isOn && m_modeId != mode)
			{
				Sound.PlayDecideSE();
				generate(mode);
				eObjectExplain.SetActive(false);
				eObjectCandidate.SetActive(true);
			}

			if (eLabelToggleItem != null)
			{
				eLabelToggleItem.UpdateView();
			}
		}

		public void ClickExplainButton()
		{
			Mode mode = Mode.EXPLAIN;

			if (eToggleExplain != null && eToggleExplain.isOn && m_modeId != mode)
			{
				Sound.PlayDecideSE();
				//デフォルトのPanelの情報に切替
				m_modeId = mode;
				//説明用を更新
				eObjectExplain.SetActive(true);
				// There is no generate call here: the pooled panels stay but are hidden, and with
				// m_modeId at EXPLAIN, generatePanel finds a null list slot and does nothing while
				// update keeps running.
				eObjectCandidate.SetActive(false);
			}

			if (eLabelToggleExplain != null)
			{
				eLabelToggleExplain.UpdateView();
			}
		}

		public void ClickCloseButton()
		{
			// Lets the scene close the view, then unregisters so back presses no longer reach this
			// object.
			eScoutScene.ClickCandidateCloseButton();
			BackButtonManager.Instance.DeleteList(this.gameObject);
		}

		public void ClickOkButton()
		{
			eScoutScene.ClickCandidateOkButton();
			BackButtonManager.Instance.DeleteList(this.gameObject);
		}

		/// <summary>
		/// Entry point for showing a gacha's candidates: clears the old state first, so it is safe
		/// to call repeatedly with different ids.
		/// </summary>
		public void SetGachaId(int id)
		{
			//選択データがあれば削除
			clear();

			m_gachaId = id;

			Messanger messanger = eScoutScene.GetMessanger();

			List<GachaUnitsData> gachaUnits = null;

			if (messanger != null && messanger.mUserGachas != null && messanger.mUserGachas.Count > m_gachaId)
			{
				// The candidate list always comes from the fixed CANDIDATE_DISPLAY_STEP, while
				// generatePanel's explanation uses the user's current step.
				GachaSchedulesData schedule = GachaSchedulesDataManager.GetGachaSchedulesDataWithGroupId(messanger.mUserGachas[m_gachaId].gacha_schedule_id);
				GachaStepsData step = GachaStepsDataManager.GetGachaStepsDataWithGroupId(messanger.mUserGachas[m_gachaId].gacha_schedule_id, GachaStepsData.CANDIDATE_DISPLAY_STEP);

				if (schedule != null && step != null)
				{
					// Any schedule type not listed leaves gachaUnits null, which leads to the
					// explanation-only view below.
					switch ((ExGachaType)schedule.ex_gacha_type)
					{
					case ExGachaType.NORMAL:
					case ExGachaType.BOX:
					case ExGachaType.STEPUP_LOOP:
					case ExGachaType.STEPUP:
					case ExGachaType.LIMIT:
					case ExGachaType.RETRY:
						// A nonzero eleven-draw id puts that draw's rare group first, then the
						// regular group. Any repeats across the two are removed below, but only
						// for footballers.
						if (step.gacha_eleven_id != 0)
						{
							gachaUnits = GachaUnitsDataManager.MakeList(step.eleven_gacha_rare_group);
							gachaUnits.AddRange(GachaUnitsDataManager.MakeList(step.gacha_group));
						}
						else
						{
							gachaUnits = GachaUnitsDataManager.MakeList(step.gacha_group);
						}
						break;
					case ExGachaType.SPECIFIED:
						gachaUnits = new List<GachaUnitsData>();

						List<int> gachaIds = new List<int>();
						// Each group id is expanded only once; for example, groups [5, 7, 5] add
						// the units of 5 and 7.
						foreach (int groupId in step.specified_gacha_groups_Data)
						{
							if (gachaIds.Contains(groupId) == false)
							{
								gachaUnits.AddRange(GachaUnitsDataManager.MakeList(groupId));
								gachaIds.Add(groupId);
							}
						}
						break;
					}
				}
			}

			List<GachaUnitsData> gachaPcUnits = new List<GachaUnitsData>();
			List<GachaUnitsData> gachaItemUnits = new List<GachaUnitsData>();

			if (gachaUnits != null)
			{
				bool gachaUnitsExists = false;

				for (int i = 0; i < gachaUnits.Count; i++)
				{
					// Footballer categories are de-duplicated by target_value, keeping the first
					// unit seen, so its cnt_min and cnt_max are the ones shown. Items are kept as
					// they are, repeats included, and other target types are dropped.
					if (gachaUnits[i] != null)
					{
						//キャラカテゴリーの場合
						if (ScoutScene.IsCategoryFootballer(gachaUnits[i].target_type))
						{
							//同じIDが重複しないように、チェックしながらスカウト候補プレイヤーに格納(Versusスタジアムとたまたま被る)
							gachaUnitsExists = gachaPcUnits.Exists(x => x.target_value == gachaUnits[i].target_value);
							if (!gachaUnitsExists)
							{
								gachaPcUnits.Add(gachaUnits[i]);
							}
						}
						//Item
						else if (gachaUnits[i].target_type == ScoutScene.TargetTypeItem)
						{
							gachaItemUnits.Add(gachaUnits[i]);
						}
					}
				}
			}

			//選分けしたデータを格納する
			m_gachaUnitsList = new GachaUnitsData[(int)Mode.NUM][];
			// Both tab arrays are always non-null from here on, though possibly empty.
			m_gachaUnitsList[(int)Mode.PLAYER] = gachaPcUnits.ToArray();
			m_gachaUnitsList[(int)Mode.ITEM] = gachaItemUnits.ToArray();


			//選択肢を表示
			Mode modeId = Mode.PLAYER;
			//ガチャユニットがない場合
			//説明を表示状態にする
			if (gachaUnits == null || gachaUnits.Count < 1)
			{
				// No units at all: only the explanation is shown, but generate still runs below so
				// the title and button labels get filled.
				modeId = Mode.EXPLAIN;

				//説明モードへのトグルを表示状態にする
				eToggleGroup.gameObject.SetActive(true);

				//説明モードの状態に変更
				eObjectCandidate.SetActive(false);
				eObjectExplain.SetActive(true);
			}
			//ガチャユニットがある場合
			else if (m_gachaUnitsList[(int)Mode.PLAYER] != null && m_gachaUnitsList[(int)Mode.ITEM] != null)
			{
				//表示モードの状態に変更
				//プレイヤーのガチャユニットの要素がなく、アイテムのガチャユニットが要素ある場合
				if (m_gachaUnitsList[(int)Mode.PLAYER].Length < 1 && m_gachaUnitsList[(int)Mode.ITEM].Length > 0)
				{
					//アイテムタブを表示する
					modeId = Mode.ITEM;
				}
				//説明モードへのトグルを表示状態にする
				eToggleGroup.gameObject.SetActive(true);

				//説明モードの状態を変更
				eObjectCandidate.SetActive(true);
				eObjectExplain.SetActive(false);
			}

			// ITEM is chosen only when there are items but no footballers. Otherwise PLAYER is
			// chosen, even when both lists are empty because every unit had another target type.
			generate(modeId);

			//押しても動かないボタンの説明
			if (eLockTogglePlayer != null)
			{
				// An empty list locks the tab button; each lock flag is reset to false first, so a
				// lock from a previous gacha doesn't carry over.
				eLockTogglePlayer.mLocked = false;

				if (m_gachaUnitsList[(int)Mode.PLAYER] != null && m_gachaUnitsList[(int)Mode.PLAYER].Length < 1)
				{
					eLockTogglePlayer.mLocked = true;
				}

				eLockTogglePlayer.Reset();
			}

			if (eLockToggleItem != null)
			{
				eLockToggleItem.mLocked = false;

				if (m_gachaUnitsList[(int)Mode.ITEM] != null && m_gachaUnitsList[(int)Mode.ITEM].Length < 1)
				{
					eLockToggleItem.mLocked = true;
				}

				eLockToggleItem.Reset();
			}

			// Sets the toggles to match modeId. generate has already run and m_modeId already
			// equals modeId, so the Click handlers' mode check stops any rebuild they might
			// trigger.
			if (modeId == Mode.PLAYER)
			{
				if (eTogglePlayer != null) eTogglePlayer.isOn = true;
				if (eToggleItem != null) eToggleItem.isOn = false;
				if (eToggleExplain != null) eToggleExplain.isOn = false;
			}
			else if (modeId == Mode.ITEM)
			{
				if (eToggleItem != null) eToggleItem.isOn = true;
				if (eTogglePlayer != null) eTogglePlayer.isOn = false;
				if (eToggleExplain != null) eToggleExplain.isOn = false;
			}
			else
			{
				if (eToggleExplain != null) eToggleExplain.isOn = true;
				if (eTogglePlayer != null) eTogglePlayer.isOn = false;
				if (eToggleItem != null) eToggleItem.isOn = false;
			}

			gachaUnits = null;
			gachaPcUnits = null;
			gachaItemUnits = null;
		}

		/// <summary>
		/// Switches to mode, destroys the current pool, sizes and positions the content for that
		/// tab's list, refills the panels, and writes every header and button text. For EXPLAIN, or
		/// before SetGachaId, only the texts are written.
		/// </summary>
		private void generate(Mode mode = Mode.PLAYER)
		{
			m_modeId = mode;

			clearPanel();

			if (m_gachaUnitsList != null && (m_modeId == Mode.PLAYER || m_modeId == Mode.ITEM) && m_gachaUnitsList[(int)m_modeId] != null)
			{
				//Contentのサイズ設定
				float height = eCandidatePanel[CANDIDATE_PANEL_ID].GetComponent<RectTransform>().rect.height;

				if (eLayout != null)
				{
					height += eLayout.spacing.y;
				}

				// Content height is rows times row pitch. For example, a panel height of 100 with
				// spacing 10 and 12 candidates gives 1320.
				float contentHeight = height * m_gachaUnitsList[(int)m_modeId].Length;

				eRectList.sizeDelta = new Vector2(eRectList.rect.width, contentHeight);

				//Contentの位置設定
				float contentPositionY = contentHeight / PANEL_HEIGHT_CORRECT;
				// With centred pivots, moving the content down by half its excess height lines its
				// top up with the viewport top. For example, content 1320 in a 600 viewport gives
				// y = -360.
				contentPositionY = -((eRectList.rect.height - eRectPanel.rect.height) / PANEL_HEIGHT_CORRECT);
				eRectList.localPosition = new Vector3(eObjectListPositionX, contentPositionY, 0.0f);

				// m_listedId is not reset here. update recomputes it from the new content position
				// on the next frame, and a change of index rebuilds the panels again.
				generatePanel();

				//GridLayoutGroupがONの場合
				if (m_gachaUnitsList[(int)m_modeId].Length > 0)
				{
					//GridLayoutGroupを有効にしてPanelsを並べる
					if (eLayout != null)
					{
						// With at least one candidate, the layout object is shown and the empty
						// message hidden. generatePanel has already disabled the GridLayoutGroup
						// component itself, so the grid doesn't move the hand-placed panels.
						eLayout.gameObject.SetActive(true);
					}

					if (eTextEmpty != null)
					{
						eTextEmpty.gameObject.SetActive(false);
					}
				}
				else
				{
					//GridLayoutGroupを無効にする
					if (eLayout != null)
					{
						eLayout.gameObject.SetActive(false);
					}
				}
				//スクロール有無
				bool isScroll = eRectList.rect.height > eRectPanel.rect.height;
				eObjectPanel.enabled = isScroll;
				if (eScrollbar)
				{
					eScrollbar.gameObject.SetActive(isScroll);
				}
			}

			//タイトル
			if (eTitleText != null)
			{
				eTitleText.text = TextDataManager.Change("MSG_GACHADETAIL_T_SCOUTINFO");
			}

			//サブタイトル
			if (eTextSubTitle != null)
			{
				//プレイヤー
				eTextSubTitle.text = (m_modeId == Mode.PLAYER) ? TextDataManager.Change("MSG_GACHADETAIL_T_01") : TextDataManager.Change("MSG_GACHADETAIL_T_09");
			}

			//合計人数
			if (eTextTotal != null)
			{
				eTextTotal.text = TextDataManager.Change("MSG_GACHADETAIL_T_12");
			}

			//合計人数の文字
			if (eTextTotalNum != null && m_gachaUnitsList != null && m_gachaUnitsList[(int)m_modeId] != null)
			{
				// Shows the current tab's count in the localized template; for footballers this is
				// the number of distinct players left after de-duplication.
				eTextTotalNum.text = string.Format(TextDataManager.Change("MSG_GACHADETAIL_T_13"), (m_gachaUnitsList[(int)m_modeId].Length).ToString());
			}

			//選手Toggle
			if (eTextBtnFootballer != null)
			{
				eTextBtnFootballer.text = TextDataManager.Change("MSG_GACHADETAIL_B_05");
			}
			//アイテムトグル
			if (eTextBtnItem != null)
			{
				eTextBtnItem.text = TextDataManager.Change("MSG_GACHADETAIL_B_03");
			}
			//説明Toggle
			if (eTextBtnExplain != null)
			{
				eTextBtnExplain.text = TextDataManager.Change("MSG_GACHADETAIL_B_04");
			}
			//OKボタン
			if (eTextBtnOK != null)
			{
				eTextBtnOK.text = TextDataManager.Change("MSG_COMMON_B_OK");
			}
		}

		/// <summary>
		/// Each frame, turns the content's scroll offset into the index of the top visible row. For
		/// example, with content 1320, viewport 600 and row pitch 110, the start position y = -360
		/// gives value = -360 + 660 - 300 = 0, which is row 0. After scrolling up by 250, value =
		/// 250 and the row is (int)(250 / 110) = 2.
		/// </summary>
		private void update()
		{
			//CandidatePanelの中身を取得
			RectTransform candidatePanelRectTransform = eCandidatePanel[CANDIDATE_PANEL_ID];

			//Contentのsizeを取得
			float contentHeight = eRectList.rect.height;

			//候補リストのPanelの高さ
			float height = candidatePanelRectTransform.rect.height;
			height += eLayout.spacing.y;



			//Contentの位置Y + content height
			float value = (eRectList.localPosition.y + contentHeight / PANEL_HEIGHT_CORRECT) - eRectPanel.rect.height / PANEL_HEIGHT_CORRECT;
			//高さ位置を選択したゲートの高さ数で割る
			int nowListedId = (int)(value / height);
			//待機するPanelの高さ = height * Offset
			int minListedId = (int)(0.0f / height);
			// The index is clamped to 0 through the row count, for example 1320 / 110 = 12.
			// generatePanel runs only when the index changes, so scrolling within a row rebuilds
			// nothing.
			int maxListedId = (int)(contentHeight / height);

			//スクロールするリストの最低限
			if (nowListedId < minListedId)
			{
				nowListedId = minListedId;
			}

			//スクロールするリストの最大数
			if (nowListedId > maxListedId)
			{
				nowListedId = maxListedId;
			}

			//スクロールした場合
			if (m_listedId != nowListedId)
			{
				//CandidatePanelの中身を更新する
				m_listedId = nowListedId;
				//CandidatePanelを作り直す
				generatePanel();
			}

			//BackButtonの処理
			BackButtonManager.Instance.BackButtonProc(gameObject, ClickCloseButton);
		}

		//スクロールバー用行動リストのクリア
		private void clearPanel()
		{
			// Destroys every pooled panel and drops the array, so the next generatePanel allocates
			// a pool sized for the current list.
			if (m_candidatePanel != null)
			{
				for (int i = 0; i < m_candidatePanel.Length; i++)
				{
					if (m_candidatePanel[i] != null)
					{
						// Destroy takes effect only at the end of the frame, so the panel is
						// deactivated first to hide it at once.
						m_candidatePanel[i].SetActive(false);
						UnityEngine.Object.Destroy(m_candidatePanel[i].gameObject);
						m_candidatePanel[i] = null;
					}
				}
				m_candidatePanel = null;
			}
		}
		//選手のインフォメーション
		private void generatePanel()
		{
			// Fills the pool from row m_listedId - 1. It runs after generate and from update
			// whenever the visible row changes, and it also refreshes the explanation text.
			if (m_gachaUnitsList != null && m_gachaUnitsList[(int)m_modeId] != null)
			{
				RectTransform panelObject = eCandidatePanel[CANDIDATE_PANEL_ID];

				//GridLayoutGroupを無効にしてPanelsを並べる
				if (eLayout != null)
				{
					// The grid is switched off so it doesn't override the positions set by hand
					// below.
					eLayout.enabled = false;
				}

				//一度に表示される候補panel数 + Offset値
				int numPanels = (int)(eRectPanel.rect.height / panelObject.rect.height) + GENERATE_PANEL_COUNT_CORRECT;

				// The pool holds as many rows as fit in the viewport plus 4, capped at the list
				// length. For example, 600 / 100 = 6, plus 4 gives 10, while a 3-item list gives
				// 3.
				if (numPanels > m_gachaUnitsList[(int)m_modeId].Length)
				{
					numPanels = m_gachaUnitsList[(int)m_modeId].Length;
				}

				//パネルを用意する
				if (m_candidatePanel == null)
				{
					// The pool is allocated only once; later calls made while scrolling reuse the
					// existing slots and their length.
					m_candidatePanel = new ScoutBase[numPanels];
				}

				// Starts one row above the top visible row so a partly visible row above is filled
				// too. For example, m_listedId 2 with 10 panels fills candidates 1 to 10, and
				// m_listedId 0 fills 0 to 9.
				int id = m_listedId - 1;

				if (id < 0)
				{
					id = 0;
				}

				float height = eCandidatePanel[CANDIDATE_PANEL_ID].GetComponent<RectTransform>().rect.height;

				//Content内に余白をつける
				height += eLayout.spacing.y;

				//内容物の全体的な高さを取得
				float contentHeight = height * m_gachaUnitsList[(int)m_modeId].Length;

				//表示する直前に回収する
				float positionY = contentHeight / PANEL_HEIGHT_CORRECT;
				//positionYで現在の高さはわかる > Excelで計算する
				positionY -= height * id;

				// 生成する候補パネルの管理
				for (int i = 0; i < numPanels; i++)
				{
					// positionY starts at the content's top edge (half its height above centre),
					// minus id rows. Each filled panel's centre goes half a row below it, and
					// positionY then drops one row. For example, content 1320, pitch 110 and id 1
					// put the first centre at 660 - 110 - 55 = 495.
					GameObject tmpObject = null;

					// A slot that already holds a panel is reused whatever candidate it showed
					// before; it is only moved and initialised again.
					if (m_candidatePanel != null && i < m_candidatePanel.Length && m_candidatePanel[i] != null)
					{
						tmpObject = m_candidatePanel[i].gameObject;
					}

					//placeholder以内だった場合 例..id = 0 and placeholder = 2 → 3のデータ送る
					if (0 > (id + i) || (id + i) >= m_gachaUnitsList[(int)m_modeId].Length)
					{
						// Indices past the end of the list, reached near the bottom, hide the slot
						// instead of destroying it.
						if (tmpObject != null)
						{
							tmpObject.SetActive(false);
						}
					}
					//placehold以外だった場合
					else
					{
						//生成する候補Panelの取得
						if (tmpObject == null)
						{
							// New panels are cloned from the eCandidatePanel entry whose index
							// equals the candidate's target_type. Passing false to SetParent keeps
							// the template's local values.
							tmpObject = UnityEngine.Object.Instantiate(eCandidatePanel[m_gachaUnitsList[(int)m_modeId][id + i].target_type].gameObject) as GameObject;

							if (tmpObject == null)
							{
								continue;
							}

							tmpObject.transform.SetParent(eObjectList.transform, false);
						}

						//生成する候補Panelの位置修正
						tmpObject.SetActive(true);
						// localPosition is the panel's centre, half a row below positionY.
						tmpObject.GetComponent<RectTransform>().localPosition = new Vector3(0.0f, positionY - height / PANEL_HEIGHT_CORRECT, 0.0f);

						//候補PanelのPcカテゴリーの処理
						if (m_gachaUnitsList[(int)m_modeId][id + i].target_type == ScoutScene.TargetTypePcFootballer)
						{
							// PC footballers are shown through a level-1 OwnedFootballerData built
							// from the substituted id, together with the unit's cnt_min and
							// cnt_max.
							CandidateFootballer candidatePcPanel = tmpObject.GetComponent<CandidateFootballer>();
							//対象IDをダミー変換
							int dummyPcFootballerId = SubstituteFootballerDataManager.Substitute(m_gachaUnitsList[(int)m_modeId][id + i].target_value, true);
							//変換したダミーIDをデータにセット所持データにする
							OwnedFootballerData pcFootballerData = new OwnedFootballerData(0L, 0, OwnedFootballerType.Pc, dummyPcFootballerId);

							if (candidatePcPanel != null && pcFootballerData != null)
							{
								pcFootballerData.SetupMyTeam(OwnedFootballerData.LEVEL_1);

								candidatePcPanel.Init(ref pcFootballerData, m_gachaUnitsList[(int)m_modeId][id + i].cnt_min, m_gachaUnitsList[(int)m_modeId][id + i].cnt_max);
								//リストに要素を入れる
								m_candidatePanel[i] = candidatePcPanel;
							}

							// The temporary data's references are cleared once Init has used them.
							if (pcFootballerData != null)
							{
								pcFootballerData.pcData = null;
								pcFootballerData.commonData = null;
								pcFootballerData.dynamicData = null;
								pcFootballerData.levelData = null;
							}
						}
						else if (m_gachaUnitsList[(int)m_modeId][id + i].target_type == ScoutScene.TargetTypeItem)
						{
							CandidateItem candidateItemPanel = tmpObject.GetComponent<CandidateItem>();
							//アイテムの識別IDに変換
							int dummyItemId = SubstituteItemDataManager.Substitute(m_gachaUnitsList[(int)m_modeId][id + i].target_value, true);

							// Items are looked up by their substituted id; if no ItemData is
							// found, the panel is not initialised and the slot stays unset.
							ItemData itemData = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(dummyItemId);

							if (candidateItemPanel != null && itemData != null)
							{
								candidateItemPanel.Init(ref itemData, m_gachaUnitsList[(int)m_modeId][id + i].cnt_min, m_gachaUnitsList[(int)m_modeId][id + i].cnt_max);
								//リストに要素を入れる
								m_candidatePanel[i] = candidateItemPanel;
							}
						}
						else if (m_gachaUnitsList[(int)m_modeId][id + i].target_type == ScoutScene.TargetTypeMaxFootballer)
						{
							CandidateFootballer candidateFootballerPanel = tmpObject.GetComponent<CandidateFootballer>();
							// MAX footballers are shown as PC footballers built from their
							// pc_footballer_id, with min and max both set to the level that
							// SetupMaxFootballer gives.
							MaxFootballerData maxFootballerData = MaxFootballerDataManager.Get(m_gachaUnitsList[(int)m_modeId][id + i].target_value);

							if (maxFootballerData != null)
							{
								// スカウト候補のMAXドリームはPC選手として扱う
								int dummyPcFootballerId = SubstituteFootballerDataManager.Substitute(maxFootballerData.pc_footballer_id, true);
								OwnedFootballerData maxData = new OwnedFootballerData(0L, 0, OwnedFootballerType.Pc, dummyPcFootballerId);

								if (candidateFootballerPanel != null && maxData != null)
								{
									maxData.SetupMaxFootballer(maxFootballerData);

									candidateFootballerPanel.Init(ref maxData, maxData.level, maxData.level);
									//リストに要素を入れる
									m_candidatePanel[i] = candidateFootballerPanel;
								}

								if (maxData != null)
								{
									maxData.pcData = null;
									maxData.commonData = null;
									maxData.dynamicData = null;
									maxData.levelData = null;
								}
							}
						}

						//Panelの高さ分Yが動く
						positionY -= height;
					}
				}

				//Explain部分のテキスト更新
				Messanger messanger = eScoutScene.GetMessanger();

				// The explanation shows the schedule's description, but it is set only when the
				// step for the user's current step number also exists.
				if (messanger != null && messanger.mUserGachas != null && messanger.mUserGachas.Count > m_gachaId && messanger.mUserGachas[m_gachaId] != null)
				{
					GachaSchedulesData schedule = GachaSchedulesDataManager.GetGachaSchedulesDataWithGroupId(messanger.mUserGachas[m_gachaId].gacha_schedule_id);
					GachaStepsData step = GachaStepsDataManager.GetGachaStepsDataWithGroupId(messanger.mUserGachas[m_gachaId].gacha_schedule_id, messanger.mUserGachas[m_gachaId].step);

					if (schedule != null && step != null)
					{
						eTextExplain.text = schedule.GetDescription();
					}
				}


			}
		}

		/// <summary>
		/// Blanks every label, destroys the pooled panels, and nulls each candidate entry and
		/// array. It runs on hide, on destroy and at the start of SetGachaId, so every step checks
		/// for null and works even if nothing was set up.
		/// </summary>
		private void clear()
		{
			if (eTitleText != null)
			{
				eTitleText.text = string.Empty;
			}

			if (eTextSubTitle != null)
			{
				eTextSubTitle.text = string.Empty;
			}

			if (eTextTotal != null)
			{
				eTextTotal.text = string.Empty;
			}

			if (eTextTotalNum != null)
			{
				eTextTotalNum.text = string.Empty;
			}

			if (eTextExplain != null)
			{
				eTextExplain.text = string.Empty;
			}

			if (eTextEmpty != null)
			{
				eTextEmpty.text = string.Empty;
			}

			if (eTextBtnFootballer != null)
			{
				eTextBtnFootballer.text = string.Empty;
			}

			if (eTextBtnItem != null)
			{
				eTextBtnItem.text = string.Empty;
			}

			if (eTextBtnExplain != null)
			{
				eTextBtnExplain.text = string.Empty;
			}

			if (eTextBtnOK != null)
			{
				eTextBtnOK.text = string.Empty;
			}

			clearPanel();

			if (m_gachaUnitsList != null)
			{
				for (int i = 0; i < m_gachaUnitsList.Length; i++)
				{
					if (m_gachaUnitsList[i] != null)
					{
						for (int j = 0; j < m_gachaUnitsList[i].Length; j++)
						{
							m_gachaUnitsList[i][j] = null;
						}
						m_gachaUnitsList[i] = null;
					}
				}
				m_gachaUnitsList = null;
			}
		}
	}
}
