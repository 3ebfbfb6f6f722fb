/*
 * Routes Unity's Social API to a Google Play Games bridge written as an Android Java class and
 * reached through AndroidJavaObject calls. GpgPlugin.SignIn installs GpgPluginPlatform as
 * Social.Active and then authenticates its GpgLoginUser, whose result comes back through runnables
 * that the Java side invokes. Achievement data is fetched as a JSON string, parsed by JsonUtility
 * into GpgAchievementJSONArray, cached in GpgBridge and indexed by id. Each JSON object lazily
 * wraps itself once as a GpgAchievement and once as a GpgAchievementDescription, and both wrappers
 * read its fields live. Leaderboard and score members are empty or return null, and friend loading
 * reports false or does nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Miladex.GpgPlugin;
using System;
using UnityEngine.SocialPlatforms;
using Range = UnityEngine.SocialPlatforms.Range;

public class GpgPlugin : MonoBehaviour
{
    private static GpgPlugin s_instance;

    /// <summary>
    /// Creates a GameObject named GpgPlugin on first call; it is not marked DontDestroyOnLoad, and
    /// Unity's null check on a destroyed component is true, so the next call after a scene unload
    /// builds a new one.
    /// </summary>
    public static GpgPlugin GetInstance()
    {
        if(s_instance == null)
        {
            s_instance = new GameObject("GpgPlugin").AddComponent<GpgPlugin>();
        }

        return s_instance;
    }

    public void SignIn(System.Action<bool> callback)
    {
        // Activate must come first so that Social.localUser resolves to the GpgLoginUser of
        // GpgPluginPlatform and authentication goes through the bridge.
        GpgPluginPlatform.Instance.Activate();
        Social.localUser.Authenticate(callback);
    }
    public void LogIn(System.Action<bool> callback)
    {
        // Does not call Activate, so it reaches the bridge only if SignIn or another Activate call
        // has already set Social.Active.
        Social.localUser.Authenticate(callback);
    }

    public void ShowAchievementUI()
    {
        // Login state is asked of the Java bridge on each call; when not connected the UI is not
        // shown.
        if (!GetIsLogin())
        {
            return;
        }

        Social.ShowAchievementsUI();
    }

    public void ReportProgress(string achievementId, bool isClear, System.Action<bool> callback)
    {
        // A cleared flag becomes 100 and anything else 0; through Social this reaches
        // GpgPluginPlatform.ReportProgress, which looks the achievement up by id first.
        Social.ReportProgress(achievementId, isClear ? 100 : 0.0, callback);
    }

    public void LoadAchievements(System.Action<IAchievement[]> callback)
    {
        // When not logged in the method returns without invoking the callback, so a caller waiting
        // on it gets no result.
        if (!GetIsLogin())
        {
            return;
        }

        Social.LoadAchievements(callback);
    }

    public void LoadAchievementDescriptions(System.Action<IAchievementDescription[]> callback)
    {
        if (!GetIsLogin())
        {
            return;
        }

        Social.LoadAchievementDescriptions(callback);
    }

    public bool GetIsLogin()
    {
        // Makes a JNI call every time; no login flag is cached on the C# side.
        return GpgBridge.IsConnected();
    }

    public void ProcessAuthenticate(bool success)
    {

    }

    public void OnApplicationPause(bool pauseStatus)
    {
    }
}

namespace Miladex.GpgPlugin
{
    /// <summary>
    /// Live view over a shared GpgAchievementJSONObject: getters read the JSON object directly, so
    /// a change made through the array or another wrapper shows here. Without a root the getters
    /// return not completed, hidden, a null id and 0 percent.
    /// </summary>
    public class GpgAchievement : IAchievement
    {
        private GpgAchievementJSONObject m_rootObject;

        public bool completed
        {
            get
            {
                if(m_rootObject == null)
                {
                    return false;
                }
                return m_rootObject.completed;
            }
            private set
            {
                m_rootObject.completed = value;
            }
        }

        public bool hidden
        {
            get
            {
                if(m_rootObject == null)
                {
                    return true;
                }
                return m_rootObject.hidden;
            }
            private set
            {
                m_rootObject.hidden = value;
            }
        }

        public string id
        {
            get
            {
                if(m_rootObject == null)
                {
                    return null;
                }
                return m_rootObject.id;
            }
            set
            {
                m_rootObject.id = value;
            }
        }

        // 達成日時を取得する。値がない場合はエポック時刻を返す。
        public DateTime lastReportedDate
        {
            get
            {
                // The stamp is read as milliseconds from this epoch; for example 86,400,000 gives
                // the epoch plus one day.
                DateTime epochTime = new DateTime(1970, 1, 1, 0, 0, 0);
                // A negative stamp is treated as never reported and also yields the epoch itself,
                // as does a stamp of 0.
                if (m_rootObject == null || m_rootObject.lastReportedDateTimeStamp < 0)
                {
                    return epochTime;
                }
                return epochTime.AddMilliseconds(m_rootObject.lastReportedDateTimeStamp);
            }
            private set
            {
                m_rootObject.lastReportedDateTimeStamp = value.Ticks;
            }
        }

        public double percentCompleted
        {
            get
            {
                if(m_rootObject == null)
                {
                    return 0.0;
                }
                return m_rootObject.percentCompleted;
            }
            // Unlike the getter this does not check for a missing root;
            // GpgPluginPlatform.ReportProgress sets it only after the id matched, which a
            // root-less wrapper with its null id cannot do for a non-null id.
            set
            {
                m_rootObject.percentCompleted = value;
            }
        }

        public GpgAchievement(GpgAchievementJSONObject root)
        {
            m_rootObject = root;
        }

        /// <summary>
        /// Root-less instance used as the not-found result, so every getter returns its default.
        /// </summary>
        public GpgAchievement()
        {
        }

        public void SetAchievementDescription(GpgAchievementJSONObject rootObject)
        {
            m_rootObject = rootObject;
        }

        public void ReportProgress(Action<bool> callback)
        {
            // Fails at once when there is no id, as for the empty not-found wrapper.
            if (string.IsNullOrEmpty(id))
            {
                callback(false);
                return;
            }
            // The bridge receives -1 as the score whatever percentCompleted holds; the callback
            // then gets true once the Java side runs the runnable.
            GpgBridge.ReportProgress(id, -1, callback);
		}
    }

    /// <summary>
    /// Same live-view pattern as GpgAchievement, plus an image that LoadImage downloads from
    /// imageUrl and UnloadTexture releases.
    /// </summary>
    public class GpgAchievementDescription : IAchievementDescription
    {
        /// <summary>
        /// Starts at TextureState's default value; it becomes NOTHING only when built with an empty
        /// imageUrl and UNLOAD after UnloadTexture, and LoadImage leaves it unchanged.
        /// </summary>
        private TextureState m_textureState;
        private Texture2D m_image;          //!< アチーブメントのイメージ

        private GpgAchievementJSONObject m_rootObject;

        public string achievedDescription
        {
            get
            {
                if(m_rootObject == null)
                {
                    return null;
                }
                return m_rootObject.achievedDescription;
            }
            private set
            {
                m_rootObject.achievedDescription = value;
            }
        }

        public bool hidden
        {
            get
            {
                if(m_rootObject == null)
                {
                    return true;
                }
                return m_rootObject.hidden;
            }
            private set
            {
                m_rootObject.hidden = value;
            }
        }

        public string id
        {
            get
            {
                if(m_rootObject == null)
                {
                    return null;
                }
                return m_rootObject.id;
            }
            set
            {
                m_rootObject.id = value;
            }
        }

        public string imageUrl
        {
            get
            {
                if(m_rootObject == null)
                {
                    return null;
                }
                return m_rootObject.imageUrl;
            }
            set
            {
                m_rootObject.imageUrl = value;
            }
        }

        public int points
        {
            get
            {
                if(m_rootObject == null)
                {
                    return 0;
                }
                return m_rootObject.points;
            }
            private set
            {
                m_rootObject.points = value;
            }
        }

        public string title
        {
            get
            {
                if(m_rootObject == null)
                {
                    return null;
                }
                return m_rootObject.title;
            }
            private set
            {
                m_rootObject.title = value;
            }
        }

        public string unachievedDescription
        {
            get
            {
                if(m_rootObject == null)
                {
                    return null;
                }
                return m_rootObject.unachievedDescription;
            }
            private set
            {
                m_rootObject.unachievedDescription = value;
            }
        }

        public Texture2D image
        {
            get
            {
                return m_image;
            }
        }

        public GpgAchievementDescription(GpgAchievementJSONObject root)
        {
            m_rootObject = root;

            // A null root lands here too, because imageUrl then returns null.
            if(string.IsNullOrEmpty(imageUrl))
            {
                m_textureState = TextureState.NOTHING;
            }
        }

        public GpgAchievementDescription()
        {
        }

        public TextureState GetTextureState()
        {
            return m_textureState;
        }

        // アチーブメントのイメージを読込
        public IEnumerator LoadImage(System.Action<Texture2D> callback = null)
        {
            // Runs as a coroutine and must be started with StartCoroutine; the WWW is disposed
            // only after the callback has received the texture.
            using (WWW www = new WWW(imageUrl))
            {
                yield return www;
                m_image = www.texture;
                if (callback != null)
                {
                    callback.Invoke(m_image);
                }
            }
        }

        // アチーブメントの画像をアンロード
        public void UnloadTexture()
        {
            // Drops the reference only; the Texture2D object itself is not destroyed here.
            m_image = null;
            m_textureState = TextureState.UNLOAD;
        }
    }

    /// <summary>
    /// JsonUtility fills the public achievements array from the bridge JSON; the private dictionary
    /// is not serialized and is built later by IndexingAchievement.
    /// </summary>
    [System.Serializable]
    public class GpgAchievementJSONArray
    {
        public GpgAchievementJSONObject[] achievements;
        private Dictionary<string, GpgAchievementJSONObject> m_achievementsDic;

        public IAchievement[] GetAchievements()
        {
            // Each element comes from its JSON object's cached wrapper, so repeated calls return
            // the same GpgAchievement instances.
            IAchievement[] ret = new IAchievement[achievements.Length];
            for (int i = 0; i < ret.Length; ++i)
            {
                ret[i] = achievements[i].GetAchievement();
            }
            // Indexing here lets a later GetAchievement(id) use the dictionary without a separate
            // call.
            IndexingAchievement();
            return ret;
        }

        public IAchievementDescription[] GetAchievementDescriptioins()
        {
            IAchievementDescription[] ret = new IAchievementDescription[achievements.Length];
            for (int i = 0; i < ret.Length; ++i)
            {
                ret[i] = achievements[i].GetAchievementDescription();
            }
            IndexingAchievement();
            return ret;
        }

        // DictionaryへのIndexing
        internal void IndexingAchievement()
        {
            // Built only once; objects added to achievements after that are not in the dictionary.
            if (m_achievementsDic != null)
            {
                return;
            }
            m_achievementsDic = new Dictionary<string, GpgAchievementJSONObject>();
            for (int i = 0; i < achievements.Length; ++i)
            {
                GpgAchievementJSONObject achievementJson = achievements[i];
                // The indexer keeps the last object when two share an id instead of throwing; a
                // null id throws ArgumentNullException.
                m_achievementsDic[achievementJson.id] = achievementJson;
            }
        }

        // アチーブメントの取得
        public IAchievement GetAchievement(string id)
        {
            GpgAchievementJSONObject achievement;
            // Needs IndexingAchievement to have run first; an unknown id returns a new root-less
            // wrapper rather than null, so callers read default values.
            if(!m_achievementsDic.TryGetValue(id, out achievement))
            {
                return emptyAchievement;
            }
            return m_achievementsDic[id].GetAchievement();
        }

        // アチーブメントの説明取得
        public IAchievementDescription GetAchievementDescription(string id)
        {
            GpgAchievementJSONObject achievement;
            if(!m_achievementsDic.TryGetValue(id, out achievement))
            {
                return emptyAchievementDescription;
            }
            return m_achievementsDic[id].GetAchievementDescription();
        }

        private IAchievement emptyAchievement
        {
            get
            {
                // Builds a new root-less object on each read, so not-found results are never
                // shared between callers.
                GpgAchievement ret = new GpgAchievement();
                return ret;
            }
        }

        private IAchievementDescription emptyAchievementDescription
        {
            get
            {
                GpgAchievementDescription ret = new GpgAchievementDescription();
                return ret;
            }
        }
    }

    /// <summary>
    /// Field names must match the keys in the bridge JSON for JsonUtility to fill them;
    /// lastReportedDateTimeStamp is read as milliseconds since the Unix epoch.
    /// </summary>
    [System.Serializable]
    public class GpgAchievementJSONObject
    {
        public bool completed;
        public bool hidden;
        public string id;
        public long lastReportedDateTimeStamp;
        public double percentCompleted;

        public string achievedDescription;
        public string imageUrl;
        public int points;
        public string title;
        public string unachievedDescription;

        /// <summary>
        /// Not serialized; each holds the one wrapper of its kind that belongs to this JSON object.
        /// </summary>
        private GpgAchievement m_achievement;
        private GpgAchievementDescription m_achievementDescription;

        public GpgAchievement GetAchievement()
        {
            if(m_achievement == null)
            {
                m_achievement = new GpgAchievement(this);
            }
            return m_achievement;
        }

        public GpgAchievementDescription GetAchievementDescription()
        {
            if(m_achievementDescription == null)
            {
                m_achievementDescription = new GpgAchievementDescription(this);
            }
            return m_achievementDescription;
        }
    }

    /// <summary>
    /// Static JNI layer: each method fetches the Java singleton through getInstance and disposes
    /// that reference when its using block ends. C# callbacks are wrapped in AndroidJavaRunnable so
    /// the Java side can invoke them.
    /// </summary>
    public static class GpgBridge
    {
        #region Fields

        /// <summary>
        /// Holds the first parsed achievement list; nothing here clears it, so once it is set every
        /// later request is served from it without a new fetch.
        /// </summary>
        private static GpgAchievementJSONArray s_achievement;

        #endregion

        // ログイン
        public static void Login(Action onConnected, Action onCancel, Action onFailure)
        {
            using(AndroidJavaObject gpgBridge = getInstance())
            {
                AndroidJavaRunnable onConnectedDelegate = new AndroidJavaRunnable(onConnected);
                AndroidJavaRunnable onCancelDelegate = new AndroidJavaRunnable(onCancel);
                AndroidJavaRunnable onFailureDelegate = new AndroidJavaRunnable(onFailure);

                // The three outcomes map to three runnables, which GpgLoginUser turns into a
                // single bool.
                gpgBridge.Call("login", onConnectedDelegate, onCancelDelegate, onFailureDelegate);
            }
        }

        // ログアウト
        public static void Logout(Action callback)
        {
            using(AndroidJavaObject gpgBridge = getInstance())
            {
                gpgBridge.Call("logout", new AndroidJavaRunnable(callback));
            }
        }

        // アチーブメント画面を開く
        public static void ShowAchievement()
        {
            using (AndroidJavaObject gpgBridge = getInstance())
            {
                gpgBridge.Call("showAchievement");
            }
        }

        // ログイン中であるか調べる
        public static bool IsConnected()
        {
            bool ret = false;
            using(AndroidJavaObject plugin = getInstance())
            {
                ret = plugin.Call<bool>("isConnected");
            }
            return ret;
        }

        private static AndroidJavaObject getInstance()
        {
            // Passes Unity's current activity to the Java getInstance factory; the helper Java
            // classes are released here, but the caller owns and disposes the returned object.
            using(AndroidJavaClass pluginClass = new AndroidJavaClass("jp.co.miladex.gpgbridge.GpgBridge"))
            using(AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                return pluginClass.CallStatic<AndroidJavaObject>("getInstance", activity);
            }
        }

        private static void getAchievementAll(System.Action<GpgAchievementJSONArray> callback)
        {
            using(AndroidJavaObject gpgBridge = getInstance())
            {
                // Two steps: Java loads the list and then runs this runnable, which calls back
                // into the bridge for the JSON string and parses it.
                gpgBridge.Call("getAchievementList", new AndroidJavaRunnable(() =>
                    {
                        using (AndroidJavaObject bridge = getInstance())
                        {
                            string s = bridge.Call<string>("getAchievementArray");
                            GpgAchievementJSONArray json = UnityEngine.JsonUtility.FromJson<GpgAchievementJSONArray>(s);
                            callback(json);
                        }
                    }));
            }
        }

        // アチーブメント情報の取得
        public static void GetAchievements(System.Action<IAchievement[]> callback)
        {
            // With a cached list the callback runs synchronously, without touching Java.
            if (s_achievement != null)
            {
                callback(s_achievement.GetAchievements());
                return;
            }

            getAchievementAll((json) =>
                {
                    // Two overlapping first requests can both arrive here; only the first result
                    // is cached, but each caller gets the array from its own fetch.
                    if (s_achievement == null)
                    {
                        s_achievement = json;
                    }
                    // GetAchievements indexes json as well, so the IndexingAchievement call after
                    // it returns at once.
                    callback(json.GetAchievements());
                    json.IndexingAchievement();
                });
        }

        // アチーブメントの説明情報を取得
        public static void GetAchievementDescriptions(System.Action<IAchievementDescription[]> callback)
        {
            if (s_achievement != null)
            {
                callback(s_achievement.GetAchievementDescriptioins());
                return;
            }
            getAchievementAll((json) =>
            {
                if (s_achievement == null)
                {
                    s_achievement = json;
                }
                callback(json.GetAchievementDescriptioins());
                // Building the descriptions has indexed the array already, so this call does nothing.
                json.IndexingAchievement();
            });
        }

        // IDより、アチーブメントオブジェクト取得
        public static void GetAchievement(string id, System.Action<IAchievement> callback)
        {
            // GetAchievements is used only to make sure s_achievement is loaded; the id is then
            // looked up in the cached array, and an unknown id yields a root-less wrapper.
            GetAchievements((achievement) => { callback(s_achievement.GetAchievement(id)); });
        }

        // IDより、アチーブメントの説明情報を取得
        public static void GetAchievementDescription(string id, System.Action<IAchievementDescription> callback)
        {
            // Same pattern as GetAchievement, returning the description wrapper or an empty one
            // for an unknown id.
            GetAchievementDescriptions((achievement) => { callback(s_achievement.GetAchievementDescription(id)); });
        }

        // アチーブメントの獲得スコア正の報告
        public static void ReportProgress(string id, int score, System.Action<bool> callback)
        {
            using (AndroidJavaObject gpgBridge = getInstance())
            {
                // The callback always receives true once Java runs the runnable; no failure path
                // exists on this side.
                gpgBridge.Call("reportProgress", id, score, new AndroidJavaRunnable(() =>
                {
					callback(true);
                }));
            }
        }
    }

    /// <summary>
    /// Auto-property shell that satisfies ILeaderboard; LoadScores never invokes its callback and
    /// nothing here talks to the bridge.
    /// </summary>
    public class GpgLeaderBoard : ILeaderboard
    {
        public string id { get; set; }
        public bool loading { get; private set; }
        public IScore localUserScore { get; private set; }
        public uint maxRange { get; private set; }
        public Range range { get; set; }
        public IScore[] scores { get; private set; }
        public TimeScope timeScope { get; set; }
        public string title { get; private set; }
        public UserScope userScope { get; set; }
        public void LoadScores(Action<bool> callback){}
        public void SetUserFilter(string[] userIDs){}
    }

    public class GpgLoginUser : GpgUser, ILocalUser
    {
        public bool authenticated { get; private set; }
        public IUserProfile[] friends { get; private set; }
        public bool underage { get; private set; }

        /// <summary>
        /// Connected sets authenticated and passes true; cancel and failure both pass false.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            GpgBridge.Login(
                () =>
                {
                    // authenticated is set only when a callback was supplied, so a successful
                    // login with a null callback leaves it false.
                    if(callback != null)
                    {
                        authenticated = true;
                        callback(true);
                    }
                }, 
                () =>
                {
                    if(callback != null)
                    {
                        callback(false);
                    }
                },
                () =>
                {
                    if(callback != null)
                    {
                        callback(false);
                    }
                }
            );
        }

        public void Authenticate(Action<bool, string> callback)
        {
            Authenticate((bool_param) =>
                {
                    // The string argument is always empty.
                    callback(bool_param, string.Empty);
                });
        }

        public void LoadFriends(Action<bool> callback)
        {
            // Friends are not supported; the callback always receives false.
            callback(false);
        }
    }

    /// <summary>
    /// ISocialPlatform that Activate installs as Social.Active; achievement calls forward to
    /// GpgBridge, and the leaderboard, score, user and friend methods are empty or return null or
    /// false.
    /// </summary>
    public class GpgPluginPlatform : ISocialPlatform
    {
        private static GpgPluginPlatform s_instance;

        public ILocalUser localUser
        {
            get;
            private set;
        }

        public static GpgPluginPlatform Instance
        {
            get
            {
                // Builds the singleton together with a new GpgLoginUser, so Social.localUser is
                // usable right after Activate.
                if(s_instance == null)
                {
                    s_instance = new GpgPluginPlatform();
                    s_instance.localUser = new GpgLoginUser();
                }
                return s_instance;
            }
        }

        /// <summary>
        /// This constructor leaves localUser null; only the Instance getter assigns it.
        /// </summary>
        public GpgPluginPlatform()
        {
        }

        public void Authenticate(ILocalUser user, Action<bool> callback)
        {
            if(user == null)
            {
                // execCallback accepts a null callback, so a null user with no callback just
                // returns.
                execCallback(callback, false);
                return;
            }

            // Replaces localUser with the given user before authenticating it.
            localUser = user;
            user.Authenticate(callback);
        }

        public void Authenticate(ILocalUser user, Action<bool, string> callback)
        {
            Authenticate(user,
                (bool_param) =>
                {
                    callback(bool_param, string.Empty);
                });
        }

        public void Activate()
        {
            Social.Active = Instance;
        }

        public IAchievement CreateAchievement()
        {
            // Social.CreateAchievement therefore yields null on this platform.
            return null;
        }

        public ILeaderboard CreateLeaderboard()
        {
            return null;
        }

        public bool GetLoading(ILeaderboard board)
        {
            return false;
        }

        public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
        {
            GpgBridge.GetAchievementDescriptions(callback);
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            GpgBridge.GetAchievements(callback);
        }

        public void LoadFriends(ILocalUser user, Action<bool> callback)
        {
        }

        public void LoadScores(ILeaderboard board, Action<bool> callback)
        {   
        }

        public void LoadScores(string leaderboardID, Action<IScore[]> callback)
        {    
        }

        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            // Loads or reuses the cached list, then looks the id up there.
            GpgBridge.GetAchievement(achievementID, (achievement) => 
            {
                // An unknown id such as x gives a root-less wrapper whose id is null, which
                // differs from x, so the callback receives false.
                if(achievement.id != achievementID)
                {
                    callback(false);
                    return;
                }
                // Stores the progress on the shared JSON object before reporting;
                // GpgPlugin.ReportProgress only ever passes 100 or 0 here.
                achievement.percentCompleted = progress;
                achievement.ReportProgress(callback);
            });
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
        }

        public void ShowAchievementsUI()
        {
            GpgBridge.ShowAchievement();
        }

        public void ShowLeaderboardUI()
        {
        }

        private void execCallback(Action<bool> callback, bool arg)
        {
            if(callback != null)
            {
                callback(arg);
            }
        }
    }

    /// <summary>
    /// Value holder for IScore; ReportScore does nothing and never calls back.
    /// </summary>
    public class GpgScore : IScore
    {
        public GpgScore(System.DateTime date, string formattedValue, string leaderboardID, int rank, string userID, long value)
        {
            this.date = date;
            this.formattedValue = formattedValue;
            this.leaderboardID = leaderboardID;
            this.rank = rank;
            this.userID = userID;
            this.value = value;
        }
        public DateTime date { get; private set; }
        public string formattedValue { get; private set; }
        public string leaderboardID { get; set; }
        public int rank { get; private set; }
        public string userID { get; private set; }
        public long value { get; set; }
        public void ReportScore(Action<bool> callback)
        {
        }
    }

    /// <summary>
    /// Every setter is protected, and GpgLoginUser assigns none of these, so its profile fields
    /// stay at their defaults.
    /// </summary>
    public class GpgUser : IUserProfile
    {
        public string id { get; protected set; }
        public Texture2D image { get; protected set; }
        public bool isFriend { get; protected set; }
        public UserState state { get; protected set; }
        public string userName { get; protected set; }
    }
}
