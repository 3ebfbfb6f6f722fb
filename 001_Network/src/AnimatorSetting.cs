/*
 * Lends a player model to this object's Animator. The Set methods take the player team's field
 * player or goalkeeper, or create a dummy avatar when no player team is found, then parent it
 * under this object, align it and rebind this Animator. ReleasePlayer undoes the borrow or
 * destroys the dummy. The methods share m_player, m_pre_parent, m_pre_animator and m_createAvatar,
 * so a Set call is expected before ReleasePlayer, and repeated Set calls keep the held player and
 * only realign it.
 */
using UnityEngine;
using PlayerAvatar;

[RequireComponent(typeof(Animator))]
//　アニメーターのコントローラー設定
public class AnimatorSetting : MonoBehaviour
{
    /// <summary>
    /// Index into the team's mFieldPlayers; SetPlayer and SetFieldPlayer overwrite it unless passed
    /// -1, and SetKeeper ignores it.
    /// </summary>
    public int eID;

    GameObject m_player         = null;
    /// <summary>
    /// Set only when the player came from the team; ReleasePlayer reparents only in that case.
    /// </summary>
    GameObject m_pre_parent     = null;
    /// <summary>
    /// The player's own Animator, captured in setPlayerCommon, so ReleasePlayer can tell it apart
    /// from any other Animator found on the player.
    /// </summary>
    Animator m_pre_animator     = null;
    /// <summary>
    /// Set only for a dummy avatar; ReleasePlayer cleans and destroys it.
    /// </summary>
    AvatarController m_createAvatar;

    //プレイヤーのカードをアタッチするシーンもある

    public void ReleasePlayer()
    {
        // A player borrowed from the team is handed back: any Animator other than its own is removed,
        // its own animator rebound, and it is reparented.
        if (m_pre_parent)
        {
            Animator addedAnimator = m_player.GetComponent<Animator>();
            if (addedAnimator != m_pre_animator)
            {
                Destroy(addedAnimator);
            }

            // Rebinds the player's own Animator after this object's Animator stops driving it.
            m_pre_animator.Rebind();

            m_player.transform.SetParent(m_pre_parent.transform);
        }

        // Cleared in every case, so the next Set call selects a player again instead of reusing
        // this one.
        m_pre_parent = null;
        m_player = null;

        if(m_createAvatar != null)
        {
            m_createAvatar.CleanAvatar();
            Destroy(m_createAvatar.gameObject);
        }
        m_createAvatar = null;
    }

    //プレイヤーのアバターはあらかじめ生成しておいてあるはず
    public void SetPlayer(int _id = -1)
    {
        // With a player already held, selection is skipped and only the alignment in
        // setPlayerCommon runs again.
        if (m_player == null)
        {
            bool isFormation = false;

            Team myTeam = TeamManager.FindPlayerTeam;
            if (myTeam != null)
            {
                if (_id != -1)
                {
                    eID = _id;
                }

                m_player = myTeam.mFieldPlayers[eID].gameObject;
                // The original parent is recorded before setPlayerCommon moves the player under
                // this object.
                m_pre_parent = m_player.transform.parent.gameObject;
                isFormation = true;
            }

            if (isFormation == false)
            {
                // No player team: a dummy is used and m_pre_parent stays null, so release destroys
                // it rather than reparenting.
                m_player = createDummyPlayer();
            }
        }

        setPlayerCommon();
    }

    public void SetFieldPlayer(int _id = -1)
    {
        if (m_player == null)
        {
            bool isFormation = false;

            Team myTeam = TeamManager.FindPlayerTeam;
            if (myTeam != null)
            {
                if (_id != -1)
                {
                    eID = _id;
                }

                m_player = myTeam.mFieldPlayers[eID].gameObject;
                m_pre_parent = m_player.transform.parent.gameObject;
                isFormation = true;
            }

            if (isFormation == false)
            {
                m_player = createDummyPlayer();
            }
        }

        setPlayerCommon();
    }

	public void SetKeeper()
	{
        if (m_player == null)
        {
            bool isFormation = false;

            Team myTeam = TeamManager.FindPlayerTeam;
            if (myTeam != null)
            {
                m_player = myTeam.mGoalKeeper.gameObject;
                m_pre_parent = m_player.transform.parent.gameObject;
                isFormation = true;
            }

            if (isFormation == false)
            {
                m_player = createDummyPlayer();
            }
        }

        setPlayerCommon();
    }

    GameObject createDummyPlayer()
    {
        m_createAvatar = AvatarController.CreateDummy();
        return m_createAvatar.gameObject;
    }

    void setPlayerCommon()
    {
        Transform plTr = m_player.transform;
        Transform myTr = this.gameObject.transform;

        // Reparenting comes first so the scale set below is relative to this object; the position
        // is set in world space.
        plTr.SetParent(myTr);
        plTr.position = Vector3.zero;
        plTr.rotation = myTr.rotation;
        plTr.localScale = Vector3.one;

        m_pre_animator = m_player.GetComponent<Animator>();

        Animator anim = this.gameObject.GetComponent<Animator>();
        // Rebinding this object's Animator makes it pick up the newly parented player hierarchy.
        anim.Rebind();
    }
}
