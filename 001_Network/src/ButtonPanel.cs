/*
 * Builds a dimmed overlay that picks out chosen UI elements. Copies of buttons or objects are
 * placed under a panel child, at the position summed from their parent chain. The panel's Image
 * alpha is then set to a dim level or cleared. That same alpha can also be faded frame by frame,
 * with Update stepping it toward zero or toward FADEBLACK_VAL. e_ParentObj must be resolved,
 * assigned or found in Awake, before any other call, and it needs an Image for the alpha methods.
 */
#pragma warning disable 0108

using UnityEngine;

using UnityEngine.UI;
using System;

public class ButtonPanel : MonoBehaviour {
	/// <summary>
	/// フェードタイプ.
	/// </summary>
	public enum FadeType
	{
		NONE = 0,
		CLEAR,			// フェードで消える
		BLACK,			// フェードで表示
	}
	public GameObject e_ParentObj;
	
	/// <summary>
	/// Alpha of the fully dimmed panel, and the upper bound of a BLACK fade.
	/// </summary>
	public float FADEBLACK_VAL = 0.6f;
	/// <summary>
	/// Alpha change per Update call; with the defaults, a fade from 0 to 0.6 takes 12 frames.
	/// </summary>
	public float FADESPEED = 0.05f;
	/// <summary>
	/// NONE means no fade is running; updateAlphaFade sets it back to NONE when the target is
	/// reached.
	/// </summary>
	public 	FadeType m_fadeType;
	/// <summary>
	/// Current fade level, seeded from the Image by SetAlphaFade.
	/// </summary>
	private float m_fadeAlpha;

	public void Awake()
	{
		if (e_ParentObj == null) {
			// Falls back to a child named Panel when nothing is assigned in the inspector.
			e_ParentObj = transform.Find ("Panel").gameObject;
		}
	}

	private void Update()
	{
		//アルファフェードの更新
		updateAlphaFade ();
	}

	public GameObject SetButton(GameObject buttonobj, bool is_clear = false) {
		Vector3 pos = new Vector3(0, 0, 0);
		Transform trans = buttonobj.transform;
		// Adds the local positions of the object and every ancestor, ignoring their scale and
		// rotation. For example, a button at (10,20) inside a parent at (100,0) gives (110,20).
		while (trans != null) {
			pos += trans.localPosition;
			trans = trans.parent;
		}

		GameObject buttonClone = UnityEngine.Object.Instantiate(buttonobj) as GameObject;
		// Parenting without keeping the world position lets the summed offset below become the
		// clone's local position inside the panel.
		buttonClone.transform.SetParent(e_ParentObj.transform, false);
		buttonClone.transform.localPosition = pos;
		// The alpha belongs to the shared panel Image, so it affects the whole overlay, not only
		// this clone.
		if (!is_clear) {
			SetAlpha (FADEBLACK_VAL);
		} else {
			SetAlpha (0f);
		}
		return buttonClone;
	}

	public GameObject SetDragButton(GameObject buttonobj, bool is_clear = false) {
		Vector3 pos = new Vector3(0, 0, 0);
		Transform trans = buttonobj.transform;
		while (trans != null) {
			pos += trans.localPosition;
			trans = trans.parent;
		}

		// Objects carrying a PlayerPanelBase are copied through its own Clone instead of
		// Instantiate.
		PlayerPanelBase playerPanel = buttonobj.GetComponent<PlayerPanelBase> ();
		GameObject buttonClone = null;
		if (playerPanel != null) {
			PlayerPanelBase panelClone = playerPanel.Clone ();
			buttonClone = panelClone.gameObject;
		} else {
			buttonClone = UnityEngine.Object.Instantiate(buttonobj) as GameObject;
		}
		buttonClone.transform.SetParent(e_ParentObj.transform, false);
		buttonClone.transform.localPosition = pos;
		if (!is_clear) {
			SetAlpha (FADEBLACK_VAL);
		} else {
			SetAlpha (0f);
		}
		return buttonClone;
	}

	public GameObject SetObject(GameObject obj, bool is_clear = false) {
		Vector3 pos = new Vector3(0, 0, 0);
		Transform trans = obj.transform;
		while (trans != null) {
			pos += trans.localPosition;
			trans = trans.parent;
		}

		GameObject buttonClone = UnityEngine.Object.Instantiate(obj) as GameObject;
		buttonClone.transform.SetParent(e_ParentObj.transform, false);
		buttonClone.transform.localPosition = pos;
		if (!is_clear) {
			SetAlpha (FADEBLACK_VAL);
		} else {
			SetAlpha (0f);
		}
		return buttonClone;
	}

	public void DeleteButton() {
		// Unity defers Destroy to the end of the frame, so the children are still present while
		// this loop runs.
		foreach (Transform Child in e_ParentObj.transform) {
			UnityEngine.Object.Destroy (Child.gameObject);
		}
	}
	

	/// <summary>
	/// アルファフェード開始.
	/// </summary>
	/// <param name="alpha">Alpha.</param>
	public void StartAlphaFade(float alpha)
	{
		// This is an exact float comparison. Only a value equal to FADEBLACK_VAL starts an
		// animated fade from 0, and only when no fade is already running; any other value is
		// applied at once.
		if (alpha == FADEBLACK_VAL) {
			if (m_fadeType == FadeType.NONE) {
				//デフォルトで黒フェードしたいときはセット
				SetAlpha(0f);
				SetAlphaFade(FadeType.BLACK);
			}
		} else {
			SetAlpha (alpha);
		}
	}
	
	/// <summary>
	/// アルファフェードの開始
	/// </summary>
	/// <param name="type">Type.</param>
	public void SetAlphaFade(ButtonPanel.FadeType type)
	{
		m_fadeType = type;
		
		// Starting from the Image's current alpha lets a fade continue from wherever the panel
		// currently is.
		Image image = e_ParentObj.GetComponent<Image>();
		Color col = image.color;
		
		m_fadeAlpha = col.a;
	}
	/// <summary>
	/// アルファフェード更新.
	/// </summary>
	private void updateAlphaFade()
	{
		if (m_fadeType == FadeType.NONE) {
			return;
		}
		switch (m_fadeType) {
		case FadeType.CLEAR:
			m_fadeAlpha -= FADESPEED;
			if (m_fadeAlpha <= 0) {
				m_fadeAlpha = 0;
				m_fadeType = FadeType.NONE;
			}
			break;
		case FadeType.BLACK:
			m_fadeAlpha += FADESPEED;
			// The fade is clamped and stopped at FADEBLACK_VAL; for example, 0.55 + 0.05 reaches
			// 0.6 and ends it.
			if (m_fadeAlpha >= FADEBLACK_VAL) {
				m_fadeAlpha = FADEBLACK_VAL;
				m_fadeType = FadeType.NONE;
			}
			break;
		}
		
		//アルファ値の設定
		SetAlpha(m_fadeAlpha);
	}
	

	public void SetAlpha(float alpha)
	{
		Image image = e_ParentObj.GetComponent<Image>();
		// Color is a struct, so it is copied, changed and assigned back to the Image.
		Color col = image.color;
		col.a = alpha;
		image.color = col;
	}
}
