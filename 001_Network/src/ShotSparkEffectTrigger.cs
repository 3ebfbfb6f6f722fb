/*
 * Hides a spark effect object at startup with its particle start delays zeroed, then shows it once
 * any collider enters this trigger, after an optional delay.
 */
using UnityEngine;
using System.Collections;

public class ShotSparkEffectTrigger : MonoBehaviour
{
	public GameObject eActivateObject;
	public float eActivateDelayTime;
	
	
	
	// Use this for initialization
	void Awake () {
	
		ParticleSystem[] psList = eActivateObject.GetComponentsInChildren<ParticleSystem>();
		foreach( ParticleSystem ps in psList )
		{
			// With no start delay, the particles begin as soon as the object is switched on.
			ps.startDelay = 0f;
		}
		eActivateObject.SetActive(false);		
	}

	public IEnumerator OnTriggerEnter(Collider target)
	{
		if( target != null )
		{
			if( eActivateDelayTime > 0f )
			{
				yield return new WaitForSeconds(eActivateDelayTime);
			}
			if(eActivateObject != null)
			{
				eActivateObject.SetActive(true);
			}
		}
	}
}
