/*
 * Holds per-model-type placement, animation and asset settings for a model display that requires
 * an Animator.
 */
using UnityEngine;


namespace Scout
{
    [RequireComponent( typeof( Animator ) )]
    /**
     * 
     * モデル表示(中)
     * 
     */
    public class ScoutModel : ScoutBase
    {
        /// <summary>
        /// One entry per ModelType before NUM, indexed by casting the enum to int.
        /// </summary>
        public ModelInfo[] eModelInfo = new ModelInfo[(int)ModelType.NUM];

        //! モデル種
        public enum ModelType
        {
            //! フットボーラー
            Footballer = 0,
            //! モブプレイヤー
            MobPlayer,
            //! コーチ
            Coach,
            //! トレーナー
            Trainer,

            /// <summary>
            /// Count marker that sizes eModelInfo, not a model type itself.
            /// </summary>
            NUM
        };


        //! モデル情報
        [System.Serializable]
        public class ModelInfo
        {
            //! 位置
            public Vector3 position;
            //! 向き.
            public Vector3 rotation;
            //! アニメーション名
            public string animationName;
            //! アセットバンドル名(パス付き)
            public string assetName;
        };
    };
}
