/*
 * Turns CSV text into a rectangular string[,] table. It drives TextFieldParser with comma
 * delimiters, quoted fields and no trimming, and reads every row into a list before sizing the
 * array. Text can come from a string, a TextAsset or a Resources path; the two asset overloads
 * pass the text through OneAndHalfHack.GetString first. The static comment tokens are shared by
 * every call, and the remaining helpers test a parsed row for emptiness and lay out a table for
 * inspection.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// CSVリーダー
/// 利用時はTextFieldParser.csも同時に必要です
/// </summary>
public static class CsvReader
{
	//! コメント対象になるトークン
	private static string[] m_commentTokens = new string[0] { };
	public static string[] mCommentTokens{ get { return m_commentTokens; } set { m_commentTokens = value; } }

	/// <summary>
	/// 指定のファイルを文字列二次元配列に
	/// </summary>
	/// <returns>The analyze.</returns>
	/// <param name="text">Text.</param>
	public static string[,] Analyze( string text )
	{
		string[,] result = null;

		try
		{
			TextFieldParser parser = new TextFieldParser( new StringReader( text ) ); // ファイルから読みだす為のパーサを用意
			parser.mDelimiters = new string[]{ "," }; // カンマで区切る
			parser.mHasFieldsEnclosedInQuotes = true; // 「"」(クオート)で囲まれたものは、1つとして認識する。
			parser.mTrimWhiteSpace = false; // 前後の空白を取り除かない
			// These tokens are assigned after the constructor has already run its first
			// end-of-data check, so they take effect from the first ReadFields call onward.
			parser.mCommentTokens = mCommentTokens;
			
			List<string[]> buff = new List<string[]>();
			int col_count_max = 0;
			while( !parser.mEndOfData ) // 最終行まで繰り返す
			{
				string[] line = parser.ReadFields(); // ファイルを1行ずつ読みだし配列に格納
				buff.Add( line );

				// The widest row sets the column count, and shorter rows leave their extra cells
				// null. Example: rows "a,b" and "c" give a 2x2 table with [1,1] null.
				col_count_max = Math.Max( col_count_max, line.Length );
			}
			
			int row_count = buff.Count;

			result = new string[ row_count, col_count_max ];

			for( int i = 0; i < row_count; i++ )
			{
				for( int j = 0; j < buff[i].Length; j++ )
				{
					result[ i, j ] = buff[i][j];
				}
			}
		}
		catch( Exception )
		{
			// Any parse failure, including an unterminated quote, yields null rather than a
			// partial table.
			result = null;
		}
		
		return result;
	}	

	/// <summary>
	/// アセットされたCSVを文字列二次元配列に
	/// </summary>
	/// <returns>The analyze.</returns>
	/// <param name="asset">Asset.</param>
	public static string[,] Analyze( TextAsset asset )
	{
		string t = OneAndHalfHack.GetString( asset.text );
		return Analyze( t );
	}
	
	/// <summary>
	/// Resourceからロードしたファイルを文字列二次元配列に
	/// </summary>
	/// <returns>The from resource.</returns>
	/// <param name="path">Path.</param>
	public static string[,] AnalyzeFromResource( string path )
	{
		// Resources.Load gives null for a path that is not found, and "as" gives null for a
		// non-TextAsset, so asset.text then throws; unlike Analyze(string), nothing here catches
		// it.
		TextAsset asset = Resources.Load( path) as TextAsset;
		string t = OneAndHalfHack.GetString( asset.text );
		return Analyze( t );
	}

	/// <summary>
	/// 文字列二次元配列にした整理済みデータから、指定した行目が、空行だったかのチェック。
	/// </summary>
	/// <returns><c>true</c>, if empty line was ised, <c>false</c> otherwise.</returns>
	/// <param name="data">Data.</param>
	/// <param name="line">Line.</param>
	public static bool IsEmptyLine( string[,] data, int line )
	{
		if( data != null )
		{
			// A null table counts as empty. Otherwise a row is empty only when every cell is null
			// or "", which includes the null padding from Analyze.
			int width = data.GetLength( 1 );
			for( int col = 0; col < width; col++ )
			{
				if( string.IsNullOrEmpty( data[ line, col ] ) == false )
				{
					return false;
				}
			}
		}
		return true;
	}
	
	/// <summary>
	/// 文字列二次元配列をダンプ
	/// </summary>
	/// <param name="data">Data.</param>
	public static void DumpLog( string[,] data )
	{
		if( data != null )
		{
			int height = data.GetLength( 0 );
			int width  = data.GetLength( 1 );

			// 表ヘッダ
			string text = string.Empty;
			const string sp = "          ";
			for( int col = -1; col < width; col++ )
			{
				// Each header cell is padded or cut to the 10-character width of sp, and column -1
				// is the row-number column.
				string tmp = (col >= 0) ? "(" + col + ")" : "(line)"; // 左上は「行番号」
				tmp = (tmp + sp).Substring( 0, sp.Length );
				text += tmp + "  ";
			}
			
			// 縦軸データ
			for( int row = 0; row < height; row++ )
			{
				string line = string.Empty;
				for( int col = -1; col < width; col++ )
				{
					string tmp;
					if( col < 0 ) // 左上は「行番号」
					{
						tmp = string.Empty + row;
					}
					else if( data[ row, col ] == null )
					{
						tmp = "(null)";
					}
					else
					{
						tmp = '"' + data[ row, col ] + '"';
					}
					if( tmp.Length < sp.Length )
					{
						tmp = (tmp + sp).Substring( 0, sp.Length );
					}
					line += tmp + "  ";
				}
			}
		}
	}
}
