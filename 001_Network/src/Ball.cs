/*
 * Moves the ball along a per-course assist path and then, when that tween completes, along a shoot
 * or miss path chosen by mShoot. eMotion holds one set of assist, shoot and miss motions for each
 * course, indexed by the COURSE value. On enable the effect is hidden and a coroutine waits for
 * the current course's assist path to place the ball at its start. StartBall records the course
 * and time scale and launches the assist tween, which calls AssistEnd through iTween's oncomplete;
 * ResetBall stops tweening, clears mShoot and returns the ball to its start point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using PlayerAvatar;

public class Ball : MonoBehaviour {

    [System.Serializable]
    public class PassController {
        public MotionController eAssist = new MotionController();
        public MotionController eShoot = new MotionController();
        public MotionController eMiss = new MotionController();
    }

    /// <summary>
    /// Indexed by COURSE: HIGH 0, MIDDLE 1, LOW 2.
    /// </summary>
    public PassController[] eMotion = new PassController[3];
    public GameObject m_effect;

    Animator m_cameraAnim;
    private JustMeetDefine.COURSE m_state = JustMeetDefine.COURSE.LOW;
    private float m_timeScale;
    Vector3 m_basePos;
    /// <summary>
    /// Read only when the assist tween ends, so it must be set before then to pick the shoot path.
    /// </summary>
    public bool mShoot;

    void OnEnable() {
        m_effect.SetActive(false);
        StartCoroutine(InitPath());
    }

    public void Init(Animator _anim) {
        m_cameraAnim = _anim;
    }

    IEnumerator InitPath() {
        while (true) {
            Vector3[] dummy;
            dummy = iTweenPath.GetPath(this.eMotion[(int)m_state].eAssist.ePathName);
            if (dummy != null) {
                m_basePos = dummy[0];
                this.gameObject.transform.position = m_basePos;

                yield return true;
                break;
            }

            dummy = iTweenPath.GetPath(this.eMotion[(int)m_state].eAssist.ePathName);
            yield return false;
        }
    }

    public void Exit() {
        iTween itw = this.gameObject.GetComponent<iTween>();
        if(itw){
            iTween.Stop(this.gameObject);
        }
    }

    /// <summary>
    /// Assist duration is the path's motion time multiplied by the scale; for example 1.5 s with
    /// scale 2 gives 3 s.
    /// </summary>
    public float CenteringTime(JustMeetDefine.COURSE _course, float _time_scale) {
        MotionController assist = this.eMotion[(int)_course].eAssist;
        float assist_time       = (assist.eMotionTime * _time_scale);
        return assist_time;
    }

    public void StartBall(JustMeetDefine.COURSE _course, float _time_scale) {
        m_state = _course;
        m_timeScale = _time_scale;
        float assist_time       = CenteringTime(m_state, _time_scale);

        MotionController assist = this.eMotion[(int)m_state].eAssist;
        string assist_path      = assist.ePathName;
        iTween.EaseType assist_easetype = assist.eEaseType;

        iTween.MoveTo(gameObject, iTween.Hash(
            "path", iTweenPath.GetPath(assist_path),
            "time", assist_time,
            "easetype", assist_easetype,
            "oncomplete", "AssistEnd",
            "oncompletetarget", this.gameObject,
            "movetopath", true,
            "ignoretimescale", false
        ));

        // Only the low course spins the ball: 2520 degrees, seven full turns, divided by the time
        // scale, over one second longer than the assist; scale 2 gives 1260 degrees.
        if (m_state == JustMeetDefine.COURSE.LOW)
        {
            var rotate = 2520f / m_timeScale;
            iTween.RotateAdd(gameObject, 
                iTween.Hash(
                   "amount", new Vector3(rotate, 0f, 0f),
                    "time", assist_time + 1f,
                    "easetype", iTween.EaseType.linear,
                    "ignoretimescale", false
               )
            );

        }
    }

    void AssistEnd() {
        int state = (int)m_state;

        MotionController control;
        float seconds = 1f;
        // A shot shows the effect, fires the camera's shoot trigger and uses the unscaled shoot
        // time, while a miss multiplies its time by the stored scale.
        if (mShoot) {
            m_effect.SetActive(true);
            if (m_cameraAnim != null) {
                m_cameraAnim.SetTrigger("shoot");
            }
            control = eMotion[state].eShoot;

            seconds = control.eMotionTime;
        } else {
            control = eMotion[state].eMiss;
            seconds = control.eMotionTime * m_timeScale;
        }

        string path = control.ePathName;
        iTween.EaseType tween = control.eEaseType;
        iTween.MoveTo(gameObject, iTween.Hash(
            "path", iTweenPath.GetPath(path),
            "time", seconds,
            "easetype", tween,
            "movetopath", true,
            "ignoretimescale", false
        ));
    }

    public void ResetBall() {
        iTween itw = this.gameObject.GetComponent<iTween>();
        if(itw){
            iTween.Stop(this.gameObject);
        }
        mShoot = false;
        m_effect.SetActive(false);
        this.gameObject.transform.position = m_basePos;
    }
}
