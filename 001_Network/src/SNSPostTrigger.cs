/*
 * Drives a share button that opens the SNS post dialog for a screen capture. The button Image's
 * enabled flag doubles as the in-progress state: OnPostCaptureClicked turns it off before opening
 * the dialog, the dialog's completion turns it back on, and IsCapturing reads it. The callback set
 * through SetPostCallback receives true when posting starts and false when the dialog finishes.
 * PostCaptureImage is a static path that asks for confirmation first and needs no instance.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// SNS投稿起動トリガー
/// </summary>
public class SNSPostTrigger : MonoBehaviour
{
	//--------------------------------------------------------------
	// 定数
	//--------------------------------------------------------------

	/// <summary>
	/// プレハブパス
	/// </summary>
	public static readonly string SNS_POST_TRIGGER_RESOURCES_PATH = "Common/SNSPost/SNSPostTrigger";

	//--------------------------------------------------------------
	// public
	//--------------------------------------------------------------

	/// <summary>
	/// 投稿ボタン
	/// </summary>
	public Image ePostCaptureButton = null;

	/// <summary>
	/// 進む演出時の文言
	/// </summary>
	public string ePostDescTextId = null;

	//--------------------------------------------------------------
	// private
	//--------------------------------------------------------------

	/// <summary>
	/// 投稿のコールバック
	/// true: 投稿進行中開始
	/// false : 投稿メニューの終了(投稿成功、投稿は行われてない)
	/// </summary>
	private System.Action<bool> mPostCallback = null;

	//--------------------------------------------------------------
	// public
	//--------------------------------------------------------------

	/// <summary>
	/// 撮影画像投稿用ボタンアクション
	/// </summary>
	public void OnPostCaptureClicked()
	{
		// Clicks are ignored while the button object is inactive.
		if(false == this.IsActive) {
			return;
		}

		// サウンドのみ
		Sound.PlayDecideSE();

		// Called before the dialog opens, so listeners learn that posting has started before any
		// result arrives.
		if(null != this.mPostCallback) {
			this.mPostCallback(true);
		}

		// ボタンを押せないようにしておく
		this.ePostCaptureButton.enabled = false;

		// A null or empty text ID falls back to the default description text.
		string desc_textid = this.ePostDescTextId;
		if(true == string.IsNullOrEmpty(desc_textid)) {
			desc_textid = "MSG_SNS_POST_DESCRIPTION_TEXT";
		}

		SNSPostDialog.Post(SNSPostDialog.ImageType.CAPTURE,
						   null,
						   null,
						   desc_textid,
						   (bool is_cancel)=>{
							   // ボタンを押せるようにしておく
							   this.ePostCaptureButton.enabled = true;
							   // Runs whether or not the post was cancelled, so callers see false
							   // for both outcomes.
							   if(null != this.mPostCallback) {
								   this.mPostCallback(false);
							   }
						   }
						   );
        
    }

	/// <summary>
	/// アクティブ状態
	/// </summary>
	public bool IsActive
	{
		// IsActive shows or hides only the button's object, not this component's object.
		get { return this.ePostCaptureButton.gameObject.activeSelf; }
		set { this.ePostCaptureButton.gameObject.SetActive(value); }
	}

	/// <summary>
	/// 投稿中かどうか
	/// </summary>
	public bool IsCapturing
	{
		get { return !this.ePostCaptureButton.enabled; }
	}

	/// <summary>
	/// 投稿後のコールバックを設定する
	/// </summary>
	/// <param name="callback"></param>
	public void SetPostCallback(System.Action<bool> callback)
	{
		this.mPostCallback = callback;
	}

	/// <summary>
	/// 投稿を行うか確認するダイアログを呼び出す
	/// </summary>
	public static void PostCaptureImage()
	{
		string body = TextDataManager.Change("MSG_SNS_POST_CONFIRM_SHARE");
		DialogManager.mInstance.CallAppliDialogBase( body, BaseDialog.ButtonType.YesNoClose, delegate( Dialog dialog, int result ) {

			// Only a result of 1 continues; any other result just ends here.
			if( result != 1 )
			{
				return;
			}

			string textid = "MSG_SNS_POST_DESCRIPTION_TEXT";
			
			SNSPostDialog.Post(SNSPostDialog.ImageType.CAPTURE,
							   null,
							   null,
							   textid,
							   (bool is_cancel)=>{
								   // もう一度開く。
								   if(is_cancel == true)
								   {
									   // A cancelled post reopens the confirmation, so the user
									   // comes back to it until they decline or finish a post.
									   PostCaptureImage();
								   }
							   }
							   );
		});
	}
}
