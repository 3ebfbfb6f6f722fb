/*
 * Sends a fixed success ratio to a cut scene when something enters this trigger, and draws the box
 * collider's size as a coloured editor gizmo.
 */
using UnityEngine;

public class UpdateSuccessRateTrigger : MonoBehaviour {

	public CutScene e_CutScene;
	public int e_SetSuccessRatioNum;

	public Color e_GizmoColor;

	public void OnTriggerEnter()
	{
		if(e_CutScene != null)
		{
			e_CutScene.UpdateSuccessRate(e_SetSuccessRatioNum);
		}
	}


	void OnDrawGizmos()
		{
			Vector3 size = gameObject.GetComponent<BoxCollider>().size;       
			Gizmos.color = e_GizmoColor; 
			Gizmos.DrawCube (transform.position , size); 
		}

}
