using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// スクラウト画面でのダイアログ
/// </summary>
public class AwardDialog : Dialog
{
	private int mResult;
	public enum ButtonType
	{
		/** タイプ未設定(システム用) */
		SystemNotSet = -1,
		/** 選手もらった(おまかせ) */
		Ok = 0,
		/** 選手もらった(補強指定) */
		OkClose = 1,
		/** 気にする選手が見つかった */
		Kind = 2
	}
	
	public enum Result
	{
		/** OKボタン */
		Ok = 0,
		/** 閉じるボタン */
		Close = 1,
		/** 気にする選手*/
		Kind = 2
	}
	private enum Status
	{
		None,
		In,
		NewPlayer,
		NewPlayerWait,
		Normal,
		Out
	}
	private Status state = Status.None;


	public GameObject eButtonOk;
	public GameObject eButtonClose;
	public Text eTitleText;
	public Text eTextAward;
	public Text eTextListName;

	// 選手
	public GameObject ePanelPrefab;
	[HideInInspector]
	public string mTitleText = string.Empty;
	public GameObject eContentsPanel;
	public ScrollRect eScroll;
	public GameObject eBodyObject;
	public Scrollbar eScrollbar;

	private float totalHeight;

	/// <summary>スカウト演出あり</summary>
	private bool mIsScoutDirector = false;
	ScoutDirectorController mDirector = null;

	/// <summary>現在表示中のボタン</summary>
	private ButtonType buttonType = ButtonType.SystemNotSet;

	/// <summary>アワード一覧</summary>
	private List<GameObject> objectList = new List<GameObject> ();

	/// <summary>新規獲得した選手ID(ID = mhs_pc_footballers.pc_footballer_id)のリスト</summary>
	private List<int> mNewFootballerIdList = new List<int>();


	public override void Start()
	{
		base.Start();

		// 座標再設定
		Vector3 pos = transform.localPosition;
		pos.x = 0;
		pos.y = 0;
		transform.localPosition = pos;

		state = Status.In;

		// アニメ設定
		foreach(GameObject entry in objectList)
		{
			AwardPanel ap = entry.GetComponent<AwardPanel>();
			if(ap != null){
				ap.SetAnimation("AwardPanelIn");
			}
		}

		// title
		eTextAward.text = mTitleText;
		eTextListName.text = TextDataManager.Change("MSG_RESULT_D_GETAWARD_HEADLINE");

		if (mNewFootballerIdList.Count != 0)
		{
			SetWindowEnabled(false);
		}
		else
		{
			SetWindowEnabled(true);
		}
	}

	public void SetTitle(string title)
	{
		if (eTitleText != null)
		{
			eTitleText.text = title;
		}
	}

	/// <summary>
	/// 引数からパネルを追加する
	/// </summary>
	/// <param name="param">アイテムのパラメータ</param>
	/// <param name="sub_info">サブ情報</param>
	public void AddParam(AwardPanel.ITEM_PARAM param, AwardIcon.SubInfo sub_info = null)
	{
		// パネルを複製する.
		GameObject newObject = AddObjectPrefab(ePanelPrefab);

		AwardPanel ap = newObject.GetComponent<AwardPanel>();
		ap.SetParam(param, sub_info);

		if (param.is_new_footballer != 0)
		{
			mNewFootballerIdList.Add(param.target_value);

			if (!mIsScoutDirector)
			{
				mIsScoutDirector = true;

				SceneChanger.Instance.SceneLoad(SceneChanger.SceneName.SCOUT_DIRECTOR_CONTROLLER);

				SetWindowEnabled(false);
			}
		}
	}

	private void SetWindowEnabled(bool flg)
	{
		if (eBodyObject != null)
		{
			eBodyObject.SetActive(flg);
		}
	}

	// Update is called once per frame
	void Update ()
	{
		switch (state)
		{
			case Status.None:
				// 何もしない
				break;
			
			// オープン中
			case Status.In:

				// 新規プレイヤーがいなかった場合/一回だけ通るように
				if (mNewFootballerIdList.Count == 0)
				{
					state = Status.Normal;
				}
				// 演出があれば
				else if (mIsScoutDirector && SceneChanger.Instance.IsLoaded(SceneChanger.SceneName.SCOUT_DIRECTOR_CONTROLLER))
				{
					InitNewPlayer();

					// 新規選手(リストの一番最初の選手ID)を設定
					SetNewPlayer(mNewFootballerIdList[0]);
					mNewFootballerIdList.Remove(mNewFootballerIdList[0]);
				}
				break;

			case Status.NewPlayer:

				if (mDirector != null && !SceneChanger.Instance.IsActive(SceneChanger.SceneName.SCOUT_DIRECTOR_CONTROLLER))
				{
					SceneChanger.Instance.SceneSetActive(SceneChanger.SceneName.SCOUT_DIRECTOR_CONTROLLER, true);
					state = Status.NewPlayerWait;
				}

				break;

			case Status.NewPlayerWait:

				if (mDirector != null && mDirector.IsEnd())
				{
					SceneChanger.Instance.SceneSetActive(SceneChanger.SceneName.SCOUT_DIRECTOR_CONTROLLER, false);

					// 新規獲得した選手がいれば
					if (mNewFootballerIdList.Count > 0)
					{
						state = Status.NewPlayer;
						// 新規選手(リストの一番最初の選手ID)を設定、リストから消す
						SetNewPlayer(mNewFootballerIdList[0]);
						mNewFootballerIdList.Remove(mNewFootballerIdList[0]);
					}
					else if (!Fader.Instance.IsFade())
					{
						state = Status.Normal;
						Fader.Instance.FadeStart(Fader.Type.FADE_IN, 0.25f);
					}
				}

				break;

			case Status.Normal:
#if UNITY_ANDROID
				BackButtonManager.Instance.BackButtonProc(this.gameObject, delegate()
				{
					switch (buttonType)
					{
						case ButtonType.Ok:
							OnButtonClickOk();
							break;
						case ButtonType.OkClose:
							OnButtonClickOk();
							break;
					}
				});
#endif
				break;
				
			// Close中
			case Status.Out:
				Finish(mResult);
				break;
		}
	}

	/// <summary>
	/// 初期設定
	/// </summary>
	private void InitNewPlayer()
	{
		// 既に初期設定されていたら何もしない
		if (mDirector != null)
		{
			return;
		}


		// シーン取得
		GameObject scene = SceneChanger.Instance.GetScene(SceneChanger.SceneName.SCOUT_DIRECTOR_CONTROLLER);
		if (scene != null)
		{
			mDirector = scene.GetComponent<ScoutDirectorController>();
		}
		else
		{
			state = Status.Normal;
			return;
		}
	}

	/// <summary>
	/// 新規獲得選手の設定
	/// </summary>
	private void SetNewPlayer(int footballer_id)
	{
		if (mDirector != null)
		{
			mDirector.Init(GameConstantDataManager.Get("TARGET_TYPE_PC_FOOTBALLER").intValue, footballer_id, new ScoutDirectorController.Callback(DirectorCallback), ScoutDirectorController.Part.B);
			state = Status.NewPlayer;
		}
		else
		{
			state = Status.Normal;
		}
	}

	/// <summary>
	/// 演出処理用コールバック
	/// </summary>
	public void DirectorCallback()
	{
		// 新規獲得選手を検出
		if (mNewFootballerIdList.Count != 0)
		{
			// 新規選手(リストの一番最初の選手ID)を設定、リストから消す
			SetNewPlayer(mNewFootballerIdList[0]);
			mNewFootballerIdList.Remove(mNewFootballerIdList[0]);
		}
		// 終了処理
		else
		{
			state = Status.Normal;
			Fader.Instance.FadeStart(Fader.Type.FADE_IN, 0.25f);

			if (mIsScoutDirector)
			{
				mIsScoutDirector = false;

				SceneChanger.Instance.DeleteScene(SceneChanger.SceneName.SCOUT_DIRECTOR_CONTROLLER);
			}

			SetWindowEnabled(true);
		}
	}

	private GameObject GetButton (Result idnt){
		
		switch(idnt){
			case Result.Ok:      return eButtonOk;
			case Result.Close:   return eButtonClose;
		}
		
		throw new Exception("wrong button idnt=" + idnt);
	}
	private void SetResult(int result){
		mResult = result;
		state	= Status.Out;

		// アニメ設定
		foreach(GameObject entry in objectList)
		{
			AwardPanel ap = entry.GetComponent<AwardPanel>();
			if(ap != null){
				ap.SetAnimation("AwardPanelOut");
			}
		}

		mDirector = null;
	}

	/*
	 * 確認ボタンをクリック
	 */
	public void OnButtonClickOk () {
		if(state != Status.Normal){
			return;
		}
		SetResult(0);

		// サウンド
		Sound.PlayDecideSE();
	}

	/*
	 * 閉じるボタンをクリック
	 */
	public void OnButtonClickClose () {
		if(state != Status.Normal){
			return;
		}
		SetResult((int)Result.Close);

		// サウンド
		Sound.PlayCancelSE();
	}
	/// <summary>
	/// ボタンのラベルを設定
	/// </summary>
	/// <param name="idnt">対象ボタン</param>
	/// <param name="label">ラベル</param>
	public void SetButtonLabel (Result idnt, string label)
	{

		GameObject gobj = GetButton(idnt);
		Button button = gobj.transform.GetComponent<Button>();
		button.GetComponentInChildren<Text>().text = label;
	}

	/// <summary>
	/// プレファブを生成する.
	/// </summary>
	/// <param name="prefab">プレファブ</param>
	/// <returns>生成したオブジェクト</returns>
	public GameObject AddObjectPrefab(GameObject prefab)
	{
		// Transform情報を取得
		GameObject panel = (GameObject)Instantiate( prefab );
		AddObject( panel );
		
		return panel;
	}
	
	/// <summary>
	/// 行を追加する.
	/// </summary>
	/// <param name="obj">オブジェクト</param>
	public void AddObject(GameObject obj)
	{
		RectTransform rt = eContentsPanel.GetComponent<RectTransform>();
		Vector3 scale = obj.transform.localScale;
		obj.transform.SetParent( eContentsPanel.transform );
		obj.transform.localScale = scale;

		// Panel登録
		objectList.Add(obj);

		// 子要素の移動前の位置取得
		float addHeight = obj.GetComponent<RectTransform>().rect.height;
		GridLayoutGroup glg = eContentsPanel.GetComponent<GridLayoutGroup>();
		addHeight += glg.spacing.y;

		// 子を一つ追加しただけではスペースが空いてしまうので、下側にスペースを追加
		if (objectList.Count == 1)
		{
			addHeight += glg.spacing.y;
		}

		// 子要素の移動
		float posX = 0.0f;
		RectTransform childrt = obj.GetComponent<RectTransform>();
		childrt.localPosition = new Vector2(posX, -totalHeight);

		// 子要素分サイズ調整
		totalHeight += addHeight;
		rt.sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, totalHeight);

		// スクロール調整
		if (objectList.Count <= 3)
		{
			eScroll.vertical = false;
			eScrollbar.gameObject.SetActive(false);
		}
		else
		{
			eScroll.vertical = true;
			eScrollbar.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// 表示するボタンの種類を変更する
	/// </summary>
	/// <param name="type">ButtonType</param>
	public void SetButtonType(ButtonType type)
	{
		buttonType = type;
		UpdateButtonType();
	}

	/// <summary>
	/// 現在設定しているボタンの種類に応じて表示を切り替えをする
	/// </summary>
	private void UpdateButtonType()
	{
		ButtonType type = buttonType;
		SetButtonTypeProcess(type);
	}

	/// <summary>
	/// ボタン切り替えの処理本体
	/// </summary>
	private void SetButtonTypeProcess(ButtonType type)
	{
		// 子供にリソース管理用スクリプトがついているとき用
		GameStateManager.DeactivateChildren(eButtonClose.gameObject, false);
		GameStateManager.DeactivateChildren(eButtonOk.gameObject, false);
		eButtonClose.SetActive(false);
		eButtonOk.SetActive(false);
		switch (type)
		{
			default:
				// 何もしない.
				break;

			case ButtonType.SystemNotSet:
				break;

			case ButtonType.Ok:
				GameStateManager.DeactivateChildren(GetButton(Result.Ok).gameObject, true);
				GetButton(Result.Ok).SetActive(true);
				break;

			case ButtonType.OkClose:
				GameStateManager.DeactivateChildren(GetButton(Result.Ok).gameObject, true);
				GameStateManager.DeactivateChildren(GetButton(Result.Close).gameObject, true);
				GetButton(Result.Ok).SetActive(true);
				GetButton(Result.Close).SetActive(true);
				break;
		}
	}
}
