/*
 * Spreads a footballer's bonus points over its abilities one point at a time and returns the added
 * amounts as a new AbilityData. Each point comes from a weighted draw. The weight table is chosen
 * by the footballer's position, or by its highest position bonus, and any ability already at the
 * rarity cap gets a weight of zero. Every draw reseeds XorShift with a seed based on the
 * footballer id and then skips as many numbers as points already allocated, so the same footballer
 * with the same totals always gets the same result.
 */
using System.Collections.Generic;
using System.Linq;

// 追加能力配分用
public static class PlayerAbilityAllocator
{
    private static readonly uint RANDOM_DEFAULT_SEED = 2463534242u;

    // 能力値配分計算関数
    /// <summary>
    /// 追加ポイントを元に、配分する能力値を計算する
    /// </summary>
    /// <param name="user_footballer">配分を計算する対象</param>
    /// <param name="additional_ability">追加する能力値（戻り値）</param>
    /// <param name="max_level_flag">レベル上限に合わせる場合に使用</param>
    /// <returns>true:配分成功, false:配分失敗</returns>
    public static bool CalcAbilityAllocation(OwnedFootballerData user_footballer, out PcFootballerData.AbilityData additional_ability, bool max_level_flag = false)
    {
        // The out value stays null on each early false return.
        additional_ability = null;
        if (user_footballer == null || user_footballer.commonData == null) return false;  // 対象選手が存在しない
        if (!max_level_flag)
        {
            if (user_footballer.ability_bonus_point == 0) return false; // 配分可能な追加ポイントが存在しない
        }

        // 能力値の配分
        additional_ability = new PcFootballerData.AbilityData();

        int ability_allocatable_max = 0;         // 現時点で配分可能な能力値の最大値
        int ability_allocated_total = 0;         // 配分済みの能力値
        int distribute_count = 0;                // 配分回数
        ability_allocatable_max = user_footballer.GetMaxAllocatableAbility();               // 配分可能な最大値
        // The bonus points are taken out of the current total, so the count starts from before
        // this allocation; for example a total of 250 with 10 bonus points gives 240.
        ability_allocated_total = user_footballer.GetParamTotal() - user_footballer.ability_bonus_point;   // 現在まで配分した累計値
        distribute_count = user_footballer.ability_bonus_point;                 // 今回配分する能力値の数

        if (max_level_flag)
        {// レベル上限合わせの場合は現在の能力値＋追加ポイントがカンストにならない時のみに変更する
            // With max 300 and allocated 240, this distributes 60 points instead of the bonus
            // point count.
            distribute_count = ability_allocatable_max - ability_allocated_total;
        }

        // 配分する数をもとに要素数を決める
        for (int i = 0; i < distribute_count; ++i)
        {
            // 要素選出処理
            addToAbility(user_footballer, additional_ability.Abilities, ability_allocatable_max, ability_allocated_total);
            // Increases even when addToAbility returns false, so the skip count for the next draw
            // keeps moving forward.
            ++ability_allocated_total;
        }

        return true;
    }
    /// <summary>
    /// 指定数分能力値を配分する
    /// </summary>
    /// <param name="user_footballer">配分を計算する対象</param>
    /// <param name="additional_abilities">配分した結果を書き込む配列（ユーザデータ用の配列を入れると追加配分になる）</param>
    /// <param name="ability_allocatable_max">配分可能な能力値の最大値</param>
    /// <param name="ability_allocated_total">配分済みの能力値</param>
    /// <returns></returns>
    private static bool addToAbility(OwnedFootballerData user_footballer, int[] additional_abilities, int ability_allocatable_max, int ability_allocated_total)
    {
        if (user_footballer == null || user_footballer.commonData == null) return false;  // 対象選手が存在しない
        if (ability_allocatable_max < 0 || ability_allocated_total < 0 || ability_allocatable_max <= ability_allocated_total) return false; // 配分可能な追加ポイントが存在しない

        uint seed;
        int[] alctable;
        uint totalWeight = 0;
        uint randomIndex;
        int idx = 0;
        int finalIdx = 0;
        int footballer_id = user_footballer.footballer_id; // プレイヤーといると選手IDかぶるから、pcDataのidも使ってシードを計算
        // A footballer id of 0 falls back to pcData.id so that footballers do not all share the
        // same seed.
        if (footballer_id == 0 && user_footballer.pcData != null)
        {
            footballer_id = user_footballer.pcData.id;
        }
        seed = RANDOM_DEFAULT_SEED + (uint)footballer_id;

        // 配分テーブル選出
        AbilityAllocationData.AbilityPosition position;
        if (user_footballer.commonData.position_id == A.FootballerPosition.GK)
        {
            position = AbilityAllocationData.AbilityPosition.GK;
        }
        else
        {
            List<int[]> PositionBonus = new List<int[]>();

            // Non-keepers use the table of the position with the largest bonus among indexes 0 to
            // 17; the +1 below shifts that index into the AbilityPosition values.
            for (int i = 0; i < 18; ++i)
            {
                int[] dto = { i, user_footballer.commonData.GetPositionBonus(i) };
                PositionBonus.Add(dto);
            }

            // OrderByDescending is stable, so ties go to the lowest position index.
            PositionBonus = PositionBonus.OrderByDescending(dto => dto[1]).ToList();
            position = (AbilityAllocationData.AbilityPosition)(PositionBonus[0][0] + 1);
        }

        AbilityAllocationData allocationData = DataBase.ManagerBase<AbilityAllocationDataManager, AbilityAllocationData>.Get((int)position);
        if (allocationData == null) return false;

        alctable = allocationData.GetAbilityArray();

        // 累積合計重み
        int[] Abilities = user_footballer.GetAbilityArray();
        // Abilities and additional_abilities must be at least as long as alctable; counting what
        // has already been added in this pass keeps the cap check current.
        for (int i = 0; i < alctable.Length; ++i)
        {
            int footballerAbility = Abilities[i] + additional_abilities[i];
            RarityData rarityData = DataBase.ManagerBase<RarityDataManager, RarityData>.Get(user_footballer.commonData.rarity_id);
            if (rarityData == null) return false;
            if (footballerAbility >= rarityData.ability_cap)
            {// 能力値がカンストしているため候補から外す
                // A capped ability drops out by weight 0, so it can't be picked; if every ability
                // is capped, the total is 0 and the method returns false.
                alctable[i] = 0;
            }
            totalWeight += (uint)alctable[i];
        }

        if (totalWeight == (uint)0)    // すべての能力値がカンストしているため処理失敗とする
        {
            return false;
        }

        // 配分する要素を重みの抽選を行い決定する
        Utility.XorShift.Seed = seed;
        // Reseeding and then skipping ability_allocated_total numbers gives step n the (n+1)th
        // number of this footballer's sequence.
        for (int i = 0; i < ability_allocated_total; ++i)
        {
            Utility.XorShift.Next(); // バイアスが大きいため（？）、現在までに配分した数分ランダム関数を呼ぶことで緩和する
        }
        randomIndex = Utility.XorShift.Next();
        // The modulo maps the draw into 0..totalWeight-1.
        randomIndex %= totalWeight;

        int candidate = 0;
        for (; candidate < alctable.Length; candidate++)
        {
            if (alctable[candidate] == 0) continue;

            idx += alctable[candidate];

            // Weights are added up in order, and the first candidate whose running sum goes past
            // the draw wins; with weights [3,0,5] and a draw of 4, index 0 reaches 3, index 1 is
            // skipped, and index 2 reaches 8, so 2 is chosen.
            if (idx > randomIndex)
            {
                finalIdx = candidate;
                break;
            }
        }

        // If the loop runs past the end without a pick, nothing is added.
        if (candidate >= alctable.Length)
        {
            return false;
        }

        // 配分した場所に能力を＋1する
        additional_abilities[finalIdx]++;

        return true;
    }
}
