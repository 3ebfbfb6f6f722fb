/*
 * Holds one value of reference type TData along with the value it replaced. Every assignment
 * through mValue raises mOnSetup with the new value. UpdateData keeps the old value in mPrevValue.
 * InitialData and ClearData reset it so that there is no earlier state to compare. The constructor
 * clears to null before anyone can subscribe, so no event fires then.
 */
using UnityEngine;

public class GameStateParam<TData> : GameStateParamManager where TData : class
{
    public delegate void CallbackSetup(TData value);
    private bool m_isExecute;

    protected TData m_value;
    private TData m_prevValue;


    public GameStateParam()
    {
        ClearData();
    }

    public bool mIsExecute
    {
        get
        {
            return m_isExecute;
        }
        set
        {
            m_isExecute = value;
        }
    }

    public event CallbackSetup mOnSetup;

    public TData mValue
    {
        get
        {
            return m_value;
        }
        protected set
        {
            mPrevValue = m_value;
            m_value = value;
            if (mOnSetup != null)
            {
                mOnSetup(mValue);
            }
        }
    }
    public TData mPrevValue
    {
        get
        {
            return m_prevValue;
        }
        private set
        {
            m_prevValue = value;
        }
    }
    public void ResetOnSetup()
    {
        mOnSetup = null;
    }
    public void ClearData()
    {
        InitialData(null);
    }
    public void InitialData(TData value)
    {
        // Writing the field before the setter makes the setter copy the new value into mPrevValue,
        // so both end up equal.
        m_value = value;
        mValue = value;
    }
    public void UpdateData(TData value)
    {
        mValue = value;
    }
}
