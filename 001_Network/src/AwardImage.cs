/*
 * Shows one reward as a UI image. ITEM_PARAM carries the reward's type, value and count, and
 * SetParam sends footballers to an off-screen avatar that is rendered to a texture and items to an
 * item image. Footballer rendering runs as a coroutine, so a request made while the object is
 * inactive is parked in temp_param and replayed by Update once the object is active. When the
 * render callback arrives, the image returns to the position captured in Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PlayerAvatar;

public class AwardImage : MonoBehaviour
{
	/// <summary>
	/// Reward parameters, built empty, copied from another AwardItem, or parsed from JSON text.
	/// </summary>
	[JsonSerializableAttribute]
	public class ITEM_PARAM : AwardItem
    {
        public ITEM_PARAM()
        {
        }
		public ITEM_PARAM(AwardItem item) : base (item)
		{

		}
        /// <summary>
        /// With is_list true, str is a JSON array and only its first entry is used, because the
        /// loop breaks after one pass. A null first entry, or one JsonHelper cannot map, leaves all
        /// three fields at their defaults. Otherwise the fields are read by key from a single JSON
        /// object.
        /// </summary>
        public ITEM_PARAM(string str, bool is_list = false)
        {
            if (is_list)
            {
                System.Collections.IList list = MiniJSON.Json.Deserialize(str) as System.Collections.IList;

                if (list != null)
                {
                    foreach (System.Collections.IDictionary drop in list)
                    {
                        if (drop == null)
                        {
                            break;
                        }

                        AwardImage.ITEM_PARAM param;

                        if (JsonHelper.FromJson<AwardImage.ITEM_PARAM>(drop, out param) == false)
                        {
                            break;
                        }

                        target_type = param.target_type;
                        target_value = param.target_value;
                        cnt = param.cnt;
                        break;
                    }
                }
            }
            else
            {
                target_type = JsonUtility.getIntValue(str, "target_type");
                target_value = JsonUtility.getIntValue(str, "target_value");
                cnt = JsonUtility.getIntValue(str, "cnt");
            }
        }
    }

    /// <summary>
    /// Temporary avatar that exists only between CreateAvatarImage and the SetFaceImage callback,
    /// which destroys it.
    /// </summary>
    PlayerAvatar.AvatarController m_avatar;
    Vector3 m_originalPos;
    /// <summary>
    /// Render settings are read when the coroutine runs, so the setters below must be called before
    /// SetParam to take effect.
    /// </summary>
    RenderPlayer.CameraType m_cameraType = RenderPlayer.CameraType.FORMATION_PANEL;
    string m_renderMotion = "ScoutStandH";
    RenderPlayer.ResolutionSize m_renderSize = RenderPlayer.ResolutionSize.SIZE_256;

    /// <summary>
    /// Footballer request received while inactive; Update consumes it once and then clears it.
    /// </summary>
    ITEM_PARAM temp_param = null;

    void Awake()
    {
         var rect = GetComponent<RectTransform>();
       m_originalPos = rect.anchoredPosition3D;
    }

	// Use this for initialization
	void Start ()
    {
	}

    // Update is called once per frame
    void Update()
    {
        // Coroutines cannot start on an inactive object, so the parked request waits for
        // activation. Clearing it afterwards stops it from being replayed every frame.
        if(this.gameObject.activeInHierarchy)
        {
            if(temp_param != null)
            {
                SetParam(temp_param);
                temp_param = null;
            }
        }
    }

    /// <summary>
    /// Sets the anchored position and resets scale to 1. A footballer render that finishes
    /// afterwards moves the image back to its Awake position.
    /// </summary>
    public void SetPos(int x, int y)
    {
        var rect = GetComponent<RectTransform>();
        rect.anchoredPosition3D = new Vector3(x, y, 0);
        rect.localScale = new Vector3(1, 1, 1);
    }

    public void SetParam(ITEM_PARAM param)
    {
        if (param == null)
        {
            return;
        }

		// Only footballer kinds and items draw anything; any other target type leaves the image
		// unchanged.
		switch((TARGET_TYPE)param.target_type)
		{
			case TARGET_TYPE.FOOTBALLER:
			case TARGET_TYPE.STATUS_FOOTBALLER:
				SetFootBaller(param);
				break;
			case TARGET_TYPE.ITEM:
				SetItem(param);
				break;
			default:
				break;

    	}
    }

    void SetFootBaller(ITEM_PARAM param)
    {
        if (this.gameObject.activeInHierarchy)
        {
            this.StartCoroutine(CreateAvatarImage(param.target_value));
        }
        else
        {
            temp_param = param;
        }
    }

    void SetItem(ITEM_PARAM param)
    {
        // The RawImage is enabled only when SetItemImage reports success, so a failed lookup
        // leaves it disabled.
        bool ret = GameCommonManager.SetItemImage(this.gameObject, param.target_value);

        var raw_image = GetComponent<RawImage>();
        if (raw_image != null)
        {
            raw_image.enabled = ret;
        }
    }

    IEnumerator CreateAvatarImage(int player_id)
    {
        var data = PcFootballerDataManager.Get(player_id);
        // An unknown id falls back to footballer 1, so an avatar can still be built.
        if (data == null)
        {
            // 取れなかったらFAを取る
            data = PcFootballerDataManager.Get(1);
        }

		PlayerAvatar.AvatarInfomation avatarInfo = new PlayerAvatar.AvatarInfomation();
		avatarInfo.SetInfomation( data.GetPersonAvatarInfomation() );

		UniformAvatarInfomation uniformInfo = new UniformAvatarInfomation();
		avatarInfo.SetInfomation( uniformInfo, data.position_id );		//ユニフォーム部分
		// Shirt number by position: FW 9, MF 7, DF 5, GK 1. Other positions leave uniformNumber
		// unchanged.
		switch(data.position_id)
		{//背番号
			case (A.FootballerPosition)PositionId.FW:		{	avatarInfo.uniformNumber = 9;	}break;   //出場登録：9番（名前なし：ユニ部分が無かった。名前ありは、9番の色違いユニが出ていた）
			case (A.FootballerPosition)PositionId.MF:		{	avatarInfo.uniformNumber = 7;	}break;   //出場登録：7番（名前なし）
			case (A.FootballerPosition)PositionId.DF:		{	avatarInfo.uniformNumber = 5;	}break;   //出場登録：5番（名前なし）
			case (A.FootballerPosition)PositionId.GK:		{	avatarInfo.uniformNumber = 1;	}break;   //出場登録：1番（名前なし）
		}
		m_avatar = PlayerAvatar.AvatarController.Create(avatarInfo, true);//初期ユニだと、名前がぼんやり表示されるので。
        m_avatar.transform.SetParent(this.transform, false);

		m_avatar.PlayAnimation( PlayerAvatar.AnimationId.F_Halfspeed );

        m_avatar.name = data.name;

        //object取得、拡大表示させる
        m_avatar.SetVisible(false);

        // ずっと表示されていると鬱陶しいので
        var trans = m_avatar.GetComponent<Transform>();
        trans.localPosition = new Vector3(0, -1000f, 0);

        var render_setting = new RenderPlayer.RenderSetting();
        render_setting.mMotion = m_renderMotion;
        render_setting.mMotionNormalizedTime = 0.5f;
        render_setting.mCameraType = m_cameraType;
        render_setting.mSize = m_renderSize;

        // The render request waits one frame after the avatar is built. RenderPlayer then passes
        // the finished texture to SetFaceImage.
        yield return 0;
        RenderPlayer.mInstance.RenderRequest(m_avatar, render_setting, SetFaceImage);
    }

    /// <summary>
    /// Shows the texture, restores the Awake position and destroys the temporary avatar, so no
    /// avatar remains after a render.
    /// </summary>
    void SetFaceImage(Texture2D _texture)
    {
        var raw_image = GetComponent<RawImage>();
        if(raw_image != null)
        {
            raw_image.enabled = true;
            raw_image.texture = _texture;
        }

        var rect = GetComponent<RectTransform>();
        rect.anchoredPosition3D = m_originalPos;

        if (m_avatar != null)
        {
            m_avatar.CleanAvatar(AvatarController.AccessFlag.Normal);
            UnityEngine.Object.Destroy(m_avatar.gameObject);
            m_avatar = null;
        }
    }

    public void SetCameraType(RenderPlayer.CameraType type)
    {
        m_cameraType = type;
    }

    public void SetRenderMotion(string mtype)
    {
        m_renderMotion = mtype;
    }

    public void SetRenderTextureSize(RenderPlayer.ResolutionSize size)
    {
        m_renderSize = size;
    }

    /// <summary>
    /// Applies the same footballer test as SetParam without needing an instance; null counts as not
    /// a footballer.
    /// </summary>
    public static bool IsFootballer(ITEM_PARAM param)
    {
        if (param == null)
        {
            return false;
        }

        switch ((TARGET_TYPE)param.target_type)
        {
            case TARGET_TYPE.FOOTBALLER:
            case TARGET_TYPE.STATUS_FOOTBALLER:
                return true;
            default:
                return false;
        }
    }
}
