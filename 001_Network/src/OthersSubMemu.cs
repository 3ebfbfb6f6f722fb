/*
 * A footer "others" sub-menu that has no badge and passes each tapped entry's index to MenuCommon.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// フッターのその他
/// </summary>
public class OthersSubMemu : FooterSubMenu
{
	protected override void initBadge()
	{
	}

	public void OnClickSubMenu(int index)
	{
		MenuCommon.Instance.OnButtonClickOthers(index);
	}
}
