/*
 * Builds one footballer avatar as a child of this object from footballer data, chosen by id, and
 * falls back to id 1 when the lookup fails. The avatar gets a uniform number by position and plays
 * a standing animation. SetPlayer does nothing while an avatar exists, so ReleasePlayer must run
 * before a different footballer can be shown.
 */
using UnityEngine;
using DataBase;
using PlayerAvatar;

namespace CareerRaid
{
    [RequireComponent(typeof(Animator))]
    public class CareerRaidAvatar : MonoBehaviour
    {
        /// <summary>
        /// Kept across calls so SetPlayer() with no argument rebuilds the last footballer; it
        /// starts at 0.
        /// </summary>
        private int m_id;
        private PlayerAvatar.AvatarController m_avatar;

        // デフォルトの選手と背番号の紐づけ
        private static readonly int[] DEFAULT_UNIFORM_NUMBER_LIST = { 0, 9, 7, 5, 1 };
        // デフォルトの選手
        static int DEFAULT_FOOTBALLER_ID;
        // 読込み失敗用の選手
        static int LOAD_FAILED_FOOTBALLER_ID;

        /// <summary>
        /// 選手を解放
        /// </summary>
        public void ReleasePlayer()
        {
            if (m_avatar != null)
            {
                GameObject.Destroy(m_avatar.gameObject);
                // Clearing the reference is what lets the next SetPlayer call build a new avatar.
                m_avatar = null;
            }
        }

        /// <summary>
        /// 選手をセット
        /// </summary>
        public void SetPlayer(int id = -1)
        {
            // Read as (m_avatar == null) == false, so an existing avatar makes the whole call a
            // no-op.
            if (m_avatar == null == false)
                return;

            if (id != -1)
                m_id = id;

            CommonFootballerData data = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(m_id);
            if (data == null)
            {
                data = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(1);
            }

            // 選手を設定
            PlayerAvatar.AvatarInfomation avatarInfomation = new PlayerAvatar.AvatarInfomation();
            avatarInfomation.SetInfomation(data.GetPersonAvatarInfomation());
            UniformAvatarInfomation uniformAvatarInfomation = new UniformAvatarInfomation();
            avatarInfomation.SetInfomation(uniformAvatarInfomation, data.position_id);

            // FW gets entry 1 (9), MF 7, DF 5 and GK 1; entry 0 is never read here, and any other
            // position keeps the number from SetInfomation.
            switch (data.position_id)
            {
                case (A.FootballerPosition)PositionId.FW:
                    avatarInfomation.uniformNumber = DEFAULT_UNIFORM_NUMBER_LIST[1];
                    break;

                case (A.FootballerPosition)PositionId.MF:
                    avatarInfomation.uniformNumber = DEFAULT_UNIFORM_NUMBER_LIST[2];
                    break;

                case (A.FootballerPosition)PositionId.DF:
                    avatarInfomation.uniformNumber = DEFAULT_UNIFORM_NUMBER_LIST[3];
                    break;

                case (A.FootballerPosition)PositionId.GK:
                    avatarInfomation.uniformNumber = DEFAULT_UNIFORM_NUMBER_LIST[4];
                    break;
            }

            m_avatar = AvatarController.Create(avatarInfomation, true);
            // Passing false keeps the avatar's local position, rotation and scale relative to this
            // object rather than its world placement.
            m_avatar.transform.SetParent(transform, false);
            m_avatar.PlayAnimation(AnimationId.F_StandB);
            m_avatar.gameObject.name = data.name;
        }
    }

}
