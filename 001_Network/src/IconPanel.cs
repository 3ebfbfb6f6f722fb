/*
 * Base for drop-target icons such as stock yard, bench and sell, which receive dragged player
 * panels through IconAction; subclasses override it. ObjAnim plays an erase effect: it clones a
 * panel, places the clone under this icon's parent at the dragged panel's position, shrinks it
 * with iTween and destroys it after the animation time. Clones that are still animating are
 * tracked so OnDisable can destroy them. The stored AfterAction callback passes a success flag
 * back to whoever set it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class IconPanel : PlayerPanelBase
{

	public enum Type
	{
		Invalid = -1,
		StockYard = 0,//ストックヤード
		Reserve = 1,//ベンチ
		Sell = 2,//売却
	}
	
	public Type eType;
	
	public delegate void AfterAction(bool success);
	
	/// <summary>
	/// Used as the ScaleBy amount, so the clone ends at 0.05 of its starting scale on every axis.
	/// </summary>
	public Vector3 e_EraseAnimeEndScale = new Vector3( 0.05f, 0.05f, 0.05f );
	public float e_EraseAnimTime = 0.3f;
	public iTween.EaseType e_EraseAnimEase = iTween.EaseType.linear;
	
	protected bool m_actionEnable = false;
	public bool mActionEnable {
		get { return m_actionEnable; }
		set { m_actionEnable = value; }
	}
	AfterAction m_cb = null;
	

	public void SetAfterAction( AfterAction _action ) {
		m_cb = _action;
	}
	/// <summary>
	/// The flag is passed to the callback as its success argument and defaults to true.
	/// </summary>
	protected void CallAfterAction(bool reset = true) {
		if( m_cb != null ) {
			m_cb( reset );
		}
	}
	
	public virtual void Init()
	{
		ChangePanel();
	}

	//初期化
	protected override void awake()
	{
		m_rectTrans = gameObject.GetComponent<RectTransform>();
		Transform trans = this.transform.Find("Panel");
		if(trans != null){
			m_framePanel = trans.gameObject;
		}
	}

	/// <summary>
	/// _anim is ignored: the panel is placed at once and the move-end callback fires immediately.
	/// </summary>
	public override void SetPos(Vector2 _pos, bool _anim = false)
	{
		m_rectTrans.localPosition = _pos;
		MoveEnd();
	}

	public virtual void IconAction(PlayerPanelBase _panel, DragBase _drag = null)
	{
		
	}
	
	List<GameObject> m_animObjectList = new List<GameObject>();
	//消しゴム用アニメ
	protected virtual IEnumerator ObjAnim( GameObject _obj, GameObject _drag )
	{
		RectTransform baseTrans = _obj.GetComponent<RectTransform>();
		// The clone is placed using the dragged panel's transform when one is given, and otherwise
		// the original object's transform.
		if(_drag != null){
			RectTransform panelTrans = _drag.GetComponent<RectTransform>();
			if(panelTrans != null){
				baseTrans = panelTrans;
			}
		}
		
		var cloneObj = Clone(_obj);
		if(cloneObj == null){ yield break; }
		
		m_animObjectList.Add(cloneObj);
		
		// アニメーターコンポーネント無効化
		Animator animator = cloneObj.GetComponent<Animator>();
		// The Animator is turned off so it cannot drive the clone's transform while iTween scales
		// it.
		if( animator != null ) {
			animator.enabled = false;
		}
		
		var trans = cloneObj.GetComponent<RectTransform>();
		// Passing false keeps the clone's local values, which are then copied from the base
		// transform.
		trans.SetParent( getObjAnimTransformParent(baseTrans), false );
		trans.anchoredPosition = baseTrans.anchoredPosition;
		trans.localScale = baseTrans.localScale;
		trans.localPosition = baseTrans.localPosition;
		// Waits one frame before the tween starts.
		yield return false;

		iTween.ScaleBy( cloneObj, iTween.Hash( "amount", e_EraseAnimeEndScale, "time", e_EraseAnimTime, "easetype", e_EraseAnimEase ) );

		// Waits as long as the tween runs, then removes the clone from the tracking list and
		// destroys it.
		yield return new WaitForSeconds(e_EraseAnimTime);
		
		m_animObjectList.Remove(cloneObj);
		Destroy(cloneObj);
		cloneObj = null;
		yield break;
	}
	
	protected virtual Transform getObjAnimTransformParent(Transform trans_base)
	{
		return gameObject.transform.parent;
	}

	protected virtual GameObject Clone(GameObject _obj){
		return Instantiate(_obj);
	}
	
	protected virtual void ChangePanel()
	{

	}
	void OnDisable()
	{
		// Destroys any clone whose animation has not finished and empties the list.
		foreach (var f in m_animObjectList) {
			Destroy(f);
		}
		m_animObjectList.Clear();
	}
}
