/*
 * Posts to Facebook through the FacebookManager singleton as coroutines. OnLogIn reuses an
 * existing session, or starts a login with the publish permission and waits for it to finish.
 * OnPost shares a link when the content is a string; otherwise it runs FBMScreenShot and uploads
 * with FBMPhotosSend to me/photos. Both methods poll the manager once per frame and report exactly
 * one PostResult through end_callback, with an error string only on failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Facebook への投稿（FacebookManager を使う）
/// </summary>
public class SNSPostByFacebook : SNSPostBy
{
	// 投稿に要る権限
	private static readonly List<string> PUBLISH_PERMISSIONS = new List<string>() { "publish_actions" };

	/// <summary>
	/// ログイン済みでなければ投稿の権限でログインする
	/// </summary>
	public override IEnumerator OnLogIn( Action< PostResult , string > end_callback )
	{
		FacebookManager manager = FacebookManager.Instance;
		manager.FBMInit();
		if( manager.FBMLoginCheck() ){
			end_callback(PostResult.LOGIN_SUCCESS, null);
			yield break;
		}
		manager.FBMLoginPublish(PUBLISH_PERMISSIONS);
		// Yields one frame per check with no time limit, so this waits for as long as the manager
		// reports the login unfinished.
		while( !manager.FBMLoginFinishCheck() ){
			yield return null;
		}
		// FBMLoginErrorCheck は成功でログインした時に true
		if( manager.FBMLoginErrorCheck() ){
			end_callback(PostResult.LOGIN_SUCCESS, null);
		}else if( manager.FBMLoginCancelCheck() ){
			end_callback(PostResult.LOGIN_CANCELLED, null);
		}else{
			end_callback(PostResult.LOGIN_FAILED, manager.FBMLoginErrorString());
		}
	}

	/// <summary>
	/// 画像（テクスチャ）は画面の写真として、リンク（URI）はリンクのシェアとして投稿する
	/// </summary>
	public override IEnumerator OnPost( int timeout , object content , string text , string caption , Action< PostResult , string > end_callback )
	{
		FacebookManager manager = FacebookManager.Instance;
		// The deadline is in real seconds, so Time.timeScale does not affect it. For example,
		// timeout 30 at realtimeSinceStartup 100 gives a limit of 130. The screenshot wait below
		// is not checked against it but still uses up part of it.
		float limit = Time.realtimeSinceStartup + timeout;
		// Any content that is not a string, including null or a texture, takes the photo path. The
		// link is passed as both the link and the image URL, with caption as the title and text as
		// the message.
		string link = content as string;
		if( link != null ){
			manager.FBMShareLink(link, link, caption, text);
		}else{
			manager.FBMScreenShot();
			while( !manager.FBMScreenShotFinishCheck() ){
				yield return null;
			}
			manager.FBMPhotosSend("me/photos", text);
		}
		while( !(link != null ? manager.FBMShareLinkFinishCheck() : manager.FBMPhotosFinishCheck()) ){
			if( Time.realtimeSinceStartup > limit ){
				string message;
				NotifyClientError(ClientError.TIMEOUT, out message);
				end_callback(PostResult.POST_FAILED, message);
				yield break;
			}
			yield return null;
		}
		// シェア：1,2 が成功、3 がキャンセル　写真：1 が成功、2 がキャンセル
		int result = (link != null) ? manager.FBMShareLinkErrorCheck() : manager.FBMPhotosErrorCheck();
		// The codes differ by path: share 2 succeeds but photo 2 is a cancel. Cancel is checked
		// first, then 0 as failure, and every other value, including unexpected ones, counts as
		// success.
		bool cancelled = (link != null) ? result == 3 : result == 2;
		if( cancelled ){
			end_callback(PostResult.POST_CANCELLED, null);
		}else if( result == 0 ){
			end_callback(PostResult.POST_FAILED, (link != null) ? manager.FBMShareLinkErrorString() : manager.FBMPhotosErrorString());
		}else{
			end_callback(PostResult.POST_SUCCESS, null);
		}
	}
}
