using UnityEngine;

public class HorizontalFOV : MonoBehaviour {

	readonly float DEFAULT_RESOLUTION = 1.7777778f;

	void Start () {
//	Horizontal FOV = Vertical FOV × aspect ratio	
//	Vertical FOV = Horizontal FOV ÷ aspect ratio
		Camera tCamera = this.gameObject.GetComponent<Camera>();
		if(tCamera != null)
		{
			float org_fov = tCamera.fieldOfView;
			// Keeps the horizontal view of a 16:9 screen. For example, a 60 degree FOV on a 4:3
			// screen becomes 60 × 1.7778 / 1.3333 = 80.
			float new_fov = org_fov * DEFAULT_RESOLUTION / (((float)tCamera.pixelWidth)/((float)tCamera.pixelHeight));
			tCamera.fieldOfView = new_fov;
		}
	}
}
