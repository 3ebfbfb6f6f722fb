/*
 * Sets a target's Animator and clones motion tweens onto it when a cut-scene trigger fires. Start
 * stops this object's iTweenEvent components and picks an asset bundle by matching the current
 * scene against a table. afterWaiting then gives the target either the assigned controller or one
 * loaded by name from that bundle, raises a bool parameter, and plays a copy of each template
 * tween on the target.
 */
using UnityEngine;
using System.Collections;

public class AnimatorTrigger : PlayerTriggerBase
{

	private void Start ()
	{
		base.Start ();
		// These tweens serve only as templates that afterWaiting clones onto the target; stopping
		// them here keeps them from moving the trigger itself.
		iTweenEvent[] ites = base.gameObject.GetComponents<iTweenEvent>();
		for( int i = 0; i < ites.Length; i++ ){
			ites[i].Stop();
		}
		AssetBundleStrSet ();
	}
	
	#region from CutSceneTriggerBase
	public override IEnumerator OnTriggerEnter (Collider target)
	{
		// m_isEnter turns later contacts into no-ops, so the base entry coroutine is started once.
		if( !m_isEnter ){
			m_isEnter = true;
			StartCoroutine(base.OnTriggerEnter(target));
			
			yield return true;
		}
	}
	#endregion

	/// <summary>
	/// AssetBundle名の登録
	/// </summary>
	private static readonly string[] ASSET_BUNDLE_NAME = new string[]
	{
		"animator_r_shortcorner",
		"animator_l_indirectfreekick",
		"animator_ltol_onetwothree",		//「単刀直入」用
		"animator_ltoc_volley",				//「贅沢ボレー」用
		"animator_ltoc_groundercross",		//「地獄を行く」用
		"animator_ltor_farsidevolley",		//「狼煙を上げろ」用
		"animator_ltoc_decoy",				//「囮になってくれ」用
		"animator_goalperformance",			//	スコアプレイヤーゴール（コレクトボール）用
		"animator_goalperformance",			//	スコアプレイヤーゴール（ヘッドスライディング）用
		"animator_goalperformance",			//	スコアプレイヤーゴール（ニースライディング）用
		"animator_goalperformance",			//	スコアプレイヤーゴール（オーバーラップ）用
		"animator_goalperformance",			//	スコアプレイヤーゴール（勝利のポーズ）用
		"animator_result_draw",				//	引き分け終了後用
		"animator_result_lose",				//	敗北終了後用
		"animator_result_win"				//	勝利終了後用
		
	};
	
	
	public RuntimeAnimatorController eAnimator;
	public bool	useReverseAnimation;
	public string eParameterName;
	public string eRevParameterName;
	public string e_AnimatorName = string.Empty;
	
	/// <summary>
	/// Stays empty when the current scene is not in the table, which makes afterWaiting skip bundle
	/// loading.
	/// </summary>
	private string m_AssetBundleStr = string.Empty;
	/// <summary>
	/// Parallel to ASSET_BUNDLE_NAME: entry i is the scene whose animations are read from bundle i,
	/// so both arrays must keep the same order and length. For example, index 14 pairs RESULT_WIN
	/// with "animator_result_win", while the five performance scenes share one bundle.
	/// </summary>
	private SceneChanger.SceneName[] m_SceneName = new SceneChanger.SceneName[ASSET_BUNDLE_NAME.Length];
	
	/// <summary>
	/// アニメーション対象シーン登録
	/// face_のAssetBundleからアニメーションを取得するため、配置シーンによってアニメーション取得用AssetBundleを切り替えて使用する
	/// </summary>
	public void AssetBundleStrSet()
	{
		m_SceneName[0] = SceneChanger.SceneName.R_SHORTCORNER;
		m_SceneName[1] = SceneChanger.SceneName.L_INDIRECT_FREEKICK;
		m_SceneName[2] = SceneChanger.SceneName.LTOL_ONETWOTHREE;
		m_SceneName[3] = SceneChanger.SceneName.LTOC_VOLLEY;
		m_SceneName[4] = SceneChanger.SceneName.LTOC_GROUNDER_CROSS;
		m_SceneName[5] = SceneChanger.SceneName.LTOR_FARSIDE_VOLLEY;
		m_SceneName[6] = SceneChanger.SceneName.LTOC_DECOY;
		m_SceneName[7] = SceneChanger.SceneName.PERFORMANCE_COLLECTBALL;
		m_SceneName[8] = SceneChanger.SceneName.PERFORMANCE_HEAD_SLIDING;
		m_SceneName[9] = SceneChanger.SceneName.PERFORMANCE_KNEE_SLIDING;
		m_SceneName[10] = SceneChanger.SceneName.PERFORMANCE_OVERLAP;
		m_SceneName[11] = SceneChanger.SceneName.PERFORMANCE_VICTORY_POSE;
		m_SceneName[12] = SceneChanger.SceneName.RESULT_DRAW;
		m_SceneName[13] = SceneChanger.SceneName.RESULT_LOSE;
		m_SceneName[14] = SceneChanger.SceneName.RESULT_WIN;

		/// AssetBundle名を登録。e_AnimatorNameが何かしら入っていたら実行
		if(e_AnimatorName.Length != 0)
		{
			SceneChanger.SceneName now_scene = SceneChanger.Instance.GetNowScene();

			for(int i = 0; i < m_SceneName.Length; i++)
			{
				if(now_scene == m_SceneName[i])
				{
					m_AssetBundleStr = ASSET_BUNDLE_NAME[i];
					break;
				}
			}
		}
	}
	
	/// 侵入した時の任意設定処理
	protected override void afterWaiting(){
		base.afterWaiting();
		
		string animatorParamater = eParameterName;
		// The reverse parameter is used only when the cut scene is mirrored and this trigger opts
		// in; an empty name skips SetBool below.
		if( cutScene.reverseFlag && useReverseAnimation ){
			animatorParamater = eRevParameterName;
		}

		// animatorのセット
		Animator targetAnimator = m_targetObj.gameObject.GetComponentInChildren<Animator>();
		if (eAnimator != null) {
			if( targetAnimator != null ){
				targetAnimator.runtimeAnimatorController = eAnimator;
				targetAnimator.updateMode = AnimatorUpdateMode.UnscaledTime; // ゴール後のポーズが再生されないので
			}
		}
		/// e_AnimatorName(アニメ名)に何かしら代入されている時実行
		else if (e_AnimatorName.Length != 0) {
			// Loading is skipped when the animator already runs a controller with the requested
			// name, so repeated triggers reuse it.
			if( targetAnimator.runtimeAnimatorController == null || targetAnimator.runtimeAnimatorController.name != e_AnimatorName ){
				if( m_AssetBundleStr.Length != 0 ){
					AssetBundle ab = null;
					ab = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(m_AssetBundleStr);
					if (ab != null) {
						targetAnimator.runtimeAnimatorController = ab.LoadAsset(e_AnimatorName, typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
						targetAnimator.updateMode = AnimatorUpdateMode.UnscaledTime;
					}
				}
			}
		}
		
		if (animatorParamater.Length > 0) {
			targetAnimator.SetBool (animatorParamater, true);
		}
		
		//	オブジェクトのiTween設定を取得		ここから
		iTweenEvent[] ites = GetComponents<iTweenEvent>();
		
		foreach( iTweenEvent ite in ites){
			// In a mirrored cut scene a RotateAdd turns the other way: x and y are negated and z
			// is kept, so an amount of (0, 90, 10) becomes (0, -90, 10). This writes into the
			// template's own Values.
			if( cutScene.reverseFlag && ite.type == iTweenEvent.TweenType.RotateAdd ){
				Vector3 amount = (Vector3)ite.Values["amount"];
				ite.Values["amount"] = new Vector3(-amount.x, -amount.y, amount.z);
			}
			
			// Each template becomes a new component on the target, so the tween moves the target
			// rather than the trigger.
			iTweenEvent ite2 = m_targetObj.gameObject.AddComponent<iTweenEvent>();
			ite2.type = ite.type;
			ite2.Values = ite.Values;
			ite2.Play();
		}
		//	ここまで		オブジェクトのiTween設定を取得
		
		StartCoroutine(ShowCommentary());
			
		StartCoroutine(ShowParameter(m_targetObj.gameObject));
	}
}
