/*
 * Shows a modal that posts an image with optional text to a social app, with the app fixed to
 * Facebook in enterPost. Post finds or instantiates the dialog, localizes its labels, registers it
 * with the back-button manager and starts enterPost, which logs in through an SNSPostBy child
 * component and then runs prePost to build a thumbnail by screen capture, resource load or URL
 * download. The confirm button runs doPost, which uploads the thumbnail texture or the link URI,
 * and a failure opens a retry dialog that restarts the failed coroutine. exitPost clears the
 * shared UI state, calls the end callback with the cancel flag and releases the back button, which
 * also stops this component's coroutines.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class SNSPostDialog : MonoBehaviour
{
	/// <summary>
	/// CAPTURE reads the current screen, RESOURCE loads a Texture2D by Resources path, and LINK
	/// downloads from a URL and posts the URI instead of a texture.
	/// </summary>
	public enum ImageType
	{
		CAPTURE,
		RESOURCE,
		LINK,
	}

	protected SNSPostBy mPostBy = null;
	private ImageType mImageType = ImageType.CAPTURE;
	protected string mImageUri = null;
	/// <summary>
	/// exitPost nulls this after calling it, so a second exit does not report again.
	/// </summary>
	private Action<bool> mEndCallback = null;
	/// <summary>
	/// Keeps registration with BackButtonManager and its release to one call each.
	/// </summary>
	private bool mIsBackButtonRegistered = false;
	protected SNSPostBy.PostApp mPostApp = SNSPostBy.PostApp.UNKNOWN;

	public GameObject eOverlayMask = null;
	public GameObject eDialogMask = null;
	public GameObject ePostWindow = null;
	public GameObject eProgressWindow = null;
	public GameObject eScreenShot = null;
	public Camera eCaptureCamera = null;
	public RawImage eCaputureImage = null;
	public Text eDescText = null;
	public GameObject ePostDialog = null;
	public Camera eDialogCamera = null;
	public RawImage eThumbImage = null;
	public InputField ePostText = null;
	public GameObject eFeedFixText = null;
	public Text eFeedFixCaption = null;

	private static readonly string SNS_POST_DIALOG_RESOURCES_PATH = "Common/SNSPost/SNSPostDialog";
	private static readonly int RENDER_TEXTURE_SIZE = 1024;
	/// <summary>
	/// Both timeouts are in seconds and are overwritten in Awake.
	/// </summary>
	private int mDownloadTimeout = 60;
	private int mPostTimeout = 60;

	private void Awake()
	{
		eThumbImage.gameObject.SetActive(false);
		float time_magnification = 1.0f;
		GameConstantData time_magnification_data = GameConstantDataManager.GetConstantData("SNS_POST_TIMEOUT_MAGNIFICATION");
		if( time_magnification_data != null ){
			// The magnification never drops below 1, so the constant can only lengthen the
			// timeout.
			time_magnification = Math.Max(time_magnification, time_magnification_data.floatValue);
		}
		float tmp_val = CommonLoadTimeout.Get()*time_magnification;
		// The division by 1000 gives the seconds that downloadLinkImage counts down with
		// Time.deltaTime; for example 30000 × 1.5 = 45000, which gives 45 seconds for both the
		// download and the post timeout.
		mDownloadTimeout = (int)(tmp_val/1000.0f);
		mPostTimeout = mDownloadTimeout;
	}

	public static void Post(ImageType image_type, string image_uri = null, string caption = null, string desctiption = null, Action<bool> end_callback = null)
	{
		// An instance already in the scene is reused, and the prefab is loaded only when none
		// exists.
		SNSPostDialog post_dialog = FindObjectOfType<SNSPostDialog>();
		if( post_dialog == null ){
			GameObject dialog_prefab = Resources.Load(SNS_POST_DIALOG_RESOURCES_PATH) as GameObject;
			GameObject dialog_instance = GameObject.Instantiate(dialog_prefab);
			post_dialog = dialog_instance.GetComponent<SNSPostDialog>();
		}
		// The search includes inactive children, and labels with an empty textId keep their
		// existing text.
		Label[] labels = post_dialog.GetComponentsInChildren<Label>(true);
		foreach( Label label in labels ){
			if( string.IsNullOrEmpty(label.textId) ){
				continue;
			}
			Text text = label.GetComponentInChildren<Text>(true);
			text.text = TextDataManager.Change(label.textId);
		}
		post_dialog.registerBackButton();
		post_dialog.StartCoroutine(post_dialog.enterPost(image_type, image_uri, caption, desctiption, end_callback));
	}

	public void OnPositiveButtonClicked()
	{
		Sound.PlayDecideSE();
		StartCoroutine(doPost());
	}

	public void OnNegativeButtonClicked()
	{
		Sound.PlayCancelSE();
		exitPost(true);
	}

	public void OnCloseButtonClicked()
	{
		Sound.PlayCancelSE();
		exitPost(true);
	}

	private IEnumerator enterPost(ImageType image_type, string image_uri, string caption, string desctiption, Action<bool> end_callback)
	{
		// The app is fixed here, whatever the caller's image type.
		this.mPostApp = SNSPostBy.PostApp.FACEBOOK;
		this.mPostBy = this.getSNSPostBy(SNSPostBy.GetPostAppType(this.mPostApp));
		this.mImageType = image_type;
		this.mImageUri = image_uri;
		if( !string.IsNullOrEmpty(caption) ){
			eFeedFixCaption.text = TextDataManager.Change(caption);
		}
		if( !string.IsNullOrEmpty(desctiption) ){
			eDescText.text = TextDataManager.Change(desctiption);
		}else{
			eDescText.text = string.Empty;
		}
		mEndCallback = end_callback;

		eOverlayMask.SetActive(true);
		// For CAPTURE, showOnlyDialogMask is deferred until captureScreenImage has read the
		// screen.
		if( image_type != ImageType.CAPTURE ){
			showOnlyDialogMask();
		}
		SNSPostBy.PostResult got_result = SNSPostBy.PostResult.NONE;
		// The login coroutine runs on mPostBy, and its callback only stores the result in a local
		// for the check below.
		yield return this.mPostBy.StartCoroutine(this.mPostBy.OnLogIn((post_result, post_msg) => { got_result = post_result; }));

		// On login failure the end callback receives true only when the finish dialog is
		// dismissed, and releaseBackButton stops this coroutine.
		if( got_result == SNSPostBy.PostResult.LOGIN_FAILED || got_result == SNSPostBy.PostResult.LOGIN_CANCELLED ){
			string text_id = (got_result == SNSPostBy.PostResult.LOGIN_FAILED) ? "MSG_SNS_POST_LOGIN_ERROR" : "MSG_SNS_POST_LOGIN_CANCELED";
			showFinishDialog(text_id, () =>
			{
				if( mEndCallback != null ){
					mEndCallback(true);
				}
			});
			ePostDialog.SetActive(false);
			eOverlayMask.SetActive(false);
			releaseBackButton();
		}else{
			// Any other result, including NONE if the callback never fired, goes on to build the
			// thumbnail.
			yield return StartCoroutine(prePost());
		}
	}

	private IEnumerator prePost()
	{
		if( mImageType == ImageType.CAPTURE ){
			yield return StartCoroutine(captureScreenImage());
		}else if( mImageType == ImageType.RESOURCE ){
			yield return StartCoroutine(loadResourceImage(mImageUri));
		}else if( mImageType == ImageType.LINK ){
			yield return StartCoroutine(downloadLinkImage(mImageUri));

			// A null texture means downloadLinkImage showed its error dialog, whose retry or exit
			// takes over from here.
			if( eThumbImage.texture == null ){
				eOverlayMask.SetActive(false);
				yield break;
			}
		}

		ePostDialog.SetActive(true);
		ePostWindow.SetActive(true);
		eProgressWindow.SetActive(false);
		eOverlayMask.SetActive(false);

		// 投稿操作割り込み防止
		pollingBackButton();
	}

	private IEnumerator doPost()
	{
		ePostDialog.SetActive(true);
		showProgressWindow("MSG_SNS_POST_UPLOADING");

		string link_caption = null;
		object content = null;
		// CAPTURE and RESOURCE upload the thumbnail texture, and LINK uploads the URI together
		// with the fixed caption text.
		if( mImageType == ImageType.CAPTURE || mImageType == ImageType.RESOURCE ){
			content = eThumbImage.texture;
		}else{
			content = mImageUri;
			link_caption = eFeedFixCaption.text;
		}
		// The failure callback sets this flag, so the success dialog below appears only when no
		// error dialog was opened; a retry starts a fresh doPost.
		bool is_error_dialog = false;
		yield return mPostBy.StartCoroutine(mPostBy.OnPost(mPostTimeout, content, ePostText.text, link_caption, (post_result, post_msg) =>
		{
			if( post_result == SNSPostBy.PostResult.POST_FAILED || post_result == SNSPostBy.PostResult.POST_CANCELLED ){
				is_error_dialog = true;
				string text_id = selectErrorMessage(post_msg, "MSG_SNS_POST_UPLOAD_ERROR");
				showErrorDialog(text_id, post_msg, (is_retry) =>
				{
					if( is_retry ){
						StartCoroutine(doPost());
					}else{
						exitPost(true);
					}
				});
			}
		}));

		// The progress window always closes, which keeps AddNetworkAccess and SubNetworkAccess
		// paired for each run.
		hideProgressWindow();
		ePostDialog.SetActive(false);
		if( is_error_dialog == false ){
			showFinishDialog("MSG_SNS_POST_UPLOADED", () =>
			{
				exitPost(false);
			});
		}
	}

	private void exitPost(bool is_cancel = false)
	{
		// The callback fires before releaseBackButton, because that call stops every coroutine on
		// this component, including the back-button polling loop.
		ePostText.text = string.Empty;
		clearThumbImage();
		ePostDialog.SetActive(false);
		if( mEndCallback != null ){
			mEndCallback(is_cancel);
			mEndCallback = null;
		}
		releaseBackButton();
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
	}

	private SNSPostBy getSNSPostBy(System.Type type)
	{
		// An existing child component of the requested type is reused, and otherwise a child
		// GameObject named after the type is created.
		SNSPostBy post_by = GetComponentInChildren(type) as SNSPostBy;
		if( post_by == null ){
			GameObject root = new GameObject(type.Name);
			root.transform.SetParent(this.transform);
			post_by = root.AddComponent(type) as SNSPostBy;
		}
		return post_by;
	}

	private string selectErrorMessage(string error_msg, string default_text_id)
	{
		string text_id = default_text_id;
		// A timeout is checked before a lost connection, and any other error keeps the default
		// text id.
		if( SNSPostBy.IsNotifiedClientError(SNSPostBy.ClientError.TIMEOUT, error_msg) ){
			text_id = "MSG_SNS_POST_ERROR_TIMEOUT";
		}else if( SNSPostBy.IsNotifiedClientError(SNSPostBy.ClientError.UNCONNECT, error_msg) ){
			text_id = "MSG_SNS_POST_ERROR_UNCONNECT";
		}
		return text_id;
	}

	private IEnumerator downloadLinkImage(string image_uri)
	{
		using( WWW www = new WWW(image_uri) ){
			float timeout = mDownloadTimeout;
			string error_msg = string.Empty;
			// When the countdown expires, the loop breaks with www still unfinished, and
			// parseResponseWWW reports TIMEOUT.
			while( www.isDone == false ){
				timeout -= Time.deltaTime;
				if( timeout <= 0.0f ){
					break;
				}
				yield return null;
			}
			parseResponseWWW(www, out error_msg);
			if( string.IsNullOrEmpty(error_msg) ){
				applyThumbImage(www.texture);
			}else{
				string text_id = selectErrorMessage(error_msg, "MSG_SNS_POST_PREPOST_ERROR");
				showErrorDialog(text_id, error_msg, (is_retry) =>
				{
					if( is_retry ){
						StartCoroutine(prePost());
					}else{
						exitPost(true);
					}
				});
			}
		}
	}

	/// <summary>
	/// Checks run in this order: reachability, completion, the www error, then the STATUS header;
	/// the first failure fills error_msg.
	/// </summary>
	private bool parseResponseWWW(WWW www, out string error_msg)
	{
		error_msg = string.Empty;
		if( CommonLoadTimeout.IsNetworkReachable() == false ){
			SNSPostBy.NotifyClientError(SNSPostBy.ClientError.UNCONNECT, out error_msg);
			return false;
		}
		if( www.isDone == false ){
			SNSPostBy.NotifyClientError(SNSPostBy.ClientError.TIMEOUT, out error_msg);
			return false;
		}
		if( String.IsNullOrEmpty(www.error) == false ){
			error_msg = www.error.Trim();
			return false;
		}
		string status;
		// A missing STATUS header counts as success; for a status of "HTTP/1.1 404 Not Found" the
		// text after the first space gives "404 Not Found".
		if( www.responseHeaders.TryGetValue("STATUS", out status) && status.Contains("200") == false ){
			error_msg = status.Trim();
			int space = error_msg.IndexOf(' ');
			if( space >= 0 ){
				error_msg = error_msg.Substring(space + 1);
			}
			return false;
		}
		return true;
	}

	private IEnumerator loadResourceImage(string image_uri)
	{
		// The loaded texture is later released with Resources.UnloadAsset, not Destroy.
		Texture2D source_tex = Resources.Load<Texture2D>(image_uri);
		yield return StartCoroutine(captureScreenImage(source_tex));
	}

	/// <summary>
	/// When no texture is given, the code waits for the end of the frame and reads the whole screen
	/// into a new RGB24 texture that it then owns.
	/// </summary>
	private IEnumerator captureScreenImage(Texture2D capture_tex = null)
	{
		bool is_disposed_capture_tex = false;
		if( capture_tex == null ){
			yield return new WaitForEndOfFrame();
			capture_tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
			capture_tex.ReadPixels(new Rect(0.0f, 0.0f, Screen.width, Screen.height), 0, 0);
			capture_tex.Apply();
		}else{
			// A texture passed in came from Resources, so it is unloaded rather than destroyed
			// below.
			is_disposed_capture_tex = true;
		}

		int source_w = capture_tex.width;
		int source_h = capture_tex.height;
		eScreenShot.SetActive(true);
		RenderTexture temp = RenderTexture.GetTemporary(RENDER_TEXTURE_SIZE, RENDER_TEXTURE_SIZE, 0, RenderTextureFormat.Default, RenderTextureReadWrite.Default, /*msaa*/1);
		temp.filterMode = FilterMode.Point;
		eCaptureCamera.targetTexture = temp;
		eCaputureImage.texture = capture_tex;
		// The image is scaled to the 1024 width: a 1920×1080 screen gives scale ≈0.533 and height
		// 576, and the description text is scaled by the same factor.
		float scale = (float)temp.width / source_w;
		source_w = temp.width;
		source_h = (int)(source_h * scale);
		eCaputureImage.rectTransform.sizeDelta = new Vector2(source_w, source_h);
		eDescText.rectTransform.localScale = new Vector3(scale, scale, 1.0f);
		// Two frames and an end-of-frame wait let the capture camera finish rendering into temp.
		yield return 0;
		yield return 0;	// カメラのレンダリング終了待ち
		yield return new WaitForEndOfFrame();

		showOnlyDialogMask();

		RenderTexture prev = RenderTexture.active;
		RenderTexture.active = temp;
		Texture2D dest_tex = new Texture2D(temp.width, source_h, TextureFormat.RGB24, false, false);
		dest_tex.filterMode = FilterMode.Point;
		// Rows are read from the top of the square texture, for example 1024 − 576 = 448.
		int y_origin = temp.height - source_h;
		if( SystemInfo.graphicsDeviceType == UnityEngine.Rendering.GraphicsDeviceType.Metal ){
			// Metalはキャプチャ位置が逆さま
			y_origin = 0;
		}
		dest_tex.ReadPixels(new Rect(0, y_origin, temp.width, source_h), 0, 0);
		dest_tex.Apply();
		// The previous active render texture is restored before any other rendering.
		RenderTexture.active = prev;
		applyThumbImage(dest_tex);

		eScreenShot.SetActive(false);
		eCaputureImage.texture = null;
		if( is_disposed_capture_tex ){
			Resources.UnloadAsset(capture_tex);
		}else{
			Destroy(capture_tex);
		}
		eCaptureCamera.targetTexture = null;
		RenderTexture.ReleaseTemporary(temp);
	}

	/// <summary>
	/// The thumbnail keeps its current height and takes its width from the aspect ratio; with a
	/// height of 200, a 1024×576 image gets width 355.
	/// </summary>
	private void applyThumbImage(Texture2D source_tex)
	{
		eThumbImage.texture = source_tex;
		float scale = eThumbImage.rectTransform.sizeDelta.y / source_tex.height;
		int w = (int)(source_tex.width * scale);
		int h = (int)eThumbImage.rectTransform.sizeDelta.y;
		eThumbImage.rectTransform.sizeDelta = new Vector2(w, h);
		eThumbImage.gameObject.SetActive(true);
		eFeedFixText.SetActive(mImageType == ImageType.LINK);
	}

	private void clearThumbImage()
	{
		// The texture is destroyed because every thumbnail is one this dialog created or
		// downloaded.
		if( eThumbImage.texture != null ){
			Destroy(eThumbImage.texture);
			eThumbImage.texture = null;
		}
		eThumbImage.gameObject.SetActive(false);
	}

	private void showFinishDialog(string text_id, Action end_callback = null)
	{
		float camera_depth = 0.0f;
		Canvas dialog_canvas = null;
		// The closure reads camera_depth and dialog_canvas when the button is pressed, after
		// changeDialogCameraDepth has filled them in.
		GameObject dialog_obj = DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change(text_id), BaseDialog.ButtonType.Ok, (dialog, result) =>
		{
			dialog_canvas.worldCamera.depth = camera_depth;
			if( end_callback != null ){
				end_callback();
			}
		});
		camera_depth = changeDialogCameraDepth(dialog_obj, out dialog_canvas);
	}

	private void showErrorDialog(string text_id, string error_code, Action<bool> end_callback = null)
	{
		float camera_depth = 0.0f;
		Canvas dialog_canvas = null;
		// The error code fills the {0} slot of the localized message.
		string message = string.Format(TextDataManager.Change(text_id), error_code);
		GameObject dialog_obj = DialogManager.mInstance.CallAppliDialogBase(message, BaseDialog.ButtonType.YesNoClose, (dialog, result) =>
		{
			dialog_canvas.worldCamera.depth = camera_depth;
			if( end_callback != null ){
				// Only YES counts as a retry, and No and Close both report false.
				end_callback(result == (int)Dialog.SELECT_BUTTON.YES);
			}
		});
		camera_depth = changeDialogCameraDepth(dialog_obj, out dialog_canvas);

		BaseDialog base_dialog = dialog_obj.GetComponent<BaseDialog>();
		Text yes_text = base_dialog.eButtonYes.GetComponentInChildren<Text>();
		if( yes_text != null ){
			yes_text.text = TextDataManager.Change("MSG_COMMON_B_RETRY");
		}
	}

	private float changeDialogCameraDepth(GameObject dialog_obj, out Canvas dialog_canvas)
	{
		// The dialog's parent must carry a Canvas with a world camera; its depth is raised to the
		// dialog camera's and the old depth is returned for restoring.
		dialog_canvas = dialog_obj.transform.parent.GetComponent<Canvas>();
		float camera_depth = dialog_canvas.worldCamera.depth;
		dialog_canvas.worldCamera.depth = eDialogCamera.depth;
		return camera_depth;
	}

	private void showProgressWindow(string text_id)
	{
		ePostWindow.SetActive(false);
		eProgressWindow.SetActive(true);
		eProgressWindow.GetComponentInChildren<Text>().text = TextDataManager.Change(text_id);
		// Each call must be matched by one hideProgressWindow.
		DialogManager.mInstance.AddNetworkAccess();
	}

	private void hideProgressWindow()
	{
		ePostWindow.SetActive(true);
		eProgressWindow.SetActive(false);
		DialogManager.mInstance.SubNetworkAccess();
	}

	private void showOnlyDialogMask()
	{
		ePostDialog.SetActive(true);
		ePostWindow.SetActive(false);
		eProgressWindow.SetActive(false);
	}

	private void registerBackButton()
	{
		if( mIsBackButtonRegistered == false ){
			mIsBackButtonRegistered = true;
			BackButtonManager.Instance.AddList(gameObject, false);
		}
	}

	private void releaseBackButton()
	{
		if( mIsBackButtonRegistered ){
			mIsBackButtonRegistered = false;
			BackButtonManager.Instance.DeleteList(gameObject);
			// This also stops the polling loop and any coroutine of this component that is still
			// running.
			StopAllCoroutines();
		}
	}

	private void pollingBackButton()
	{
		// The entry chain that calls this is ending anyway, so only the polling loop keeps running
		// afterwards.
		StopAllCoroutines();
		StartCoroutine(coPollingBackButton());
	}

	private IEnumerator coPollingBackButton()
	{
		while( true ){
			// Each frame hands BackButtonProc the exit handler until releaseBackButton stops the
			// loop.
			BackButtonManager.Instance.BackButtonProc(this.gameObject, () =>
			{
				exitPost(true);
			});
			yield return 0;
		}
	}
}
