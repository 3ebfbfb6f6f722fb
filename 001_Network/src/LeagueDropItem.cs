/*
 * Shows prizes after a league or area result. Each StartAnimation method records which result it
 * is and passes the matching award list to setAwards. setAwards flattens the bonus items and fills
 * the icons in order. The recorded flag then decides which result-scene handler the OK button
 * calls.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// リーグ結果画面の賞品表示。リーグ(StartAnimationLeague)またはエリア(StartAnimationArea)の
/// 結果で得た賞品(CareerDataManager の mResultLeagueAwards / mResultAreaAwards)をアイコンに並べ、
/// OK ボタンで結果画面の次の処理へ進む
/// </summary>
public class LeagueDropItem : MonoBehaviour
{
    public LeagueResultScene eLeagueResultScene;
    public AwardIcon[] eAwardIcon = new AwardIcon[0];
    public GameObject eButton;

    private bool m_isArea = false;

    public void Init()
    {
        m_isArea = false;
    }

    public void StartAnimationLeague()
    {
        m_isArea = false;
        setAwards(CareerDataManager.Instance.mResultLeagueAwards);
    }

    public void StartAnimationArea()
    {
        m_isArea = true;
        setAwards(CareerDataManager.Instance.mResultAreaAwards);
    }

    /// <summary>
    /// OK ボタン
    /// </summary>
    public void OnClickButton()
    {
        if (m_isArea)
        {
            eLeagueResultScene.OnButtonClickAreaDropItem();
        }
        else
        {
            eLeagueResultScene.OnButtonClickLeagueDropItem();
        }
    }

    private void setAwards(List<ResultCareerAward> awards)
    {
        List<AwardItem> items = new List<AwardItem>();
        // A null award list, or a null bonus item list, simply adds nothing.
        if (awards != null)
        {
            foreach (ResultCareerAward award in awards)
            {
                if (award.result_bonus_item != null)
                {
                    items.AddRange(award.result_bonus_item.ToArray());
                }
            }
        }
        for (int i = 0; i < eAwardIcon.Length; i++)
        {
            // Example: 3 items and 5 icons enable icons 0 to 2 with those items and disable icons
            // 3 and 4. Items beyond the last icon are not shown.
            eAwardIcon[i].SetEnable(i < items.Count);
            if (i < items.Count)
            {
                eAwardIcon[i].SetParam(items[i]);
            }
        }
        eButton.SetActive(true);
    }
}
