/*
 * Holds one row of the formations table and loads its icon texture. The columns come in numbered
 * groups of 10 position bonuses, 60 offense priorities and 60 defense adjustments. AfterSetup
 * copies them into the position_bonus, offense_priority and defense_adjustment arrays so callers
 * can index them from zero. Those arrays are not serialized and stay null until AfterSetup has
 * run. LoadIcon reads the texture named by image from the locally stored formations asset bundle.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

/// <summary>
/// 編成表_formationsのレコード
/// </summary>
[Serializable]
public class FormationData : DataBase.DataBasis
{
    // 編成アセットのファイル名
    public static readonly string FORMATION_BUNDLE_NAME = "formations";

    //-------------------------------------------------------------------------------
    //  Table定義順で記述
    //-------------------------------------------------------------------------------
    public readonly int id;
    public readonly string name;
    public readonly int seq;
    /// <summary>
    /// The ten position_bonus_N columns become position_bonus[N - 1] in AfterSetup.
    /// </summary>
    public readonly int position_bonus_1;
    public readonly int position_bonus_2;
    public readonly int position_bonus_3;
    public readonly int position_bonus_4;
    public readonly int position_bonus_5;
    public readonly int position_bonus_6;
    public readonly int position_bonus_7;
    public readonly int position_bonus_8;
    public readonly int position_bonus_9;
    public readonly int position_bonus_10;
    /// <summary>
    /// The sixty offense_priority_N columns become offense_priority[N - 1] in AfterSetup.
    /// </summary>
    public readonly int offense_priority_1;
    public readonly int offense_priority_2;
    public readonly int offense_priority_3;
    public readonly int offense_priority_4;
    public readonly int offense_priority_5;
    public readonly int offense_priority_6;
    public readonly int offense_priority_7;
    public readonly int offense_priority_8;
    public readonly int offense_priority_9;
    public readonly int offense_priority_10;
    public readonly int offense_priority_11;
    public readonly int offense_priority_12;
    public readonly int offense_priority_13;
    public readonly int offense_priority_14;
    public readonly int offense_priority_15;
    public readonly int offense_priority_16;
    public readonly int offense_priority_17;
    public readonly int offense_priority_18;
    public readonly int offense_priority_19;
    public readonly int offense_priority_20;
    public readonly int offense_priority_21;
    public readonly int offense_priority_22;
    public readonly int offense_priority_23;
    public readonly int offense_priority_24;
    public readonly int offense_priority_25;
    public readonly int offense_priority_26;
    public readonly int offense_priority_27;
    public readonly int offense_priority_28;
    public readonly int offense_priority_29;
    public readonly int offense_priority_30;
    public readonly int offense_priority_31;
    public readonly int offense_priority_32;
    public readonly int offense_priority_33;
    public readonly int offense_priority_34;
    public readonly int offense_priority_35;
    public readonly int offense_priority_36;
    public readonly int offense_priority_37;
    public readonly int offense_priority_38;
    public readonly int offense_priority_39;
    public readonly int offense_priority_40;
    public readonly int offense_priority_41;
    public readonly int offense_priority_42;
    public readonly int offense_priority_43;
    public readonly int offense_priority_44;
    public readonly int offense_priority_45;
    public readonly int offense_priority_46;
    public readonly int offense_priority_47;
    public readonly int offense_priority_48;
    public readonly int offense_priority_49;
    public readonly int offense_priority_50;
    public readonly int offense_priority_51;
    public readonly int offense_priority_52;
    public readonly int offense_priority_53;
    public readonly int offense_priority_54;
    public readonly int offense_priority_55;
    public readonly int offense_priority_56;
    public readonly int offense_priority_57;
    public readonly int offense_priority_58;
    public readonly int offense_priority_59;
    public readonly int offense_priority_60;
    /// <summary>
    /// The sixty defense_adjustment_N columns become defense_adjustment[N - 1] in AfterSetup.
    /// </summary>
    public readonly int defense_adjustment_1;
    public readonly int defense_adjustment_2;
    public readonly int defense_adjustment_3;
    public readonly int defense_adjustment_4;
    public readonly int defense_adjustment_5;
    public readonly int defense_adjustment_6;
    public readonly int defense_adjustment_7;
    public readonly int defense_adjustment_8;
    public readonly int defense_adjustment_9;
    public readonly int defense_adjustment_10;
    public readonly int defense_adjustment_11;
    public readonly int defense_adjustment_12;
    public readonly int defense_adjustment_13;
    public readonly int defense_adjustment_14;
    public readonly int defense_adjustment_15;
    public readonly int defense_adjustment_16;
    public readonly int defense_adjustment_17;
    public readonly int defense_adjustment_18;
    public readonly int defense_adjustment_19;
    public readonly int defense_adjustment_20;
    public readonly int defense_adjustment_21;
    public readonly int defense_adjustment_22;
    public readonly int defense_adjustment_23;
    public readonly int defense_adjustment_24;
    public readonly int defense_adjustment_25;
    public readonly int defense_adjustment_26;
    public readonly int defense_adjustment_27;
    public readonly int defense_adjustment_28;
    public readonly int defense_adjustment_29;
    public readonly int defense_adjustment_30;
    public readonly int defense_adjustment_31;
    public readonly int defense_adjustment_32;
    public readonly int defense_adjustment_33;
    public readonly int defense_adjustment_34;
    public readonly int defense_adjustment_35;
    public readonly int defense_adjustment_36;
    public readonly int defense_adjustment_37;
    public readonly int defense_adjustment_38;
    public readonly int defense_adjustment_39;
    public readonly int defense_adjustment_40;
    public readonly int defense_adjustment_41;
    public readonly int defense_adjustment_42;
    public readonly int defense_adjustment_43;
    public readonly int defense_adjustment_44;
    public readonly int defense_adjustment_45;
    public readonly int defense_adjustment_46;
    public readonly int defense_adjustment_47;
    public readonly int defense_adjustment_48;
    public readonly int defense_adjustment_49;
    public readonly int defense_adjustment_50;
    public readonly int defense_adjustment_51;
    public readonly int defense_adjustment_52;
    public readonly int defense_adjustment_53;
    public readonly int defense_adjustment_54;
    public readonly int defense_adjustment_55;
    public readonly int defense_adjustment_56;
    public readonly int defense_adjustment_57;
    public readonly int defense_adjustment_58;
    public readonly int defense_adjustment_59;
    public readonly int defense_adjustment_60;
    /// <summary>
    /// This is the asset name LoadIcon looks up inside the formations bundle.
    /// </summary>
    public readonly string image;

    /// <summary>
    /// These three arrays are rebuilt from the numbered columns by AfterSetup and are not restored
    /// by deserialization. Any code reading them before AfterSetup sees null.
    /// </summary>
    [NonSerialized]
    public int[] position_bonus;
    [NonSerialized]
    public int[] offense_priority;
    [NonSerialized]
    public int[] defense_adjustment;

    /// <summary>
    /// デフォルトコンストラクタ（利用禁止）
    /// </summary>
    private FormationData() { }

    /// <summary>
    /// デシリアライズ用コンストラクタ（利用禁止）
    /// </summary>
    /// <param name="info">SerializationInfo</param>
    /// <param name="context">StreamingContext</param>
    protected FormationData(SerializationInfo info, StreamingContext context)
    {
        // SerializeHelper fills only the readonly columns, so AfterSetup must run afterwards
        // before the array fields can be used.
        SerializeHelper.Constructor(this, info, context);
    }

    /// <summary>
    /// CSVのセットアップ直後に処理される関数。
    /// 別テーブルとのデータの依存関係があると起動に支障が出るので、遅延で行う
    /// </summary>
    public override void AfterSetup()
    {
        // The index is the column number minus one, so position_bonus_3 ends up at
        // position_bonus[2]. The array always has 10 entries.
        this.position_bonus = new int[] { this.position_bonus_1, this.position_bonus_2, this.position_bonus_3, this.position_bonus_4, this.position_bonus_5, this.position_bonus_6, this.position_bonus_7, this.position_bonus_8, this.position_bonus_9, this.position_bonus_10, };
        // The array has 60 entries, with offense_priority_1 at index 0 and offense_priority_60 at
        // index 59. Adding or removing columns in the table also requires changing this list.
        this.offense_priority = new int[] { this.offense_priority_1, this.offense_priority_2, this.offense_priority_3, this.offense_priority_4, this.offense_priority_5, this.offense_priority_6, this.offense_priority_7, this.offense_priority_8, this.offense_priority_9, this.offense_priority_10, this.offense_priority_11, this.offense_priority_12, this.offense_priority_13, this.offense_priority_14, this.offense_priority_15, this.offense_priority_16, this.offense_priority_17, this.offense_priority_18, this.offense_priority_19, this.offense_priority_20, this.offense_priority_21, this.offense_priority_22, this.offense_priority_23, this.offense_priority_24, this.offense_priority_25, this.offense_priority_26, this.offense_priority_27, this.offense_priority_28, this.offense_priority_29, this.offense_priority_30, this.offense_priority_31, this.offense_priority_32, this.offense_priority_33, this.offense_priority_34, this.offense_priority_35, this.offense_priority_36, this.offense_priority_37, this.offense_priority_38, this.offense_priority_39, this.offense_priority_40, this.offense_priority_41, this.offense_priority_42, this.offense_priority_43, this.offense_priority_44, this.offense_priority_45, this.offense_priority_46, this.offense_priority_47, this.offense_priority_48, this.offense_priority_49, this.offense_priority_50, this.offense_priority_51, this.offense_priority_52, this.offense_priority_53, this.offense_priority_54, this.offense_priority_55, this.offense_priority_56, this.offense_priority_57, this.offense_priority_58, this.offense_priority_59, this.offense_priority_60};
        // The array has 60 entries in column order, with defense_adjustment_60 at index 59. It
        // must change together with the table columns, just as offense_priority does.
        this.defense_adjustment = new int[] { this.defense_adjustment_1, this.defense_adjustment_2, this.defense_adjustment_3, this.defense_adjustment_4, this.defense_adjustment_5, this.defense_adjustment_6, this.defense_adjustment_7, this.defense_adjustment_8, this.defense_adjustment_9, this.defense_adjustment_10, this.defense_adjustment_11, this.defense_adjustment_12, this.defense_adjustment_13, this.defense_adjustment_14, this.defense_adjustment_15, this.defense_adjustment_16, this.defense_adjustment_17, this.defense_adjustment_18, this.defense_adjustment_19, this.defense_adjustment_20, this.defense_adjustment_21, this.defense_adjustment_22, this.defense_adjustment_23, this.defense_adjustment_24, this.defense_adjustment_25, this.defense_adjustment_26, this.defense_adjustment_27, this.defense_adjustment_28, this.defense_adjustment_29, this.defense_adjustment_30, this.defense_adjustment_31, this.defense_adjustment_32, this.defense_adjustment_33, this.defense_adjustment_34, this.defense_adjustment_35, this.defense_adjustment_36, this.defense_adjustment_37, this.defense_adjustment_38, this.defense_adjustment_39, this.defense_adjustment_40, this.defense_adjustment_41, this.defense_adjustment_42, this.defense_adjustment_43, this.defense_adjustment_44, this.defense_adjustment_45, this.defense_adjustment_46, this.defense_adjustment_47, this.defense_adjustment_48, this.defense_adjustment_49, this.defense_adjustment_50, this.defense_adjustment_51, this.defense_adjustment_52, this.defense_adjustment_53, this.defense_adjustment_54, this.defense_adjustment_55, this.defense_adjustment_56, this.defense_adjustment_57, this.defense_adjustment_58, this.defense_adjustment_59, this.defense_adjustment_60};
    }

    /// <summary>
    /// 対応する編成の画像を読み込む
    /// </summary>
    /// <returns>テクスチャ</returns>
    public Texture LoadIcon()
    {
        AssetBundle bundle = null;
        Texture tex = null;

        // The shared AssetBundleLoader instance is asked on every call, and this method keeps no
        // reference to the bundle or texture between calls.
        bundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(FormationData.FORMATION_BUNDLE_NAME);
        if (bundle != null)
        {
            // The as cast yields null instead of throwing when the named asset is not a Texture.
            tex = bundle.LoadAsset(image, typeof(Texture)) as Texture;
        }

        // The result is null when the bundle could not be loaded or the asset is absent or of
        // another type, so callers must handle a missing icon.
        return tex;
    }

}
