/*
 * Dims the cutscene light and sets a fixed ambient colour while this effect exists. Start waits
 * until the object has a parent before looking for the light. OnDestroy puts both back only when
 * no AfterimageLightChanger is found any more.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class AfterimageLightChanger : MonoBehaviour
{
    // CutScene用のライト
    private Light m_light;

    // エミッタのエフェクトが変更するライトの強さ
    public float eIntensity = 0.2f;

    // ライトのデフォルト強さ
    public float eDefaultIntensity = 2.0f;

    private IEnumerator Start()
    {
        while (transform.parent == null)
        {
            yield return null;
        }

        // The light is looked up under the CutScene's parent, not under the CutScene itself.
        m_light = FindObjectOfType<CutScene>().transform.parent.gameObject.GetComponentInChildren<Light>();
        m_light.intensity = eIntensity;

        RenderSettings.ambientLight = new Color(0.29411766f, 0.29411766f, 0.29411766f, 1);

        yield break;
    }

    // ライトの強さをデフォルトに戻す
    void OnDestroy()
    {
        var emitters = FindObjectsOfType<AfterimageLightChanger>();
        if (emitters.Length == 0)
        {
            if (m_light != null)
            {
                m_light.intensity = 2.0f;
            }

            RenderSettings.ambientLight = new Color(0.5882353f, 0.78431374f, 1f, 1f);
        }
    }
}
