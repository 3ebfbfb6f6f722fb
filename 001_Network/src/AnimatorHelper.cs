using UnityEngine;

/// <summary>
/// Animator の再生の補助.
/// </summary>
public static class AnimatorHelper
{
	// ステートを頭から再生する
	public static void Play(Animator animator, string state_name)
	{
		if (animator == null)
		{
			return;
		}
		animator.Play(state_name, 0, 0.0f);
	}
}
