using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// SNS 投稿のためのユーティリティ
/// </summary>
public abstract class SNSPostBy : MonoBehaviour
{

	/// <summary>
	/// ポストのアプリ
	/// </summary>
	public enum PostApp : int
	{
		UNKNOWN = -1,    //< 未設定
		FACEBOOK,        //< facebook
	}
	
	/// <summary>
	/// Each PostApp must have an entry here, or GetPostAppType throws KeyNotFoundException.
	/// </summary>
	private static readonly Dictionary<PostApp , Type> sPostAppList = new Dictionary<PostApp , Type>() {
		{ PostApp.FACEBOOK , typeof(SNSPostByFacebook)},
	};
	
	/// <summary>
	/// クライアント側のエラー
	/// </summary>
	public enum ClientError
	{
		/// <summary>
		/// The label text is the message itself; IsNotifiedClientError compares against it, so
		/// changing a label changes what counts as that error.
		/// </summary>
		[Label("Client Error:Timeout")]
		TIMEOUT,
		[Label("Client Error:Unconnect")]
		UNCONNECT,
	};

	/// <summary>
	/// 実行結果
	/// </summary>
	public enum PostResult : int
	{
		NONE,
		LOGIN_SUCCESS,
		LOGIN_FAILED,
		LOGIN_CANCELLED,
		POST_SUCCESS,
		POST_FAILED,
		POST_CANCELLED,
	}
	

	/// <summary>
	/// ログインのイベントコールバック
	/// </summary>
	/// <returns>The login.</returns>
	/// <param name="end_callback">End_callback.</param>
	public abstract IEnumerator OnLogIn(Action< PostResult , string > end_callback );
	
	/// <summary>
	/// 投稿のイベントコールバック
	/// </summary>
	/// <returns>The post.</returns>
	/// <param name="end_callback">End_callback.</param>
	public abstract IEnumerator OnPost( int timeout , object content , string text , string caption , Action< PostResult , string > end_callback );

	/// <summary>
	/// 投稿先クラスの種類を取得する
	/// </summary>
	/// <returns>The post app type.</returns>
	/// <param name="post_app">Post app.</param>
	public static Type GetPostAppType( PostApp post_app )
	{
		// Returns the type only; creating the component is left to the caller.
		return sPostAppList[post_app];
	}
	
	/// <summary>
	/// クライアント側（共通）のエラーメッセージを作る
	/// </summary>
	/// <param name="client_error">Client error.</param>
	/// <param name="message">Message.</param>
	public static void NotifyClientError( ClientError client_error , out string message )
	{
		message = client_error.GetLabel();
	}
	
	/// <summary>
	/// クライアント側（共通）のエラーメッセージを作ったか確認する
	/// </summary>
	/// <returns>The notified client error.</returns>
	/// <param name="client_error">Client error.</param>
	/// <param name="message">Message.</param>
	public static bool IsNotifiedClientError( ClientError client_error , string message )
	{
		// Exact string match: a message with any added text is not recognised as this error.
		return message == client_error.GetLabel();
	}
}
