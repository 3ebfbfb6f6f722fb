/*
 * Each frame, stretches and rotates a UI Image into a line from its anchored position toward a
 * player's chest projected into GUI space. The player comes from eShowingParam, and the line is
 * capped at eLineLengthMax.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParamLineRenderer : MonoBehaviour
{
	private GameObject			mTarget;
	private Transform			targetTrans;
	private Image				m_Image;

	public ShowingParameter		eShowingParam;
	public Image				eShowingParamImage;

	private Camera				m_SceneCamera;
	private RectTransform		m_guiRect;
	public float				eLineLengthMax = 1600;

	void Start()
	{
		m_Image			= GetComponent<Image>();
		m_SceneCamera	= FindObjectOfType<CutSceneCamera>().GetComponent<Camera>();

		Transform camTrans	= m_SceneCamera.transform.parent;
		GameObject goCamGUI	= camTrans.Find("GUICamera/GUI").gameObject;
		m_guiRect			= goCamGUI.GetComponent<RectTransform>();
	}

	void LateUpdate()
	{
		// While no player is known, the frame only fetches it, so drawing starts a frame later.
		if ( mTarget == null ){
			mTarget = eShowingParam.mPlayer;
			return;
		}

		if ( targetTrans == null ){
			targetTrans = mTarget.transform.Find("PlayerAvatar/root/Upperbody/chest");
			if ( targetTrans == null ) {
				// Fallback for a player hierarchy without the PlayerAvatar level.
				targetTrans = mTarget.transform.Find("root/Upperbody/chest");
			}
		}

		// 对象的 世界坐标转换成屏幕坐标 
		Vector3 vpos = m_SceneCamera.WorldToViewportPoint( targetTrans.position );
		float vp_z = vpos.z;
		// Viewport 0..1 is recentred on zero and scaled by the GUI size; x 0.75 on a 1600-wide
		// rect gives 400.
		vpos = new Vector3(
			( vpos.x - 0.5f ) * m_guiRect.sizeDelta.x,
			( vpos.y - 0.5f ) * m_guiRect.sizeDelta.y,
			0
		);

		Transform anchor = eShowingParam.LineAnchor;
		if ( anchor != null ){
			transform.position = anchor.position;
			// Negative z means the chest is behind the camera, so only the anchor snap applies.
			if (vp_z < 0) {
				return;
			}
		}

		Vector3 now_pos = new Vector3(
			m_Image.rectTransform.anchoredPosition.x,
			m_Image.rectTransform.anchoredPosition.y,
			0);

		// すーぱー・てきとー。
		// player.z は無視。
		now_pos.z = 0;
		vpos.z = 0;

		// スケール計算
		Vector2 sc = m_Image.rectTransform.sizeDelta;
		float lang = Vector3.Distance( now_pos, vpos );
		if ( lang > eLineLengthMax ){
			lang = eLineLengthMax;
		}
		sc.x = lang;
		m_Image.rectTransform.sizeDelta = sc;

		// 角度計算
		Vector3 def	= vpos - now_pos;
		// The line points along its x axis, so rotating by this angle aims it at the chest.
		float deg	= Mathf.Atan2(def.y, def.x) * Mathf.Rad2Deg;
		transform.rotation = Quaternion.AngleAxis(deg, Vector3.forward);
	}
}
