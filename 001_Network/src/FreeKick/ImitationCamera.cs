/*
 * Each LateUpdate, while enabled and with a model camera assigned, copies that camera's local
 * position, rotation and scale onto this object; Enable and Disable toggle the copying.
 */
using UnityEngine;

namespace FreeKick {
public class ImitationCamera : MonoBehaviour
{
	private Transform m_transform;
	private bool m_enable = true;

	public Camera e_ModelCamera;

	void Start()
	{
		m_transform = GetComponent<Transform> ();
	}

	void LateUpdate()
	{
		if (m_enable && e_ModelCamera) 
		{
			m_transform.localPosition = e_ModelCamera.transform.localPosition;
			m_transform.localRotation = e_ModelCamera.transform.localRotation;
			m_transform.localScale = e_ModelCamera.transform.localScale;
		}
	}

	public void Enable()
	{
		m_enable = true;
	}

	public void Disable()
	{
		m_enable = false;
	}
}

} // namespace FreeKick
