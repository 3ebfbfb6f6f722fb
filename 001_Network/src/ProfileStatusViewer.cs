/*
 * Adds total and bonus points, an allocatable-point badge, a boost indicator and a
 * goalkeeper-or-field background to StatusViewer's player display. The two-argument
 * SetPlayerParams stores the display type before the override runs, so SetAllocatePt sees it;
 * calling the one-argument form alone keeps the type stored earlier. The override calls
 * base.SetPlayerParams first, and SetTotalText and SetAllocatePt then read m_player rather than
 * the argument.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileStatusViewer : StatusViewer
{
    public GameObject[] eBg;
    public Text eTotalPtText;
    public Text eBonusPtText;
    public Text eBonusPtIconText;
    public Text eAllocatePtText;
    public CountBadge eBadge;
    public GameObject eBoostIndicator;
    public Text eBoostGainText;

    /// <summary>
    /// Holds the enum's default value until the two-argument SetPlayerParams assigns it.
    /// </summary>
    private ProfileWindow.DispType m_type;

    protected virtual void OnDestroy()
    {
        eBg = null;
        eTotalPtText = null;
        eAllocatePtText = null;
        eBadge = null;
    }

    public void SetPlayerParams(Player _player, ProfileWindow.DispType _type)
    {
        m_type = _type;
        SetPlayerParams(_player);
    }

    public override void SetPlayerParams(Player _player)
    {
        base.SetPlayerParams(_player);
        SetTotalText();
        SetAllocatePt();
        updateBoostIndicator(_player);

        {
            // Index 0 is the field-player background and 1 the goalkeeper one; only the matching
            // eBg entry is shown. A goalkeeper with three backgrounds shows eBg[1] alone, and with
            // only one entry in eBg none is shown.
            int index = 0;
            GoalKeeper goaler = _player.GetComponent<GoalKeeper>();
            if (goaler != null)
            {
                index = 1;
            }

            for (int i=0; i < eBg.Length; ++i)
            {
                GameObject obj = eBg[i];
                if(index == i)
                {
                    obj.SetActive(true);
                }
                else
                {
                    obj.SetActive(false);
                }
            }
        }
    }

    private void SetTotalText()
    {
        // Stays empty when the player has neither a FieldPlayer nor a GoalKeeper, and then
        // eTotalPtText keeps its old text.
        string strTotal = string.Empty;
        int bonusPt = 0;
        if (eTotalPtText != null)
        {
            // FieldPlayer is checked first, so if both components exist, PlayerPower and its bonus
            // are used.
            FieldPlayer player = m_player.GetComponent<FieldPlayer>();
            if (player != null)
            {
                strTotal = player.PlayerPower.ToString();
                bonusPt = player.mBonusTotal;
            }
            else
            {
                GoalKeeper goaler = m_player.GetComponent<GoalKeeper>();
                // Unity's bool conversion is false both for null and for a destroyed component.
                if (goaler)
                {
                    strTotal = goaler.Total.ToString();
                    bonusPt = goaler.mBonusTotal;
                }
            }

            if (string.IsNullOrEmpty(strTotal) == false)
            {
                string strFormat = TextDataManager.Change("MSG_PLAYERSTATUS_T_STUTAS_SUM_NUM");
                eTotalPtText.text = A.CommonUtil.Format(strFormat, strTotal);
            }

            // Nested inside the eTotalPtText check, so without a total text the bonus widgets are
            // never updated.
            if (eBonusPtText != null)
            {
                bool bActive = false;
                Team hisTeam = m_player.mHisTeam;
                // A bonus is never shown for a player with no team or for a helper, even when
                // bonusPt is positive.
                if (hisTeam != null && (!m_player.IsHelper))
                {
                    bActive = bonusPt > 0;
                }

                eBonusPtText.gameObject.SetActive(bActive);
                if (eBonusPtIconText != null)
                {
                    eBonusPtIconText.gameObject.SetActive(bActive);
                    // The bonus colour is applied even while the icon is hidden.
                    eBonusPtIconText.color = A.PointColors.BONUS_POINT_COLOR;
                }
                
                if (bActive)
                {
                    string strFormat = TextDataManager.Change("MSG_PLAYERSTATUS_T_STUTAS_SUM_NUM");
                    eBonusPtText.text = A.CommonUtil.Format(strFormat, bonusPt.ToString());
                    eBonusPtText.color = A.PointColors.BONUS_POINT_COLOR;
                }

            }
        }
    }
    private void SetAllocatePt()
    {
        if (eBadge != null)
        {
            int iCount = 0;
            // ParameterMask always shows zero: a player with 3 allocatable points gets a badge
            // count of 0.
            if (m_type != ProfileWindow.DispType.ParameterMask)
            {
                iCount = m_player.mAllocatablePt;
            }
            eBadge.SetCount(iCount, false);
        }
    }

    private void updateBoostIndicator(Player _player)
    {
        if (eBoostIndicator != null)
        {
            // A null player counts as not boosted and just hides the indicator.
            bool active = (_player != null) && _player.IsBoosted;
            if (active)
            {
                string strFormat = TextDataManager.Change("MSG_COMMON_T_BOOST_GAIN_FORMAT");
                // Uses string.Format with ExtraBoostGain as argument 0; eBoostGainText must be
                // assigned whenever the player is boosted.
                eBoostGainText.text =string.Format(strFormat, _player.ExtraBoostGain);
            }

            // do not update if not necessary.
            if(eBoostIndicator.activeSelf != active)
            {
                eBoostIndicator.SetActive(active);
            }
        }
    }
}
