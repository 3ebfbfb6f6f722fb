/*
 * Holds the shared panel effect animators and position frames. In Awake it registers itself as the
 * instance that PlayerPanel uses.
 */
using UnityEngine;

public class PanelEffectManage : MonoBehaviour
{
	public static int EFFECT_BOADER;

	public GameObject[] ePositionFrames = new GameObject[5];

	public Animator mFriendEffect;

	public Animator mFootEffect;

	/// <summary>
	/// Normalized time of the current state on layer 0, or 0 when no animator is assigned.
	/// </summary>
	public float mFriendEffFrame
	{
		get
		{
			if (this.mFriendEffect != null)
			{
				return this.mFriendEffect.GetCurrentAnimatorStateInfo(0).normalizedTime;
			}
			return 0f;
		}
	}

	public float mFootEffFrame
	{
		get
		{
			if (this.mFootEffect != null)
			{
				return this.mFootEffect.GetCurrentAnimatorStateInfo(0).normalizedTime;
			}
			return 0f;
		}
	}

	private void Awake()
	{
		PlayerPanel.mEffectManage = this;
	}

	public GameObject GetPositionFrame(int _id)
	{
		// Out-of-range ids return null.
		if (_id < 0 || _id >= this.ePositionFrames.Length)
		{
			return null;
		}
		return this.ePositionFrames[_id];
	}
}
