/*
 * Shows level-up results as a vertical, scrollable list of LevelUpPanel rows. Callers add rows
 * with AddParam, which creates each row from the prefab, parents it under the contents panel and
 * places it by hand using a running height. Update runs a state machine from In to Wait to Normal
 * to Out. In switches off the grid layout so the hand placements stay. Wait holds until every row
 * reports its count-up finished, Normal accepts the OK button or the back button, and Out
 * deactivates all rows and calls Finish with the stored result.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/*
役割：
・レべルアップ panel を貼り付ける土台
・OKボタンのハンドル操作
*/

public class LevelUpDialog : Dialog
{
	public UnityEngine.UI.Button eButtonOk;
	public UnityEngine.UI.Button eButtonClose;
	public UnityEngine.UI.Text eTitleText;
	public UnityEngine.UI.Text eTextLevelUp;
	public UnityEngine.UI.Text eTextListName;
	public GameObject ePanelPrefab;
	public GameObject eContentsPanel;

	public UnityEngine.UI.ScrollRect eScroll;
	public RectTransform e_SctollRect;
	public RectTransform e_RectTransform;
	public UnityEngine.UI.GridLayoutGroup m_GridLayoutGroup;
	public RectTransform m_ContentsPanelRect;
	public UnityEngine.UI.Scrollbar eScrollbar;

	[HideInInspector]
	public string mTitleText = string.Empty;

	/// <summary>
	/// Value handed to Finish; SetResult stores it just before switching the state to Out.
	/// </summary>
	private int mResult;
	/// <summary>
	/// Rows created by AddParam, in display order; used for the finished check, the culling in
	/// panelUpdate and the final deactivation.
	/// </summary>
	private List<LevelUpPanel> m_levelUpPanelList = new List<LevelUpPanel>();
	/// <summary>
	/// Running height of the stacked rows; it is both the negated y of the next row to be added and
	/// the height given to the content rect.
	/// </summary>
	private float totalHeight=0;
	/// <summary>
	/// Chooses which buttons are shown and what the back button does; with SystemNotSet no button
	/// is shown and back does nothing.
	/// </summary>
	private ButtonType buttonType = ButtonType.SystemNotSet;

	// 状態管理
	enum Status
	{
		None,
		In,
		Wait,
		Normal,
		Out,
	}

	// 状態制御管理用の変数
	private Status state;

	// Lvのパネルをスライドして出すまで待つ
	private float m_wait_timer = 0f;

	/// <summary>
	/// Holds the same GameObjects as the row list; its count decides whether spacing is added and
	/// whether scrolling is enabled.
	/// </summary>
	private List<GameObject> objectList = new List<GameObject>();

	// よくあるボタンのタイプ
	public enum ButtonType
	{
		SystemNotSet = -1,
		Ok = 0,
		OkClose = 1,
		Kind = 2,
	}

	// そのままダイアログの戻り値にあてる
	public enum Result
	{
		Ok = 0,
		Close = 1,
		Kind = 2,
	};

	/// <summary>
	/// Centers the dialog in its parent and starts the state machine at In; mTitleText has to be
	/// assigned before Start runs to appear in the level-up text.
	/// </summary>
	public override void Start()
	{
		base.Start();

		Vector3 localPosition = transform.localPosition;
		localPosition.x = 0f;
		localPosition.y = 0f;
		transform.localPosition = localPosition;

		state = Status.In;

		eTextLevelUp.text = mTitleText;

		if(eTextListName != null)
			eTextListName.text = TextDataManager.Change("MSG_TEAMTRAINING_T_LEVELUP_HEADLINE");
	}

	public void PlayJingle()
	{
		// jingle_004
		Sound.Play(Sound.JINGLE.ID_004);
	}

	public void SetTitle( string title )
	{
		if (eTitleText != null)
			eTitleText.text = title;
	}
	
	/// <summary>
	/// ePanelPrefab must carry a LevelUpPanel; the row is placed by AddObject first, then SetParam
	/// fills it and starts its count-up.
	/// </summary>
	public void AddParam(LevelUpReportData.ListItemParam param )
	{
		LevelUpPanel panel = AddObjectPrefab (ePanelPrefab);
		panel.SetParam (param);
		m_levelUpPanelList.Add(panel);
	}

	private void allPanelDisable()
	{
		foreach( LevelUpPanel panel in m_levelUpPanelList )
		{
			panel.SetActive (false);
		}
	}

	/// <summary>
	/// True only when every row is in WAIT or WAIT_ANIME_OFF; an empty list counts as finished.
	/// </summary>
	private bool isAllPanelLevelupEnd()
	{
		bool ret = true;
		foreach( LevelUpPanel panel in m_levelUpPanelList )
		{
			if( !panel.IsLevelupEnd () )
			{
				ret = false;
			}
		}
		return ret;
	}

	void Update()
	{
		switch (state)
		{
			case Status.None:
				break;
			// 初期化
			case Status.In:
				// In lasts a single frame: it adds twice the grid's top padding to the content
				// height and disables the GridLayoutGroup, which would otherwise rearrange the
				// rows placed by AddObject.
				if(m_ContentsPanelRect != null && m_GridLayoutGroup != null)
				{
					// パネルの最上部のほう
					m_ContentsPanelRect.sizeDelta =
					    new Vector2(m_ContentsPanelRect.sizeDelta.x,m_ContentsPanelRect.sizeDelta.y + (m_GridLayoutGroup.padding.top * 2));
				}
				if(m_GridLayoutGroup != null)
				{
					m_GridLayoutGroup.enabled = false;
				}
				m_wait_timer = 0f;
				state = Status.Wait;
				break;
			case Status.Wait:
				{
					// レべルアップ項目でレべルアッププログラムを起動してる
					panelUpdate();

					// 全部終わるまで待ちだ
					if(isAllPanelLevelupEnd())
					{
						// The 0.5 second timer is reloaded on every frame while any row is still
						// counting, so Normal begins half a second after the last row finishes; if
						// all rows are done on the first Wait frame, the timer starts at 0 and
						// Normal follows at once.
						m_wait_timer -= Time.deltaTime;
						if(m_wait_timer <= 0.0f)
						{
							state = Status.Normal;
						}
					}
					else
					{
						m_wait_timer = 0.5f;
					}
				}
				break;
			// メイン処理
			case Status.Normal:
				panelUpdate();
				// The back button behaves as OK for both Ok and OkClose; for any other button type
				// it does nothing.
				BackButtonManager.Instance.BackButtonProc( gameObject, () => {
					switch (buttonType) {
						case ButtonType.Ok:
							OnButtonClickOk();
							break;
						case ButtonType.OkClose:
							OnButtonClickOk();
							break;
					}
				});
				break;
			// 終了
			case Status.Out:
				// Deactivation goes through LevelUpPanel.SetActive, which also destroys each row's
				// rendering avatar.
				allPanelDisable();
				Finish(mResult);
				break;
		}
	}

	/// <summary>
	/// ボタン取得
	/// </summary>
	GameObject GetButton(Result idnt)
	{
		// Only Ok and Close map to buttons; Result.Kind throws, so SetButtonLabel with Kind raises
		// an exception.
		switch (idnt)
		{
			case Result.Ok: return eButtonOk.gameObject;
			case Result.Close: return eButtonClose.gameObject;
			default:
				throw new System.Exception("wrong button idnt=" + idnt);
		}
	}

	private static float SKIP_WAIT_TIME;

	/// <summary>
	/// 終了状態に変える。
	/// </summary>
	/// <param name="result"></param>
	void SetResult(int result)
	{
		// Only records the result; the dialog actually ends on the next Update, in the Out state.
		mResult = result;
		state = Status.Out;
	}

	/// <summary>
	/// OKボタンタップ
	/// </summary>
	public void OnButtonClickOk()
	{
		// Taps are ignored until all rows have finished and the wait has run out, and again once a
		// result has been set.
		if (state != Status.Normal)
			return;

		Sound.PlayDecideSE();
		SetResult((int)Result.Ok);
	}

	/// <summary>
	/// Closeボタンタップ
	/// </summary>
	public void OnButtonClickClose()
	{
		// Same guard as OK; plays the cancel sound before ending the dialog through SetResult.
		if (state != Status.Normal)
			return;

		Sound.PlayCancelSE();
		SetResult((int)Result.Ok);
	}

	/// <summary>
	/// ボタンのラベル変更
	/// </summary>
	/// <returns></returns>
	public void SetButtonLabel(Result idnt,string label)
	{
		GameObject gameObj = GetButton (idnt);
		Transform transform = gameObj.transform;
		UnityEngine.UI.Button button = transform.GetComponent<UnityEngine.UI.Button> ();
		// GetComponentInChildren also searches the button object itself, so the first Text found
		// there or below gets the label.
		UnityEngine.UI.Text guiText = button.GetComponentInChildren<UnityEngine.UI.Text> ();
		guiText.text = label;
	}

	/// <summary>
	/// オブジェクトの作成
	/// </summary>
	/// <returns></returns>
	public LevelUpPanel AddObjectPrefab(GameObject prefab)
	{
		GameObject gameObj = GameObject.Instantiate (prefab) as GameObject;
		LevelUpPanel panel = gameObj.GetComponent<LevelUpPanel> ();
		AddObject (panel);
		return panel;
	}

	/// <summary>
	///  パネルを追加して縦に並べる
	/// </summary>
	/// <returns></returns>
	public void AddObject(LevelUpPanel obj)
	{
		RectTransform par = m_ContentsPanelRect;
		Vector3 scale = obj.gameObject.transform.localScale;
		// Local scale is saved and restored because SetParent keeps world scale by default, which
		// would change the row's scale under a scaled parent.
		obj.gameObject.transform.SetParent(eContentsPanel.transform);
		obj.gameObject.transform.localScale = scale;
		objectList.Add (obj.gameObject);

		float parHeight = obj.e_PanelRect.rect.height;
		float width = 0.0f;
		RectTransform rectTransform = obj.e_PanelRect;
		// Rows stack downward from y 0. With rows 200 high and spacing 10, the first goes to 0
		// (total 200), the second to -200 (total 410) and the third to -410 (total 620). Spacing
		// is added after placing, starting with the second row.
		rectTransform.localPosition = new Vector2 (width, -totalHeight);

		if (objectList.Count > 1) 
		{
			UnityEngine.UI.GridLayoutGroup layoutGroup = m_GridLayoutGroup;
			totalHeight += layoutGroup.spacing.y;
		}
		totalHeight += parHeight;

		// Content height follows the running total so the ScrollRect covers the whole list; the
		// width is taken from e_RectTransform.
		par.sizeDelta = new Vector2 (e_RectTransform.sizeDelta.x, totalHeight);

		// Up to three rows, vertical scrolling and the scrollbar are off; from the fourth row on
		// they are turned on.
		if (objectList.Count <= 3) {
			eScroll.vertical = false;
			if( eScrollbar != null )
			{
				eScrollbar.gameObject.SetActive( false );
			}
		} else {
			eScroll.vertical = true;
			if( eScrollbar != null )
			{
				eScrollbar.gameObject.SetActive( true );
			}
		}
	}

	public void SetButtonType( ButtonType type )
	{
		buttonType = type;
		UpdateButtonType();
	}

	private void UpdateButtonType()
	{
		ButtonType type = buttonType;
		SetButtonTypeProcess(type);
	}
	
	/// <summary>
	/// ボタンタイプに応じてボタンの表示を切り替える
	/// </summary>
	private void SetButtonTypeProcess(ButtonType type)
	{
		// Both buttons and their children are switched off first, so each type only turns on what
		// it shows; SystemNotSet and unknown values leave both hidden.
		GameStateManager.DeactivateChildren(eButtonClose.gameObject,false);
		GameStateManager.DeactivateChildren(eButtonOk.gameObject,false);
		eButtonClose.gameObject.SetActive(false);
		eButtonOk.gameObject.SetActive(false);

		switch (type)
		{
			default:
				break;
			case ButtonType.SystemNotSet:
				break;
			
			case ButtonType.Ok:
			{
				GameStateManager.DeactivateChildren(this.GetButton(Result.Ok).gameObject,true);
				this.GetButton(Result.Ok).gameObject.SetActive(true);
				break;
			}
			case ButtonType.OkClose:
			{
				GameStateManager.DeactivateChildren(this.GetButton(Result.Ok).gameObject,true);
				GameStateManager.DeactivateChildren(this.GetButton(Result.Close).gameObject,true);
				this.GetButton(Result.Ok).gameObject.SetActive(true);
				this.GetButton(Result.Close).gameObject.SetActive(true);
				break;
			}
		}
	}

	/// <summary>
	/// パネルの表示更新処理
	/// </summary>
	private void panelUpdate()
	{
		// 位置調整しなくてもいいとき
		if (m_levelUpPanelList.Count <= 1) {
			// With one row or none there is nothing to cull.
			return;
		}

		// Hides rows outside the visible part of the list. The content's negated
		// anchoredPosition.y is the content-local y at the top of the view, and that minus the
		// view height is the bottom. A row is hidden when its top lies more than 100 below the
		// bottom, or its bottom more than 100 above the top. Example: scrolled by 300 with a view
		// 600 high, rows whose top is below -1000 are hidden. GameObject.SetActive is used
		// directly, so culled rows keep their avatars.
		foreach (LevelUpPanel panel in m_levelUpPanelList) {
			// 下のパネルを表示OFF
			if (panel.e_PanelRect.localPosition.y < -m_ContentsPanelRect.anchoredPosition.y - e_SctollRect.sizeDelta.y - 100f) {
				panel.gameObject.SetActive (false);
				continue;
			}

			// 上のパネルを表示OFF
			if (panel.e_PanelRect.localPosition.y - panel.e_PanelRect.sizeDelta.y > -m_ContentsPanelRect.anchoredPosition.y + 100) {
				panel.gameObject.SetActive (false);
				continue;
			}

			panel.gameObject.SetActive (true);
		}
	}
}
