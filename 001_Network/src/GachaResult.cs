/*
 * Holds one gacha draw result and a comparer that orders results. For footballer results, the
 * comparer resolves each side to a PC footballer id and level, using MaxFootballerDataManager when
 * the type is TargetTypeMaxFootballer. It then builds a temporary OwnedFootballerData and calls
 * SetupMyTeam so that commonData and totals can be compared. Footballer results sort before all
 * others, and non-footballer results tie with each other.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

//共通データクラス
[JsonSerializable]
public class GachaResult
{
	public int gacha_result;
	public int target_type;
	public int target_value;
	public int cnt;
	public int? user_box_id;
}

//GachaResultレアリティでソート
public class GachaResultRearitySort : IComparer<GachaResult>
{
    public GachaResultRearitySort(){}

    public int Compare(GachaResult a, GachaResult b)
    {
       //null判定
        if (a == null && b == null) return 0;
        // Null entries sort after non-null ones.
        if (a != null && b == null) return -1;
        if (a == null && b != null) return 1;

        // ex.には世話焼き対象ではないので処理の対象外
        if(a.target_type != ScoutScene.TargetTypePcFootballer &&
			a.target_type != ScoutScene.TargetTypeMaxFootballer &&
           b.target_type != ScoutScene.TargetTypePcFootballer &&
			b.target_type != ScoutScene.TargetTypeMaxFootballer) {
            // When neither side is a PC or max footballer, the pair is treated as equal.
            return 0;
        }
        // Past the check above, a non-footballer a means b is a footballer, so b sorts first.
        if(a.target_type != ScoutScene.TargetTypePcFootballer &&
			a.target_type != ScoutScene.TargetTypeMaxFootballer) {
            // bはex.
            if(b.target_type == ScoutScene.TargetTypePcFootballer ||
				b.target_type == ScoutScene.TargetTypeMaxFootballer) {
                return 1;
            }
        }
        if(a.target_type == ScoutScene.TargetTypePcFootballer ||
			a.target_type == ScoutScene.TargetTypeMaxFootballer) {
            // aはex.
            if(b.target_type != ScoutScene.TargetTypePcFootballer &&
				b.target_type != ScoutScene.TargetTypeMaxFootballer) {
                return -1;
            }
        }

		// A PC result uses target_value as the footballer id and cnt as the level. A max
		// footballer result replaces both with the record's pc_footballer_id and level, keeping
		// the raw values if no record is found.
		int rawId1 = a.target_value;
		int level1 = a.cnt;
		if(a.target_type == ScoutScene.TargetTypeMaxFootballer) {
			MaxFootballerData maxData1 = MaxFootballerDataManager.Get(a.target_value);
			if(maxData1 != null) {
				rawId1 = maxData1.pc_footballer_id;
				level1 = maxData1.level;
			}
		}

		// Both sides are built as Pc type whatever their original type, so footballers from either
		// source compare on the same data.
		OwnedFootballerData footballerData1 = new OwnedFootballerData(
                                                         0,
                                                         0,
                                                         OwnedFootballerType.Pc,
														 rawId1
                                                         );

		int rawId2 = b.target_value;
		int level2 = b.cnt;
		if(b.target_type == ScoutScene.TargetTypeMaxFootballer) {
			MaxFootballerData maxData2 = MaxFootballerDataManager.Get(b.target_value);
			if(maxData2 != null) {
				rawId2 = maxData2.pc_footballer_id;
				level2 = maxData2.level;
			}
		}
		OwnedFootballerData footballerData2 = new OwnedFootballerData(
                                                          0,
                                                          0,
                                                          OwnedFootballerType.Pc,
														  rawId2
                                                          );

        //null判定
        if (footballerData1 == null && footballerData2 == null) return 0;
        if (footballerData1 != null && footballerData2 == null) return -1;
        if (footballerData1 == null && footballerData2 != null) return 1;

		//初期化
		footballerData1.SetupMyTeam(level1);
		// SetupMyTeam with the resolved level runs before commonData is read; every comparison
		// constructs and sets up two new objects.
		footballerData2.SetupMyTeam(level2);

        //null判定
        if (footballerData1.commonData == null && footballerData2.commonData == null) return 0;
        // A side whose commonData stays null after setup sorts after one that has it.
        if (footballerData1.commonData != null && footballerData2.commonData == null) return -1;
        if (footballerData1.commonData == null && footballerData2.commonData != null) return 1;
        
        //レアリティID大きい順
        if (footballerData1.commonData.rarity_id > footballerData2.commonData.rarity_id) return -1;
        // rarity_id is compared in descending order. Ties fall through to specialty id descending,
        // position_id ascending, level descending and GetTotal descending, and a full tie returns
        // 0. Example: rarity 5 against rarity 4 returns -1, so the rarity 5 result comes first.
        if (footballerData1.commonData.rarity_id < footballerData2.commonData.rarity_id) return 1;

        //記念品の評価値大きい順
        if(footballerData1.commonData.other_pc_footballers_specialty_id > footballerData2.commonData.other_pc_footballers_specialty_id) return -1;
        if(footballerData1.commonData.other_pc_footballers_specialty_id < footballerData2.commonData.other_pc_footballers_specialty_id) return 1;

        //ポジションID小さい順
        if(footballerData1.commonData.position_id < footballerData2.commonData.position_id) return -1;
        if(footballerData1.commonData.position_id > footballerData2.commonData.position_id) return 1;

        //レベル高い順
        if(footballerData1.level > footballerData2.level) return -1;
        if(footballerData1.level < footballerData2.level) return 1;

        //総合
        if(footballerData1.GetTotal() > footballerData2.GetTotal()) return -1;
        if(footballerData1.GetTotal() < footballerData2.GetTotal()) return 1;

        return 0;
    }
}
