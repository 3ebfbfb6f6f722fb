/*
 * Destroys its game object at start, depending on the cut scene's team, its half and the result's
 * reverse flag.
 */
using UnityEngine;

public class GameObjectSuicide_2ndAndNonRev : MonoBehaviour
{
	public bool isReverse;
	
	void Start()
	{
		CutScene cutScene = FindObjectOfType(typeof(CutScene)) as CutScene;
		
		// Example: with isReverse false, the object survives when team equals opposingTeam and
		// is2ndHalf equals the reverse flag, or when the teams differ and the two flags differ,
		// and isReverse true inverts every outcome.
		if (isReverse == true)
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
