// Engine stand-in (not Unity): the engine's standard image effects, plain holders (nothing is rendered).
namespace UnityStandardAssets.ImageEffects
{
    public partial class BloomOptimized : UnityEngine.MonoBehaviour
    {
        public float threshold = 0.25f;
        public float intensity = 0.75f;
        public float blurSize = 1.0f;
        public int blurIterations = 1;
    }
}
