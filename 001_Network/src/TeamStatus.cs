/*
 * Shows a team's base, bonus and total strength, plus cost and weight labels, and animates number
 * changes for the player's team. SetParam with a status type sends player data to SetPlayerParam,
 * which compares against the values saved on the previous call and starts NumberAnimation for each
 * figure that changed. Opponent data goes to SetOpposeParam, and any other type is written
 * straight to the labels. NumberAnimation makes a floating delta text through getCloneObj, then
 * rewrites the label and starts FlashText, which spawns a fading ghost copy and pulses the label
 * through paramScaleChangeEffect. Every spawned copy is tracked in m_textObjectList so OnDisable
 * can destroy leftovers and restore label scales, while OnEnable clears the saved values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TeamStatus : MonoBehaviour {
	private static string MSG_FORMAT_TOTAL;
	private static string MSG_FORMAT_BASE;
	private static string MSG_FORMAT_BONUS;
	
	private static string FORMAT_TOTAL_PREFAB_NAME;
	private static string FORMAT_BASE_PREFAB_NAME;
	private static string FORMAT_BONUS_PREFAB_NAME;

	//------------------------PARAM EFFECT-------------------------------
	private static readonly Vector3 PARAM_ORIGINAL_SCALE = Vector3.one;
	/// <summary>
	/// Applied with ScaleBy, so it multiplies the label's current scale; the pulse then ends at
	/// PARAM_ORIGINAL_SCALE rather than at whatever scale the label had before.
	/// </summary>
	private static readonly Vector3 PARAM_SCALE_CHANGE_EFFECT_SCALE = new Vector3( 1.15f, 1.15f, 1 );
	private const float PARAM_SCALE_CHANGE_EFFECT_TIME = 0.15f;
	private static readonly iTween.EaseType PARAM_SCALE_CHANGE_EFFECT_EASE_TYPE = iTween.EaseType.linear;

	//------------------------Attack-Parameter-------------------------------//
	public Text eTotalParam;		// 総戦力数
	public RectTransform e_TotalParamRectTrans;
	public Text eBaseParam;			// 基礎戦力
	public RectTransform e_BaseParamRectTrans;
	public Text eBonusParam;		// 戦力ボーナス
	public RectTransform e_BonusParamRectTrans;
	//--------------------------COST--------------------------//
	public Text eCost;              // コスト
	//--------------------------WEIGHT--------------------------//
	public Text eWeight;				// 重量

	//---------------------変動戦力------------------------------
	public Color e_AddFontColor = new Color( 0, 100f / 255, 1f, 1 );
	public Color e_AddFontOutlineColor = new Color( 165f / 255, 200f / 255, 1f, 1 );
	public Color e_SubFontColor = new Color( 1, 50f / 255, 0, 1 );
	public Color e_SubFontOutlineColor = new Color( 1, 200f / 255, 186f / 255, 1 );
	//-------------------------増加数用--------------------------
	public float eUpTextWaitTime = 0.3f;		// 表示の待機時間
	public float eUpTextAnimTime = 0.5f;		// アニメーションするまでの時間
	/// <summary>
	/// Subtracted from the label's local position to place a rising delta text before it slides
	/// back; e.g. a label at (100, 0) starts the text at (70, -17).
	/// </summary>
	public Vector3 eUpTextPos = new Vector3( 30, 17, 0 );	// ずれてくる座標
	/// <summary>
	/// The rising delta text starts at this scale and is scaled back to its prefab scale, e.g. from
	/// 4 by a factor of 0.25 down to 1.
	/// </summary>
	public Vector3 eUpTextAnimScale = new Vector3( 4, 4, 1 );	// 拡大してくるスケール
	public iTween.EaseType eUpTextScaleEase;	// easetype
	public iTween.EaseType eUpTextMoveEase = iTween.EaseType.linear;
	public iTween.EaseType eUpTextAlphaEase;
	//--------------------減る数　ようにする予定--------------------------
	public float eDownTextWaitTime = 0.3f;		// 表示の待機時間
	public float eDownTextAnimTime = 0.5f;		// アニメーションするまでの時間
	/// <summary>
	/// Subtracted from the label's world position to give the point a falling delta text moves to.
	/// </summary>
	public Vector3 eDownTextPos = new Vector3( 40, 25, 0 );	// ずれてくる座標
	/// <summary>
	/// Growth factor for a falling delta text; ScaleBy multiplies its current scale, so 1.5 ends at
	/// one and a half times its size.
	/// </summary>
	public Vector3 eDownTextAnimScale = new Vector3( 1.5f, 1.5f, 1 );	// 拡大してくるスケール
	public iTween.EaseType eDownTextScaleEase = iTween.EaseType.linear;	// easetype
	public iTween.EaseType eDownTextMoveEase = iTween.EaseType.linear;
	public iTween.EaseType eDownTextAlphaEase;
	/// <summary>
	/// Values shown by the last SetPlayerParam call; zero in any of them means there is no
	/// baseline, and the next call writes the labels without animating.
	/// </summary>
	private int m_prevTotal;
	private int m_prevBonus;
	private int m_prevBase;
	/// <summary>
	/// Holds every clone made by getCloneObj and FlashText until its own animation removes and
	/// destroys it, so OnDisable can clean up any that were cut short.
	/// </summary>
	private List<GameObject> m_textObjectList = new List<GameObject>();
	/// <summary>
	/// Pause after iTween.Stop before a clone is destroyed.
	/// </summary>
	private readonly float DESTORY_WAIT = 0.1f;

	/// <summary>
	/// Clearing the saved values makes the first player update after re-enabling a plain write
	/// instead of an animation from stale numbers.
	/// </summary>
	private void OnEnable() {
		m_prevTotal = 0;
		m_prevBonus = 0;
		m_prevBase = 0;
	}

	/// <summary>
	/// Dispatches on the status type: the player's team animates changes, the opposing team may be
	/// masked, and any other type writes the figures at once.
	/// </summary>
	public void SetParam( Team _data, ConstValue.TeamStatusType _type ) {
		switch ( _type ) {
		case ConstValue.TeamStatusType.EU_TST_PLAYER:
			SetPlayerParam( _data );
			break;
		case ConstValue.TeamStatusType.EU_TST_COMMU:
			SetOpposeParam( _data );
			break;
		default:
			SetParam( _data );
			break;
		}
	}

	// プレイヤーのチームの戦力
	public void SetPlayerParam( Team _data ) {
		Team _team = _data;

		if ( _team == null ) {	// チームが無いなら
			return;
		}

		int bonus = _team.mTotalBonus;
		int total = _team.mTotalParameter;
		// Base strength is derived, e.g. total 1200 with bonus 200 gives base 1000.
		int baseParam = total - bonus;

		// 初回かどうか
		if ( m_prevBase == 0 || m_prevBonus == 0 || m_prevTotal == 0 ) {
			SetParam( _data );
		} else {
			#region 基礎パラメータ
			// Each figure animates on its own, so only figures that differ from the previous call
			// start a coroutine. If the prefab cannot be loaded, no coroutine starts and this
			// label keeps its previous text.
			if ( m_prevBase != baseParam ) {
				GameObject fontObj = Resources.Load( "Common/MenuCommon/BaseText" ) as GameObject;
				if ( fontObj != null ) {
					StartCoroutine( NumberAnimation( eBaseParam, fontObj, m_prevBase, baseParam, "MSG_FORMATION_T_HEADER_SUM_TEAMPARAM_01_SUBTOTAL_01" ) );
				}
			} else {
				// Unchanged values are still rewritten, so the label always matches the current
				// format text.
				eBaseParam.text = getChangeSingleFormat( "MSG_FORMATION_T_HEADER_SUM_TEAMPARAM_01_SUBTOTAL_01", baseParam.ToString(), true );
			}
			#endregion

			#region パラメータボーナス
			if ( m_prevBonus != bonus ) {
				GameObject fontObj = Resources.Load( "Common/MenuCommon/BonusText" ) as GameObject;
				if ( fontObj != null ) {
					StartCoroutine( NumberAnimation( eBonusParam, fontObj, m_prevBonus, bonus, "MSG_FORMATION_T_HEADER_SUM_TEAMPARAM_01_SUBTOTAL_02" ) );
				}
			} else {
				eBonusParam.text = getChangeSingleFormat( "MSG_FORMATION_T_HEADER_SUM_TEAMPARAM_01_SUBTOTAL_02", bonus.ToString(), true );
				// The buff color is set only here and in the plain writes; the animated path
				// leaves the bonus label's color as it is.
				eBonusParam.color = ConstValue.BUFF_PARAM_COLOR; //buff文字色
			}
			#endregion

			#region 総パラメータ
			if ( m_prevTotal != total ) {
				GameObject fontObj = Resources.Load( "Common/MenuCommon/TotalText" ) as GameObject;
				if ( fontObj != null ) {
					StartCoroutine( NumberAnimation( eTotalParam, fontObj, m_prevTotal, total, "MSG_FORMATION_T_HEADER_SUM_TEAMPARAM_01" ) );
				}
			} else {
				eTotalParam.text = getChangeSingleFormat( "MSG_FORMATION_T_HEADER_SUM_TEAMPARAM_01", total.ToString(), true );
			}
			#endregion
		}

		// 値を保存
		m_prevBase = baseParam;
		m_prevBonus = bonus;
		m_prevTotal = total;
	}

	// 相手のチームの戦力
	private void SetOpposeParam( Team _data ) {
		//アニメーションなしVer
		if(GameConstantDataManager.GetConstantData("DRAW_OPPPSING_STATUS").intValue == 0){
				string phrase = TextDataManager.Change("MSG_PLAYERSTATUS_T_QUESTION_03");
				string sBaseParam = phrase;
				//ギルドのクエスト時のみ、敵の基礎戦力を出す。
				if  ( GameStateManager.mGameMode == GameStateManager.GameMode.Guild){
					// _data is read without a null check, so callers must pass a team here.
					int bonus = _data.mTotalBonus;
					int total = _data.mTotalParameter;
					int baseParam = total - bonus;
					sBaseParam = ( baseParam ).ToString();
				}
				eBaseParam.text = getChangeSingleFormat( "MSG_FORMATION_T_HEADER_SUM_TEAMPARAM_01_SUBTOTAL_01", sBaseParam, true);
				eBonusParam.text = getChangeSingleFormat( "MSG_FORMATION_T_HEADER_SUM_TEAMPARAM_01_SUBTOTAL_02", phrase, true);
				eBonusParam.color = ConstValue.BUFF_PARAM_COLOR; //buff文字色
				eTotalParam.text = getChangeSingleFormat( "MSG_FORMATION_T_HEADER_SUM_TEAMPARAM_01", phrase, true);
			
			
		} else {
			//アニメーションありVer
			SetParam( _data );
		}
	}

	//上記２個をまとめてみた
	private void SetParam( Team _data ) {
		// Writes all three labels at once without animation; _data must not be null, since its
		// fields are read directly.
		Team _team = _data;
		string sBaseParam = ( _team.mTotalParameter - _team.mTotalBonus ).ToString();
		eBaseParam.text = getChangeSingleFormat( "MSG_FORMATION_T_HEADER_SUM_TEAMPARAM_01_SUBTOTAL_01", sBaseParam, true);
		eBonusParam.text = getChangeSingleFormat( "MSG_FORMATION_T_HEADER_SUM_TEAMPARAM_01_SUBTOTAL_02", _team.mTotalBonus.ToString(), true);
		eBonusParam.color = ConstValue.BUFF_PARAM_COLOR; //buff文字色
		eTotalParam.text =  getChangeSingleFormat( "MSG_FORMATION_T_HEADER_SUM_TEAMPARAM_01", _team.mTotalParameter.ToString(), true);;
	}

	public void SetupCostLabel( int nowCost, int maxCost ) {
		// A maximum of 0 clears the label and leaves its color unchanged.
		if ( maxCost == 0 ) {
			eCost.text = string.Empty;
		} else {
			string format = TextDataManager.Change( "MSG_FORMATION_T_HEADER_SUM_TEAMRARE_01_TOTAL" );
			eCost.text = StringUtil.Format( format, nowCost, maxCost );
			// Going over the limit turns the text red, e.g. 55 of 50; exactly at the limit, such
			// as 50 of 50, stays white.
			if ( nowCost > maxCost ) {
				eCost.color = Color.red;
			} else {
				eCost.color = Color.white;
			}
		}
	}

	public void SetupWeightLabel( int nowWeight, int maxWeight = 0 ) {
		// Does nothing when no weight label is assigned.
		if ( eWeight == null ) {
			return;
		}

		string limit = string.Empty;
		// A non-positive maximum shows a no-data text as the limit and can never select the
		// over-limit format.
		if ( maxWeight <= 0 ) {
			limit = TextDataManager.Change( "MSG_COMMON_T_TEAM_WEIGHT_NO_DATA" );
		} else {
			limit = maxWeight.ToString();
		}

		// e.g. 120 with a limit of 100 uses the over-limit text with the arguments 120 and "100";
		// 100 of 100 uses the normal text.
		if ( maxWeight > 0 && nowWeight > maxWeight ) {
			eWeight.text = StringUtil.Format( TextDataManager.Change( "MSG_COMMON_T_TEAM_WEIGHT_TOTAL_OVER_LIMIT" ), nowWeight, limit );
		} else {
			eWeight.text = StringUtil.Format( TextDataManager.Change( "MSG_COMMON_T_TEAM_WEIGHT_TOTAL" ), nowWeight, limit );
		}
	}

	/// <summary>
	/// 数値を増減するアニメーションを行う
	/// </summary>
	/// <param name="original">アニメーションを行うText</param>
	/// <param name="prefab">アニメーション用に使うプレハブ</param>
	/// <param name="preValue">変わる前の値</param>
	/// <param name="newValue">変わった後の値</param>
	private IEnumerator NumberAnimation( Text original, GameObject prefab, int preValue, int newValue, string format_id ) {
		// Both call sites start this only when the two values differ, so exactly one branch below
		// runs and its clone is destroyed at the end. The prefab must carry Text and Outline
		// components, since both are fetched without checks.
		Vector3 childPos = Vector3.zero;
		RectTransform originalRectTrans = original.gameObject.GetComponent<RectTransform>();	// オリジナルの座標を取得

		#region 複製したアニメーション増加ポイントを取得
		GameObject copyObj = getCloneObj( original.gameObject, prefab );	// 複製したオブジェクトを取得
		Text copyText = copyObj.GetComponent<Text>();						// アニメーション用のText
		Outline outline = copyObj.GetComponent<Outline>();					// アニメーションテキストのOutline
		copyText.text = string.Empty;
		#endregion

		#region 値が増えたか
		// Rising case: the delta, e.g. 1150 - 1000 = "150", fades in while enlarged and offset,
		// then shrinks and slides onto the label before the label itself changes.
		if ( (newValue - preValue) > 0 ) {
			childPos = originalRectTrans.localPosition;		// 子テキストポジション

			Color textColor = e_AddFontColor;// アニメーション用のTextの色
			textColor.a = 0;
			copyText.color = textColor;	// 文字色
			Color setTextColor = e_AddFontColor;			// 最後に設定する文字色
			outline.effectColor = e_AddFontOutlineColor;			// 子の文字縁色
			copyText.text = ( newValue - preValue ).ToString();	// テキスト 
			Vector3 childScale = copyText.gameObject.transform.localScale;
			// Read before the next line overwrites the scale; dividing by the start scale gives
			// the ScaleBy factor that returns the clone to its own scale, e.g. 1 / 4 = 0.25, so 4
			// × 0.25 = 1.
			Vector3 childAnimScale = new Vector3( childScale.x / eUpTextAnimScale.x, childScale.y / eUpTextAnimScale.y, childScale.z / eUpTextAnimScale.z );
			copyText.gameObject.transform.localScale = eUpTextAnimScale;		// 拡大して下に移動させておく
			copyText.gameObject.transform.localPosition = originalRectTrans.localPosition - eUpTextPos;	// 
			// 色をもとに戻す
			iTween.ValueTo( copyText.gameObject, iTween.Hash(
				"from", copyText.color,
				"to", setTextColor,
				"time", eUpTextWaitTime,
				"onupdate", "ColorHandler",
				"onupdatetarget", copyText.gameObject,
				"easetype", eUpTextAlphaEase ) );// ここまではアニメーション前の処理
			// ColorHandler runs on the TextUpdater that getCloneObj added; this wait equals the
			// fade time, so the slide starts once the text is fully visible.
			yield return new WaitForSeconds( eUpTextWaitTime );

			// 上にスライドしつつ拡大縮小
			iTween.ScaleBy( copyText.gameObject, iTween.Hash(
			"amount", childAnimScale,
			"time", eUpTextAnimTime,
			"easetype", eUpTextScaleEase ) );
			iTween.MoveTo( copyText.gameObject, iTween.Hash(
				"position", childPos,
				"time", eUpTextAnimTime,
				"islocal", true,
				"easetype", eUpTextMoveEase ) );	// アニメーションスタート
			yield return new WaitForSeconds( eUpTextAnimTime );

			// 一番大きくなったらフェードアウトする
			original.text = getChangeSingleFormat( format_id, newValue.ToString(), true );		// ここでやらないと大きいまま他のTextにくっつきます
			StartCoroutine( FlashText( original, prefab ) );	// 拡大するやつ
			// Stops any tween still running on the clone before the short wait and its
			// destruction.
			iTween.Stop( copyText.gameObject );
			yield return new WaitForSeconds( DESTORY_WAIT );

			m_textObjectList.Remove( copyObj );
			Destroy( copyObj );
		}
		#endregion
		else if ( (newValue - preValue) < 0 )
		{
			#region 値が減ったとき
			// Falling case: the negative delta, e.g. 950 - 1000 = "-50", appears in the subtract
			// colors and the label updates at once; the delta then grows while moving off and
			// fades to transparent.
			yield return new WaitForSeconds( 0.15f );

			childPos = originalRectTrans.position - eDownTextPos;			// あとで使う座標
			copyText.text = ( newValue - preValue ).ToString();				// 表示テキストを付ける
			copyText.color = e_SubFontColor;									// 文字色
			outline.effectColor = e_SubFontOutlineColor;								// 縁色
			Color orgColor = copyText.color;								// 元の色保存
			Color alphaColor = new Color( orgColor.r, orgColor.g, orgColor.b, 0 );	// 下がりながら消える用

			// Unlike the rising case, the label changes before the delta animates.
			original.text = getChangeSingleFormat( format_id, newValue.ToString(), true ); ;		// ここでやらないと大きいまま他のTextにくっつきます
			StartCoroutine( FlashText( original, prefab ) );						// 拡大するやつ

			Transform parentTrans = originalRectTrans.parent;
			// Detaching and reattaching with worldPositionStays false keeps the clone's local
			// values while putting it back under the label's parent.
			copyObj.transform.SetParent( null, false );			// 幅を考慮せず配置するため
			copyObj.transform.SetParent( parentTrans, false );	// 再度親に設定する
													// ベーステキストの座標に配置するため
			float deltaTime = eDownTextAnimTime;	// アニメーションする時間

				// アニメーション開始
			iTween.ScaleBy( copyText.gameObject, iTween.Hash(
				"amount", eDownTextAnimScale,
				"time", deltaTime,
				"easetype", eDownTextScaleEase ) );		//スケールアニメ

			iTween.MoveTo( copyText.gameObject, iTween.Hash(
				"position", childPos,
				"time", deltaTime,
				"islocal", true,
				"easetype", eDownTextMoveEase ) );		// 移動アニメ
			// The fade that follows reuses eDownTextScaleEase as its ease type.
			yield return new WaitForSeconds( deltaTime );

			// 一番大きくなったらフェードアウトする
			iTween.ValueTo( copyText.gameObject, iTween.Hash(
				"from", copyText.color,
				"to", alphaColor,
				"time", eDownTextWaitTime,
				"onupdate", "ColorHandler",
				"onupdatetarget", copyText.gameObject,
				"easetype", eDownTextScaleEase ) );
			yield return new WaitForSeconds( eDownTextWaitTime );

			
			iTween.Stop( copyText.gameObject );		// アニメーションを止める
			yield return new WaitForSeconds( DESTORY_WAIT );

			m_textObjectList.Remove( copyObj );
			Destroy( copyObj );
			#endregion
		}

		yield return true;		// おわり
	}
	
	/// <summary>
	/// ベーステキストを大きくしながら消す
	/// </summary>
	/// <param name="original">消す対象</param>
	/// <param name="prefab">複製するプレハブ</param>
	private IEnumerator FlashText( Text original, GameObject prefab ) {
		#region Variavle
		// The ghost copy animates for half a second: it starts at 55% opacity, doubles in size and
		// fades to zero.
		float total_time = 0.5f;
		RectTransform oriRectTrans = original.gameObject.GetComponent<RectTransform>();
		// Spawned at the label's world position, then reparented and given the label's local scale
		// and position so it lies exactly over the label.
		GameObject obj = (GameObject)Instantiate( prefab, oriRectTrans.position, oriRectTrans.localRotation ); // 複製
		m_textObjectList.Add( obj );

		// Receives the ColorHandler updates from the fade below.
		obj.AddComponent<TextUpdater>();
		RectTransform childTran = obj.GetComponent<RectTransform>();
		childTran.SetParent( oriRectTrans.parent );
		childTran.localScale = oriRectTrans.localScale;
		childTran.localPosition = oriRectTrans.localPosition;

		// アニメーションの始まるテキスト
		Text scaleText = obj.GetComponent<Text>();
		#endregion
		// パラメータ増減アニメーション
		StartCoroutine(paramScaleChangeEffect(original.gameObject));

		Color textColor = scaleText.color;										// Textの色
		scaleText.color = new Color( textColor.r, textColor.g, textColor.b, 0.55f );	// 半透明にする
		Color alpha_color = new Color( textColor.r, textColor.g, textColor.b, 0 );	// あとで使うアルファだけ0色

		iTween.ScaleBy( scaleText.gameObject, iTween.Hash(
			"amount", new Vector3( 2, 2, 1 ),
			"time", total_time,
			"easetype", iTween.EaseType.linear ) );
		iTween.ValueTo( scaleText.gameObject, iTween.Hash(
			"from", scaleText.color,
			"to", alpha_color,
			"time", total_time,
			"onupdate", "ColorHandler",
			"onupdatetarget", scaleText.gameObject,
			"easetype", iTween.EaseType.linear ) );		// 色をもとに戻す
		yield return new WaitForSeconds( total_time );

		iTween.Stop( obj );		// アニメーションを止める
		yield return new WaitForSeconds( DESTORY_WAIT );

		m_textObjectList.Remove( obj );
		Destroy( obj );			// 終わったらオブジェクトを消しておく

		yield return true;		// アニメーション完了を総戦力などに伝える
	}

	private IEnumerator paramScaleChangeEffect( GameObject obj ) {
		// Grows the label by 1.15 over 0.15 seconds, then scales it back to exactly one over the
		// same time; the coroutine ends without waiting for the second tween.
		iTween.ScaleBy( obj, iTween.Hash(
			"amount", PARAM_SCALE_CHANGE_EFFECT_SCALE,
			"time", PARAM_SCALE_CHANGE_EFFECT_TIME,
			"easetype", PARAM_SCALE_CHANGE_EFFECT_EASE_TYPE ) );
		yield return new WaitForSeconds( PARAM_SCALE_CHANGE_EFFECT_TIME );
		iTween.ScaleTo( obj, iTween.Hash(
			"scale", PARAM_ORIGINAL_SCALE,
			"time", PARAM_SCALE_CHANGE_EFFECT_TIME,
			"easetype", PARAM_SCALE_CHANGE_EFFECT_EASE_TYPE ) );
		yield return true;
	}

	/// <summary>
	/// 数値アニメーションを行うためのObjectをコピーする
	/// </summary>
	/// <param name="obj">コピー元</param>
	/// <param name="prefab">コピー先</param>
	/// <returns>できたオブジェクト</returns>
	private GameObject getCloneObj( GameObject obj, GameObject prefab ) {
		// A null source yields no clone.
		if ( obj == null ) {
			return null;
		}
		// 必要はデータ
		RectTransform objTransform = obj.gameObject.GetComponent<RectTransform>();

		// コピー作業
		GameObject copyObj = Instantiate( prefab, objTransform.localPosition, objTransform.localRotation ) as GameObject;
		m_textObjectList.Add( copyObj );

		copyObj.AddComponent<TextUpdater>();
		RectTransform copyText_trans = copyObj.GetComponent<RectTransform>();
		copyText_trans.SetParent( obj.gameObject.transform.parent );
		copyText_trans.localScale = objTransform.localScale;
		copyText_trans.localPosition = objTransform.localPosition;

		// 値を返す
		return copyObj;		// コピーしたオブジェクトの
	}

	/// <summary>
	/// With _is_format_id true, as in every call here, _format is a text id resolved through
	/// TextDataManager.Change before val is inserted; otherwise it is used as the format itself.
	/// </summary>
	private string getChangeSingleFormat( string _format, string val, bool _is_format_id = false ) {
		string format = _format;
		if ( _is_format_id ) {
			format = TextDataManager.Change( _format );
		}
		return StringUtil.Format( format, val );
	}
	private void OnDisable() {
		// Destroys clones whose animations did not finish and resets the three label scales, so a
		// pulse cut short does not leave a label enlarged.
		foreach ( GameObject removeObj in m_textObjectList ) {
			Destroy( removeObj );
		}

		m_textObjectList.Clear();
		e_TotalParamRectTrans.localScale = PARAM_ORIGINAL_SCALE;
		e_BaseParamRectTrans.localScale = PARAM_ORIGINAL_SCALE;
		e_BonusParamRectTrans.localScale = PARAM_ORIGINAL_SCALE;
	}
}
