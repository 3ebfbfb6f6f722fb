using System;
using System.Runtime.Serialization;
using UnityEngine;

/// <summary>
/// 決定機パターン管理CSV データクラス
/// </summary>
[Serializable]
public class FinishPatternsData : DataBase.DataBasis
{
    public readonly int id;                              // ID
    public readonly string scene_name;                   // シーン名
    public readonly int finish_pattern_cutscene_id; // 割込カットシーンID
    public readonly int reverser_flag;                   // 逆サイド攻撃可能フラグ
    private FinishPatternsData() { }
    protected FinishPatternsData(SerializationInfo info, StreamingContext context)
    {
        SerializeHelper.Constructor(this, info, context);
    }
    /// <summary>
    /// ID列挙体
    /// </summary>
    public enum FinishPatternId
    {
        CtoC_Counter = 0 , // センターカウンター
        CtoC_Through         , // センタースルーパス
        CtoC_Dribble         , // センターDA
        CtoC_Middle          , // センターミドル
        CtoC_PostPlay        , // ポストプレイ
        LtoC_Cross           , // 左アーリー
        RtoC_Cross           , // 右アーリー
        LtoC_Cross_backpass  , // 左アーリー折り返し
        RtoC_Cross_backpass  , // 右アーリー折り返し
        LtoC_EarlyCross      , // 左アーリーグラウンダー
        RtoC_EarlyCross      , // 右アーリーグラウンダー
        LtoL_ShortPass       , // 左パターン責めパス
        RtoR_ShortPass       , // 右パターン責めパス
        CtoL_OneTwo          , // 左OneTwo
        CtoR_OneTwo          , // 右OneTwo
        CtoL_PostPlay        , // 左ポストプレイ
        CtoR_PostPlay        , // 右ポストプレイ
        LtoC_CutInDribble    , // レフトカットインDA
        RtoC_CutInDribble    , // ライトカットインDA
        LtoC_CutInShot       , // レフトカットインシュート
        RtoC_CutInShot       , // ライトカットインシュート
        LtoL_SideBackAttack  , // 左サイドバックアタック
        RtoR_SideBackAttack  , // 右サイドバックアタック
        L_CornerKick         , // 左コーナーキック
        R_CornerKick         , // 右コーナーキック
        L_ShortCorner        , // 左ショートコーナー
        R_ShortCorner        , // 右ショートコーナー
        LtoR_FarSideVolley   , // 左ファーサイドボレー
        RtoL_FarSideVolley   , // 右ファーサイドボレー
        LtoC_GrounderCross   , // 左アーリーグラウンダーシュート
        RtoC_GrounderCross   , // 右アーリーグラウンダーシュート
        LtoC_Volley          , // 左アーリー折り返しボレー
        RtoC_Volley          , // 右アーリー折り返しボレー
        LtoL_OneTwoThree     , // 左タテパス
        RtoR_OneTwoThree     , // 右タテパス
        CtoL_TwoTopCounter   , // 左2トップカウンター
        CtoR_TwoTopCounter   , // 右2トップカウンター
        LtoC_TikiTaka        , // 左ティキタカ
        RtoC_TikiTaka        , // 右ティキタカ
        LtoC_Decoy           , // 左デコイ
        RtoC_Decoy           , // 右デコイ
        RtoC_FourPlayersCounter, // 右 4Playerカウンター
        LtoC_FourPlayersCounter, // 左 4Playerカウンター
        LtoR_SideChangeAttack, // 左 サイドチェンジアタック
        RtoL_SideChangeAttack, // 右 サイドチェンジアタック
        /// <summary>
        /// The explicit values start new numbering blocks, so adding a member before one of them
        /// shifts only the members up to that block. All is set to 203 explicitly, so the two foul
        /// entries fill 201 and 202.
        /// </summary>
        L_FreeKick           = 101  , // レフトFKパス
        ShortRange_FreeKick         , // 近距離FK
        PenaltyKick                 , // PK
        L_IndirectFreeKick          , // 左ペナティ直接FK
        R_IndirectFreeKick          , // 右ペナティ直接FK
        Foul                 = 201  , // ファウル
        FoulNearPenaltyArea         , // ファウル（ペナルティエリア付近）
        All                  = 203  , // （ランダム）
    }
}
