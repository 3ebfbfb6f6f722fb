/*
 * Offers public methods for an animation timeline to fire as events: they set caption texts,
 * switch among the registered cameras, play or loop Animator states, change scenes through
 * SceneChanger, and fire a trigger on every registered motion Animator. Two string fields,
 * m_nextAnim and m_nextScene, each hold a pending animation or scene. Other code polls them with
 * IsWaitInput*, reads them with Next* and clears them with Reset*, and an empty string means
 * nothing is pending. m_loopFlag decides whether the *IfLoopEnd methods replay m_currentAnim or
 * move on to the given target.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;                                //	テキスト読み込み
using System.Collections;                       //	コルーチン
using System.Collections.Generic;               //	Dictionaryクラス
using System.Text;				//	UTF-8エンコード

/// <summary>
/// <para>動画ページ編集用イベント</para>
/// <para>タイムライン編集時に呼び出せるイベント</para>
///  https://docs.unity3d.com/jp/525/Manual/animeditor-AddingEvents.html
/// </summary>
public class AnimatorTimelineEditorEvent: MonoBehaviour {
	/// <summary>Animator</summary>
	public Animator e_Animator;
	/// <summary>キャプションテキスト登録</summary>
	public Text[] e_Caption = new Text[4];
	/// <summary>カメラ登録</summary>
	public Camera[] e_Camera = new Camera[8];
	/// <summary>演出モーション(REDキャラの場合)登録</summary>
	public Animator[] e_Motion = new Animator[16];

	/// <summary>
	/// ■キャプションパネル開始
	/// </summary>
	/// <param name="str">String.</param>
	public void PopupCaption_0( string str ) { this.PopupCaption( 0, str ); }
	/// <summary>■キャプションパネル開始</summary>
	public void PopupCaption_1( string str ) { this.PopupCaption( 1, str ); }
	/// <summary>■キャプションパネル開始</summary>
	public void PopupCaption_2( string str ) { this.PopupCaption( 2, str ); }
	/// <summary>■キャプションパネル開始</summary>
	public void PopupCaption_3( string str ) { this.PopupCaption( 3, str ); }
	/// <summary>
	/// An index past the end of the array is ignored and an empty slot is skipped. A null or empty
	/// str clears the text instead of going through TextDataManager.Change.
	/// </summary>
	private void PopupCaption( int txtno, string str )
	{
		if( txtno >= this.e_Caption.Length ){ return; }
		if( this.e_Caption[txtno] != null ){
			if( String.IsNullOrEmpty(str) ){
				this.e_Caption[txtno].text = String.Empty;	// 空にして消す
			}else{
				this.e_Caption[txtno].text = TextDataManager.Change(str);	// テキスト表示
			}
		}
	}

	/// <summary>■カメラ切り替え</summary>
	public void SwitchCamera( int cameraNo ){
		if( cameraNo >= this.e_Camera.Length ){ return; }
		// Every non-null camera is deactivated first, so after the call only the chosen one is
		// active; for example, cameraNo 2 leaves only e_Camera[2] on.
		for( int no=0; no<this.e_Camera.Length; no++ ){
			if( this.e_Camera[no] == null ){ continue; }
			this.e_Camera[no].gameObject.SetActive(false);
		}
		this.e_Camera[cameraNo].gameObject.SetActive(true);
	}

	/// <summary>■対象アニメーションが終わったら指定アニメーション再生</summary>
	public void ChangeAnim( string next ){
		// Recording the state name here is what lets Loop replay the same state later.
		this.m_currentAnim = next;
		this.e_Animator.Play( next );
	}
	/// <summary>■Loopフラグが無いなら再生</summary>
	public void ChangeAnimIfLoopEnd( string next ){
		// While the loop flag is set, next is ignored and the current state restarts. Only after
		// ResetLoopFlag does the same event move on to next.
		if(this.m_loopFlag){
			this.Loop();
		}else{
			this.ChangeAnim(next);
		}
	}
	/// <summary>■決定入力まで待ってから再生</summary>
	public void SetChangeAnimIfInput( string next ){
		this.m_nextAnim = next;
	}
	public bool IsWaitInputAnim(){ return !(this.m_nextAnim.Length==0); }
	public string NextAnim(){ return this.m_nextAnim; }
	public void ResetNextAnim(){ this.m_nextAnim = string.Empty; }
	private string m_currentAnim;
	private string m_nextAnim			= string.Empty;

	/// <summary>■Sceneを指定して切り変え</summary>
	public bool ChangeScene( string next ){
		// Returns false when the name matches no SceneChanger entry (INVALID) or when SceneChange
		// reports failure, and true only if the change was accepted.
		SceneChanger.SceneName index = SceneChanger.Instance.SceneNameIndexOf(next);
		if( index != SceneChanger.SceneName.INVALID ){
			if( SceneChanger.Instance.SceneChange( index, true ) ){
				return true;
			}
		}
		return false;
	}
	/// <summary>■Loopフラグが無いならシーン変更</summary>
	public void ChangeSceneIfLoopEnd( string next ){
		if(this.m_loopFlag){
			this.Loop();
		}else{
			this.ChangeScene(next);
		}
	}
	/// <summary>■決定入力まで待ってからシーン変更</summary>
	public void SetChangeSceneIfInput( string next ){
		this.m_nextScene = next;
	}
	public bool IsWaitInputScene(){ return !(this.m_nextScene.Length==0); }
	public string NextScene(){ return this.m_nextScene; }
	public void ResetNextScene(){ this.m_nextScene = string.Empty; }
	private string m_nextScene			= string.Empty;

	/// <summary>■再生中のモーションをループ再生</summary>
	public void Loop(){
		this.e_Animator.Play( this.m_currentAnim );
	}
	/// <summary>■再生中のモーションをループ再生する為のフラグ</summary>
	public void SetLoopFlag(){
		this.m_loopFlag = true;
	}
	/// <summary>■ループ再生フラグリセット</summary>
	public void ResetLoopFlag(){
		this.m_loopFlag = false;
	}
	private bool m_loopFlag				= false;

	/// <summary>■演出モーション(REDキャラ用)再生</summary>
	public void SetTrigger( string trigger ){
		// The same trigger name goes to every non-null Animator in e_Motion, so all registered
		// motions receive it in one call.
		for( int no=0; no<this.e_Motion.Length; no++ ){
			if( this.e_Motion[no] != null ){
				this.e_Motion[no].SetTrigger(trigger);
			}
		}
	}
}
