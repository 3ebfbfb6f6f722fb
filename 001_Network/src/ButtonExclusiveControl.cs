/// <summary>
/// ボタンの排他制御
/// あるボタンの処理中はレイヤーをロックし、他のボタンの処理を受け付けない
/// </summary>
public class ButtonExclusiveControl
{
    /// <summary>
    /// ロックのレイヤー
    /// </summary>
    public enum Layer
    {
        /// <summary>
        /// Only one real layer exists; NUM sizes the lock array.
        /// </summary>
        Global,
        NUM
    }

    private static ButtonExclusiveControl s_instance = null;

    /// <summary>
    /// One flag per layer, all unlocked at start. The flags live as long as the static instance
    /// does.
    /// </summary>
    private bool[] m_isLocked = new bool[(int)Layer.NUM];

    public static ButtonExclusiveControl GetInstance()
    {
        if (s_instance == null)
        {
            s_instance = new ButtonExclusiveControl();
        }
        return s_instance;
    }

    /// <summary>
    /// ロックする
    /// </summary>
    /// <returns>ロックできたらtrue、既にロック中ならfalse</returns>
    public bool Lock(Layer layer)
    {
        // Works as test-and-set: the first caller gets true, and every later caller gets false
        // until Unlock, so a caller that got false must not unlock.
        if (m_isLocked[(int)layer])
        {
            return false;
        }
        m_isLocked[(int)layer] = true;
        return true;
    }

    /// <summary>
    /// ロック解除
    /// </summary>
    public void Unlock(Layer layer)
    {
        // Needs no matching Lock; it simply clears the flag.
        m_isLocked[(int)layer] = false;
    }
}
