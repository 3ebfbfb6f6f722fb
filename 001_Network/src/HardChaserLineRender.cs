/*
 * Each frame stretches and turns this object's UI Image into a line from the parameter image to
 * the target's chest bone, as the scene camera sees it. The bone is looked up lazily and cached,
 * and until it is found nothing changes.
 */
using UnityEngine;

public class HardChaserLineRender : MonoBehaviour {

	public GameObject eCamera;
	public GameObject eTarget;
	private UnityEngine.UI.Image m_Image;

	private Camera m_SceneCamera;
	private Transform targetTrans;

	public UnityEngine.UI.Image eShowingParamImage;
	public RectTransform e_CanvasRect;

	// Use this for initialization
	void Start () {
		m_Image = GetComponent<UnityEngine.UI.Image>();
		m_SceneCamera = eCamera.GetComponent<Camera>();
	
	}
	
	// Update is called once per frame
	void Update () {
		if( eTarget == null )
			return;

		// The lookup under the target's first child runs every frame until the bone is found;
		// after that the cached transform is reused.
		if( targetTrans == null )
		{
			GameObject mGm = eTarget.transform.GetChild(0).gameObject;
			if(mGm != null){
				targetTrans = mGm.transform.Find("PlayerAvatar/root/Upperbody/chest");
			}

			if( targetTrans == null )
				return;
		}
		Vector3 pos = m_SceneCamera.WorldToViewportPoint(targetTrans.position);
		// Maps viewport 0..1 to canvas units centred on zero; for example, x 0.75 on an 800-wide
		// canvas gives (0.75 - 0.5) * 800 = 200.
		pos = new Vector3( (pos.x - 0.5f) * e_CanvasRect.sizeDelta.x, (pos.y - 0.5f) * e_CanvasRect.sizeDelta.y,0);

		Vector3 pos1 = new Vector3(eShowingParamImage.rectTransform.anchoredPosition.x + m_Image.rectTransform.anchoredPosition.x,
		                                   eShowingParamImage.rectTransform.anchoredPosition.y + m_Image.rectTransform.anchoredPosition.y,
		                                   0);

		pos1.z = 0;
		pos.z = 0;

		Vector2 size = m_Image.rectTransform.sizeDelta;
		float dis = Vector3.Distance(pos1, pos);
		size.x = dis;
		m_Image.rectTransform.sizeDelta = size;

		Vector3 vec = pos - pos1;
		float angle = Mathf.Atan2 (vec.y, vec.x) * Mathf.Rad2Deg;
		transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
	}
}
