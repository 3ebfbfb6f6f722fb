/*
 * Places a marker where a moving ball crosses a goal line and shows whether the shot succeeded or
 * failed. SetPosition makes the marker follow the newest ball position until it reaches
 * e_GoalLine. It then interpolates the crossing point from the last two positions and stops
 * updating. Success or Failure records the outcome once, Enable shows the matching renderer, and
 * Reset clears everything for the next shot.
 */
using UnityEngine;

namespace FreeKick {
public class HitMark : MonoBehaviour
{
	enum State
	{
		Invalid = -1,
		Success,
		Failure,
		NUM,
	}

	public float e_GoalLine;
	public float e_Bias;
	/// <summary>
	/// Indexed by State values: slot 0 is the success object and slot 1 is the failure object.
	/// </summary>
	public GameObject[] e_GameObject = new GameObject[(int)State.NUM];
	private Transform m_transform;
	private State m_state = State.Invalid;
	private bool m_hit, m_lerp;

	void Awake()
	{
		m_transform = transform.GetComponent<Transform> ();
		m_hit = false;
		m_lerp = false;

		m_state = State.Invalid;
	}

	/// <summary>
	/// The first outcome wins; force overwrites a recorded outcome.
	/// </summary>
	public void Success(bool force = false)
	{
		if (!m_hit || force) 
		{
			m_hit = true;
			m_state = State.Success;
		}
	}

	public void Failure(bool force = false)
	{
		if (!m_hit || force) 
		{
			// A forced failure leaves m_hit unset, so Enable stays silent unless a hit was already
			// recorded.
			if(! force)
				m_hit = true;

			m_state = State.Failure;
		}
	}

	public void Enable()
	{
		if (m_hit) 
		{
			switch (m_state) 
			{
			case State.Success:
				e_GameObject [(int)State.Success].GetComponent<Renderer> ().enabled = true;
				e_GameObject [(int)State.Failure].GetComponent<Renderer> ().enabled = false;
				break;

			case State.Failure:
				e_GameObject [(int)State.Success].GetComponent<Renderer> ().enabled = false;
				e_GameObject [(int)State.Failure].GetComponent<Renderer> ().enabled = true;
				break;
			}
		}
	}

	public void SetPosition(Vector3[] position)
	{
		if (!m_lerp && position != null && 0 < position.Length) 
		{
			if (position [0].x < e_GoalLine) 
			{
				if (! m_hit) 
				{
					// Before a hit, the marker simply follows the ball; after a hit it stays where
					// it is.
					m_transform.localPosition = new Vector3 (position [0].x, position [0].y, position [0].z);
				}
			} 
			else 
			{
				if (1 < position.Length) 
				{
					float a = position [0].x - position [1].x;
					float b = e_GoalLine - e_Bias - position [1].x;
					float t = b / a;
					Vector3 v = Vector3.Lerp (position [1], position [0], t);

					m_transform.localPosition = new Vector3 (v.x, v.y, v.z);
					m_lerp = true;
				}
			}
		}
	}

	public void Reset()
	{
		m_hit = false;
		m_lerp = false;

		m_state = State.Invalid;
		e_GameObject [(int)State.Success].GetComponent<Renderer> ().enabled = false;
		e_GameObject [(int)State.Failure].GetComponent<Renderer> ().enabled = false;
	}
}

} // namespace FreeKick
