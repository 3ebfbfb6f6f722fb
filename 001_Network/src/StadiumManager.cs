/*
 * Keeps at most one stadium GameObject in static fields so callers share it. InstantiateStadium
 * picks an id (random when not positive) and reuses the current object if the id matches.
 * Otherwise it destroys the old object and builds one from the local asset bundle, or an empty
 * GameObject with the prefab name when the bundle or prefab is missing. Random ids come from the
 * distinct positive stadium_type values in the club level master.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// スタジアムのモデル（試合、ミニゲーム、カットシーンで一つを共有する）
/// モデルはアセットバンドル model_stadium{id} の Stadium{id}。バンドルが無ければ空のオブジェクトを置く
/// スタジアムの種類（id）はクラブレベルの stadium_type
/// </summary>
public static class StadiumManager
{
    private static readonly string BUNDLE_NAME = "model_stadium{0}";
    private static readonly string PREFAB_NAME = "Stadium{0}";

    private static GameObject s_stadiumObj = null;
    private static int s_stadiumId = 0;

    /// <summary>
    /// スタジアムを置く。idが0以下ならランダムに選んでidに返す。同じスタジアムが置いてあればそれを表示する
    /// </summary>
    public static void InstantiateStadium(ref int stadium_id)
    {
        if (stadium_id <= 0)
        {
            // Chooses from all levels. This can still return 0 when no row has a stadium type, and
            // then bundle and prefab names are built with 0.
            stadium_id = GetRandomStadiumId(false);
        }
        // Example: placing id 3 twice only reactivates the first object on the second call.
        if (s_stadiumObj != null && s_stadiumId == stadium_id)
        {
            s_stadiumObj.SetActive(true);
            return;
        }
        // Object.Destroy takes effect at the end of the frame, so the old and new objects both
        // exist until then.
        DestroyStadium();

        string prefab_name = string.Format(PREFAB_NAME, stadium_id);
        GameObject prefab = null;
        AssetBundle bundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(string.Format(BUNDLE_NAME, stadium_id));
        if (bundle != null)
        {
            prefab = bundle.LoadAsset(prefab_name, typeof(GameObject)) as GameObject;
        }
        s_stadiumObj = (prefab != null) ? Object.Instantiate(prefab) : new GameObject(prefab_name);
        s_stadiumId = stadium_id;
    }

    public static GameObject GetStadiumObj()
    {
        return s_stadiumObj;
    }

    public static void SetActive(bool active)
    {
        if (s_stadiumObj != null)
        {
            s_stadiumObj.SetActive(active);
        }
    }

    public static void DestroyStadium()
    {
        if (s_stadiumObj != null)
        {
            Object.Destroy(s_stadiumObj);
        }
        s_stadiumObj = null;
        // Resetting the id to 0 means no later call can match a destroyed stadium.
        s_stadiumId = 0;
    }

    /// <summary>
    /// クラブレベルのスタジアムから一つを選ぶ（無ければ0）
    /// </summary>
    /// <param name="is_reached_only">trueならユーザーのクラブレベルまでに開放されたスタジアムから選ぶ</param>
    public static int GetRandomStadiumId(bool is_reached_only)
    {
        // int.MaxValue means no level limit, which also applies when user data is missing.
        int user_level = int.MaxValue;
        if (is_reached_only && GameStateManager.mUserData.mValue != null)
        {
            user_level = GameStateManager.mUserData.mValue.level;
        }
        List<int> stadiums = new List<int>();
        foreach (ClubLevelData data in ClubLevelDataManager.AllData)
        {
            // Removes duplicates. Example: stadium types 1,1,2,0,3 across levels give [1,2,3],
            // each equally likely.
            if (data.level <= user_level && data.stadium_type > 0 && !stadiums.Contains(data.stadium_type))
            {
                stadiums.Add(data.stadium_type);
            }
        }
        if (stadiums.Count == 0)
        {
            return 0;
        }
        return stadiums[Random.Range(0, stadiums.Count)];
    }
}
