/*
 * Calls SwitchEnable on the target PlayerPanel whenever this object is enabled.
 */
using UnityEngine;

public class InnerPanelEnable : MonoBehaviour
{
	public PlayerPanel eTarget;

	private void OnEnable()
	{
		this.eTarget.SwitchEnable();
	}

	private void OnStart()
	{
		this.eTarget.SwitchEnable();
	}
}
