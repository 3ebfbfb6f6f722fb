/*
 * Each LateUpdate, while enabled and with a model transform assigned, copies its local position,
 * rotation and scale onto this object; Enable and Disable toggle the copying.
 */
using UnityEngine;

namespace FreeKick {
public class ImitationTransform : MonoBehaviour
{
	private Transform m_transform;
	private bool m_enable = true;

	public Transform e_ModelTransform;

	void Start()
	{
		m_transform = GetComponent<Transform> ();
	}

	void LateUpdate()
	{
		if (m_enable && e_ModelTransform) 
		{
			m_transform.localPosition = e_ModelTransform.localPosition;
			m_transform.localRotation = e_ModelTransform.localRotation;
			m_transform.localScale = e_ModelTransform.localScale;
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
