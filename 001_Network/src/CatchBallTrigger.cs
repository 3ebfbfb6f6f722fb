/*
 * After an optional delay, attaches e_BallObject to the left-hand bone of whatever enters, at a
 * fixed offset, and removes the object named BallShadow; destroying this trigger destroys the ball
 * too.
 */
using UnityEngine;
using System.Collections;

public class CatchBallTrigger : MonoBehaviour {
	
	public GameObject	e_BallObject;
	public float e_WaitTime;

	IEnumerator OnTriggerEnter(Collider target)
	{
		if (e_WaitTime > 0) {
			yield return new WaitForSeconds (e_WaitTime);
		}
		e_BallObject.transform.parent = target.gameObject.transform.Find ("PlayerAvatar/root/Upperbody/chest/L_shoulder/L_uparm/L_forearm/L_hand");
		e_BallObject.transform.localPosition = new Vector3 (-0.053f, -0.19f, -0.019f);
		
		//	ballShadow 削除
		GameObject ball_shadow = UnityEngine.GameObject.Find("BallShadow");
		if (ball_shadow != null) {
			Destroy( ball_shadow );
		}
		
		yield return 0;
	}

	void OnDestroy()
	{
		Destroy (e_BallObject);
	}
}
