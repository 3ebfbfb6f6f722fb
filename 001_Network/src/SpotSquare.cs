/*
 * Darkens the screen except for a rectangular hole, by sizing four Image panels (left, right, top,
 * bottom) around a target rectangle on a fixed 1600x1000 layout. Callers set the rectangle from
 * one or two objects, or directly through SetSpotPosition. Once e_SetSizeFlag is set, Update
 * rebuilds the panels every frame, so later changes to the position fields take effect without
 * further calls. The four panels share one alpha, which can be set directly or faded per frame.
 * e_Panel needs at least four entries, each with a RectTransform and a BoxCollider2D.
 */
#pragma warning disable 0108

using UnityEngine;
using UnityEngine.UI;
using System;

public class SpotSquare : MonoBehaviour {
	/// <summary>
	/// フェードタイプ.
	/// </summary>
	public enum FadeType
	{
		NONE = 0,
		CLEAR,			// フェードで消える
		BLACK,			// フェードで表示
	}
	private static int PANEL_INDEX_LEFT;
	private static int PANEL_INDEX_RIGHT;
	private static int PANEL_INDEX_UP;
	private static int PANEL_INDEX_DOWN;
	private static int PANEL_INDEX_NUM;

	/// <summary>
	/// Layout size assumed by the panel math, centred on the origin: x runs from -800 to 800 and y
	/// from -500 to 500.
	/// </summary>
	private static readonly float SCREEN_WIDTH = 1600f;
	private static readonly float SCREEN_HEIGHT = 1000f;

	public GameObject e_ParentObj;
	/// <summary>
	/// Entries 0 to 3 are the left, right, top and bottom panels; SetAlpha and setSpotPanel use
	/// exactly these four.
	/// </summary>
	public Image[] e_Panel;
	/// <summary>
	/// Centre and size of the hole, in the same centred coordinates.
	/// </summary>
	public int e_Xpos;
	public int e_Ypos;
	public int e_Width;
	public int e_Height;

	/// <summary>
	/// When true, Update reapplies the layout every frame.
	/// </summary>
	public bool e_SetSizeFlag;
	/// <summary>
	/// Makes every layout pass set the panels' alpha to 0, so they keep their size and colliders
	/// but are invisible.
	/// </summary>
	public bool e_SetClearFlag;
	public bool e_DebugColor;

	/// <summary>
	/// 0 while the panels show the dim colour and 1 while debug colours are shown, so each switch
	/// recolours only once.
	/// </summary>
	private int m_ColorType;

	/// <summary>
	/// Index 0 is the normal dim colour; indexes 1 to 4 tint the four panels when e_DebugColor is
	/// on.
	/// </summary>
	private Color[] debug_color_type = {
		new Color(0f,0f,0f, 0.6f),
		new Color(255f,0f,0f, 0.6f),
		new Color(0f,255f,0f, 0.6f),
		new Color(0f,0f,255f, 0.6f),
		new Color(255f,255f,255f, 0.6f),
	};
	
	public float FADEBLACK_VAL = 0.6f;
	public float FADESPEED = 0.05f;
	public 	FadeType m_fadeType;
	private float m_fadeAlpha;

	void Awake()
	{
		for (int i = 0; i < e_Panel.Length; i++) {
			e_Panel [i].color = debug_color_type [0];
		}
		m_ColorType = 0;
		// Debug colouring always starts off, whatever the inspector holds.
		e_DebugColor = false;
		if (e_ParentObj == null) {
			e_ParentObj = transform.Find ("Panel").gameObject;
		}
	}

	private void Update()
	{
		//アルファフェードの更新
		updateAlphaFade ();

		if (e_DebugColor) {
			if (m_ColorType == 0) {
				for (int i = 0; i < e_Panel.Length; i++) {
					// Only the first four panels get debug tints, matching the four colours after
					// index 0.
					if (i >= 4) {
						break;
					}
					e_Panel [i].color = debug_color_type [i + 1];
				}
				m_ColorType = 1;
			}
		} else {
			if (m_ColorType != 0) {
				for (int i = 0; i < e_Panel.Length; i++) {
					e_Panel [i].color = debug_color_type [0];
				}
				m_ColorType = 0;
			}
		}
		
		if (e_SetSizeFlag == true) {
			setSpotPanel ();
		}
	}
	
	//オブジェクトは中心に表示される(DialogPanel_SetButtonとObjectがずれてる)ので注意
	public void SetSpotObject(GameObject obj, Vector2 scale, bool is_clear = false) {
		Vector3 pos = new Vector3(0, 0, 0);
		Transform trans = obj.transform;
		while (trans != null) {
			pos += trans.localPosition;
			trans = trans.parent;
		}
		
		Vector2 size = new Vector2 (0, 0);
		// Only the size is scaled. An object without a RectTransform gives a zero-size hole at its
		// position.
		RectTransform rtr = obj.GetComponent<RectTransform>();
        if (rtr != null) {
			size = rtr.sizeDelta;
			size.x *= scale.x;
			size.y *= scale.y;
		}
		
		// The summed position is used as the hole's centre.
		SetSpotPosition ((int)pos.x, (int)pos.y, (int)size.x, (int)size.y, is_clear);
		setSpotPanel ();
		SetAlpha(FADEBLACK_VAL);
	}
	
	//２つのオブジェクトの位置関係によりX軸最大幅となるよう位置設定
	public void SetSpotObject2Object(GameObject leftobj, GameObject rightobj, Vector2 scale) {
		Vector3 pos1 = new Vector3(0, 0, 0);
		Transform trans = leftobj.transform;
		while (trans != null) {
			pos1 += trans.localPosition;
			trans = trans.parent;
		}
		
		Vector2 size1 = new Vector2 (0, 0);
		RectTransform rtr1 = leftobj.GetComponent<RectTransform>();
        if (rtr1 != null) {
			size1 = rtr1.sizeDelta;
		}
		
		Vector3 pos2 = new Vector3(0, 0, 0);
		trans = rightobj.transform;
		while (trans != null) {
			pos2 += trans.localPosition;
			trans = trans.parent;
		}
		
		Vector2 size2 = new Vector2 (0, 0);
		RectTransform rtr2 = rightobj.GetComponent<RectTransform>();
        if (rtr2 != null) {
			size2 = rtr2.sizeDelta;
		}
		
		//X軸はleftobjのleftからrightobjのright
		float pos1_l = pos1.x - size1.x/2;
		float pos2_r = pos2.x + size2.x/2;
		float x_size = pos2_r-pos1_l;
		
		//y軸はleftobj
		float pos1_y = pos1.y - size1.y/2;
		float pos1_t = pos1.y + size1.y/2;
		float y_size = pos1_t - pos1_y;
		
		float screen_width = x_size*scale.x;
		float screen_height = y_size*scale.y;
		
		// Scale enlarges the hole around the computed centre; is_clear stays false here.
		SetSpotPosition ((int)(pos1_l+x_size/2), (int)(pos1_y+y_size/2), (int)screen_width, (int)screen_height);
		setSpotPanel ();
		SetAlpha(FADEBLACK_VAL);
	}

	//２つのオブジェクト位置関係によりX軸最大幅で同じy軸サイズでleftobjにおける上下端の線までとなるよう位置設定
	public void SetSpotLLObject2RLObject(GameObject leftobj, GameObject rightobj, Vector2 scale) {
		Vector3 pos1 = new Vector3(0, 0, 0);
		Transform trans = leftobj.transform;
		while (trans != null) {
			pos1 += trans.localPosition;
			trans = trans.parent;
		}
		
		Vector2 size1 = new Vector2 (0, 0);
		RectTransform rtr1 = leftobj.GetComponent<RectTransform>();
        if (rtr1 != null) {
			size1 = rtr1.sizeDelta;
		}
		
		Vector3 pos2 = new Vector3(0, 0, 0);
		trans = rightobj.transform;
		while (trans != null) {
			pos2 += trans.localPosition;
			trans = trans.parent;
		}
		
		Vector2 size2 = new Vector2 (0, 0);
		RectTransform rtr2 = rightobj.GetComponent<RectTransform>();
        if (rtr2 != null) {
			size2 = rtr2.sizeDelta;
		}
		
		//X軸はleftobjのleftからrightobjのleft
		float pos1_l = pos1.x - size1.x/2;
		// Unlike SetSpotObject2Object, the hole ends at rightobj's left edge, so rightobj itself
		// stays dimmed.
		float pos2_r = pos2.x - size2.x/2;
		float x_size = pos2_r-pos1_l;
		
		//y軸はleftobj
		float pos1_y = pos1.y - size1.y/2;
		float pos1_t = pos1.y + size1.y/2;
		float y_size = pos1_t - pos1_y;
		
		float screen_width = x_size*scale.x;
		float screen_height = y_size*scale.y;
		
		SetSpotPosition ((int)(pos1_l+x_size/2), (int)(pos1_y+y_size/2), (int)screen_width, (int)screen_height);
		setSpotPanel ();
		SetAlpha(FADEBLACK_VAL);
	}
	
	//位置を明示的に指定。このあと何もしなくても勝手にセットされる。
	public void SetSpotPosition(int xpos, int ypos, int hsize, int vsize, bool is_clear = false) {
		e_Xpos = xpos;
		e_Ypos = ypos;
		e_Width = hsize;
		e_Height = vsize;
		// From now on Update lays out the panels every frame; nothing in this class clears the
		// flag.
		e_SetSizeFlag = true;
		e_SetClearFlag = is_clear;
	}

	//dialog内以外ではこちら呼び出し
	public void SetSpotPanel() {
		setSpotPanel ();
	}
	
	//SetXxxの後は勝手にセットされるので呼び出しは不要、オブジェクトが動的に変わるときなどにdialog側で呼び出し
	private void setSpotPanel() {
		// Each side panel fills the gap between its screen edge and the hole edge. For example, a
		// 200x100 hole centred at (100,0) gives a left panel 800 wide covering -800..0, a right
		// panel 600 wide covering 200..800, and top and bottom panels 450 high each.
		float screen_width_harf = SCREEN_WIDTH/2;
		float screen_height_harf = SCREEN_HEIGHT/2;
		float size_x_harf = e_Width/2f;
		float size_y_harf = e_Height/2f;
		float pos_x_l = e_Xpos-size_x_harf;
		float pos_x_r = e_Xpos+size_x_harf;
		float pos_y_u = e_Ypos+size_y_harf;
		float pos_y_d = e_Ypos-size_y_harf;

		float left_width = 0;
		float right_width = 0;
		float up_height = 0;
		float down_height = 0;
		if (screen_width_harf>pos_x_l)
			left_width = Math.Abs(-screen_width_harf-pos_x_l);
		if (screen_width_harf>pos_x_r)
			right_width = Math.Abs(screen_width_harf-pos_x_r);
		if (screen_height_harf>pos_y_u)
			up_height = Math.Abs(screen_height_harf-pos_y_u);
		if (screen_height_harf>pos_y_d)
			down_height = Math.Abs(-screen_height_harf-pos_y_d);
		
		Vector2 PanelPosition;
		// The left and right panels span the full screen height, while the top and bottom panels
		// span only the hole's width. Together they leave exactly the hole uncovered.
		PanelPosition.x = -screen_width_harf+left_width/2;
		PanelPosition.y = 0;
		Vector2 PanelSize;
		PanelSize.x = left_width;
		PanelSize.y = SCREEN_HEIGHT;
		RectTransform LeftRectTransform = e_Panel [0].gameObject.GetComponent<RectTransform>();
		LeftRectTransform.sizeDelta = PanelSize;
		LeftRectTransform.anchoredPosition = PanelPosition;
		BoxCollider2D CollPanel2D_LEFT= LeftRectTransform.GetComponent<BoxCollider2D>();
		// Each collider is resized to match its panel.
		CollPanel2D_LEFT.size = PanelSize;
		
		PanelPosition.x = screen_width_harf-right_width/2;
		PanelPosition.y = 0;
		PanelSize.x = right_width;
		PanelSize.y = SCREEN_HEIGHT;
		RectTransform RightRectTransform = e_Panel [1].gameObject.GetComponent<RectTransform>();
		RightRectTransform.sizeDelta = PanelSize;
		RightRectTransform.anchoredPosition = PanelPosition;
		BoxCollider2D CollPanel2D_RIGHT = RightRectTransform.GetComponent<BoxCollider2D>();
		CollPanel2D_RIGHT.size = PanelSize;
		
		PanelPosition.x = e_Xpos;
		PanelPosition.y = screen_height_harf-up_height/2;
		PanelSize.x = e_Width;
		PanelSize.y = up_height;
		RectTransform UpRectTransform = e_Panel [2].gameObject.GetComponent<RectTransform>();
		UpRectTransform.sizeDelta = PanelSize;
		UpRectTransform.anchoredPosition = PanelPosition;
		BoxCollider2D CollPanel2D_UP = UpRectTransform.GetComponent<BoxCollider2D>();
		CollPanel2D_UP.size = PanelSize;
		
		PanelPosition.x = e_Xpos;
		PanelPosition.y = -screen_height_harf+down_height/2;
		PanelSize.x = e_Width;
		PanelSize.y = down_height;
		RectTransform DownRectTransform = e_Panel [3].gameObject.GetComponent<RectTransform>();
		DownRectTransform.sizeDelta = PanelSize;
		DownRectTransform.anchoredPosition = PanelPosition;
		BoxCollider2D CollPanel2D_DOWN = DownRectTransform.GetComponent<BoxCollider2D>();
		CollPanel2D_DOWN.size = PanelSize;

		//for debug
		if (e_SetClearFlag == true) {
			SetAlpha (0f);
		}
	}


	/// <summary>
	/// オブジェクトの設定.
	/// </summary>
	/// <param name="obj">設定したいオブジェクト.</param>
	public GameObject SetObject(GameObject obj) {
		// Returns null when there is no parent to hold the copy.
		if (e_ParentObj == null) {
			return null;
		}
		Vector3 pos = new Vector3(0, 0, 0);
		Transform trans = obj.transform;
		while (trans != null) {
			pos += trans.localPosition;
			trans = trans.parent;
		}
		
		GameObject buttonClone = UnityEngine.Object.Instantiate(obj) as GameObject;
		buttonClone.transform.SetParent(e_ParentObj.transform, false);
		buttonClone.transform.localPosition = pos;
		return buttonClone;
	}
	
	/// <summary>
	/// オブジェクトの削除
	/// </summary>
	public void DeleteObject() {
		if (e_ParentObj == null) {
			return;
		}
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
	public void SetAlphaFade(SpotSquare.FadeType type)
	{
		m_fadeType = type;
		
		// The starting alpha is read from the first panel only, since SetAlpha keeps all four at
		// one value.
		Image image = e_Panel[0];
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
		// Touches exactly four panels, whatever e_Panel's length.
		for (int i = 0; i < 4; i++) {
			Image image = e_Panel[i];
			Color col = image.color;
			col.a = alpha;
			image.color = col;
		}
	}
}
