/*
 * Makes a see-through copy of the sibling "PlayerAvatar" that replays the avatar's movement a few
 * frames late. Start needs both a CutScene in the scene and that avatar under this object's
 * parent, and it destroys this object if either is missing. Otherwise it runs one of two
 * coroutines, picked by whether the avatar uses an Animator with a controller or the older
 * Animation component. Each coroutine records pose and animation data every frame for e_WaitTime
 * seconds, then shows the copy and each frame applies the oldest sample not yet used while adding
 * a new one. The copy is removed when eEmitter.duration drops to zero or below, or in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class AfterimageEmitter : MonoBehaviour
{
    // 残像用にインスタンシエイトしたゲームオブジェクト
    private GameObject m_afterimage;
    // 残像に貼るマテリアル
    public Material e_AfterimageMaterial;

    // このエフェクトが参照しているエミッタ
    public EffectEmitter eEmitter;
    // コマ送りレート
    public float e_WaitTime = 0.001f;
    // 残像の不透明度
    public int e_Alpha = 30;

    public IEnumerator Start()
    {
        var cut_scene = FindObjectOfType<CutScene>();

        Transform cut_scene_trans = null;
        GameObject target_obj = null;
        Transform target_trans = null;

        // プレイヤーの動きに変更
        var parent_trans = this.gameObject.transform.parent;
        if (parent_trans != null)
        {
            var avatar_trans = parent_trans.Find("PlayerAvatar");
            if (avatar_trans != null)
            {
                target_obj = avatar_trans.gameObject;
            }
        }
        // Both are needed later: the copy is parented under the CutScene, and the avatar is what
        // gets cloned and sampled.
        if(target_obj == null
        || cut_scene == null)
        {
            GameObject.Destroy(this.gameObject);
            yield break;
        }

        cut_scene_trans = cut_scene.transform;
        target_trans = target_obj.transform;

        var target_anim_obj = target_obj.GetComponentInChildren<Animator>();
        // An Animator with no controller has no states to replay, so that case falls through to
        // the Animation path, just like having no Animator.
        if (target_anim_obj != null && target_anim_obj.runtimeAnimatorController != null)
        {
            yield return StartCoroutine(AfterimageAnimatorUpdater(cut_scene_trans, target_trans, target_anim_obj));
        }
        else
        {
            var target_anim_obj2 = target_obj.GetComponentInChildren<Animation>();
            yield return StartCoroutine(AfterimageAnimationUpdater(cut_scene_trans, target_trans, target_anim_obj2));
        }
    }

    // 残像消去
    void OnDestroy()
    {
        // The copy is parented under the CutScene, not under this object, so it would outlive this
        // component unless destroyed here.
        if (m_afterimage != null) GameObject.Destroy(m_afterimage);
    }

    /// <summary>
    /// The delay equals the number of samples taken while wait_time counts down, because playback
    /// starts at index 0 and each later frame adds one sample. With the default 0.001 s and frames
    /// of about 0.0167 s, the loop runs once, so the copy trails by about one frame.
    /// </summary>
    private IEnumerator AfterimageAnimatorUpdater(Transform cut_scene_trans, Transform target_trans, Animator target_anim)
    {
        // 残像用ゲームオブジェクトをインスタンシエイト
        m_afterimage = Instantiate(target_trans.gameObject);
        m_afterimage.transform.SetParent(cut_scene_trans);
        m_afterimage.SetActive(false);

        var target_trans_list = new List<Vector3>();
        var target_quat_list = new List<Quaternion>();
        var target_anim_list = new List<AnimatorStateInfo>();
        // Holds one list per Animator parameter name, all read with GetBool, so parameter i's
        // history is target_bool_list[i].
        var target_bool_names = target_anim.parameters.Select(data => data.name).ToArray();
        var target_bool_list = new List<bool>[target_bool_names.Length];
        for (int i = 0; i < target_bool_names.Length; i++)
        {
            target_bool_list[i] = new List<bool>();
        }
        var index = 0;
        var wait_time = e_WaitTime;
        while (wait_time > 0f)
        {
            // コマ送りリストに追加
            target_trans_list.Add(target_trans.position);
            target_quat_list.Add(target_trans.rotation);
            target_anim_list.Add(target_anim.GetCurrentAnimatorStateInfo(0));
            for (int i = 0; i < target_bool_names.Length; i++)
            {
                target_bool_list[i].Add(target_anim.GetBool(target_bool_names[i]));
            }
            index++;

            // 間隔分だけ待つ
            yield return null;
            wait_time -= Time.deltaTime;
        }

        // From here on, index counts played-back samples instead of recorded ones.
        index = 0;

        m_afterimage.SetActive(true);

        yield return null;

        // With TheGame present, the first renderer gets three copies of the afterimage material.
        // The alpha is e_Alpha / 255, so the default 30 gives about 0.118.
        if (FindObjectOfType<TheGame>() != null)
        {
            m_afterimage.GetComponentInChildren<SkinnedMeshRenderer>().materials = new Material[] { e_AfterimageMaterial, e_AfterimageMaterial, e_AfterimageMaterial };
            Color col = e_AfterimageMaterial.GetColor("_TintColor");
            m_afterimage.GetComponentInChildren<SkinnedMeshRenderer>().materials[0].SetColor("_TintColor", new Color(col.r, col.g, col.b, e_Alpha / 255.0f));
            m_afterimage.GetComponentInChildren<SkinnedMeshRenderer>().materials[1].SetColor("_TintColor", new Color(col.r, col.g, col.b, e_Alpha / 255.0f));
            m_afterimage.GetComponentInChildren<SkinnedMeshRenderer>().materials[2].SetColor("_TintColor", new Color(col.r, col.g, col.b, e_Alpha / 255.0f));
        }
        else
        {
            // Needs at least three SkinnedMeshRenderers on the copy, or the indexing throws. Only
            // the first material of each is changed: its shader is swapped and its texture
            // cleared, so only the tint colour shows.
            for (int i = 0; i < 3; i++)
            {
                var mat = m_afterimage.GetComponentsInChildren<SkinnedMeshRenderer>()[i].materials[0];
                mat.shader = e_AfterimageMaterial.shader;
                Color col = e_AfterimageMaterial.GetColor("_TintColor");
                mat.SetColor("_TintColor", new Color(col.r, col.g, col.b, e_Alpha / 255.0f));
                mat.SetTexture("_MainTex", null);
            }
        }

        var m_after_anim = m_afterimage.GetComponentInChildren<Animator>();
        // Only the first recorded state is started directly. After that, the copy's Animator is
        // driven only by the replayed bool parameters.
        m_after_anim.Play(target_anim_list[0].fullPathHash, 0, target_anim_list[0].normalizedTime);

        while (true)
        {
            // エミッタが消えていたら、残像も消して終了
            if (eEmitter.duration <= 0f)
            {
                // The extra yield lets the Destroy take effect before the loop ends.
                GameObject.Destroy(m_afterimage);
                yield return null;
                break;
            }

            // 残像ゲームオブジェクトの位置を更新
            m_afterimage.transform.position = target_trans_list[index];
            m_afterimage.transform.rotation = target_quat_list[index];
            for (int i = 0; i < target_bool_names.Length; i++)
            {
                m_after_anim.SetBool(target_bool_names[i], target_bool_list[i][index]);
            }

            // New samples go on the end while index moves forward by one, so the gap between
            // recorded and shown frames stays the same.
            target_trans_list.Add(target_trans.position);
            target_quat_list.Add(target_trans.rotation);
            index++;
            for (int i = 0; i < target_bool_names.Length; i++)
            {
                target_bool_list[i].Add(target_anim.GetBool(target_bool_names[i]));
            }

            // 更新間隔分だけ待つ
            yield return null;
        }
        yield break;
    }

    /// <summary>
    /// Does the same job for the legacy Animation component, saving the name and time of the main
    /// clip instead of Animator state. Unlike the Animator path, it does not wait an extra frame
    /// after showing the copy.
    /// </summary>
    private IEnumerator AfterimageAnimationUpdater(Transform cut_scene_trans, Transform target_trans, Animation target_anim)
    {
        m_afterimage = Instantiate(target_trans.gameObject);
        m_afterimage.transform.SetParent(cut_scene_trans);
        m_afterimage.SetActive(false);

        var target_trans_list = new List<Vector3>();
        var target_quat_list = new List<Quaternion>();
        var target_anim_list = new List<string>();
        var target_anim_times = new List<float>();
        var wait_time = e_WaitTime;
        while (wait_time > 0f)
        {
            target_trans_list.Add(target_trans.position);
            target_quat_list.Add(target_trans.rotation);
            AddAnimState(ref target_anim_list, ref target_anim_times, target_anim);
            wait_time -= Time.deltaTime;
            yield return null;
        }

        m_afterimage.SetActive(true);

        if (FindObjectOfType<TheGame>() != null)
        {
            m_afterimage.GetComponentInChildren<SkinnedMeshRenderer>().materials = new Material[] { e_AfterimageMaterial, e_AfterimageMaterial, e_AfterimageMaterial };
            Color col = e_AfterimageMaterial.GetColor("_TintColor");
            m_afterimage.GetComponentInChildren<SkinnedMeshRenderer>().materials[0].SetColor("_TintColor", new Color(col.r, col.g, col.b, e_Alpha / 255.0f));
            m_afterimage.GetComponentInChildren<SkinnedMeshRenderer>().materials[1].SetColor("_TintColor", new Color(col.r, col.g, col.b, e_Alpha / 255.0f));
            m_afterimage.GetComponentInChildren<SkinnedMeshRenderer>().materials[2].SetColor("_TintColor", new Color(col.r, col.g, col.b, e_Alpha / 255.0f));
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                var mat = m_afterimage.GetComponentsInChildren<SkinnedMeshRenderer>()[i].materials[0];
                mat.shader = e_AfterimageMaterial.shader;
                Color col = e_AfterimageMaterial.GetColor("_TintColor");
                mat.SetColor("_TintColor", new Color(col.r, col.g, col.b, e_Alpha / 255.0f));
                mat.SetTexture("_MainTex", null);
            }
        }

        var m_after_anim = m_afterimage.GetComponentInChildren<Animation>();
        // An empty name means no clip was enabled when the first sample was taken, so the copy
        // keeps its default animation.
        if (target_anim_list[0] != string.Empty)
        {
            m_after_anim[target_anim_list[0]].time = target_anim_times[0];
            m_after_anim.CrossFade(target_anim_list[0]);
        }

        var index = 0;

        while (true)
        {
            if (eEmitter.duration <= 0f)
            {
                GameObject.Destroy(m_afterimage);
                break;
            }

            // Stops if the copy was destroyed elsewhere, because Unity's null check is true for
            // destroyed objects.
            if (m_afterimage == null) break;

            m_afterimage.transform.position = target_trans_list[index];
            m_afterimage.transform.rotation = target_quat_list[index];

            // Clips are cross-faded only when the recorded name changes, so a clip that keeps
            // playing is not restarted each frame. Empty names keep the clip that was last set.
            if (index > 0
            && target_anim_list[index - 1] != target_anim_list[index]
            && target_anim_list[index] != string.Empty)
            {
                m_after_anim.CrossFade(target_anim_list[index]);
            }

            target_trans_list.Add(target_trans.position);
            target_quat_list.Add(target_trans.rotation);
            AddAnimState(ref target_anim_list, ref target_anim_times, target_anim);
            index++;

            // 更新間隔分だけ待つ
            yield return null;
        }
        yield break;
    }

    /// <summary>
    /// Adds exactly one entry to each list per call, which keeps them the same length as the pose
    /// lists.
    /// </summary>
    private void AddAnimState(ref List<string> name_list, ref List<float> time_list, Animation target_anim)
    {
        string cur_state_name = string.Empty;
        float weight = -1f;
        float time = 0f;
        foreach (AnimationState state in target_anim)
        {
            if (state.enabled == false) continue;

            // The starting weight of -1 lets an enabled state with weight 0 still be chosen. On a
            // tie the earlier state is kept, because the test is strictly greater.
            if (state.weight > weight)
            {
                cur_state_name = state.name;
                weight = state.weight;
                time = state.time;
            }
        }
        name_list.Add(cur_state_name);
        time_list.Add(time);
    }
}
