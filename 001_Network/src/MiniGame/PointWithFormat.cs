/*
 * Shows the point through a format string: eFormat is a text key that TextDataManager.Change
 * resolves into m_format, and SetText fills it with the point through StringUtil.Format.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MiniGame
{
	public class PointWithFormat : Point
	{
		// フォーマット
		public string			eFormat;
		private string			m_format;

		protected override void start()
		{
			InitFormat();
			base.start();
		}

		// フォーマットの初期化
		public void InitFormat( string format = null )
		{
			// A null or empty argument keeps the current eFormat.
			if( !string.IsNullOrEmpty( format ) )
			{
				eFormat	= format;
			}
			if( !string.IsNullOrEmpty( eFormat ) )
			{
				m_format	= TextDataManager.Change( eFormat );
			}
		}

		// 表示更新
		protected override void SetText( string _text )
		{
			if( ePointText != null )
			{
				string	temp	= _text;
				if( temp != null && !string.IsNullOrEmpty( eFormat ) )
				{
					// SetText may run before start, so the key is resolved here on first use.
					if( m_format == null )
					{
						m_format	= TextDataManager.Change( eFormat );
					}
					temp = StringUtil.Format( m_format, _text );
				}
				ePointText.text = temp;
			}
		}
	}
}
