/*
 * Static helpers shared by UI screens. They turn counts and ranks into display text, put textures
 * onto Image or RawImage components, choose date and time format strings, map the OS language to a
 * supported one, decide whether a player may be traded, trim names and resolve substitute ids.
 * Most values come from GameConstantDataManager and TextDataManager lookups, with hard-coded
 * fallbacks when a key is missing or its text is empty. Every image setter loads a texture from
 * Resources, an item's icon or a local asset bundle, then hands it to ChangeImage. Several setters
 * also have a dictionary overload that goes through SetImageByDict, so a texture loaded once per
 * id is reused.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class GameCommonManager : MonoBehaviour
{
    /// <summary>
    /// NUM is the count of real counter types and is not itself a counter; getCounterStopData has
    /// no case for it, so it leaves the default maximum of 1.
    /// </summary>
    public enum CounterType
    {
        MONEY = 0,      // 所持金
        GAME_POINT,     // PP
        MEDAL,          // メダル
        GUILD_POINT,    // GP
        RAID,           // レイド

        NUM
    }

    private static string CREATE_OBJECT_NAME;

    /// <summary>
    /// Indexed by the integer value of a PositionId; index 0 is empty, so the Resources load for it
    /// yields no texture.
    /// </summary>
    public static string[] mPositionTextureName = new string[]
    {
        "",
        "Common/Window/Position00",           // No.0:ゴールキーパー
        "Common/Window/Position01",           // No.1:ディフェンダー
        "Common/Window/Position02",           // No.2:ミッドフィルダー
        "Common/Window/Position03"            // No.3:フォワード
    };

    /// <summary>
    /// Indexed directly by rarity id; SetRareStarImage accepts only ids 1 to 7, which matches the
    /// seven non-empty entries after the empty slot 0.
    /// </summary>
    public static string[] mRareStarTextureName = new string[]
    {
        "",
        "Common/GUI/Icon/IconRare/IconRare_1",    // No.0:☆
        "Common/GUI/Icon/IconRare/IconRare_2",    // No.1:☆☆
        "Common/GUI/Icon/IconRare/IconRare_3",    // No.2:☆☆☆
        "Common/GUI/Icon/IconRare/IconRare_4",    // No.3:☆☆☆☆
        "Common/GUI/Icon/IconRare/IconRare_5",    // No.4:☆☆☆☆☆
        "Common/GUI/Icon/IconRare/IconRare_6",    // No.5:☆☆☆☆☆+
        "Common/GUI/Icon/IconRare/IconRare_7",    // No.6:☆☆☆☆☆+
    };

    // ランキング順位のアイコン
    public readonly static string[] mRankIconTextureName = new string[]
    {
        "Common/Window/RankingIcon00",       // No.0:1位用
        "Common/Window/RankingIcon01",       // No.1:2位用
        "Common/Window/RankingIcon02",       // No.2:3位用
        "Common/Window/RankingIconBase"      // No.3:4位以下用
    };

    // ロックボタンのアイコン
    public readonly static string    mProtectButtonOnImageName = "Common/Player/Sprite/star_on";
    /// <summary>
    /// SetProtectButtonImage loads the on image when the player is protected and the off image
    /// otherwise.
    /// </summary>
    public readonly static string    mProtectButtonOffImageName = "Common/Player/Sprite/star_off";

    // システム言語切り替えリスト
    private static readonly SystemLanguageParam[] m_systemLanguageList = new SystemLanguageParam[]
    {
        new SystemLanguageParam(SystemLanguage.Japanese,   DataBase.Language.JA,      "ja"),
        new SystemLanguageParam(SystemLanguage.Chinese,    DataBase.Language.ZH_HK,   "zh_hk"),
        new SystemLanguageParam(SystemLanguage.English,    DataBase.Language.EN,      "en"),
        new SystemLanguageParam(SystemLanguage.French,     DataBase.Language.FR,      "fr"),
        new SystemLanguageParam(SystemLanguage.German,     DataBase.Language.DE,      "de"),
        new SystemLanguageParam(SystemLanguage.Italian,    DataBase.Language.IT,      "it"),
        new SystemLanguageParam(SystemLanguage.Spanish,    DataBase.Language.ES,      "es"),
        new SystemLanguageParam(SystemLanguage.Portuguese, DataBase.Language.PT,      "pt"),
        new SystemLanguageParam(SystemLanguage.Thai,       DataBase.Language.TH,      "th"),
        new SystemLanguageParam(SystemLanguage.Turkish,    DataBase.Language.TR,      "tr"),
        new SystemLanguageParam(SystemLanguage.Polish,     DataBase.Language.PL,     "pl"),
    };
    /// <summary>
    /// Index into m_systemLanguageList, not a language value, so reordering that list changes which
    /// language is the fallback.
    /// </summary>
    public static readonly int OTHER_LANGUAGE = 2;      // 対応言語にない場合は「英語」に

    // チュートリアルの文字
    public static readonly Color TRAINING_TEXT_COLOR_WHITE = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    public static readonly Color TRAINING_TEXT_COLOR_RED = new Color(1.0f, 0.0f, 0.0f, 1.0f);
    /// <summary>
    /// The green channel is 241 out of 255, written as a fraction because Color takes components in
    /// the 0 to 1 range.
    /// </summary>
    public static readonly Color TRAINING_TEXT_COLOR_YELLOW = new Color(1.0f, 241.0f / 255.0f, 0.0f, 1.0f);
    public static readonly Color SKILL_TEXT_COLOR_CYAN = new Color(0.0f, 1.0f, 1.0f, 1.0f);

    /// <summary>
    /// These four strings are ids looked up in GameConstantDataManager, not display text.
    /// </summary>
    public static readonly string LIMIT_SPECIALTY_SP        = "LIMIT_SPECIALTY_SP";     // トレードボタンロックを表示する特異スキル ※SPのレア度表示を行うので、比較用
    public static readonly string LIMIT_TRADE_RARLITY       = "LIMIT_TRADE_RARLITY";    // トレードボタンロックを表示するレアリティ
    public static readonly string SPECIALTIEY_ID_NONE       = "SPECIALTIEY_ID_NONE";    // 通常カードのid
    public static readonly string SPECIALTIEY_ID_SP         = "SPECIALTIEY_ID_SP";      // SPカードのid

    /// <summary>
    /// Name of the local asset bundle that SetDivisionImage tries before falling back to Resources.
    /// </summary>
    private static readonly string DIVITION_BUNDLE_NAME     = "divisions";

    private static string DIVISION_PATH = "Common/Window/";
    /// <summary>
    /// Composite format taking the division id padded to two digits, so id 3 becomes divbase03.
    /// </summary>
    private static string DIVISION_FILE_NAME = "divbase{0:D2}";

    /// <summary>
    /// Used as the sprite's pixels-per-unit only when the target Image has no sprite yet; otherwise
    /// the old sprite's value is kept.
    /// </summary>
    private static float DEFAULT_PIXELS_PER_UNIT = 100.0f;

    /// <summary>
    /// Ranks from 1 up to this value get their own icon, and every other rank uses the last entry
    /// of mRankIconTextureName. Since it is public and mutable, a larger value would index past
    /// that four-entry table.
    /// </summary>
    public static int           RANKING_ICON_BASE_BORDER = 3;  // ランキング順位アイコン(数字の)の対象外

    // 順位
    public static string GetRankString(int rank)
    {
        // Appends the localized suffix to the plain number, for example 22 becomes 22 followed by
        // the MSG_COMMON_T_RANK02_UNIT text.
        return rank + GetRankEndString(rank);
    }

    // 順位の単位
    public static string GetRankEndString(int rank)
    {
        string rankEndString = string.Empty;
        // "st"、"nd"、"rd"、"th"のルールがある
        int twoDecades = rank % 100;
        // Ranks whose last two digits are 11, 12 or 13 take the fourth suffix even though they end
        // in 1, 2 or 3: 111 gives RANK04, while 121 gives RANK01.
        if(twoDecades >= 11 && twoDecades <= 13)
        {
            rankEndString = TextDataManager.Change("MSG_COMMON_T_RANK04_UNIT");
        }
        else
        {
            // For negative ranks the remainder is negative, so none of 1, 2 or 3 match and the
            // fourth suffix is used.
            int units = rank % 10;
            if (units == 1)
            {
                rankEndString = TextDataManager.Change("MSG_COMMON_T_RANK01_UNIT");
            }
            else if (units == 2)
            {
                rankEndString = TextDataManager.Change("MSG_COMMON_T_RANK02_UNIT");
            }
            else if (units == 3)
            {
                rankEndString = TextDataManager.Change("MSG_COMMON_T_RANK03_UNIT");
            }
            else
            {
                rankEndString = TextDataManager.Change("MSG_COMMON_T_RANK04_UNIT");
            }
        }
        return rankEndString;
    }

    // カウンタ停止用データ
    private struct CounterStopData
    {
        /// <summary>
        /// Pairs the display maximum for a counter with whether an over-limit mark is appended when
        /// the count exceeds it.
        /// </summary>
        public CounterStopData(int max, bool over_mark)
        {
            mMax = max;
            mOverMark = over_mark;
        }
        public int  mMax;
        public bool mOverMark;
    }

    // カウンタ停止情報取得
    static CounterStopData getCounterStopData(CounterType type)
    {
        // Only MONEY and RAID set the over-limit mark; the other counters show the clamped maximum
        // on its own.
        string  id = string.Empty;
        bool    over_mark = false;
        switch(type)
        {
        case CounterType.MONEY:
            id = "MAX_MONEY";
            over_mark = true;
            break;
        case CounterType.GAME_POINT:
            id = "MAX_GAME_POINT";
            over_mark = false;
            break;
        case CounterType.MEDAL:
            id = "MAX_MEDAL";
            over_mark = false;
            break;
        case CounterType.GUILD_POINT:
            id = "MAX_GUILD_POINT";
            over_mark = false;
            break;
        case CounterType.RAID:
            id = "MAX_RAID_RESULTS";
            over_mark = true;
            break;
        default:
            break;
        }
        // Stays at 1 when the constant is not defined, so any count above 1 would then be shown as
        // 1.
        int     maximum = 1;
        if(GameConstantDataManager.ContainsId(id))
        {
            maximum = GameConstantDataManager.Get(id).intValue;
        }
        return  new CounterStopData(maximum, over_mark);
    }

    // カウンタ文字列
    public static string GetCounterString(CounterType type, int count)
    {
        // The value is clamped for display only. With a maximum of 999 and a count of 1200, MONEY
        // shows 999 plus the MSG_COMMON_T_NUMMAX text, while MEDAL shows just 999.
        string      counterString = count.ToString();
        CounterStopData     data = getCounterStopData(type);
        if(data.mMax < count)
        {
            counterString = data.mMax.ToString();
            if(data.mOverMark == true)
            {
                counterString += TextDataManager.Change("MSG_COMMON_T_NUMMAX");
            }
        }
        return counterString;
    }

    // texture変更
    public static bool ChangeImage(GameObject obj, Texture tex, bool is_delete)
    {
        // Returns true if an Image or a RawImage received the texture. Both components are handled
        // independently, so an object with both gets the texture on each. It does nothing and
        // returns false when obj or tex is null.
        bool ret = false;
        if (obj != null && tex != null)
        {
            // The RectTransform pivot becomes the new sprite's pivot, so the picture stays
            // anchored the same way as the component.
            RectTransform transform = obj.GetComponent<RectTransform>();
            UnityEngine.UI.Image image = obj.GetComponent<UnityEngine.UI.Image>();
            if (image)
            {
                float pixels_per_unit = DEFAULT_PIXELS_PER_UNIT;

                // The previous sprite supplies its pixels-per-unit, which keeps the replacement at
                // the same scale when Image uses native size.
                if (image.sprite != null)
                {
                    pixels_per_unit = image.sprite.pixelsPerUnit;

                    if (is_delete) 
                    {
                        // The old sprite's texture is unloaded before it is replaced, unless it is
                        // the new texture, so is_delete must be false whenever that texture is also
                        // held elsewhere, such as in a cache dictionary.
                        if (image.sprite.texture.GetInstanceID() != tex.GetInstanceID())
                        {
                            Resources.UnloadAsset(image.sprite.texture);
                        }
                        
                        // 名前が「ChangeImageObject」なら動的生成したものなので破棄する
                        if(string.Compare(image.sprite.name, "ChangeImageObject") == 0)
                        {
                            UnityEngine.Object.Destroy(image.sprite);
                        }
                    }
                }

                // Sprite.Create needs a Texture2D, and the sprite rectangle covers the whole
                // texture from its bottom-left corner.
                Texture2D          tex2d = tex as Texture2D;
                image.sprite = Sprite.Create(tex2d, new Rect(0,0, tex2d.width, tex2d.height), transform.pivot, pixels_per_unit);
                // This name marks the sprite as one built here, so a later call with is_delete
                // true destroys it instead of leaking a sprite per swap.
                image.sprite.name = "ChangeImageObject";
                ret = true;
            }
            // 上と排他
            UnityEngine.UI.RawImage raw_image = obj.GetComponent<UnityEngine.UI.RawImage>();
            // With is_delete true and the same texture already assigned, this returns true at once
            // without unloading or reassigning. Otherwise the old texture is unloaded before the
            // new one is set.
            if (raw_image)
            {
                if (raw_image.texture != null && is_delete)
                {
                    if (raw_image.texture.GetInstanceID() == tex.GetInstanceID())
                    {
                        return true;
                    }
                    Resources.UnloadAsset(raw_image.texture);
                    raw_image.texture = null;
                }
                raw_image.texture = tex;
                ret = true;
            }
        }
        return ret;
    }

    // Image破棄
    public static void ImageDestroy(GameObject obj)
    {
        // Unloads the textures behind the Image sprite and the RawImage, but leaves the Image's
        // sprite reference in place and only clears the RawImage texture field.
        if (obj != null)
        {
            UnityEngine.UI.Image image = obj.GetComponent<UnityEngine.UI.Image>();
            if (image && image.sprite != null)
            {
                Resources.UnloadAsset(image.sprite.texture);
            }

            UnityEngine.UI.RawImage raw_image = obj.GetComponent<UnityEngine.UI.RawImage>();
            if (raw_image)
            {
                Resources.UnloadAsset(raw_image.texture);
                raw_image.texture = null;
            }
        }
    }
    // Texture取得
    public static Texture GetTexture(GameObject obj)
    {
        if (obj == null)
        {
            return null;
        }
        // RawImage is checked first, so on an object with both components the RawImage's texture
        // is returned.
        UnityEngine.UI.RawImage raw_image = obj.GetComponent<UnityEngine.UI.RawImage>();
        if (raw_image)
        {
            return raw_image.mainTexture;
        }
        UnityEngine.UI.Image image = obj.GetComponent<UnityEngine.UI.Image>();
        if (image && image.sprite)
        {
            return image.sprite.texture;
        }
        return null;
    }

    // DictionaryからTextureを割り当てて、なければ作る
    public static bool SetImageByDict(ref Dictionary<int, Texture> tex_dict, GameObject obj, int id, System.Func<bool> callback_set_image)
    {
        // Returns false without touching the object when no dictionary is supplied.
        if (tex_dict == null)
        {
            return false;
        }

        // Cache hit: the stored texture is applied with is_delete false so that the shared texture
        // is not unloaded while the dictionary still holds it.
        if (tex_dict.ContainsKey(id) == true)
        {
            return ChangeImage(obj, tex_dict[id], false);
        }

        if(callback_set_image == null) {
			return false;
		}

        // Cache miss: the callback loads and applies the texture. The texture is then read back
        // from the object and stored under id, so the next call with the same id skips loading.
        bool ret = callback_set_image();
        if (ret)
        {
            Texture tex = GetTexture(obj);
            if (tex != null)
            {
                tex_dict[id] = tex;
            }
        }
        return ret;
    }

    // エンブレム画像設定
    public static bool SetEmblemItemImage(GameObject obj, int id, bool is_delete = true)
    {
        // Passes is_delete through to ChangeImage; the dictionary overload calls this with false
        // so that a cached texture is kept.
        bool ret = false;
        ItemData data = ItemDataManager.Get(id);
        if (data != null)
        {
            // The shared loader's UnLoadAssetBundle runs, when a loader exists, before the icon is
            // loaded.
            AssetBundleLoader loader = AssetBundleLoader.mInstance;
            if (loader != null)
            {
                loader.UnLoadAssetBundle();
            }

            Texture texture = data.LoadIcon();
            ret = ChangeImage(obj, texture, is_delete);
        }

        // 画像取得に失敗した場合は明示的に非表示状態に
        if (obj != null)
        {
            // Both components are enabled only when the image was set, so a missing item or failed
            // load hides the emblem instead of showing a stale one.
            UnityEngine.UI.Image image = obj.GetComponent<UnityEngine.UI.Image>();
            if (image != null)
            {
                image.enabled = ret;
            }
            UnityEngine.UI.RawImage raw_image = obj.GetComponent<UnityEngine.UI.RawImage>();
            if (raw_image != null)
            {
                raw_image.enabled = ret;
            }
        }

        return ret;
    }
    public static bool SetEmblemItemImage(ref Dictionary<int, Texture> tex_dict, GameObject obj, int id)
    {
        return SetImageByDict(ref tex_dict, obj, id, () => SetEmblemItemImage(obj, id, false));
    }

    // 国籍画像設定
    public static bool SetNationalityImage(GameObject obj, int id, bool is_delete = true)
    {
        // Same flow as the emblem setter, except that a failure leaves the components' enabled
        // state unchanged.
        bool ret = false;
        NationalityData data = NationalityDataManager.Get(id);
        if (data != null)
        {
            AssetBundleLoader loader = AssetBundleLoader.mInstance;
            if (loader != null)
            {
                loader.UnLoadAssetBundle();
            }

            Texture texture = data.LoadIcon();
            ret = ChangeImage(obj, texture, is_delete);
        }
        return ret;
    }
    public static bool SetNationalityImage(ref Dictionary<int, Texture> tex_dict, GameObject obj, int id)
    {
		return SetImageByDict(ref tex_dict, obj, id, () => SetNationalityImage(obj, id, false));
    }

	// アイテム画像設定
	public static bool SetItemImage(GameObject obj, int id, bool is_delete = true)
    {
        bool ret = false;
        ItemData data = ItemDataManager.Get(id);
        if (data != null)
        {
            AssetBundleLoader loader = AssetBundleLoader.mInstance;
            if (loader != null)
            {
                loader.UnLoadAssetBundle();
            }

            Texture texture = data.LoadIcon();
            ret = ChangeImage(obj, texture, is_delete);
        }
        return ret;
    }
    public static bool SetItemImage(ref Dictionary<int, Texture> tex_dict, GameObject obj, int id)
    {
        return SetImageByDict(ref tex_dict, obj, id, () => SetItemImage(obj, id, false));
    }

    // アイテム名取得
    public static string GetItemName(int id)
    {
        // Returns null, not an empty string, when the item id is unknown, and SetItemName relies
        // on that to report failure.
        string ret = null;
        ItemData data = ItemDataManager.Get(id);
        if (data != null)
        {
            ret = data.name;
        }
        return ret;
    }

    // アイテム名設定
    public static bool SetItemName(GameObject obj, int id)
    {
        bool ret = false;
        string name = GetItemName(id);
        if (name != null)
        {
            // Only obj's own Text component is used; the text stays unchanged and false is
            // returned when it has none.
            UnityEngine.UI.Text text = obj.GetComponent<UnityEngine.UI.Text>();
            if (text != null)
            {
                text.text = name;
                ret = true;
            }
        }
        return ret;
    }

    // アイテム所持数メッセージ設定
    public static bool SetItemNumText(GameObject obj, int cnt)
    {
        bool ret = false;
        if (obj != null)
        {
            UnityEngine.UI.Text text = obj.GetComponent<UnityEngine.UI.Text>();
            if (text != null)
            {
                // The localized message is a format string whose first placeholder receives the
                // count.
                text.text = string.Format(TextDataManager.Change(("MSG_COMMON_T_ITEMNUM")), cnt);
                ret = true;
            }
        }
        return ret;
    }
    // レアリティ短縮形画像設定
    public static bool SetRarityShortImage(GameObject obj, int id)
    {
        // Existing textures are never unloaded here, since is_delete is always false. When the
        // specialty or its short icon is missing, the whole object is deactivated; on success its
        // active state is left as it was.
        bool ret = false;
        PcFootballerSpecialtiesData data = PcFootballerSpecialtiesDataManager.Get(id);
        if (data != null)
        {
            Texture texture = data.LoadShortIcon();
            if (texture != null)
            {
                ret = ChangeImage(obj, texture, false);
            }
            else
            {
                obj.SetActive(false);
            }
        }
        else
        {
            obj.SetActive(false);
        }
        return ret;
    }
    public static bool SetRarityShortImage(ref Dictionary<int, Texture> tex_dict, GameObject obj, int id)
    {
        return SetImageByDict(ref tex_dict, obj, id, () => SetRarityShortImage(obj, id));
    }

    // レアリティ全体形画像設定
    public static bool SetRarityFullImage(GameObject obj, int id)
    {
        // Same as the short form but uses the full icon, and it has no dictionary overload.
        bool ret = false;
        PcFootballerSpecialtiesData data = PcFootballerSpecialtiesDataManager.Get(id);
        if (data != null)
        {
            Texture texture = data.LoadFullIcon();
            if (texture != null)
            {
                ret = ChangeImage(obj, texture, false);
            }
            else
            {
                obj.SetActive(false);
            }
        }
        else
        {
            obj.SetActive(false);
        }
        return ret;
    }
    // ポジション画像設定
    public static bool SetPositionImage(GameObject obj, PositionId id)
    {
        bool ret = false;
        // The PositionId value indexes the name table directly; entry 0 is empty, so only the values
        // 1 to 4 can load a texture.
        Texture texture = (Texture)(Resources.Load(mPositionTextureName[(int)id]) as Texture);
        if (texture != null)
        {
            ret = ChangeImage(obj, texture, false);
        }
        return ret;
    }
    /// <summary>
    /// Lets callers pass a raw integer or an A.FootballerPosition; the value is cast straight to
    /// PositionId, so the numbering must match.
    /// </summary>
    public static bool SetPositionImage(GameObject obj, int id)
    {
        return SetPositionImage(obj, (PositionId)id);
    }
    public static bool SetPositionImage(GameObject obj, A.FootballerPosition id)
    {
        return SetPositionImage(obj, (PositionId)id);
    }
    /// <summary>
    /// The cache key is the position's integer value.
    /// </summary>
    public static bool SetPositionImage(ref Dictionary<int, Texture> tex_dict, GameObject obj, PositionId id)
    {
        return SetImageByDict(ref tex_dict, obj, (int)id, () => SetPositionImage(obj, id));
    }

    // レアリティ画像設定
    public static bool SetRareStarImage(GameObject obj, int id)
    {
        bool ret = false;
        // Ids outside 1 to 7 return false without loading anything and leave the object untouched.
        if (id > 0 && id < 8)
        {
            Texture texture = (Texture)(Resources.Load(mRareStarTextureName[id]) as Texture);
            if (texture != null)
            {
                ret = ChangeImage(obj, texture, false);
            }
        }
        return ret;
    }
    public static bool SetRareStarImage(ref Dictionary<int, Texture> tex_dict, GameObject obj, int id)
    {
        return SetImageByDict(ref tex_dict, obj, id, () => SetRareStarImage(obj, id));
    }

    // ランキング順位のアイコン設定
    public static bool SetRankingIconImage(GameObject obj, int ranking)
    {
        bool ret = false;
        // Maps ranking 1 to 3 onto entries 0 to 2. Any other value, including 0 and negatives,
        // uses entry 3: ranking 2 gives index 1, ranking 7 gives index 3.
        int id = ( ranking >= 1 && ranking <= RANKING_ICON_BASE_BORDER) ? ranking - 1 : RANKING_ICON_BASE_BORDER;
        Texture texture = (Texture)(Resources.Load(mRankIconTextureName[id]) as Texture);
        if (texture != null)
        {
            ret = ChangeImage(obj, texture, false);
        }
        return ret;
    }

    // ロックボタンのアイコン設定
    public static bool SetProtectButtonImage(GameObject obj, bool is_protect)
    {
        // Picks the on or off star by protection state and never unloads the previous texture.
        bool ret = false;
        Texture texture = null;

        if (is_protect)
        {
            texture = (Texture)(Resources.Load(mProtectButtonOnImageName) as Texture);
        }
        else
        {
            texture = (Texture)(Resources.Load(mProtectButtonOffImageName) as Texture);
        }

        if (texture != null)
        {
            ret = ChangeImage(obj, texture, false);
        }
        return ret;
    }

    // ディビジョン画像設定
    public static bool SetDivisionImage(GameObject obj, int id)
    {
        // is_delete follows the texture's source: a texture from the local bundle is unloaded on
        // the next swap, while a Resources fallback texture is not.
        bool ret = false;
        Texture texture = null;
        bool is_delete = false;

        AssetBundle asset_bundle = null;

        // ローカルのassetbundleから取得
        asset_bundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(DIVITION_BUNDLE_NAME);
        // For id 3 this asks the divisions bundle for an asset named divbase03 of type Texture.
        if(asset_bundle != null)
        {
            texture = (Texture)(asset_bundle.LoadAsset(string.Format(DIVISION_FILE_NAME, id), typeof(Texture)) as Texture);

            is_delete = true;
        }

        // Runs when the bundle is missing or lacks the asset, loading Common/Window/divbase03 for
        // id 3 instead.
        if (texture == null)
        {
            texture = (Texture)(Resources.Load(DIVISION_PATH + string.Format(DIVISION_FILE_NAME, id)) as Texture);

            is_delete = false;
        }

        // The label below is set even when no texture was found, so the text can update while the
        // image stays unchanged.
        if (texture != null)
        {
            ret = ChangeImage(obj, texture, is_delete);
        }

        // "❍部リーグ"部分
        UnityEngine.UI.Text text = obj.transform.Find("Text").GetComponent<UnityEngine.UI.Text>();
        // The object needs a direct child named Text. Transform.Find returns null otherwise, and
        // calling GetComponent on that null throws before this check is reached.
        if (text != null)
        {
            text.text = string.Format(TextDataManager.Change("MSG_COMMON_T_DIVISION"), id);
        }

        return ret;
    }

    // 選手トレード出来るかどうか
    public static bool IsCanTrade(OwnedFootballerData player)
    {
        // Returns false for a missing player or missing common data.
        if (player == null || player.commonData == null)
        {
            return false;
        }

        PcFootballerData pc_player = player.commonData as PcFootballerData;

        // Trading needs permission from both the owned copy and the shared player data; if either
        // flag is zero the player cannot be traded.
        int can_trade = (player.other_can_trade != 0 && pc_player.other_can_trade != 0) ? 1 : 0;

        // The rest of the decision is shared with callers that only have raw values, through the
        // overload below.
        return IsCanTrade(can_trade, pc_player.rarity_id, pc_player.other_pc_footballers_specialty_id);
    }

    // 選手トレード出来るかどうか
    // ※OwndedFootballerだとOtherOwnedFootballerを使う場合に対応しきれないので
    public static bool IsCanTrade(int can_trade, int rarity_id, int speciality_id)
    {
        // 選手・他選手渡し許可
        if (can_trade != 0)
        {
            // A zero or missing LIMIT_SPECIALTY_SP turns the SP-card check on; any non-zero value
            // skips it.
            int limitSpecialtySp = 0;
            string limitSpecialtySpId = GameCommonManager.LIMIT_SPECIALTY_SP;
            if (GameConstantDataManager.ContainsId(limitSpecialtySpId))
            {
                limitSpecialtySp = GameConstantDataManager.Get(limitSpecialtySpId).intValue;
            }

            if (limitSpecialtySp == 0)
            {
                // The SP check compares specialty seq values rather than ids, so any specialty
                // sharing the SP card's seq is refused. It is skipped if either specialty record
                // is missing.
                string spCardKey = GameCommonManager.SPECIALTIEY_ID_SP;
                if (GameConstantDataManager.ContainsId(spCardKey))
                {
                    int spCardId = GameConstantDataManager.Get(spCardKey).intValue;

                    PcFootballerSpecialtiesData playerSpecialty = PcFootballerSpecialtiesDataManager.Get(speciality_id);
                    PcFootballerSpecialtiesData baseSpecialty = PcFootballerSpecialtiesDataManager.Get(spCardId);

                    // "★選手は渡せません"
                    if (playerSpecialty != null && baseSpecialty != null)
                    {
                        if (playerSpecialty.seq == baseSpecialty.seq)
                        {
                            return false;
                        }
                    }
                }

            }

            // 上限レアリティを超える選手は渡せない
            int limitRarity = 0;
            // A missing or zero limit means no rarity cap; with a limit of 5, a rarity_id of 6 is
            // refused and 5 is allowed.
            string limitRarityId = GameCommonManager.LIMIT_TRADE_RARLITY;
            if (GameConstantDataManager.ContainsId(limitRarityId))
            {
                limitRarity = GameConstantDataManager.Get(limitRarityId).intValue;
            }

            if (limitRarity > 0 && rarity_id > limitRarity)
            {
                return false;
            }

            return true;
        }

        // Reached only when can_trade is zero, which refuses the trade before any constant is
        // read.
        return false;
    }

    // 年月日の表示
    public static string GetYMD(YMDType type = YMDType.NORMAL)
    {
        // Returns a .NET custom date format string, not a formatted date. The localized pattern is
        // used when non-empty, otherwise a built-in pattern.
        string str = string.Empty;
        switch (type)
        {
        // Unknown values, including NUM, fall through to the NORMAL format.
        default:
        case YMDType.NORMAL:
            {
                str = TextDataManager.Change("MSG_COMMON_DAYS_01");
                if (str.Length == 0)
                {
                    str = "yyyy/MM/dd";
                }
            }
            break;
        case YMDType.NOT_YEAR:
            {
                str = TextDataManager.Change("MSG_COMMON_DAYS_02");
                if (str.Length == 0)
                {
                    str = "MM/dd";
                }
            }
            break;
        case YMDType.ADD_DAY_OF_WEEK:
            {
                str = TextDataManager.Change("MSG_COMMON_DAYS_03");
                if (str.Length == 0)
                {
                    str = "yyyy/MM/dd (ddd)";
                }
            }
            break;
        }

        return str;
    }

    // 時分秒の表示
    public static string GetHMS(bool notSecond = false)
    {
        // The fallbacks use a 12-hour clock with hh and the tt designator; Get24HMS gives the
        // 24-hour form.
        string str = string.Empty;
        if (notSecond == false)
        {
            str = TextDataManager.Change("MSG_COMMON_TIME_01");
            if (str.Length == 0)
            {
                str = "hh:mm:ss tt";
            }
        }
        else
        {
            str = TextDataManager.Change("MSG_COMMON_TIME_02");
            if (str.Length == 0)
            {
                str = "hh:mm tt";
            }
        }
        return str;
    }

    // 午前午後の表記
    public static string GetAmPm()
    {
        string str = string.Empty;
        // Reads the same key as GetHMS(true), but it also treats a result equal to the key itself
        // as missing and then uses the built-in pattern.
        str = TextDataManager.Change("MSG_COMMON_TIME_02");
        if (str.Length == 0 || str.Equals("MSG_COMMON_TIME_02", System.StringComparison.Ordinal) == true)
        {
            str = "hh:mm tt";
        }
        return str;
    }

	// 年月日+時分秒の表示
	public static string GetYMDHMS()
	{
		// 年月日のフォーマット
		string	str = GetYMD(YMDType.NORMAL) + " " + GetHMS();

		return str;
	}

	// 年月日+午前午後の表示
	public static string GetYMDHMAmPm()
	{
		// 年月日のフォーマット
		string	str = GetYMD(YMDType.NORMAL) + " " + GetAmPm();

		return str;
	}

    // 経過時間の時分秒の表示
    public static string GetElapsedHMS()
    {
        // H without padding lets elapsed hours show as 1:05:09 rather than 01:05:09.
        string str = TextDataManager.Change("MSG_CUPMENU_T_07");
        if (str.Length == 0)
        {
            str = "H:mm:ss";
        }
        return str;
    }

    // 24時制の時分秒の表示
    public static string Get24HMS()
    {
        string str = TextDataManager.Change("MSG_COMMON_TIME_03");
        if (str.Length == 0)
        {
            str = "HH:mm:ss";
        }
        return str;
    }

    // OSの言語パラメータ取得
    public static SystemLanguageParam GetOsLanguageParam()
    {
        // This default value is always replaced, either by a matched entry or by the fallback
        // below.
        SystemLanguageParam osLang = new SystemLanguageParam();
        bool bChk = false;

        // The first entry whose SystemLanguage matches wins, so a language listed twice would only
        // ever use its first entry.
        foreach (SystemLanguageParam param in m_systemLanguageList)
        {
            if (Application.systemLanguage == param.m_language)
            {
                osLang = param;
                bChk = true;
                break;
            }
        }

        if (bChk == false)
        {
            // With OTHER_LANGUAGE at 2 this picks the English entry for any OS language not in the
            // list.
            osLang = m_systemLanguageList[OTHER_LANGUAGE];
        }

        return osLang;
    }

    // apkのアップデートURLを開く
    public static void OpenUpdateURL()
    {
        Application.OpenURL(GameStateManager.UpdateLocation);
    }

    // フレームレート切り替え
    public static void SetFrameRate(int rate)
    {
        // vSync is turned off first because Unity ignores targetFrameRate while vSyncCount is
        // non-zero.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = rate;
    }

    // シーンに応じたフレームレートに切り替え
    public static void SetFrameRateScene(SceneChanger.SceneName name)
    {
        int rate = -1;
        // A per-scene value of -1 means the scene has no fixed rate, so the rate saved in the
        // player's settings is used instead.
        if (SceneDefine.m_SafeFrameRateList[(int)name] != -1)
        {
            rate = SceneDefine.m_SafeFrameRateList[(int)name];
        }
        else
        {
            rate = SaveDataManager.Data.m_FrameRate;
        }

        SetFrameRate(rate);
    }

    // 秘書メッセージ取得
    public static string SecretaryMessageConcat(string[] id_list)
    {
        // Null and empty id lists both give an empty string.
        if(id_list == null)
        {
            return string.Empty;
        }
        if(id_list.Length == 0)
        {
            return string.Empty;
        }

        // Each id is turned into its assistant message in order, and the messages are then joined
        // as separate pages.
        string[] string_with_page_list = new string[id_list.Length];
        for(int i = 0 ; i < id_list.Length ; ++i)
        {
            string_with_page_list[i] = GameStateManager.GetAssistantMessage(id_list[i]);
        }

        return StringPageConcat(string_with_page_list);
    }

    // StringのList連結してStringにする(改ページコード付き)
    public static string StringPageConcat(string[] list)
    {
        if(list == null)
        {
            return string.Empty;
        }
        if(list.Length == 0)
        {
            return string.Empty;
        }

        // The page code goes between entries only, so a, b, c becomes a, page code, b, page code,
        // c, with none at the ends.
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for(int i = 0 ; i < list.Length ; ++i)
        {
            if(i != 0)
            {
                sb.Append(SecretaryManager.CODE_NEW_PAGE);
            }
            sb.Append(list[i]);
        }

        return sb.ToString();
    }

    // 文字列の文字種チェック
    public static bool IsStringWordCheck(string str)
    {
        // Returns false when every character of the string comes from one pair in the table below,
        // for example all spaces or all periods; mixed content returns true. An empty string also
        // returns false, because the inner loop never clears is_space.
        bool ret = true;

        // Entries come in pairs, a half-width character followed by its full-width form, which is
        // why the outer loop steps by two.
        string[] space_word_table = new string[]{
            " ",        "　",
            "_",        "＿",
            ",",        "、",
            ".",        "。",
        };

        for(int i = 0; i < space_word_table.Length; i += 2)
        {
            // Each pair is tested separately, so a string mixing characters from two pairs, such
            // as a space and an underscore, still passes.
            bool is_space = true;

            for(int j = 0; j < str.Length; j++)
            {
                // 文字列の中から空文字に引っかかる文字がないか捜査
                if(str.Substring(j, 1) != space_word_table[i] && str.Substring(j, 1) != space_word_table[i + 1])
                {
                    is_space = false;
                    break;
                }
            }

            if(is_space == true)
            {
                ret = false;
            }
        }

        return ret;
    }

    // 文字列修正
    static string ConvertNameString(string name, int length, bool isByte = false)
    {
        // Four-byte characters are removed and both kinds of line break dropped before the length
        // is measured, so they never count toward the limit.
        name = LanguageDataManager.Return4byteStringDelete(name); // 4byte文字除去

        // 改行削除
        name = name.Replace("\n", string.Empty);
        name = name.Replace(System.Environment.NewLine, string.Empty);

        // 文字数制限(1byteの文字 = 2)
        int len = length * 2;
        // With isByte false the limit is length times two, so a length of 5 allows 10 UTF-8 bytes.
        // Three three-byte Japanese characters (9 bytes) fit, but a fourth would not.
        if (isByte == true) {
            len = length;
        }

        // バイト数が制限以内になるまで繰り返す
        while (true)
        {
            // Characters are removed one at a time from the end until the UTF-8 byte count fits,
            // so a multi-byte character is removed whole rather than split.
            int byteNum = System.Text.Encoding.UTF8.GetByteCount(name);
            if (byteNum > len)
            {
                // 最後の1文字を消して再チェック
                name = name.Substring(0, name.Length - 1);
            }
            else
            {
                break;
            }
        }
        return name;
    }

    // クラブ名文字列修正
    public static string ConvertClubNameString(string name)
    {
        // The club limit is doubled into a byte budget, while the footballer name limit below is
        // used as a byte count as it stands.
        return ConvertNameString(name, GameConstantDataManager.Get("LENGTH_CLUB_NAME").intValue);
    }

    // 選手名文字列修正
    public static string ConvertFootballerNameString(string name)
    {
        return ConvertNameString(name, GameConstantDataManager.Get("LENGTH_FOOTBALLER_NAME").intValue, true);
    }

    // チャット名文字列修正
    public static string ConvertChatNameString(string name)
    {
        // The name is uppercased before filtering, so the output holds only capital letters and
        // digits.
        string          chat_name = LanguageDataManager.Return4byteStringDelete(name.ToUpper());
        string          return_name = string.Empty;
        // Characters are scanned in order, skipping anything that is not an ASCII letter or digit,
        // until three are kept. For example, ab-1cd becomes AB1.
        for(int i = 0 ; i < chat_name.Length ; ++i)
        {
            string  target_name = chat_name.Substring(i, 1);
            // A～Zまでと0～9「だけのmatch」
            if(Regex.IsMatch(target_name, "^[A-Za-z0-9]+$"))
            {
                return_name += target_name;
                if(return_name.Length == GameCommonManager.CHAT_NAME_LENGTH)
                {
                    break;
                }
            }
        }
        return  return_name;
    }

    // システム言語切り替えパラメータ
    public struct SystemLanguageParam
    {
        /// <summary>
        /// Ties an OS language to the language value stored in save data and the short code for
        /// that language.
        /// </summary>
        public SystemLanguageParam(SystemLanguage _language, DataBase.Language _saveLanguage, string _languageCode)
        {
            m_language = _language;
            m_saveLanguage = _saveLanguage;
            m_languageCode = _languageCode;
        }
        public SystemLanguage m_language;
        public DataBase.Language m_saveLanguage;
        public string m_languageCode;
    }

    /// <summary>
    /// NUM only counts the real formats; GetYMD treats it like NORMAL.
    /// </summary>
    public enum YMDType
    {
        NORMAL = 0,
        NOT_YEAR,
        ADD_DAY_OF_WEEK,

        NUM,
    }

    /// <summary>
    /// Maximum number of characters ConvertChatNameString keeps.
    /// </summary>
    private const int   CHAT_NAME_LENGTH = 3;

    // 選手差し替えのAward用
    public static AwardItem GetSubsutituteAwardItem(AwardItem award_item)
    {
        // Works on a new AwardItem built from the argument, so this method changes only the copy's
        // target_value and not the caller's item.
        if (award_item == null)
        {
            return null;
        }

        AwardItem award = new AwardItem(award_item);

        award.target_value = GetSubsutituteID(award.target_type, award.target_value);

        return award;
    }

    // 選手差し替えのid取得
    public static int GetSubsutituteID(int target_type, int target_value)
    {
		// The input is returned as is when the type matches none of the three target types or when
		// the substituted id has no data.
		int ret_target_value = target_value;

        // item
        if (target_type == GameConstantDataManager.Get("TARGET_TYPE_ITEM").intValue)
        {
            // The substitute id is accepted only if ItemDataManager knows it; otherwise the
            // original item id stands.
            int item_id = SubstituteItemDataManager.Substitute(target_value, true);
            // item_idで該当するものが有るかチェック
			ItemData data = ItemDataManager.Get(item_id);
            if (data != null)
            {
                ret_target_value = item_id;
            }
        }
        // pc
        else if (target_type == GameConstantDataManager.Get("TARGET_TYPE_PC_FOOTBALLER").intValue)
        {
            // Same rule for player rewards: the substitute is used only when
            // PcFootballerDataManager has a record for it.
            int footballer_id = SubstituteFootballerDataManager.Substitute(target_value, true);
            // footballer_idで該当するものが有るかチェック
            CommonFootballerData data = PcFootballerDataManager.Get(footballer_id);
            if (data != null)
            {
                ret_target_value = footballer_id;
            }
        }
        // maxselection
        else if (target_type == GameConstantDataManager.Get("TARGET_TYPE_MAX_FOOTBALLER").intValue)
        {
            // データが取れていない場合はロードしておく
            if (MaxFootballerDataManager.Count == 0)
            {
                // The max-selection table is loaded on demand when it is empty, so this lookup can
                // trigger a data load.
                MaxFootballerDataManager.Instance.Load();
            }

            // For this target type a successful result is a player id taken from the selection's
            // pc_footballer_id, not the selection id itself. An unknown selection keeps the
            // original value.
            MaxFootballerData maxselection_data = MaxFootballerDataManager.Get(target_value);
            if (maxselection_data != null)
            {
                int footballer_id = SubstituteFootballerDataManager.Substitute(maxselection_data.pc_footballer_id, true);

				// footballer_idで該当するものが有るかチェック
				CommonFootballerData data = PcFootballerDataManager.Get(footballer_id);
                if (data != null)
                {
                    ret_target_value = footballer_id;
                }
            }
        }

        return ret_target_value;
    }
}
