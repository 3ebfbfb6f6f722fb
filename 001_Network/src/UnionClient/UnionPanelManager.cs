using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

namespace UnionClient {
public class UnionPanelManager : MonoBehaviour {
	/// <summary>
	/// This is a count of frames, not seconds. Each frame moves one tenth of the distance taken at the start.
	/// </summary>
	private static float AUTO_SCROLL_TIME = 10f;						// オートスクロールの時間

	public GameObject[] e_PanelList;
	public ScrollRect e_ScrollRect;
	private List<RectTransform> m_panelRectTransList;
	private List<Animator> m_panelAnimatorList;
	private RectTransform m_scrollRectTrans;
	private int m_indexCurrent;
	private int m_indexFomer;
	private int m_indexSelected;
	private float m_deltaScrollX;											// オートスクロールで使用する現在との差
	private float m_scrollSpeed;											// スクロール速度

	void OnEnable(){
		m_panelRectTransList	= new List<RectTransform>();
		m_panelAnimatorList		= new List<Animator>();
		m_scrollRectTrans		= null;
		// Null entries are skipped, so list indices only match e_PanelList when no entry is null.
		for (int i=0; i<e_PanelList.Length; i++) {
			
			GameObject obj = e_PanelList [i];
			if (obj != null) {
				RectTransform rectTrans = obj.GetComponent<RectTransform>();
				m_panelRectTransList.Add(rectTrans);
				Animator anim = obj.GetComponent<Animator>();
				m_panelAnimatorList.Add(anim);
				if (anim != null) {
					// 小さく表示するのにアニメーションを使用する
					anim.Play("ScaleSmall", -1, float.NegativeInfinity);
				}
			}
		}
		// -1 means no panel is focused or selected.
		m_indexCurrent	= -1;
		m_indexFomer	= -1;
		m_indexSelected = -1;
		m_deltaScrollX	= 0f;
		m_scrollSpeed	= 0f;
		if(e_ScrollRect!=null && e_ScrollRect.content!=null){
			m_scrollRectTrans = e_ScrollRect.content.gameObject.GetComponent<RectTransform>();
		}
	}

	void Update(){

		float center;
		if (m_scrollRectTrans != null) {
			center = m_scrollRectTrans.localPosition.x;
		} else {
			center = 0f;
		}

		// オートスクロールの処理 ここから
		if (m_indexSelected != -1 && m_panelAnimatorList [m_indexSelected] != null && m_scrollRectTrans != null) {

			// スクロール量の計算
			// The content sits at minus the panel's x when that panel is centred. The distance and the
			// step are taken when the scroll starts (no distance left): with 200 units, each frame
			// moves 20 units, and the tenth ends the scroll.
			if (m_deltaScrollX == 0f) {
				m_deltaScrollX = m_scrollRectTrans.localPosition.x - (-m_panelAnimatorList [m_indexSelected].transform.localPosition.x);
				m_scrollSpeed = m_deltaScrollX / AUTO_SCROLL_TIME;
			}
			float scrollPos = m_scrollSpeed;
			if (Mathf.Abs (m_deltaScrollX) <= Mathf.Abs (m_scrollSpeed)) {
				scrollPos = m_deltaScrollX;
				m_deltaScrollX = 0f;

				// 移動の終了
				m_indexSelected = -1;
			} else {
				m_deltaScrollX -= m_scrollSpeed;
			}

			// 座標の更新
			scrollPos = m_scrollRectTrans.localPosition.x - scrollPos;
			m_scrollRectTrans.localPosition = new Vector3 (scrollPos, m_scrollRectTrans.localPosition.y, m_scrollRectTrans.localPosition.z);
		}
		// オートスクロールの処理 ここまで

		// 選択されている画面の判定
		for (int i=0; i<m_panelRectTransList.Count; i++) {
			RectTransform rectTrans = m_panelRectTransList [i];
			if (rectTrans != null) {
				// The previous nearest panel is the starting candidate. Because the comparison is
				// strict, a tie keeps the current panel, which avoids flicker between two equally
				// distant panels.
				if (m_indexCurrent != -1) {
					if (m_panelRectTransList [m_indexCurrent] == null) {
						continue;
					} else if (System.Math.Abs (-rectTrans.localPosition.x - center) >= System.Math.Abs (-m_panelRectTransList [m_indexCurrent].localPosition.x - center)) {
						continue;
					}
				}
				m_indexCurrent = i;
			}
		}

		// アニメーションの更新

		if (m_indexFomer != m_indexCurrent) {
			if (m_indexCurrent != -1 && m_panelAnimatorList [m_indexCurrent] != null) {
				// Only a change of nearest panel triggers the animations, so each panel plays
				// ScaleBig or ScaleSmall once per change.
				m_panelAnimatorList [m_indexCurrent].Play ("ScaleBig");

				// 見やすくするために前面に持ってくる（画面外になってから表示されてしまうの防止）
				m_panelAnimatorList [m_indexCurrent].transform.SetAsLastSibling ();
			}
			if (m_indexFomer != -1 && m_panelAnimatorList [m_indexFomer] != null) {
				m_panelAnimatorList [m_indexFomer].Play ("ScaleSmall");
			}
			m_indexFomer = m_indexCurrent;
		}
	}

	/// <summary>
	/// オートスクロール
	/// </summary>
	public void AutoScroll(int index){
		// The index must be valid for m_panelAnimatorList; Update indexes it without a range
		// check.
		m_indexSelected = index;
		m_deltaScrollX = 0f;
	}

	/// <summary>
	/// 初期フォーカス指定
	/// </summary>
	public void InitScrollForcus(int index){
		if (index < 0 || index >= m_panelAnimatorList.Count) {
			return;
		}

		// This snaps immediately, with no animation. The focus animations follow on the next
		// Update.
		float scrollPos = -m_panelAnimatorList [index].transform.localPosition.x;
		m_scrollRectTrans.localPosition = new Vector3 (scrollPos, m_scrollRectTrans.localPosition.y, m_scrollRectTrans.localPosition.z);
	}
}
}
