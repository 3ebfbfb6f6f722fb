/*
 * Abstract base that must sit beside a DynamicScrollList. Subclasses supply item contents and
 * refresh each item's GameObject; the start item for an uncreated list defaults to 0.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[ RequireComponent( typeof( DynamicScrollList ) ) ]
public abstract class DynamicScrollItemController : UIBehaviour
{

	/// <summary>アイテムの並び情報を返却</summary>
	public abstract bool GetItemContent( object[] item_contents );

	/// <summary>アイテム更新通知</summary>
	public abstract void OnUpdateItem( int item_no, GameObject game_obj );

	public virtual int GetStartItemNoForUncreatedList()
	{
		return 0;
	}

}
