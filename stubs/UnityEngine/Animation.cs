// Engine stand-in (not Unity): Animator, Animation and AudioSource as plain holders (Play records the state; nothing is heard).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
    public enum AnimationCullingType { AlwaysAnimate, BasedOnRenderers }
    public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public partial class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
        public string stringParameter { get; set; }
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
    }
    public partial class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public float frameRate { get; set; } = 30f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; }
        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
        public void AddEvent(AnimationEvent evt) { var l = new List<AnimationEvent>(events) { evt }; events = l.ToArray(); }
        public void SampleAnimation(GameObject go, float time) { }
    }
    public partial class AnimationState
    {
        public string name { get; set; }
        public AnimationClip clip { get; set; }
        public bool enabled { get; set; }
        public float time { get; set; }
        public float normalizedTime { get; set; }
        public float speed { get; set; } = 1f;
        public float normalizedSpeed { get; set; } = 1f;
        public float length { get { return clip != null ? clip.length : 1f; } }
        public float weight { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public int layer { get; set; }
    }
    public partial class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();
        string m_playing;
        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool animatePhysics { get; set; }
        public AnimationCullingType cullingType { get; set; }
        public bool isPlaying { get { return m_playing != null; } }
        public AnimationState this[string name] { get { return State(name); } }
        AnimationState State(string name)
        {
            if (name == null) return null;
            // Any name gets a new state with a blank clip of that name, so this[name] and Play
            // never meet an unknown animation; Unity gives null for a name with no clip.
            if (!m_states.TryGetValue(name, out var s)) m_states[name] = s = new AnimationState { name = name, clip = new AnimationClip { name = name } };
            return s;
        }
        public bool Play() { return Play(clip != null ? clip.name : "default"); }
        public bool Play(PlayMode mode) { return Play(); }
        /// <summary>
        /// Always true; Unity returns false when no clip by that name can be played. The state's
        /// time is set to zero, but nothing here advances it.
        /// </summary>
        public bool Play(string animation) { m_playing = animation; var s = State(animation); s.enabled = true; s.time = 0; return true; }
        public bool Play(string animation, PlayMode mode) { return Play(animation); }
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation); }
        public AnimationState PlayQueued(string animation) { Play(animation); return State(animation); }
        public AnimationState PlayQueued(string animation, QueueMode queue) { return PlayQueued(animation); }
        public AnimationState CrossFadeQueued(string animation) { return PlayQueued(animation); }
        public AnimationState CrossFadeQueued(string animation, float fadeLength) { return PlayQueued(animation); }
        public void Stop() { m_playing = null; }
        public void Stop(string name) { if (m_playing == name) m_playing = null; }
        public void Rewind() { }
        public void Rewind(string name) { }
        public void Sample() { }
        public bool IsPlaying(string name) { return m_playing == name; }
        public void AddClip(AnimationClip clip, string newName) { State(newName).clip = clip; }
        public void RemoveClip(string clipName) { m_states.Remove(clipName); }
        public void RemoveClip(AnimationClip clip) { if (clip != null) m_states.Remove(clip.name); }
        public int GetClipCount() { return m_states.Count; }
        public AnimationClip GetClip(string name) { return m_states.TryGetValue(name, out var s) ? s.clip : null; }
        public void Blend(string animation) { }
        public void Blend(string animation, float targetWeight) { }
        public void Blend(string animation, float targetWeight, float fadeLength) { }
        public IEnumerator GetEnumerator() { return m_states.Values.GetEnumerator(); }
    }

    public partial struct AnimatorStateInfo
    {
        internal int m_hash; internal float m_time; internal float m_length;
        public int fullPathHash { get { return m_hash; } }
        public int shortNameHash { get { return m_hash; } }
        public int nameHash { get { return m_hash; } }
        public float normalizedTime { get { return m_time; } }
        public float length { get { return m_length; } }
        public float speed { get { return 1f; } }
        public float speedMultiplier { get { return 1f; } }
        public int tagHash { get { return 0; } }
        public bool loop { get { return false; } }
        /// <summary>
        /// Matches the whole name or the part after its last dot, so "Base Layer.Idle" finds a
        /// state played as "Idle"; all three hash properties hold that one hash, unlike Unity's
        /// separate full-path hash.
        /// </summary>
        public bool IsName(string name) { return Animator.StringToHash(name) == m_hash || (name != null && name.EndsWith("." + "") == false && Animator.StringToHash(name.Substring(name.LastIndexOf('.') + 1)) == m_hash); }
        public bool IsTag(string tag) { return false; }
    }
    public partial struct AnimatorClipInfo { public AnimationClip clip { get; set; } public float weight { get; set; } }
    public partial class AnimatorControllerParameter { public string name { get; set; } public AnimatorControllerParameterType type { get; set; } public int nameHash { get { return Animator.StringToHash(name); } } }

    /// <summary>Records the played state and parameters; a played state counts as finished after one second of frames.</summary>
    public partial class Animator : Behaviour
    {
        readonly Dictionary<int, object> m_params = new Dictionary<int, object>();
        readonly Dictionary<int, int> m_layerState = new Dictionary<int, int>();
        readonly Dictionary<int, float> m_layerStart = new Dictionary<int, float>();
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public Avatar avatar { get; set; }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public bool isInitialized { get { return true; } }
        public bool hasBoundPlayables { get { return false; } }
        public int layerCount { get { return 1; } }
        /// <summary>
        /// Always empty, even after SetFloat or SetBool; Unity lists the controller's parameters.
        /// </summary>
        public AnimatorControllerParameter[] parameters { get { return new AnimatorControllerParameter[0]; } }
        public bool keepAnimatorControllerStateOnDisable { get; set; }
        public bool fireEvents { get; set; } = true;
        public static int StringToHash(string name) { unchecked { int h = 17; foreach (char c in name ?? "") h = h * 31 + c; return h; } }
        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        /// <summary>A bool changed is its controller's transition: the state it leads to plays (a help topic's open and close).</summary>
        public void SetBool(int id, bool value) { if (GetBool(id) != value) StartClip(); m_params[id] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { return m_params.TryGetValue(id, out var v) && v is bool b && b; }
        public void SetInteger(string name, int value) { m_params[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { m_params[id] = value; }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
        public int GetInteger(int id) { return m_params.TryGetValue(id, out var v) && v is int i ? i : 0; }
        public void SetFloat(string name, float value) { m_params[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { m_params[id] = value; }
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(name, value); }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { return m_params.TryGetValue(id, out var v) && v is float f ? f : 0f; }
        public void SetTrigger(string name) { m_params[StringToHash(name)] = true; StartClip(); }
        public void SetTrigger(int id) { m_params[id] = true; StartClip(); }

        /// <summary>The animation events the game's clips send to their object at a clip's start and at its end. The clips
        /// (art) are not here: the start (stubs/Player) names the events from the game's convention; null sends none.</summary>
        public static string[] ClipEvents;
        /// <summary>How long a played state's clip runs, in game seconds.</summary>
        public const float ClipLength = 0.5f;
        static readonly List<Animator> s_playing = new List<Animator>();
        float m_clipStart = -1f, m_clipEnd = -1f;
        /// <summary>The game switching an animator on: one that has played no state starts its controller's default state (as the
        /// entrance clips the game enables without naming a state).</summary>
        public new bool enabled { get { return base.enabled; } set { base.enabled = value; if (value && m_layerState.Count == 0 && !s_playing.Contains(this)) StartClip(); } }
        readonly int m_madeFrame = Time.frameCount;
        /// <summary>So does one whose object the game shows after the frame it was made in (the guild cup result's badges).</summary>
        internal override void CallEnable() { base.CallEnable(); if (Time.frameCount > m_madeFrame && m_layerState.Count == 0 && !s_playing.Contains(this)) StartClip(); }
        void StartClip()
        {
            if (ClipEvents == null) return;
            m_clipStart = Time.time;
            m_clipEnd = Time.time + ClipLength;
            if (!s_playing.Contains(this)) s_playing.Add(this);
        }
        /// <summary>The animation step of a frame: clips started or ended since the last one send their events.</summary>
        internal static void StepClips()
        {
            foreach (var a in s_playing.ToArray())
            {
                if (!IsAlive(a)) { s_playing.Remove(a); continue; }
                if (!a.enabled || !a.gameObject.activeInHierarchy) continue;
                // Unlike Unity, where events come from AnimationEvents placed in each clip, the
                // first ClipEvents name goes out on the step after a start and the last at the
                // end; a one-name array sends that message twice.
                if (a.m_clipStart >= 0f) { a.m_clipStart = -1f; a.gameObject.SendMessage(ClipEvents[0], SendMessageOptions.DontRequireReceiver); }
                if (Time.time + 1e-5f >= a.m_clipEnd) { s_playing.Remove(a); a.gameObject.SendMessage(ClipEvents[ClipEvents.Length - 1], SendMessageOptions.DontRequireReceiver); }
            }
        }
        public void ResetTrigger(string name) { m_params.Remove(StringToHash(name)); }
        public void ResetTrigger(int id) { m_params.Remove(id); }
        public bool IsParameterControlledByCurve(string name) { return false; }
        public void Play(string stateName) { Play(StringToHash(stateName), -1, 0f); }
        public void Play(string stateName, int layer) { Play(StringToHash(stateName), layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName), layer, normalizedTime); }
        public void Play(int stateNameHash) { Play(stateNameHash, -1, 0f); }
        public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, 0f); }
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            StartClip();
            int l = Math.Max(0, layer);
            m_layerState[l] = stateNameHash;
            // normalizedTime is taken as seconds already played and an infinite value as zero;
            // Unity reads it as a fraction of the clip, with a default of negative infinity that
            // keeps the current time. Layer -1 becomes layer 0 here.
            m_layerStart[l] = Time.time - (float.IsInfinity(normalizedTime) ? 0 : normalizedTime);
        }
        public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = 0f) { Play(stateName, layer, fixedTime); }
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
        public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName, layer); }
        public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) { Play(stateName, layer, normalizedTime); }
        public void CrossFade(int stateHashName, float transitionDuration, int layer = -1, float normalizedTime = 0f) { Play(stateHashName, layer, normalizedTime); }
        public void CrossFadeInFixedTime(string stateName, float transitionDuration) { Play(stateName); }
        public void CrossFadeInFixedTime(string stateName, float transitionDuration, int layer) { Play(stateName, layer); }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            m_layerState.TryGetValue(layerIndex, out int h);
            float start = m_layerStart.TryGetValue(layerIndex, out var s) ? s : 0f;
            // Elapsed seconds times speed over a fixed length of 1, so it keeps growing past 1:
            // played at 2.0 and read at 2.5 with speed 2, it gives 1.0. Unity divides by the
            // clip's length.
            return new AnimatorStateInfo { m_hash = h, m_time = (Time.time - start) * speed, m_length = 1f };
        }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) { return new AnimatorClipInfo[0]; }
        public bool IsInTransition(int layerIndex) { return false; }
        public bool HasState(int layerIndex, int stateID) { return true; }
        public int GetLayerIndex(string layerName) { return 0; }
        public string GetLayerName(int layerIndex) { return "Base Layer"; }
        public float GetLayerWeight(int layerIndex) { return 1f; }
        public void SetLayerWeight(int layerIndex, float weight) { }
        public void Update(float deltaTime) { }
        public void Rebind() { m_params.Clear(); m_layerState.Clear(); }
        public void StopPlayback() { }
        public void StartPlayback() { }
        public Transform GetBoneTransform(HumanBodyBones humanBoneId) { return null; }
        public void SetLookAtPosition(Vector3 lookAtPosition) { }
        public void SetLookAtWeight(float weight) { }
    }
    public partial class Avatar : Object { public bool isValid { get { return true; } } public bool isHuman { get { return true; } } }
    public enum HumanBodyBones { Hips, LeftUpperLeg, RightUpperLeg, LeftLowerLeg, RightLowerLeg, LeftFoot, RightFoot, Spine, Chest, Neck, Head, LeftShoulder, RightShoulder, LeftUpperArm, RightUpperArm, LeftLowerArm, RightLowerArm, LeftHand, RightHand }
    public abstract partial class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }
    public partial class AudioSource : Behaviour
    {
        bool m_playing;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }
        public int timeSamples { get; set; }
        public float spatialBlend { get; set; }
        public int priority { get; set; } = 128;
        public float panStereo { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }
        public bool ignoreListenerPause { get; set; }
        public bool isPlaying { get { return m_playing; } }
        /// <summary>
        /// isPlaying stays true until Stop or Pause, even with no clip or after a non-looping clip
        /// would have ended; Unity clears it at the clip's end and never sets it without a clip.
        /// </summary>
        public void Play() { m_playing = true; }
        public void Play(ulong delay) { m_playing = true; }
        public void PlayDelayed(float delay) { m_playing = true; }
        public void PlayScheduled(double time) { m_playing = true; }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { m_playing = false; }
        public void Pause() { m_playing = false; }
        /// <summary>
        /// Does nothing, so isPlaying stays false after a Pause; Unity resumes playback.
        /// </summary>
        public void UnPause() { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }
    public partial class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
    public sealed partial class AudioSettings
    {
        public static double dspTime { get { return Time.realtimeSinceStartup; } }
        public static int outputSampleRate { get; set; } = 44100;
    }
}
