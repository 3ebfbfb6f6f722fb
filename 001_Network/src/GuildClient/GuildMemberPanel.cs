/*
 * One row of the guild member list. Init fills the club name, the comment and the master or
 * sub-master icon, wires the three buttons to the owning list with the row index, and hides the
 * check and cross marks. PersonnelSet then decides which mark this row shows for one personnel
 * action. It uses the member's role, the viewer's role and the number of sub-masters already in
 * use.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace GuildClient
{
  /// <summary>
  /// ギルドメンバー一覧の1行（クラブ名、役職、人事のチェック・バツマーク）
  /// </summary>
  public class GuildMemberPanel : MonoBehaviour
  {
    public Text eClubName;
    public Text eComment;
    public GameObject eMasterIcon;
    public GameObject eSubMasterIcon;
    public Button eBtnMember;
    public Button eBtnCheck;
    public Button eBtnCross;

    private int m_index;
    private GuildMemberList m_list;
    private GuildMember m_member;

    public void Init(int index, GuildMemberList list, Guild guild, GuildMember member)
    {
      m_index = index;
      m_list = list;
      m_member = member;

      int user_id = member.other_user.user_id;
      eClubName.text = member.other_user.club_name;
      eComment.text = member.comment;
      eMasterIcon.SetActive(user_id == guild.master_user_id);
      eSubMasterIcon.SetActive(user_id == guild.sub_master1_user_id || user_id == guild.sub_master2_user_id);

      // The lambdas read m_list and m_index when clicked, so the list receives the index this row
      // was given.
      eBtnMember.onClick.AddListener(() => m_list.ClickMember(m_index));
      eBtnCheck.onClick.AddListener(() => m_list.ClickCheck(m_index));
      eBtnCross.onClick.AddListener(() => m_list.ClickCross(m_index));
      eBtnCheck.gameObject.SetActive(false);
      eBtnCross.gameObject.SetActive(false);
    }

    // -------------------------------------------------- 
    // 人事の種類ごとに、このメンバーに出すマーク（チェック：任命、バツ：解任・除名）
    // -------------------------------------------------- 
    public void PersonnelSet(GuildMemberList.PERSONNEL personnel, GuildMemberList.MEMBER member, GuildMemberList.MEMBER mine, int used_sub_master)
    {
      // is_me is true when this row belongs to the logged-in user.
      bool is_me = m_member.other_user.user_id == GameStateManager.mUserData.mValue.user_id;
      bool check = false;
      bool cross = false;

      switch (personnel)
      {
      // Example: a sub-master viewing the master's row sees the cross. The master viewing any
      // other row sees the check for handing over.
      case GuildMemberList.PERSONNEL.MASTER:
        // 首領の譲渡は首領から、首領の解任は首領以外から
        check = mine == GuildMemberList.MEMBER.MASTER && member != GuildMemberList.MEMBER.MASTER;
        cross = mine != GuildMemberList.MEMBER.MASTER && member == GuildMemberList.MEMBER.MASTER;
        break;
      // Example: with used_sub_master at 2, no row shows the check; at 0 or 1, the master sees it
      // on plain members. A sub-master's row shows the cross to the master or, through is_me, to
      // that sub-master.
      case GuildMemberList.PERSONNEL.SUB_MASTER:
        // 副首領は二人まで
        check = mine == GuildMemberList.MEMBER.MASTER && member == GuildMemberList.MEMBER.OTHER && used_sub_master < 2;
        cross = member == GuildMemberList.MEMBER.SUB_MASTER && (mine == GuildMemberList.MEMBER.MASTER || is_me);
        break;
      case GuildMemberList.PERSONNEL.OTHER:
        // Masters and sub-masters see the cross on plain members; a plain member sees no mark.
        cross = mine != GuildMemberList.MEMBER.OTHER && member == GuildMemberList.MEMBER.OTHER;
        break;
      }

      eBtnCheck.gameObject.SetActive(check);
      eBtnCross.gameObject.SetActive(cross);
    }
  }
}
