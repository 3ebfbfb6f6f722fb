/*
 * Renders avatars into Texture2D snapshots through a single scene instance that handles one
 * request at a time. Callers enqueue work with RenderRequest, optionally grouped under a tag set
 * by BeginRequestTag/EndRequestTag, and get back a nonzero handle for cancelling it. When idle,
 * LateUpdate takes the head of m_list, answers it from the cached textures if the request allows
 * it, and otherwise starts the QueUpdate coroutine. That coroutine records the avatar's transform,
 * visibility and layer, moves it under eBox, poses it, renders it with the camera chosen by camera
 * type and body size, reads the pixels, restores the avatar and invokes the callback. m_que holds
 * the one request in progress, and CancelCoroutine undoes its changes. When the queue empties, the
 * object deactivates itself, and GetInstance turns it back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PlayerAvatar;

public class RenderPlayer : MonoBehaviour
{
	// Consts.
	public static readonly string ASSET_BUNDLE_PATH = "animator_common_playerpicture";
	public static readonly string ANIMATOR_NAME = "RenderPlayer";
	public static readonly string LAYER_NAME = "UI";
	public static string ANIMATOR_STAND_A;
	public static string ANIMATOR_STAND_B;
	public static string ANIMATOR_STAND_G;
	public static string ANIMATOR_STAND_H;
	public static string ANIMATOR_STATUS_STAND_A;
	public static string ANIMATOR_STATUS_STAND_B;
	public static string ANIMATOR_STATUS_STAND_C;
	public static uint REQUEST_HANDLE_NULL;

	// Delegates.
	public delegate void SetImageCallBack (Texture2D _tex);

	// Enumrattions.
	public enum CameraType 
	{
		/// <summary>
		/// Each value's ordinal indexes eCameraList, which has 12 slots for the 12 values before
		/// ALL. ALL is the out-of-range value that m_cameraType starts at and that GetCurrentCamera
		/// maps back to DEFAULT.
		/// </summary>
		DEFAULT,
		FORMATION_PANEL,
		PROFILE_PANEL,
		SCOUT_RESULT,
		TRANING,
		ABROAD,
		CUP_AWARD1,
		CUP_AWARD2,
		ICON,
		SHOP_ICON,
		CUT,
		TOP_BANNER,
		ALL
	}

	/// <summary>
	/// メインカメラが移動して正しいカメラTransformを持たないことがあるのでデフォルト値を使用する
	/// </summary>
	public static string GetDefaultMotionTag (RenderPlayer.CameraType type)
	{
		// Stays null for CUT, TOP_BANNER and ALL, because no case matches them.
		string anim_hash = null;
		switch (type)
		{
		case RenderPlayer.CameraType.PROFILE_PANEL:
			anim_hash = "ScoutStandA";
			break;
		case RenderPlayer.CameraType.DEFAULT:
		case RenderPlayer.CameraType.FORMATION_PANEL:
			anim_hash = "StandB";
			break;
		case RenderPlayer.CameraType.SCOUT_RESULT:
		case RenderPlayer.CameraType.TRANING:
		case RenderPlayer.CameraType.ABROAD:
			anim_hash = "ScoutStandG";
			break;
		case RenderPlayer.CameraType.CUP_AWARD1:
		case RenderPlayer.CameraType.CUP_AWARD2:
		case RenderPlayer.CameraType.ICON:
			anim_hash = "StatusStandC";
			break;
		case RenderPlayer.CameraType.SHOP_ICON:
			anim_hash = "ScoutStandH";
			break;
		}

		return anim_hash;
	}

	public static RenderPlayer mInstance { get { return GetInstance (); } }

	public static bool IsExistInstance { get { return m_instance != null; } }

	public static RenderPlayer GetInstance ()
	{
		// Creates the manager prefab from Resources on first use. Awake on the new instance also
		// sets m_instance, and this line assigns the same component.
		if (m_instance == null) {
			GameObject obj = Instantiate (Resources.Load ("Common/GUI/RenderPlayer/RenderPlayerManager")) as GameObject;
			RenderPlayer comp = obj.GetComponent<RenderPlayer> ();
			m_instance = comp;
		}
		// Reactivated on every call because LateUpdate deactivates the object once the queue is
		// empty, which would otherwise leave new requests unprocessed.
		m_instance.gameObject.SetActive (true);
		return m_instance;
	}

	// Members.
	private static RenderPlayer m_instance;
	/// <summary>
	/// Counter shared by all instances that issues request handles. RenderRequest never hands out
	/// 0, so 0 can mean "no request".
	/// </summary>
	private static uint s_requestHandle;
	/// <summary>
	/// Stamped onto each request at enqueue time. EndRequestTag sets it back to Default.
	/// </summary>
	private RequestTag m_requestTag;
	/// <summary>
	/// Finished textures kept for reuse, matched by avatar reference and an equal RenderSetting.
	/// </summary>
	private List<TextureHolder> m_texture_manager = new List<TextureHolder>();
	/// <summary>
	/// Starts at ALL, so the first request with a real camera type makes CameraSet switch cameras.
	/// </summary>
	private CameraType m_cameraType = CameraType.ALL;

	// 描画を行うカメラの設定
	public CameraSets[] eCameraList = new CameraSets[12];

	// Transforms.
	public Transform eBox;

	// Animator.
	public Animator eAnimator;
	/// <summary>
	/// Controller loaded in Start. resetAnimationController puts it back after a request's own
	/// controller has been used.
	/// </summary>
	private RuntimeAnimatorController m_defaultAnimationController;

	// Renderings.
	public RenderTexture[] eRenderTexture = new RenderTexture[4];
	/// <summary>
	/// Pending requests in processing order. Index 0 is taken next, and the request in progress is
	/// no longer in this list.
	/// </summary>
	List<RenderQue> m_list = new List<RenderQue>(120);
	/// <summary>
	/// The request currently being rendered, or null when idle. LateUpdate only starts a new one
	/// while this is null.
	/// </summary>
	RenderQue m_que = null;
	/// <summary>
	/// A single backup is enough because only one request is in progress at a time.
	/// </summary>
	AvatarBackUp m_backup = new AvatarBackUp ();

	[System.Serializable]
	public class RenderSetting
	{
		public string mMotion;
		public float mMotionNormalizedTime;
		public bool mUseBodySize;
		public CameraType mCameraType;
		public ResolutionSize mSize;
		public RuntimeAnimatorController mAnimationController;

		/// <summary>
		/// Compares all six fields. The float time is compared exactly, and the controller is
		/// compared as a Unity object reference, so for example 0.5 and 0.50001 do not match.
		/// </summary>
		public bool Equal(RenderSetting _setting)
		{
			if (_setting == null) {
				return false;
			}

			if (mMotion != _setting.mMotion) {
				return false;
			}

			if (mMotionNormalizedTime != _setting.mMotionNormalizedTime) {
				return false;
			}

			if (mUseBodySize != _setting.mUseBodySize) {
				return false;
			}

			if (mCameraType != _setting.mCameraType) {
				return false;
			}

			if (mSize != _setting.mSize) {
				return false;
			}

			if (mAnimationController != _setting.mAnimationController) {
				return false;
			}

			return true;
		}
	}

	/// <summary>
	/// レンダリングの依頼後処理の際に抽出操作を行うように引き継ぐリスト
	/// <para>依頼数ごとに固有IDを持つため，半端に終了した処理のレンダリング結果が使われない。</para>
	/// <para>また，依頼時にリクエストタグをセットしておくことで，タグで依頼操作を一括で取り除くことができる。</para>
	/// </summary>
	private class RenderQue
	{
		public AvatarController mAvatar;
		public RenderSetting mSetting;
		public SetImageCallBack mCB;
		public bool mUseTextureHolder;
		public RequestTag m_RequestTag;
		public uint m_RequestHandle;

		public RenderQue()
		{
		}

		public RenderQue (AvatarController _avatar, RenderSetting _setting, SetImageCallBack _cb, bool _useTexture, RequestTag _tag, uint _handle)
		{
			mAvatar = _avatar;
			mSetting = _setting;
			mCB = _cb;
			mUseTextureHolder = _useTexture;
			m_RequestTag = _tag;
			m_RequestHandle = _handle;
		}
	}

	[System.Serializable]
	public class CameraSets
	{
		/// <summary>
		/// Indexed by the integer value of the avatar's ModelSize.
		/// </summary>
		public Camera[] e_CameraList = new Camera[3];

		public Camera GetCamera(AvatarController _avatar, bool _use_m_size_camera)
		{
			if (e_CameraList == null) {
				return null;
			}
			
			// Uses Medium when the flag is true or there is no avatar. Otherwise it uses the
			// avatar's body size, and any index outside 0..Length-1 gives null.
			AvatarDefine.ModelSize ms = AvatarDefine.ModelSize.Medium;
			Camera result = null;
			if (_use_m_size_camera == false && _avatar != null) {
				ms = (AvatarDefine.ModelSize)_avatar.mInfomation.mBodySize;
			}
			int idx = (int)ms;
			int max = e_CameraList.Length;
			if (0 <= idx && idx < max) {
				result = e_CameraList[idx];
			}
			return result;
		}
	}

	/// <summary>
	/// Counts only queued requests, not the one in progress.
	/// </summary>
	public int RequestCount { get { return m_list.Count; } }

	public void OnApplicationQuit ()
	{
		if (m_instance != null) {
			Destroy (m_instance);
		}
	}

	/// <summary>
	/// リクエストタグのデフォルト値
	/// <para>依頼の終了操作を行うとき，依頼時にタグを指定していれば，そのタグで括って一括操作できる</para>
	/// </summary>
	public enum RequestTag
	{
		Default,
		Formation,
		HelperSortList,
	}

	/// <summary>
	/// 画像レンダリングのリクエストメソッド
	/// </summary>
	/// <param name="_avatar">_avatar.</param>
	/// <param name="_setting">_setting.</param>
	/// <param name="_cb">_cb.</param>
	/// <param name="_useTextureHolder">giving it, texture data will temporarily save than re-use it, and instantiate it when create</param>
	/// <param name="prio">Priority for the request, "TOP" is arrange the request to the top of queue</param>
	/// <returns>返された値に検索をかけて依頼の取り消しを行う</returns>
	public uint RenderRequest (AvatarController _avatar, RenderSetting _setting, SetImageCallBack _cb, bool _useTextureHolder = false, Priority prio = Priority.LAST)
	{
		// 0 signals a rejected request. RemoveRequest(uint) ignores 0, so cancelling with it does
		// nothing.
		if (_avatar == null || _setting == null || _cb == null) {
			return 0;
		}

		// Wraps at uint.MaxValue. For example, incrementing 4294967295 gives 0, which is bumped to
		// 1 so that 0 is never issued.
		s_requestHandle++;
		if (s_requestHandle == 0) {
			s_requestHandle++;
		}

		uint tmpReqHandle = s_requestHandle;
				
		// Captures the tag active right now, so a later EndRequestTag does not change this
		// request's tag.
		RenderQue description = new RenderQue (_avatar, _setting, _cb, _useTextureHolder, m_requestTag, tmpReqHandle);

		switch (prio) {
		case Priority.TOP:
			// TOP goes ahead of everything queued but cannot interrupt the request already in
			// progress.
			m_list.Insert (0, description);
			break;
		case Priority.LAST:
			m_list.Add (description);
			break;
		}

		return tmpReqHandle;
	}

	/// <summary>
	/// Begins the request tag.
	/// <para>依頼時にこのメソッドを呼ぶと，依頼終了メソッドに指定できるリクエストタグになる</para>
	/// </summary>
	/// <param name="_tag">Tag value.</param>
	public void BeginRequestTag (RequestTag _tag)
	{
		m_requestTag = _tag;
	}

	/// <summary>
	/// Ends the request tag.
	/// <para>Begin-EndでくくることでBeginからEndまでのメソッド呼び出しを一つのリクエストとしてリクエストタグを持つ</para>
	/// </summary>
	public void EndRequestTag ()
	{
		m_requestTag = RequestTag.Default;
	}

	/// <summary>
	/// リクエストの取り消し．指定したタグを持つリクエストがキャンセルされる。
	/// </summary>
	/// <param name="tag"></param>
	public void RemoveRequest (RequestTag tag)
	{
		// Iterates backwards so that RemoveAt does not shift unvisited items and skip a match.
		for (int i = m_list.Count - 1; i >= 0; i--) {
			RenderQue que = m_list [i];
			if (que.m_RequestTag == tag) {
				m_list.RemoveAt (i);
			}
		}
		// The request in progress is not in m_list, so it is checked separately and cancelled with
		// its avatar restored.
		if (m_que != null && m_que.m_RequestTag == tag) {
			CancelCoroutine ();
		}
	}

	public void RemoveRequest (uint handle)
	{
		if (handle == 0) {
			return;
		}
		for (int i = m_list.Count - 1; i >= 0; i--) {
			RenderQue que = m_list [i];
			if (que.m_RequestHandle == handle) {
				m_list.RemoveAt (i);
			}
		}
		if (m_que != null && m_que.m_RequestHandle == handle) {
			CancelCoroutine ();
		}
	}

	public void ClearRequest ()
	{
		// Empties the queue first, then cancels the request in progress.
		m_list.Clear ();
		CancelCoroutine ();
	}

	/// <summary>
	/// Drops every queued request, the backup and all cached textures, then asks Unity to unload
	/// unused assets.
	/// </summary>
	public void ResetTextureBackUp ()
	{
		ClearRequest ();
		m_backup.Clear ();
		foreach (TextureHolder tex in m_texture_manager) {
			tex.Clear ();
		}
		m_texture_manager.Clear ();
		Resources.UnloadUnusedAssets ();
	}

	/// <summary>
	/// While false, LateUpdate does not run, so no new request is started. A coroutine already
	/// running continues.
	/// </summary>
	public bool RenderEnable { get { return enabled; } set { enabled = value; } }

	// Priority for the requests.
	public enum Priority
	{
		LAST,
		TOP
	}

	public enum ResolutionSize
	{
		/// <summary>
		/// Ordinal indexes eRenderTexture. For example, SIZE_256 uses eRenderTexture[2].
		/// </summary>
		SIZE_64,
		SIZE_128,
		SIZE_256,
		SIZE_512,
		ALL
	}

	/// <summary>
	/// Snapshot of the avatar's placement taken by BackUp and reapplied by Restore.
	/// </summary>
	private class AvatarBackUp
	{
		public Transform mParent;
		public Transform mChild;
		public Vector3 mPosition;
		public Vector3 mInPosition;
		public Vector3 mScale;
		public Quaternion mRotate;
		public bool mVisible;
		public string mLayer;

		public void Clear ()
		{
			mParent = null;
			mChild = null;
			mPosition = Vector3.zero;
			mInPosition = Vector3.zero;
			// Resets to a neutral transform: unit scale and identity rotation.
			mScale = Vector3.one;
			mRotate = Quaternion.identity;
			mVisible = false;
			mLayer = null;
		}
	}

	/// <summary>
	/// One cached render, keyed by the avatar reference and the settings it was made with.
	/// </summary>
	private class TextureHolder
	{
		public Texture2D texture;
		public AvatarController mAvatar;
		public RenderSetting mSetting;

		public void Clear ()
		{
			texture = null;
			mAvatar = null;
			mSetting = null;
		}

		public bool IsExist (AvatarController _avatar, RenderSetting _setting)
		{
			// A holder with no texture never matches. Otherwise it needs the same avatar object
			// and settings that pass Equal.
			if (texture == null) {
				return false;
			}

			if (mAvatar == _avatar && mSetting.Equal (_setting)) {
				return true;
			}
			return false;
		}
	}

	private void Awake ()
	{
		// Keeps a single instance: a second copy destroys its own GameObject.
		if (m_instance != null) {
			Destroy (gameObject);
		} else {
			m_instance = this;
		}
	}

	private void Start ()
	{
		// デフォルトのアニメーターを作成する
		if (!string.IsNullOrEmpty (ASSET_BUNDLE_PATH) && !string.IsNullOrEmpty (ANIMATOR_NAME)) {
			// Loads the default controller from a local asset bundle. If the bundle or asset is
			// missing, eAnimator is left unchanged and resets assign a null default.
			AssetBundle bundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal (ASSET_BUNDLE_PATH);
			if (bundle != null) {
				RuntimeAnimatorController asset = bundle.LoadAsset (ANIMATOR_NAME, typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
				if (asset != null && eAnimator != null) {
					m_defaultAnimationController = asset;
					eAnimator.runtimeAnimatorController = asset;
					// Rebind makes the animator rebuild its bindings for the newly assigned
					// controller.
					eAnimator.Rebind ();
				}
			}
		}

	}

	private void LateUpdate ()
	{
		if (m_que == null) {
			if (m_list.Count == 0) {
				// Goes dormant when there is no work. GetInstance is what reactivates the object.
				gameObject.SetActive (false);
				Resources.UnloadUnusedAssets ();
			} else {
				m_que = m_list [0];
				m_list.RemoveAt (0);
				
				// On a cache hit, the callback runs synchronously with the first matching texture,
				// and no coroutine is started for this request.
				if (m_que.mUseTextureHolder) {
					foreach (TextureHolder item in m_texture_manager) {
						if (item.IsExist (m_que.mAvatar, m_que.mSetting)) {
							if (m_que.mCB != null) {
								m_que.mCB (item.texture);
							}
							m_que = null;
							break;
						}
					}
				}
				
				if (m_que != null) {
					StartCoroutine (QueUpdate ());
				}
			}
		}
	}

	/// <summary>
	/// Spreads the render over several frames. After each yield it checks the avatar again, because
	/// the avatar may have been destroyed in the meantime. An early exit clears m_que so LateUpdate
	/// can move on.
	/// </summary>
	private IEnumerator QueUpdate ()
	{
		// RenderingTexture.
		if (BackUp ()) {
			CameraSet ();
			if (CreateAvatar ()) {
				// Wait for end of life allocation.
				while (m_que.mAvatar != null && !m_que.mAvatar.IsBuiltModel) {
					yield return null;
				}

				if (m_que.mAvatar == null) {
					m_que = null;
					yield break;
				}

				RenderSetting setting = m_que.mSetting;
				changeAnimationControllerIfNeed(setting);
				SetAvatar (setting.mMotion, setting.mMotionNormalizedTime);
				// Gives the animator a frame to apply the pose before the camera renders.
				yield return null;

				if (m_que.mAvatar == null) {
					m_que = null;
					yield break;
				}

				SetCameraActive(m_que, true);
				Camera cam = GetCurrentCamera(m_que);
				if (cam == null) {
					// 存在しない
					m_que = null;
					yield break;
				}

				// The size was set from mSetting.mSize in CameraSet, so the readback texture
				// matches that render texture's dimensions.
				RenderTexture rt = cam.targetTexture;
				Texture2D tex = new Texture2D (rt.width, rt.height, TextureFormat.ARGB32, false);
				tex.wrapMode = TextureWrapMode.Clamp;
				yield return null;

				if (m_que.mAvatar == null) {
					resetAnimationController(setting);
					m_que = null;
					yield break;
				}

				Render (tex);
				yield return null;

				if (m_que.mAvatar == null) {
					resetAnimationController(setting);
					m_que = null;
					yield break;
				}

				// The avatar is returned to its original parent, transform and layer before the
				// callback sees the result.
				Restore ();

				resetAnimationController(setting);

				// Notify callback and texture.
				if (m_que.mCB != null) {
					m_que.mCB (tex);
				}

				// The cached holder keeps the same Texture2D that was passed to the callback, so
				// later cache hits return that same object.
				if (m_que.mUseTextureHolder) {
					TextureHolder holder = new TextureHolder ();
					holder.texture = tex;
					holder.mAvatar = m_que.mAvatar;
					holder.mSetting = m_que.mSetting;
					m_texture_manager.Add (holder);
				}
			} else {
				m_que = null;
				yield break;
			}
		}

		// Reached after a normal render, and also when BackUp fails because there is no avatar.
		SetCameraActive (m_que, false);
		m_que = null;
	}

	/// <summary>
	/// <para>引数に渡されるアニメーションはRendering専用のAnimatorControllerのものである</para>
	/// <para>アニメーション名がハッシュ化された形で渡されるためパフォーマンス的に文字列名よりも</para>
	/// <para>Rendering専用のAnimationを使用することを推奨する</para>
	/// </summary>
	/// <param name="setting"></param>
	private void changeAnimationControllerIfNeed(RenderSetting setting)
	{
		// Only overrides when the setting carries a controller. The matching reset below is
		// likewise a no-op without one.
		if (setting == null || setting.mAnimationController == null) {
			return;
		}
		eAnimator.runtimeAnimatorController = setting.mAnimationController;
		eAnimator.Rebind ();
	}

	private void resetAnimationController(RenderSetting setting)
	{
		if (setting == null || setting.mAnimationController == null) {
			return;
		}
		eAnimator.runtimeAnimatorController = m_defaultAnimationController;
		eAnimator.Rebind ();
	}

	/// <summary>
	/// Stops QueUpdate wherever it is paused, then undoes the avatar, controller and camera
	/// changes. Does nothing when no request is in progress.
	/// </summary>
	private void CancelCoroutine ()
	{
		if (m_que != null) {
			StopAllCoroutines ();
			Restore ();
			resetAnimationController (m_que.mSetting);
			SetCameraActive (m_que, false);
			m_que = null;
		}
	}

	/// <summary>
	/// Called after BackUp, while m_que is set. When the camera type changes, the old camera is
	/// disabled before m_cameraType changes, because GetCurrentCamera looks the camera up by that
	/// field.
	/// </summary>
	private void CameraSet ()
	{
		RenderSetting setting = m_que.mSetting;
		
		// for camera change.
		if (setting.mCameraType != m_cameraType) {
			SetCameraActive (m_que, false);
			m_cameraType = setting.mCameraType;
			SetCameraActive (m_que, true);
		}
		
		// for texture size.
		Camera cam = GetCurrentCamera (m_que);
		if (cam != null) {
			if (cam.targetTexture != eRenderTexture [(int)setting.mSize]) {
				cam.targetTexture = eRenderTexture [(int)setting.mSize];
			}
		}
	}

	/// <summary>
	/// Returns false only when the avatar is gone. The layer is stored by name because Restore
	/// converts it back with NameToLayer.
	/// </summary>
	private bool BackUp ()
	{
		if (m_que.mAvatar == null) {
			return false;
		}
		
		Transform tr = m_que.mAvatar.transform;
		m_backup.mParent = tr.parent;
		m_backup.mPosition = tr.localPosition;
		m_backup.mScale = tr.localScale;
		m_backup.mRotate = tr.localRotation;
		m_backup.mVisible = m_que.mAvatar.IsVisible ();
		m_backup.mLayer = LayerMask.LayerToName (tr.gameObject.layer);
		m_backup.mChild = GetAvatar ();
		// Unity's bool conversion checks that the child transform exists and has not been
		// destroyed.
		if((bool)m_backup.mChild) {
			m_backup.mInPosition = m_backup.mChild.localPosition;
		}
		
		return true;
	}

	private void SetAvatar (string _anim_name, float _normalize_time)
	{
		if (m_que.mAvatar == null) {
			return;
		}
		
		// Puts the avatar at eBox's origin with unit scale, turned 180 degrees about Y.
		Transform tr = m_que.mAvatar.transform;
		tr.SetParent (eBox);
		tr.localPosition = Vector3.zero;
		tr.localRotation = Quaternion.AngleAxis (180, Vector3.up);
		tr.localScale = Vector3.one;
		
		m_que.mAvatar.SetVisible (true);
		// Applies the layer to the whole hierarchy, not just the root.
		ChangeLayerTo (tr, LAYER_NAME);
		Transform tr_avatar = GetAvatar ();
		if((bool)tr_avatar) {
			tr_avatar.localPosition = Vector3.zero;
		}
		
		bool found = false;
		
		if (eAnimator != null) {
			// Plays the state on every layer that has it. Deactivating, rebinding and reactivating
			// the animator clears the previous pose before Play seeks to the normalized time.
			for (int i = 0; i < eAnimator.layerCount; i++) {
				if (eAnimator.HasState (i, Animator.StringToHash (_anim_name))) {
					found = true;
					eAnimator.gameObject.SetActive (false);
					eAnimator.Rebind ();
					eAnimator.gameObject.SetActive (true);
					eAnimator.Play (_anim_name, i, _normalize_time);
				}
			}
		}
		
		// Falls back to a legacy Animation component on the child when no animator layer has the
		// state.
		if (!found && (bool)tr_avatar) {
			// Legacy モーションがあったらば再生するように対応
			Animation anim = tr_avatar.GetComponent<Animation> ();
			if (anim != null) {
				AnimationState state = anim[_anim_name];
				if (state != null) {
					state.normalizedTime = _normalize_time;
					anim.Play (_anim_name);
				}
			}
		}
	}

	/// <summary>
	/// Renders once on demand into the camera's target. ReadPixels copies from RenderTexture.active
	/// starting at the origin, and Apply uploads the pixels to the GPU copy.
	/// </summary>
	private void Render (Texture2D texture)
	{
		Camera cam = GetCurrentCamera (m_que);
		if (cam != null) {
			// Rendering.
			cam.Render ();

			RenderTexture.active = cam.targetTexture;
			
			// Texture
			texture.ReadPixels (new Rect (0, 0, texture.width, texture.height), 0, 0);
			texture.Apply ();
		}
	}

	/// <summary>
	/// Returns the child named AvatarController.NAME_AVATAR, or null if there is no avatar or no
	/// such child.
	/// </summary>
	private Transform GetAvatar ()
	{
		if (m_que.mAvatar != null) {
			return m_que.mAvatar.transform.Find (AvatarController.NAME_AVATAR);
		}
		return null;
	}

	private bool CreateAvatar ()
	{
		AvatarController avatar = m_que.mAvatar;
		if (avatar != null) {
			// Setup.
			avatar.Generate (true, AvatarController.AccessFlag.RenderPlayer);
			return true;
		}
		return false;
	}

	private void ChangeLayerTo (Transform target, string layerName)
	{
		ApplicationExtensionMethods.ExtensionMethods.SetLayerRecursively (target.gameObject, LayerMask.NameToLayer (layerName));
	}

	private void Restore ()
	{
		Transform tr_avatar = GetAvatar ();
		// Without the child transform, nothing is restored and the avatar keeps its render
		// placement.
		if (tr_avatar == null) {
			return;
		}
		Animation anim = tr_avatar.GetComponent<Animation> ();
		if (anim != null) {
			anim.Stop ();
		}
		
		AvatarController avatar = m_que.mAvatar;
		if (avatar != null) {
			avatar.CleanAvatar (AvatarController.AccessFlag.RenderPlayer);
			Transform tr = avatar.transform;
			tr.SetParent (m_backup.mParent);
			tr.localPosition = m_backup.mPosition;
			tr.localScale = m_backup.mScale;
			tr.localRotation = m_backup.mRotate;
			avatar.SetVisible (m_backup.mVisible);
			ChangeLayerTo (tr, m_backup.mLayer);
		}

		if((bool)tr_avatar) {
			tr_avatar.localPosition = m_backup.mInPosition;
		}
	}

	private Camera GetCurrentCamera (RenderQue que)
	{
		if (que != null) {
			// Uses the current m_cameraType, not the request's setting. For example, the initial
			// ALL (ordinal 12) falls back to eCameraList[0].
			int idx = (int)m_cameraType;
			
			if (idx < 0 || (int)CameraType.ALL <= idx) {
				return eCameraList [(int)CameraType.DEFAULT].GetCamera (que.mAvatar, que.mSetting.mUseBodySize);
			} else {
				return eCameraList [idx].GetCamera (que.mAvatar, que.mSetting.mUseBodySize);
			}
		}
		return null;
	}
	
	/// <summary>
	/// set camera enable.
	/// </summary>
	/// <returns><c>true</c>, if camera active was set, <c>false</c> otherwise.</returns>
	/// <param name="que">Que.</param>
	/// <param name="active">If set to <c>true</c> active.</param>
	private bool SetCameraActive (RenderQue que, bool active)
	{
		// Returns false when no camera resolves for the current type and body size, leaving all
		// cameras untouched.
		Camera cam = GetCurrentCamera (que);
		if (cam != null) {
			cam.enabled = active;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Logging method for debugging.
	/// </summary>
	/// <param name="msg"></param>
	/// <param name="context"></param>
	/// <param name="color"></param>
	[System.Diagnostics.Conditional ("RENDER_PLAYER_LOG_ENABLE")]
	internal static void Log (string msg, UnityEngine.Object context = null, string color = "cyan")
	{
		// Calls are removed at compile time unless RENDER_PLAYER_LOG_ENABLE is defined. The
		// context and color arguments do not affect the output.
		Debug.Log ("RenderPlayer: " + msg);
	}
	internal static string DBDeleteColor;
}
