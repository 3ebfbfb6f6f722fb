/*
 * Gives the screen position of this object as seen by a camera, so callers can compare a pointer
 * against it. The position is computed on first read and cached afterwards.
 */
using UnityEngine;

public class ChangeLineController : MonoBehaviour {

	private Vector3 m_posLine = new Vector3 (0.0f, 0.0f, 0.0f);
	public Camera eCamera;
	private bool m_inited = false;
	public Vector3 mLinePos {
		get {
			// A failed lookup leaves m_inited false, so each later read tries again; after one
			// success, later moves of the object or camera are not reflected.
			if (!m_inited) {
				m_inited = SetLinePos ();
			}
			return m_posLine;
		}
	}
	private bool SetLinePos(){
		if( eCamera == null )
		{
			// With no camera assigned, the main camera is looked up by its scene path.
			GameObject depth21 = GameObject.Find( "Formation/Camera/Main Camera" );
			if (depth21 == null) {
				return false;
			}
			eCamera = depth21.gameObject.GetComponent<Camera>();
			if (eCamera == null) {
				return false;
			}
		}
		m_posLine = eCamera.WorldToScreenPoint (this.gameObject.transform.position);
		return true;
	}
}
