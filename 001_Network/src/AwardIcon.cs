/*
 * Shows one award entry as an icon: either an item texture or a rendered player face, with the
 * frame texture switched to match. SetParam stores the award and compares its target type with
 * game constants. It calls SetItem for items and SetPlayer for both footballer types.
 * OnButtonClick repeats that comparison to open an item dialog or a profile window, so SetParam
 * must run first. SetPlayer builds a temporary avatar and queues it with the shared renderer.
 * SetFaceImage later receives the texture, shows the icon and destroys that avatar, so a player
 * icon appears only after the render completes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class AwardIcon : MonoBehaviour
{
	/// <summary>アイコン</summary>
	public RawImage eIcon;
	public RawImage e_PanelImage;
	// アイテム枠
	public Texture e_ItemPanelTexture;
	// 選手枠
	public Texture e_PlayerPanelTexture;

	/// <summary>
	/// CallBackの種類
	/// </summary>
	public enum SubInfoType
	{
		/// <summary> なし </summary>
		DEFAULT = 0,
		/// <summary> 確認用チェック枠 </summary>
		CHECKED,

		/// <summary>
		/// Placed after the real types, NUM equals their count, 2.
		/// </summary>
		NUM
	}

	/// <summary>
	/// アイコンの情報
	/// </summary>
	public class SubInfo
	{
		/// <summary> 追加情報 </summary>
		public SubInfoType m_Type;

		/// <summary> タイプごとの使用想定変数部 </summary>
		public int m_Cnt;

		/// <summary> 追加テキスト用 </summary>
		public string m_InfoText = string.Empty;
	}
	// 選手顔表示用
	private PlayerAvatar.AvatarController m_avatar = null;
	/// <summary>
	/// Camera preset sent with every face render request from this icon.
	/// </summary>
	private RenderPlayer.CameraType m_cameraType = RenderPlayer.CameraType.ICON;

	/// <summary>
	/// Set by SetParam and read by OnButtonClick.
	/// </summary>
	private AwardItem m_awardItem = null;

	void Start ()
	{
	}

	void Update () 
	{
	}

	/// <summary>
	/// 表示切り替え
	/// </summary>
	/// <param name="flg">True:表示, False : 非表示</param>
	public void SetEnable(bool flg)
	{
		this.gameObject.SetActive(flg);
	}
	
	/// <summary>
	/// 色設定
	/// </summary>
	public void SetColor(float r, float g, float b, float a)
	{
		eIcon.color = new Color(r, g, b, a);
	}
	
	/// <summary>
	/// アイテムを指定
	/// </summary>
	/// <param name="item_id">ID</param>
	public void SetItem(int item_id)
	{
		ItemData item = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(item_id);

		// An unknown item id changes nothing, neither the icon nor the frame.
		if (item != null)
		{
			Texture texture = item.LoadIcon();

			// Falls back to the full texture when the item has no dedicated icon.
			if (texture == null)
			{
				texture = item.LoadTexture();
			}

			// With neither texture, the icon and active state stay as they were, but the frame
			// below is still switched.
			if (texture != null)
			{
				eIcon.texture = texture;
				this.gameObject.SetActive(true);
			}

			// アイテム枠に変更
			if (e_PanelImage != null && e_ItemPanelTexture != null)
			{
				e_PanelImage.texture = e_ItemPanelTexture;
			}
		}
	}

	/// <summary>
	/// 選手アイコン設定
	/// </summary>
	/// <param name="player_id">ID</param>
	public void SetPlayer(int player_id)
	{
		// The PC footballer table is used for every footballer award, including the max footballer
		// target type.
		CommonFootballerData footballerData = footballerData = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(player_id);

		// 指定idが存在しなかった場合は、架空の選手データを取得する
		if (footballerData == null)
		{
			footballerData = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(1);
		}

		// 選手の顔画像化
		// 選手枠に変更
		if (e_PanelImage != null && e_PlayerPanelTexture != null)
		{
			e_PanelImage.texture = e_PlayerPanelTexture;
		}

		PlayerAvatar.AvatarInfomation info = new PlayerAvatar.AvatarInfomation();
		info.SetInfomation(footballerData.GetPersonAvatarInfomation());

		// ユニフォーム
		UniformAvatarInfomation uniform_info = new UniformAvatarInfomation();
		// After the uniform is applied for the position, the switch sets the shirt number: FW 9,
		// MF 7, DF 5, GK 1. Any other position keeps whatever number info already holds.
		info.SetInfomation(uniform_info, footballerData.position_id);
		switch (footballerData.position_id)
		{
			case (A.FootballerPosition)PositionId.FW:
				info.uniformNumber = 9;
				break;
			case (A.FootballerPosition)PositionId.MF:
				info.uniformNumber = 7;
				break;
			case (A.FootballerPosition)PositionId.DF:
				info.uniformNumber = 5;
				break;
			case (A.FootballerPosition)PositionId.GK:
				info.uniformNumber = 1;
				break;
		}

		// The avatar exists only to be rendered into a texture: it is parented to this icon,
		// hidden, and destroyed in SetFaceImage.
		m_avatar = PlayerAvatar.AvatarController.Create(info, true, false);

		m_avatar.transform.SetParent(this.transform, false);

		// アス設定
		m_avatar.PlayAnimation(PlayerAvatar.AnimationId.F_Halfspeed, PlayMode.StopSameLayer);
		m_avatar.name = footballerData.name;

		m_avatar.SetVisible(false);

		Transform tt = m_avatar.GetComponent<Transform>();
		// Moves the hidden avatar 1000 units down from the icon's origin while it waits for
		// rendering.
		tt.localPosition = new Vector3(0f, -1000f, 0f);
		
		RenderPlayer.RenderSetting setting = new RenderPlayer.RenderSetting();
		// Renders the StatusStandA motion at its midpoint, normalized time 0.5, into a 256-size
		// texture.
		setting.mMotion = "StatusStandA";
		setting.mMotionNormalizedTime = 0.5f;
		setting.mCameraType = m_cameraType;
		setting.mSize = RenderPlayer.ResolutionSize.SIZE_256;
		// Queued at last priority. SetFaceImage runs when the texture is ready.
		RenderPlayer.mInstance.RenderRequest(m_avatar, setting, new RenderPlayer.SetImageCallBack(SetFaceImage), false, RenderPlayer.Priority.LAST);
	}
	/// <summary>
	/// Render callback: shows the face texture, then cleans up and destroys the temporary avatar
	/// and clears the reference.
	/// </summary>
	private void SetFaceImage(Texture2D _texture)
	{
		eIcon.texture = _texture;
		this.gameObject.SetActive(true);

		if (m_avatar != null)
		{
			m_avatar.CleanAvatar(PlayerAvatar.AvatarController.AccessFlag.Normal);
			Destroy(m_avatar.gameObject);
			m_avatar = null;
		}
	}

	/// <summary>
	/// アイテム/選手情報を指定
	/// </summary>
	/// <param name="param">ID</param>
	public void SetParam(AwardItem param)
	{
		// A null award is ignored and keeps any award stored earlier.
		if (param == null)
		{
			return;
		}

		m_awardItem = param;

		// A target type that matches none of these constants leaves the icon unchanged.
		if (m_awardItem.target_type == GameConstantDataManager.Get("TARGET_TYPE_ITEM").intValue)
		{
			SetItem(m_awardItem.target_value);
		}
		else if (m_awardItem.target_type == GameConstantDataManager.Get("TARGET_TYPE_PC_FOOTBALLER").intValue
		         || m_awardItem.target_type == GameConstantDataManager.Get("TARGET_TYPE_MAX_FOOTBALLER").intValue)
		{
			SetPlayer(m_awardItem.target_value);
		}
	}

	/// <summary>
	/// ボタンクリック
	/// </summary>
	public void OnButtonClick()
	{
		if (m_awardItem.target_type == GameConstantDataManager.Get("TARGET_TYPE_ITEM").intValue)
		{
			// The stack carries the award's item id and count into the item dialog. The dialog's
			// callback does nothing.
			ItemStack itemStack = new ItemStack(m_awardItem.target_value, m_awardItem.cnt);
			Sound.PlayDecideSE();

			// アイテム表示
			DialogManager.mInstance.CallItemUseSell(ItemDialog.ButtonType.Ok, itemStack, delegate(Dialog dialog, int result) { } );
		}
		else if (m_awardItem.target_type == GameConstantDataManager.Get("TARGET_TYPE_PC_FOOTBALLER").intValue
		         || m_awardItem.target_type == GameConstantDataManager.Get("TARGET_TYPE_MAX_FOOTBALLER").intValue)
		{
			// Declared before the callback so the delegate captures this variable and deletes the
			// window assigned below when the profile calls back.
			ProfileWindow profile_window = null;

			//　コールバック関数の定義
			ProfileWindow.PlayerCallback plcall = delegate(Player _player) 
			{
				ProfileWindow.DeleteProfileWindow(profile_window);	
			};

			//　プロフィール画面生成
			profile_window = ProfileWindow.InstantiateProfileWindow();
			
			// If the window could not be created, the click only has no visible effect.
			if (profile_window != null)
			{
				//　有効化
				profile_window.gameObject.SetActive(true);
				
				//　初期化
				profile_window.Init((int)m_awardItem.target_type, m_awardItem.target_value, (int)m_awardItem.cnt, plcall, ProfileWindow.Type.AWARD);
			}
		}
	}
}
