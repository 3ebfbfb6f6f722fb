/*
 * Keeps this object on the ball and stops the body effect from dropping below a floor height. When
 * the ball's local y is above 0.23, the body effect sits at the origin. When the ball is lower,
 * for example at 0.1, the effect is raised by 0.23 - 0.1 = 0.13, so it stays at the 0.23 line.
 */
using UnityEngine;

/// <summary>
/// ボールの移動の表現を行う。bodyエフェクトについては、設置位置からのボールの高さに応じて、表示位置が切りかわる
/// </summary>
public class BallEffectController : MonoBehaviour
{
    public Transform m_Ball;                //!< ボールのトランスフォーム。直接モーションに当たっているので、localPositionも正しくとれる
    public Transform e_BodyEffect;          //!< ボールの高さで表示が切りかわるbodyエフェクト

    private static float MIN_BALL_POSY = 0.23f; //!< bodyエフェクトの最低ライン

    public bool m_IsOffenceSkill;

    void Update()
    {
        if (m_Ball)
        {
            // ボールのローカルポジションで判定する
            float ballLocalPosY = m_Ball.localPosition.y;

            // ひとまず位置は合わせておく
            transform.position = m_Ball.position;

            if (e_BodyEffect)
            {
                // 最低ラインより高いならZeroにする
                if (ballLocalPosY > MIN_BALL_POSY)
                {
                    e_BodyEffect.transform.localPosition = Vector3.zero;
                }
                else
                {
                    // それ以外の場合は、ボールが地面に近づくと、最低ラインに表示されるように調整してやる
                    e_BodyEffect.transform.localPosition = new Vector3(0.0f, MIN_BALL_POSY - ballLocalPosY, 0.0f);   // 増分-ローカルポジションY 
                }
            }
        }
    }
}
