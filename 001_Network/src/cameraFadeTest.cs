using UnityEngine;

/// <summary>
/// Adds an iTween camera-fade object using fadeTexture and parents it under this object, so it is
/// destroyed along with it.
/// </summary>
public class cameraFadeTest : MonoBehaviour {
	
	public Texture2D fadeTexture;
	
	void Awake(){
		GameObject g = iTween.CameraFadeAdd( fadeTexture );
		g.transform.parent = transform;
	}
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
