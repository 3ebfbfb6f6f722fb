using UnityEngine;

public class EntireTrainingSound : MonoBehaviour
{
	// ------ POSITIVE METHODS ------

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Kyou and Jaku kicks use different effects; the punch shares the Jaku kick's effect.
    /// </summary>
    public void OnSoundBallKickKyou()
    {
        Sound.Play(Sound.SE.ID_014);
    }

    public void OnSoundBallKickJaku()
    {
        Sound.Play(Sound.SE.ID_016);
    }
    
    public void OnSoundPunching()
    {
        Sound.Play(Sound.SE.ID_016);
    }
}
