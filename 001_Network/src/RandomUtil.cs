/// <summary>
/// 乱数。生成器を渡せば再現できる乱数、null ならエンジンの乱数を使う
/// </summary>
public static class RandomUtil
{
    /// <summary>
    /// min 以上 max 未満の整数
    /// </summary>
    public static int Range(int min, int max, System.Random rng)
    {
        if (rng == null)
        {
            return UnityEngine.Random.Range(min, max);
        }
        return rng.Next(min, max);
    }
}
