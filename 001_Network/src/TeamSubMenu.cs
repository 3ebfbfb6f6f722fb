/*
 * A footer submenu for the team section. It leaves badge initialisation empty and forwards each
 * submenu click index to MenuCommon.Instance.OnButtonClickTeam.
 */
using UnityEngine;

public class TeamSubMenu : FooterSubMenu
{
    public GameObject[] e_LockObject;

    //----------------------------------------------
    // メソッド定義:バッジの情報を初期化します.
    //----------------------------------------------
    protected override void initBadge() { }

    //----------------------------------------------
    // メソッド定義:サブメニューをクリックしたときの動作
    //----------------------------------------------
    public void OnClickSubMenu(int index)
    {
        MenuCommon.Instance.OnButtonClickTeam(index);
    }
}
