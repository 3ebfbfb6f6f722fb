/*
 * Destroys its game object at start, depending on the cut scene's team, its half and the result's
 * reverse flag.
 */
using UnityEngine;

public class GameObjectSuicide_complicateSwitchCam : MonoBehaviour
{
	public bool isRevrese;
	
	void Start()
	{
		CutScene cutScene = FindObjectOfType(typeof(CutScene)) as CutScene;
		
		// With isRevrese false, the object survives when team equals opposingTeam and is2ndHalf
		// differs from the reverse flag, or when the teams differ and the two flags match, and
		// isRevrese true inverts every outcome.
		if (isRevrese == false)
		{
			if (cutScene.team == cutScene.opposingTeam)
			{
				if (cutScene.is2ndHalf == cutScene.theResult.m_ReverseFlag)
				{
					Destroy(this.gameObject);
				}
			}
			else
			{
				if (cutScene.is2ndHalf != cutScene.theResult.m_ReverseFlag)
				{
					Destroy(this.gameObject);
				}
			}
		}
		else
		{
			if (cutScene.team == cutScene.opposingTeam)
			{
				if (cutScene.is2ndHalf != cutScene.theResult.m_ReverseFlag)
				{
					Destroy(this.gameObject);
				}
			}
			else
			{
				if (cutScene.is2ndHalf == cutScene.theResult.m_ReverseFlag)
				{
					Destroy(this.gameObject);
				}
			}
		}
	}
}
