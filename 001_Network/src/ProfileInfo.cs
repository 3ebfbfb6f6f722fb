/*
 * Fills a player profile's widgets from one Player. SetPlayerParams stores the player in m_player
 * and then runs the rare, position, name, rarity-type and nationality setters in that order, each
 * reading the stored player. Every setter does nothing when its widget is unassigned, so a prefab
 * may wire any subset of them. The setters are protected virtual, so a subclass can replace a
 * single step.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileInfo : MonoBehaviour
{
    /// <summary>
    /// Assigned only by SetPlayerParams; the setters read it without a null check, so it must hold
    /// a player before any setter runs with its widget assigned.
    /// </summary>
    protected Player m_player;
    public RawImage ePosition;
    public RawImage eSpeciality;
    public Text eNameText;
    public RawImage eRareIcon;
    public RawImage eNationalityFlag;

    protected virtual void OnDestroy()
    {
        // Only the widget references are dropped here; m_player keeps its value.
        ePosition = null;
        eSpeciality = null;
        eNameText = null;
        eRareIcon = null;
        eNationalityFlag = null;
    }

    public virtual void SetPlayerParams(Player _player)
    {
        // Must come before the setter calls, because each of them reads m_player.
        m_player = _player;
        SetRare();
        SetPosition();
        SetName();
        SetRarityType();
        SetNationality();
    }

    protected virtual void SetRare()
    {
        if(eRareIcon != null)
        {
            GameCommonManager.SetRareStarImage(eRareIcon.gameObject, m_player.mRarityCount);
        }
    }

    protected virtual void SetPosition()
    {
        if(ePosition != null)
        {
            // The category is cast straight to the enum, so its stored number must match the
            // enum's numbering.
            GameCommonManager.SetPositionImage(ePosition.gameObject, (A.FootballerPosition)m_player.mPositionCategory);
        }
    }

    protected virtual void SetName()
    {
        if(eNameText == null)
        {
            return;
        }

        // The format takes the chosen name first and mPlayingYear second.
        string strFormat = TextDataManager.Change("MSG_COMMON_T_PLAYERNAME");
        string strName = string.Empty;
        // Stays true unless the condition below picks the user-given name, so mName is the
        // fallback whenever mUserFootballerName is null or the condition fails.
        bool bBase = true;
        if ((m_player.mUserFootballerName != null))
        {
            // The user-given name is shown for an own player with no helper data or team, for
            // helper data with no other user or owned by the current user, for another user's
            // helper with a name in the same language, for a player who is no helper, or for a
            // helper whose team's source user has the same language_id.
            if ((m_player.mHelperData == null) && (m_player.mHisTeam == null) && (m_player.mUserFootballerName != null) ||
                ((m_player.mHelperData != null) && (((m_player.mHelperData.other_user == null) && (m_player.mUserFootballerName != null)) || ((m_player.mHelperData.other_user != null) && (m_player.mUserFootballerName != null) && (m_player.mHelperData.other_user.user_id == GameStateManager.mUserData.mValue.user_id)) || ((m_player.mHelperData.other_user != null) && (m_player.mHelperData.other_user.helper_user_footballer != null) && (m_player.mHelperData.other_user.user_id != GameStateManager.mUserData.mValue.user_id) && (m_player.mHelperData.other_user.helper_user_footballer.other_user_footballer_name != null) && (m_player.mHelperData.other_user.language_id == GameStateManager.mUserData.mValue.language_id)))) ||
                ((m_player.mHisTeam != null) && (((!m_player.IsHelper) || ((m_player.IsHelper) && ((m_player.mHisTeam.mTeamSource != null) && (m_player.mHisTeam.mTeamSource.user != null) && (m_player.mHisTeam.mTeamSource.user.language_id == GameStateManager.mUserData.mValue.language_id)))))))
            {
                strName = m_player.mUserFootballerName;
                bBase = false;
            }
        }
        if (bBase)
        {
            strName = m_player.mName;
        }

        // For example, a player with no helper data and no team but a user-given name shows that
        // name with mPlayingYear, not mName.
        eNameText.text = A.CommonUtil.Format(strFormat, strName, m_player.mPlayingYear);
    }

    protected virtual void SetRarityType()
    {
        if(eSpeciality == null)
        {
            return;
        }
        // SetRarityShortImage reports whether it set an image; on false the icon is hidden rather
        // than left showing.
        bool bSuccess = GameCommonManager.SetRarityShortImage(eSpeciality.gameObject, m_player.mRarityType);
        eSpeciality.gameObject.SetActive(bSuccess);
    }

    protected virtual void SetNationality()
    {
        if(eNationalityFlag == null)
        {
            return;
        }
        int id = m_player.mNationalityID;
        GameCommonManager.SetNationalityImage(eNationalityFlag.gameObject, id, true);
    }
} // ProfileInfo
