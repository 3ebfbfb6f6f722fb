/*
 * Destroys its game object at start when the result's level of success equals successToDie, and
 * ReverseTheFlag flips this so that only a differing level destroys it.
 */
using UnityEngine;

public class GameObjectSuicide_bySuccess : MonoBehaviour
{
	public FinishPattern.Result successToDie;

	public bool ReverseTheFlag;

	void Start()
	{
		CutScene cutScene = FindObjectOfType(typeof(CutScene)) as CutScene;

		if (!ReverseTheFlag)
		{
			if (successToDie == cutScene.theResult.m_LevelOfSuccess)
			{
				Destroy(this.gameObject);
			}
		}
		else
		{
			if (successToDie != cutScene.theResult.m_LevelOfSuccess)
			{
				Destroy(this.gameObject);
			}
		}
	}
}
