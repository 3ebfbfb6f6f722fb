/*
 * Keeps its game object only when the result's reverse flag equals ReverseFlagBeToLive, and
 * otherwise destroys it at start.
 */
using UnityEngine;

public class GameObjectSuicide_byReverseFlag : MonoBehaviour
{
	public bool ReverseFlagBeToLive;
	
	void Start()
	{
		CutScene cutScene = FindObjectOfType(typeof(CutScene)) as CutScene;

		if (ReverseFlagBeToLive == cutScene.theResult.m_ReverseFlag)
		{
			return;
		}

		Destroy(this.gameObject);
	}
}
