/*
 * Hides eAnim on wake and shows it once eWaitTimer, counted down in unscaled time, drops below
 * zero.
 */
using UnityEngine;

public class GoalPerformanceUIManager : MonoBehaviour
{
	public GameObject eAnim;
	public float eWaitTimer = 0f;

	void Awake()
	{
		eAnim.SetActive(false);
	}

	void Update(){
		if( 0 <= eWaitTimer ){
			eWaitTimer -= Time.unscaledDeltaTime;
			if (eWaitTimer < 0f) {
				eAnim.SetActive(true);
			}
		}
	}
}
