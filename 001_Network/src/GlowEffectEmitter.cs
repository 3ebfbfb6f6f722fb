/*
 * Turns the parent's skinned-mesh material colour to white while this effect exists, and sets it
 * to a grey from eDefaultColor when the effect is destroyed. Start waits until the object has a
 * parent. With TheGame present, it changes the first three materials of the first renderer.
 * Otherwise it changes the first material of each of the first three renderers, so at least three
 * are needed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class GlowEffectEmitter : MonoBehaviour
{
    private GameObject m_targetObj;

    /// <summary>
    /// This is a 0–255 channel value that gets divided by 255, so the default 128 gives about 0.502
    /// for red, green and blue.
    /// </summary>
    public float eDefaultColor = 128;

    private IEnumerator Start()
    {
        while (transform.parent == null)
        {
            yield return null;
        }

        m_targetObj = transform.parent.gameObject;

        if (FindObjectOfType<TheGame>() != null)
        {
            for (int i = 0; i < 3; i++)
            {
                m_targetObj.GetComponentInChildren<SkinnedMeshRenderer>().materials[i].SetColor("_Color", new Color(1,1,1, 1f));
            }
        }
        else
        {
            var renderers = m_targetObj.GetComponentsInChildren<SkinnedMeshRenderer>();
            for (int i = 0; i < 3; i++)
            {
                renderers[i].materials[0].SetColor("_Color", new Color(1, 1, 1, 1f));
            }
        }

        yield break;
    }

    void OnDestroy()
    {
        // This stays null if the object is destroyed before Start finds a parent. In that case
        // there is nothing to restore.
        if (m_targetObj != null)
        {
            if (FindObjectOfType<TheGame>() != null)
            {
                for (int i = 0; i < 3; i++)
                {
                    m_targetObj.GetComponentInChildren<SkinnedMeshRenderer>().materials[i].SetColor("_Color", new Color(eDefaultColor / 255.0f, eDefaultColor / 255.0f, eDefaultColor / 255.0f, 1));
                }
            }
            else
            {
                var renderers = m_targetObj.GetComponentsInChildren<SkinnedMeshRenderer>();
                for (int i = 0; i < 3; i++)
                {
                    renderers[i].materials[0].SetColor("_Color", new Color(eDefaultColor / 255.0f, eDefaultColor / 255.0f, eDefaultColor / 255.0f, 1));
                }
            }
        }
    }
}
