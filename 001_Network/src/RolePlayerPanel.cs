/*
 * Panel for one team role slot, built on PlayerPanel. SetPlayer assigns a player to the slot, tags
 * the player with the role and writes the player's position into the shown team's role table.
 * OnClickRemoveButton undoes this and reports the role through the registered callback. Both
 * switch between the empty-slot frame and the player frame through SwitchFrameImage, and for the
 * captain role both recompute the team total.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;

/// <summary> ロールポジションのプレイヤーパネル </summary>
public class RolePlayerPanel : PlayerPanel
{
    /// <summary>
    /// Receives the role whose slot was emptied, after the panel has been cleared.
    /// </summary>
    public delegate void RemoveCallback( Team.TeamRole role );


    // Inspector でセット
    public Button e_RemoveButton;
    public Sprite e_NoRoleFrameImage;
    public GameObject e_PlayerFace;

    /// <summary> ロール </summary>
    public Team.TeamRole e_Role = Team.TeamRole.None;

    /// <summary>
    /// Set by SetRemoveCallback. Only one callback is held, so each call replaces the previous one.
    /// </summary>
    private RemoveCallback m_removeCallback = null;


#region Monobehavior functions
    private void Start()
    {
        if( mPlayer != null )
        {
            // プレイヤーセットされていたら情報更新
            UpdateParam();
            SwitchFrameImage( true );
        }
        else
        {
            // プレイヤー未セットならオブジェクト非表示
            SetPanelObjectActive( false );
            
            // フレンド効果UI
            eFriendEffect.SetActive( false );
            
            // フットスター効果UI
            eFootEffect.SetActive( false );

            // プレイヤーフレームに
            SwitchFrameImage( false );
        }
    }
    
    
    private void Update()
    {
        if( mPlayer != null )
        {
            // ステータス・スキルの切り替え関連
            if( mCurrentView != mNextView )
            {
                mCurrentView = mNextView;
                // The Status view shows rarity in the footer and header; any other view shows the
                // name.
                FormationPanel.Footer.Type type = (mCurrentView == PlayerPanel.View.Status) ?
                                                    FormationPanel.Footer.Type.Rare : FormationPanel.Footer.Type.Name;
                mFooter.SetShowType( type );
                mHeaderParam.SetShowType( type );
            }
        
            // ステータスの更新まてだったら更新
            if( m_isSetupTypeInfo == false )
            {
                // Retried every frame while m_isSetupTypeInfo is false.
                setPlayerStatus();
            }
        }
    }
#endregion Monobehavior functions


#region Event Listener
    /// <summary> 削除ボタン押下 </summary>
    public void OnClickRemoveButton()
    {
        // The role is cleared through the player's own team and the player's role list before
        // mPlayer is dropped below. The callback runs last, so listeners see the emptied slot.
        mPlayer.mHisTeam.mRolePositions[(int)e_Role] = -1;
        mPlayer.mTeamRoleIds.Remove( (int)e_Role );

        SetPanelObjectActive( false );

        eFriendEffect.SetActive( false );

        // 顔画像を削除する
        RemoveFaceImage();

        // 編集状態設定
        TeamManager.mInstance.mEditTeam.m_IsEditing = true;
        if (e_Role == Team.TeamRole.Captain)
        {
            // A goalkeeper captain loses its captain bonus before the total is recomputed.
            if (mPlayer.gameObject.tag == "Goal Keeper")
            {
                GoalKeeper gk = mPlayer.GetComponent<GoalKeeper>();
                gk.CancelBonusCaptaincy();
            }
            TeamManager.mInstance.mNowShowing.UpdateTheTotal();
        }
        mPlayer = null;
        SwitchFrameImage( false );
        
        // コールバック発火
        if( m_removeCallback != null ) { m_removeCallback( e_Role ); }
    }
#endregion Event Listener
    

#region Public functions

    /// <summary> 顔画像を削除する </summary>
    public void RemoveFaceImage()
    {
        eFaceImage.sprite = e_DefaultFaceImage;
        eFaceImage.rectTransform.sizeDelta = PlayerPanel.DEFAULT_FACE_IMAGE_SIZE;
        eFrameImage.gameObject.SetActive( false );
    }


    /// <summary> 顔画像をコピー </summary>
    public void CopyFaceImage( PlayerPanelBase src )
    {
        PlayerFacePanel srcPanel = src as PlayerFacePanel;
        if( srcPanel != null && srcPanel.eFaceImage != null )
        {
            RectTransform rect      = srcPanel.eFaceImage.rectTransform;
            Sprite src_sprite       = srcPanel.eFaceImage.sprite;
            Sprite new_sprite       = Sprite.Create( src_sprite.texture, src_sprite.rect, src_sprite.pivot );
            eFaceImage.sprite     = new_sprite;
            eFaceImage.rectTransform.sizeDelta = rect.sizeDelta;
        }
    }


    /// <summary> オブジェクトの有効無効設定（スキル・強化リスト除く） </summary>
    public override void SetPanelObjectActive( bool active, bool dispgauge = false)
    {
        eFooter.SetActive( active );
        eHeaderParam.SetActive( active );
        // The stamina gauge follows dispgauge rather than active, so it stays hidden unless asked
        // for.
        eHeaderStamina.SetActive( dispgauge );
        eHeaderType.SetActive( active );
        e_RemoveButton.gameObject.SetActive( active );
    }


    /// <summary> プレイヤー情報表示 </summary>
    public void SetParam()
    {
        base.SetParam();

        bool active = (mPlayer != null) ? true : false;
        // オブジェクトの有効無効設定
        SetPanelObjectActive( active );
    }


    /// <summary> プレイヤーをパネルにセットする </summary>
    public void SetPlayer( Player player )
    {
        // The first face sprite is kept once, before any player replaces it.
        if( m_sprite == null && eFaceImage != null )
        {
            m_sprite = eFaceImage.sprite;
        }
        Player exPlayer = mPlayer;
        if( mPlayer != null )
        {
            // The previous player loses this role before the new one is set, and the new player
            // gains it at most once.
            mPlayer.mTeamRoleIds.Remove( (int)e_Role );
        }
        base.SetPlayer( player );
        if( !player.mTeamRoleIds.Contains( (int)e_Role ) )
        {
            player.mTeamRoleIds.Add ((int)e_Role );
        }
        Team team = TeamManager.mInstance.mNowShowing;
        // player must not be null, since it is read without a check. Goalkeepers are stored under
        // position 11, and others under their own position ID.
        int  positionId = ( player.gameObject.tag == "Goal Keeper" ) ? 11 : player.mPositionID;
        team.mRolePositions[(int)e_Role] = positionId;
        if (e_Role == Team.TeamRole.Captain)
        {
            // Only an outgoing goalkeeper captain has its bonus cancelled before the total is
            // recalculated.
            if (exPlayer != null && exPlayer.gameObject.tag == "Goal Keeper")
            {
                GoalKeeper gk = exPlayer.GetComponent<GoalKeeper>();
                gk.CancelBonusCaptaincy();
            }
            TeamManager.mInstance.mNowShowing.UpdateTheTotal();
        }
        SwitchFrameImage( true );
    }


    /// <summary> フレーム画像を切り替える </summary>
    public void SwitchFrameImage( bool is_set_player )
    {
        // 基本フレーム画像と選手フレーム画像を選択したり非表示にしたり
        e_FrameBaseImage.sprite = is_set_player ? e_PlayerFrameImage : e_NoRoleFrameImage;
        e_PlayerFrame.SetActive( is_set_player );
        e_PlayerFace.SetActive( is_set_player );
        // The friend effect is left alone only for a set helper player; every other case hides it.
        if( mPlayer == null || ( mPlayer != null && mPlayer.IsHelper == false ) )
        {
            // フレンドエフェクト非表示
            eFriendEffect.SetActive( false );
        }
    }


    /// <summary> フレンドエフェクトを元になるパネルと同期する </summary>
    public void SetFriendEffectAnimationTime( PlayerPanel src_panel )
    {
        StartCoroutine( setFriendEffectAnimationTimeCoroutine( src_panel ) );
    }


    /// <summary> プレイヤー情報削除コールバックを登録する </summary>
    public void SetRemoveCallback( RemoveCallback callback )
    {
        m_removeCallback = callback;
    }
#endregion Public functions


#region Private functions
    /// <summary> フレンドエフェクトを元になるパネルと同期するコルーチン </summary>
    private IEnumerator setFriendEffectAnimationTimeCoroutine( PlayerPanel src_panel )
    {
        eFriendEffect.SetActive( true );
    
        Animator anim_src       = src_panel.eFriendEffect.GetComponent<Animator>();
        // Waits one frame after activating the effect, so both animators have entered a state
        // before their times are read.
        yield return null;
        AnimatorStateInfo info  = anim_src.GetCurrentAnimatorStateInfo( 0 );
        float nomalized_time    = info.normalizedTime;
    
        Animator anim_dst       = eFriendEffect.GetComponent<Animator>();
        AnimatorStateInfo info2 = anim_dst.GetCurrentAnimatorStateInfo( 0 );
        // The destination jumps to the source's normalized time, and the source is replayed at
        // that same time, so both effects run in step from here on.
        anim_dst.Play( info2.shortNameHash, 0, nomalized_time );

        anim_src.Play( info.shortNameHash, 0, nomalized_time );
    }
#endregion Private functions
}
