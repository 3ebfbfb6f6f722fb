using UnityEngine;
namespace FreeKick
{
    public class FollowCamera :MonoBehaviour
    {
        /// <summary>
        /// ターゲットとの距離
        /// </summary>
        public float e_Distance = 12.0f;
        /// <summary>
        /// 高低差
        /// </summary>
        public float e_Height = 2.5f;
        /// <summary>
        /// 追跡対象
        /// </summary>
        public Transform e_Target;
        /// <summary>
        /// 高さを固定するかのbool値
        /// </summary>
        public bool e_FixedHeight;
        public Camera e_DuplicateCamera;    //複製元のカメラ

        private Transform m_transform; 	    // このトランスフォーム
        private Vector3 m_velocity = Vector3.zero;	// カメラの座標
        private Vector3 m_distnation = Vector3.zero;    //カメラの目的座標

        bool m_enable = true;
        /// <summary>
	    /// Start this instance.
	    /// </summary>
	    public void Start()
        {
            // このスクリプトがアタッチされているトランスフォームを記憶
            m_transform = this.GetComponent<Transform>();

        }

        public void LateUpdate()
        {
            if (m_enable&&e_Target)
            {
                // Offset behind and above the target in the camera's horizontal frame. Rotating it by the
                // current yaw keeps the camera behind whatever way it is facing.
                Vector3 relativePosition = Vector3.back * e_Distance + Vector3.up * e_Height;
                relativePosition = Quaternion.Euler(0f, m_transform.eulerAngles.y, 0f) * relativePosition;
                if (e_FixedHeight)
                {
                    // With a fixed height, the current y is kept, so only x and z follow the
                    // target.
                    float tmp = m_transform.position.y;
                    m_distnation = e_Target.position + relativePosition;
                    m_distnation = new Vector3(m_distnation.x, tmp, m_distnation.z);
                }
                else
                {
                    m_distnation = e_Target.position + relativePosition;
                }
                // Smoothing time of 0.1 s. m_velocity must persist between frames for SmoothDamp
                // to stay continuous.
                m_transform.position = Vector3.SmoothDamp(m_transform.position, m_distnation, ref m_velocity, 0.1f);
                m_transform.LookAt(e_Target);
            }
            // The copy uses local values, so it matches in world space only if both cameras share
            // a parent transform. It also follows the camera while following is disabled.
            if (e_DuplicateCamera)
            {
                e_DuplicateCamera.transform.localPosition = m_transform.localPosition;
                e_DuplicateCamera.transform.localRotation = m_transform.localRotation;
                e_DuplicateCamera.transform.localScale = m_transform.localScale;
            }

        }
        public void Enable() { m_enable = true; }
        public void Disable() { m_enable = false; }


    }
}
