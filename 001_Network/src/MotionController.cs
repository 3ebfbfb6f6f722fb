/*
 * Serializable path name, duration and easing passed to iTween for one motion.
 */
using UnityEngine;

[System.Serializable]
public class MotionController {
    public string ePathName;
    public float eMotionTime;
    public iTween.EaseType eEaseType;
}
