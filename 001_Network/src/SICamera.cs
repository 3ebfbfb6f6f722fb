using UnityEngine;

/// <summary>
/// Also runs in the editor, so the view updates while setting up a scene.
/// </summary>
[ExecuteInEditMode()]
public class SICamera : MonoBehaviour
{
	public Transform interest;
	public Transform roll;

	// Update is called once per frame
	void Update ()
	{
		// Both interest and roll must be assigned, or this throws every frame.
		transform.LookAt (interest, roll.up);
	}
}
