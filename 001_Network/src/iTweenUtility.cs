/// <summary>
/// iTween のイージングで値を補間する
/// </summary>
public static class iTweenUtility
{
    /// <summary>
    /// start から end まで、進み具合 rate (0～1) をイージングした値
    /// </summary>
    public static float GetEasingValue(iTween.EaseType ease_type, float start, float end, float rate)
    {
        return start + (end - start) * iTween.ease(ease_type, rate);
    }
}
