using UnityEngine;
using System;

public class CustomChoiceWindow : ChoiceWindow
{
	/// <summary>
	/// 入力が選択された際に送られてくるインデックス
	/// </summary>
	private Action<int> m_selectIndexCallback = null;

	/// <summary>
	/// 閉じるボタンが選択された際に呼ばれる処理
	/// </summary>
	private Action m_closeCallback = null;

	/// <summary>
	/// このウィンドウを閉じるか否か
	/// </summary>
	private bool   m_flagForceClose = true;


    /// <summary>
    /// 入力
    /// </summary>
    /// <param name="index">インデックス</param>
    public override void Select(int index)
    {
		// The index is stored before the window closes, so the close handling can read it.
		m_selectedIndex = index;

		// With force close off, the window stays open after a pick and only the callback runs.
		if (m_flagForceClose) {
			closeWindow ();
		}

        OnSelect(index);
    }

	/// <summary>
	/// 選択された際に呼ばれる
	/// </summary>
	/// <param name="index">Index.</param>
	public void OnSelect( int index )
	{
		if( m_selectIndexCallback != null )
		{
			m_selectIndexCallback( index );
		}
	}

	/// <summary>
	/// 外側が押された際に呼ばれる
	/// </summary>
	public void ForceClose()
	{
		// The close callback runs before the window closes.
		if( m_closeCallback != null )
		{
			m_closeCallback();
		}

		closeWindow ();
	}

	/// <summary>
	/// ウィンドウを閉じるか否かを設定
	/// </summary>
	/// <param name="b">true:選択時にこのウィンドウを閉じます</param>
	public void SetForceCloseEnabled( bool b )
	{
		m_flagForceClose = b;
	}

	/// <summary>
	/// 選択されたインデックスが送られてくるので、
	/// それに対する処理をセットする
	/// </summary>
	/// <param name="callback">入力された際に来る処理</param>
	public void SetSelectIndexCallback( Action<int> callback )
	{
		m_selectIndexCallback = callback;
	}

	/// <summary>
	/// 閉じる選択肢が選択された際に呼ばれる処理
	/// </summary>
	/// <param name="callback">選択処理</param>
	public void SetCloseCallback( Action callback )
	{
		m_closeCallback = callback;
	}

}
