/*
 * Each time the object is enabled, plays whichever of the alpha helper and the iTweenEvent are
 * assigned.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// OnEnable時にTweenを再生する
/// </summary>
public class PlayAutomaticTween : MonoBehaviour
{
	public AlphaAnimationHelper e_animationHelper;

	public iTweenEvent e_tween;

	private void OnEnable()
	{
		if (e_animationHelper != null)
		{
			e_animationHelper.Play();
		}
		if (e_tween != null)
		{
			e_tween.Play();
		}
	}
}
