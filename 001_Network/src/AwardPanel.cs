/*
 * Fills a panel for one award. SetParam stores the parameters and optional sub info, switches
 * which widgets are visible for the target type, and then fills in footballer details, an item
 * icon with count text, or a nickname. The sub info decides what a click does: with it,
 * OnButtonClick goes through showItem to the item dialog or a profile window that carries the sub
 * info; without it, only footballers open a profile. The Animator is looked up during SetParam, so
 * SetAnimation does nothing before the first SetParam.
 */
using UnityEngine;
using UnityEngine.UI;
using PlayerAvatar;

public class AwardPanel : MonoBehaviour
{
    /// <summary>
    /// Inspector-assigned widgets; switchLayoutByTargetType decides which ones are active for each
    /// target type.
    /// </summary>
    public RawImage eIconImage;
    public RawImage eIconFlag;
    public RawImage eIconPosition;
    public RawImage eIconSpecialty;
    public RawImage eIconRare;
    public RawImage eImageFrame;
    public GameObject eNewIcon;
    /// <summary>
    /// Frame textures placed into eImageFrame for footballer and item rewards.
    /// </summary>
    public UnityEngine.Texture e_PlayerBaseTexture = null;
    public UnityEngine.Texture e_ItemBaseTexture = null;
    public Text eTextShort1;
    public Text eTextShort2;
    public Text eTextShort3;
    public Text eTextShort4;
    public NickNamePanel eNickNamePanel;
    PlayerAvatar.AvatarController m_avatar;
    private Animator m_Anim;
	private AnimationControler m_AnimCtrl;

	public Button e_PanelButton;

    /// <summary>
    /// Award item plus a flag; any nonzero is_new_footballer shows eNewIcon.
    /// </summary>
    public class ITEM_PARAM : AwardItem
    {
        public int is_new_footballer;
    }

    ITEM_PARAM m_itemParam;

    /// <summary>
    /// Optional context. When present, its count is kept in sync with the reward's cnt, and clicks
    /// go through showItem.
    /// </summary>
    AwardIcon.SubInfo m_subInfo = null;

    // Use this for initialization
    void Start ()
    {
    }

    // Update is called once per frame
    void Update ()
    {
    }

    public void SetParam(ITEM_PARAM param, AwardIcon.SubInfo sub_info = null)
    {
        if (param == null)
        {
            return;
        }

        m_itemParam = param;
        m_subInfo = sub_info;

        if (m_subInfo != null)
        {
            // The sub info's count mirrors the reward count before any dialog reads it.
            m_subInfo.m_Cnt = m_itemParam.cnt;
        }

        m_Anim = GetComponent<Animator>();
        m_AnimCtrl = GetComponent<AnimationControler>();
        // AnimationControler must be on the same object; its finish flag is reset for each new
        // award.
        m_AnimCtrl.m_IsFinish = false;

        // Layout comes first and content second, because the setters below change widgets the
        // layout pass has just set, such as eIconImage and eIconSpecialty.
        switchLayoutByTargetType((TARGET_TYPE)param.target_type);

        switch (param.target_type)
        {
            case (int)TARGET_TYPE.FOOTBALLER:
            case (int)TARGET_TYPE.STATUS_FOOTBALLER:
                SetFootBaller(param);
                break;
            case (int)TARGET_TYPE.ITEM:
                SetItem(param);
                break;
            case (int)TARGET_TYPE.NICKNAMES:
                setNickname(param);
                break;
            default:
                break;
        }
    }

    void SetFootBaller(ITEM_PARAM param)
    {
        var data = PcFootballerDataManager.Get(param.target_value);
        var year = string.Empty;

        // For example, playing_year 2010 becomes " 2010" and is passed after the name to the
        // player-name format.
        if (data.playing_year != null)
        {
            year = " " + data.playing_year;
        }

        if( eIconSpecialty != null )
        {
			// The specialty icon is hidden when SetRarityShortImage returns false.
			if(!GameCommonManager.SetRarityShortImage(eIconSpecialty.gameObject, data.other_pc_footballers_specialty_id))
			{
				eIconSpecialty.gameObject.SetActive(false);
			}
		}
		if( eIconPosition != null )
		{
			GameCommonManager.SetPositionImage(eIconPosition.gameObject, data.position_id);
		}
		if( eIconRare != null )
		{
			GameCommonManager.SetRareStarImage(eIconRare.gameObject, data.rarity_id);
		}
		if( eIconFlag != null )
		{
			GameCommonManager.SetNationalityImage(eIconFlag.gameObject, data.nationality_id);
		}
		eImageFrame.texture = e_PlayerBaseTexture;
		eTextShort1.text = string.Empty;
		eTextShort2.text = string.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), data.name, year);


		string square = TextDataManager.Change("MSG_COMMON_T_LEVEL");
		// The level label is followed by cnt in the level-number format, so for footballers cnt is
		// shown as a level, not as a quantity.
		eTextShort3.text = square + string.Format(TextDataManager.Change("MSG_TEAMTRAINING__RESULT_T_LVNUM"), param.cnt );

        eNewIcon.SetActive(param.is_new_footballer != 0 ? true : false);
    }

    void SetItem(ITEM_PARAM param)
    {
        var item_data = ItemDataManager.Get(param.target_value);
        // The icon is preferred and the full texture is the fallback; if both are null, eIconImage
        // keeps its previous texture.
        Texture image = item_data.LoadIcon();
        if (image == null)
        {
            image = item_data.LoadTexture();
        }
        if (image != null)
        {
            eIconImage.texture = image;
            eIconImage.gameObject.SetActive( true );
        }
		eImageFrame.texture = e_ItemBaseTexture;
		// One line of text: the item-name format followed by the count format, so cnt 3 fills the
		// count format with 3.
		eTextShort1.text = string.Format(TextDataManager.Change("MSG_TEAMTRAINING__RESULT_T_ITEM"), item_data.name ) + string.Format(TextDataManager.Change("MSG_TEAMTRAINING__RESULT_T_ITEMNUM"), param.cnt);
		eTextShort2.text = string.Empty;
		eTextShort3.text = string.Empty;
        eNewIcon.SetActive(param.is_new_footballer != 0 ? true : false);
    }

    void setNickname(ITEM_PARAM param)
    {
        var nickNameData = NickNameDataManager.Get(param.target_value);
        eNickNamePanel.Init(nickNameData);
        eTextShort4.text = TextDataManager.Change("MSG_COMMON_T_NICKNAME");
    }

    void switchLayoutByTargetType(TARGET_TYPE targetType)
    {
        bool b_isFootballer = ( targetType == TARGET_TYPE.FOOTBALLER || targetType == TARGET_TYPE.STATUS_FOOTBALLER);
        bool b_isItem = (targetType == TARGET_TYPE.ITEM);
        bool b_isNickn = (targetType == TARGET_TYPE.NICKNAMES);
        bool b_isPanel;

        // Footballers always make the button clickable; items do so only when sub info exists;
        // nicknames never do.
        if (m_subInfo == null)
        {
            b_isPanel = b_isFootballer;
        }
        else
        {
            b_isPanel = (b_isFootballer || b_isItem);
        }

        // Each widget group is active for one kind of reward: icons and texts 2–3 for footballers,
        // the frame, icon and text 1 for items, and the nickname panel for nicknames. Unknown
        // types hide all of them.
        eIconFlag.gameObject.SetActive(b_isFootballer);
        eIconPosition.gameObject.SetActive(b_isFootballer);
        eIconSpecialty.gameObject.SetActive(b_isFootballer);
        eIconRare.gameObject.SetActive(b_isFootballer);

        eTextShort1.gameObject.SetActive(b_isItem);
        eTextShort2.gameObject.SetActive(b_isFootballer);
        eTextShort3.gameObject.SetActive(b_isFootballer);

        eImageFrame.gameObject.SetActive(b_isItem);
        eIconImage.gameObject.SetActive(b_isItem);

        eNickNamePanel.gameObject.SetActive(b_isNickn);
        eTextShort4.gameObject.SetActive(b_isNickn);

        if (e_PanelButton != null)
        {
            e_PanelButton.enabled = b_isPanel;
        }

    }

    /// <summary>
    /// Builds the footballer avatar with the same fallback and shirt numbers as AwardImage. It
    /// requests the render at once, using the ICON camera and size 128, and SetFaceImage receives
    /// the texture.
    /// </summary>
    void CreateAvatarImage(int player_id)
    {
        var data = PcFootballerDataManager.Get(player_id);
        if (data == null)
        {
            data = PcFootballerDataManager.Get(1);	// 持ってないときは FA にしとく
        }

		PlayerAvatar.AvatarInfomation avatarInfo = new PlayerAvatar.AvatarInfomation();
		avatarInfo.SetInfomation( data.GetPersonAvatarInfomation() );

		UniformAvatarInfomation uniformInfo = new UniformAvatarInfomation();
		avatarInfo.SetInfomation( uniformInfo, data.position_id );		//ユニフォーム部分

		switch(data.position_id)
		{//背番号
			case (A.FootballerPosition)PositionId.FW:		{	avatarInfo.uniformNumber = 9;	}break;   //出場登録：9番（名前なし：ユニ部分が無かった。名前ありは、9番の色違いユニが出ていた）
			case (A.FootballerPosition)PositionId.MF:		{	avatarInfo.uniformNumber = 7;	}break;   //出場登録：7番（名前なし）
			case (A.FootballerPosition)PositionId.DF:		{	avatarInfo.uniformNumber = 5;	}break;   //出場登録：5番（名前なし）
			case (A.FootballerPosition)PositionId.GK:		{	avatarInfo.uniformNumber = 1;	}break;   //出場登録：1番（名前なし）
		}
		m_avatar = PlayerAvatar.AvatarController.Create(avatarInfo, true);		//初期ユニだと、名前がぼんやり表示されるので。
        m_avatar.transform.SetParent(this.transform, false);

		m_avatar.PlayAnimation( PlayerAvatar.AnimationId.F_Halfspeed );

        m_avatar.name = data.name;
            
        //object取得、拡大表示させる
        m_avatar.SetVisible(false);


        // ずっと表示されていると鬱陶しいので
        var trans = m_avatar.GetComponent<Transform>();
        trans.localPosition = new Vector3(0, -1000f, 0);

        var render_setting = new RenderPlayer.RenderSetting();
        render_setting.mMotion = "ScoutStandH";
        render_setting.mMotionNormalizedTime = 0.5f;
        render_setting.mCameraType = RenderPlayer.CameraType.ICON;
        render_setting.mSize = RenderPlayer.ResolutionSize.SIZE_128;

        RenderPlayer.mInstance.RenderRequest(m_avatar, render_setting, SetFaceImage);
    }

    /// <summary>
    /// Shows the rendered texture in eIconImage and destroys the temporary avatar.
    /// </summary>
    public void SetFaceImage(Texture2D _texture)
    {
        eIconImage.texture = _texture;
        eIconImage.gameObject.SetActive( true );

        if (m_avatar != null)
        {
            m_avatar.CleanAvatar(AvatarController.AccessFlag.Normal);
            UnityEngine.Object.Destroy(m_avatar.gameObject);
            m_avatar = null;
        }
    }

    public void SetAnimation(string str)
    {
        // Ignored before SetParam has found the Animator, and for a null trigger name.
        if ( m_Anim != null && str != null)
        {
            m_Anim.SetTrigger(str);
        }
	}

    public void OnButtonClick()
    {
        if (m_itemParam == null)
        {
			return;
        }

        // With sub info, every click goes to showItem; the type filter below applies only when
        // there is no sub info.
        if (m_subInfo != null)
        {
			showItem();
			return;
        }

        // ここから演出とは別
        if (m_itemParam.target_type == (int)TARGET_TYPE.ITEM ||
			m_itemParam.target_type == (int)TARGET_TYPE.NICKNAMES )
        {
            return;
        }

		ProfileWindow profile_window = null;
        

		profile_window = ProfileWindow.InstantiateProfileWindow();
       
        if(profile_window != null)
        {
            profile_window.gameObject.SetActive(true);

            // The callback deletes the window that the closure captured.
            profile_window.Init(m_itemParam.target_type, m_itemParam.target_value, m_itemParam.cnt, delegate(Player _player)
            {
                ProfileWindow.DeleteProfileWindow(profile_window);
            }, ProfileWindow.Type.AWARD, false);
        }
    }

    void showItem()
    {
   		if(m_itemParam == null)
  		{
   			return;
 		}

   		if(m_subInfo != null)
   		{
   			// Repeats the count sync from SetParam before the sub info is handed to a dialog.
   			m_subInfo.m_Cnt = m_itemParam.cnt;
		}

		int type = m_itemParam.target_type;
		// Items open the use/sell dialog with an empty result callback. Footballers open an award
		// profile that also receives the sub info. Nicknames match no case and do nothing.
		switch(type)
		{
			case (int)TARGET_TYPE.ITEM:
			{
				ItemStack itemWcp = new ItemStack( m_itemParam.target_value, m_itemParam.cnt );
				Sound.PlayDecideSE();
                DialogManager.mInstance.CallItemUseSell(ItemDialog.ButtonType.Ok, itemWcp, delegate(Dialog dialog, int result) { }, m_subInfo);
			}
			break;
			case (int)TARGET_TYPE.FOOTBALLER:
			case (int)TARGET_TYPE.STATUS_FOOTBALLER:
			{
				ProfileWindow profile_window = null;

				profile_window = ProfileWindow.InstantiateProfileWindow();
				if(profile_window != null)
				{
					profile_window.gameObject.SetActive(true);
					profile_window.Init( m_itemParam.target_type, m_itemParam.target_value, m_itemParam.cnt, delegate(Player _player)
					{
						ProfileWindow.DeleteProfileWindow(profile_window);
					}, ProfileWindow.Type.AWARD, false, null, m_subInfo);
				}
			}
			break;
		}
    }
}
