/*
 * Splits text into records of fields. The whole source is loaded at construction and split on
 * '\n', and each ReadFields call consumes one record, skipping empty and comment lines and joining
 * lines while a quoted field stays open. AnalyzeFields walks lines, AnalyzeRow splits one line,
 * and AnalyzeColumn reads one field character by character, using CheckStartsWithArray for
 * delimiters and comment tokens. mLineNumber is the shared cursor, and after each read a test pass
 * sets mEndOfData once only empty or comment lines remain.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class TextFieldParser
{

	private bool m_endOfData;
	private string[] m_commentTokens;
	private string[] m_delimiters;
	private bool m_hasFieldsEnclosedInQuotes;
	private bool m_trimWhiteSpace;
	private long m_lineNumber;
	private string m_errorLine;
	private long m_errorLineNumber;
	private string[] m_source;
	
	//! 閉じクオート
	private static readonly char   MARK_QUOTATION = '\"';
	//! 改行コード
	private static readonly char   MARK_NEWLINE = '\n';
	#region Public Constructors

	/// <summary>Initializes a new TextFieldParser</summary>
	private TextFieldParser()
	{

		this.mEndOfData = false;
		this.mCommentTokens = new string[0] {
		};
		this.mDelimiters = new string[0] {
		};
		this.mHasFieldsEnclosedInQuotes = false;
		this.mTrimWhiteSpace = true;
		// -1 marks that no source is loaded yet, and SetSource resets it to 0.
		mLineNumber = -1;
		m_source = null;

		// エラーをクリア
		this.ClearError();
	}

	// ファイルを指定した場合(resourceにあるファイルしか見れない)
	public TextFieldParser( string path )
		: this()
	{
		TextAsset asset = Resources.Load( path) as TextAsset;	//元データの呼出部分
		string t = OneAndHalfHack.GetString( asset.text );
		this.SetSource( t );
	}
	
	// ストリームを指定した場合
	public TextFieldParser( TextReader reader )
		: this()
	{
		string t = reader.ReadToEnd();
		// The reader is closed here, so the caller must not use it afterwards.
		reader.Close();
		this.SetSource( t );
	}
	
	// アセットを指定した場合
	public TextFieldParser( TextAsset asset )
		: this()
	{
		string t = OneAndHalfHack.GetString( asset.text );
		this.SetSource( t );
	}
	
	#endregion

	#region Public Properties

	/// <summary>
	/// 末端いきます。
	/// </summary>
	public bool mEndOfData
	{
		get
		{
			return this.m_endOfData;
		}
		private set
		{
			this.m_endOfData = value;
		}
	}

	/// <summary>
	/// コメント判定する文字列
	/// </summary>
	public string[] mCommentTokens
	{
		get
		{
			return this.m_commentTokens;
		}
		set
		{
			this.m_commentTokens = value;
		}
	}

	/// <summary>
	/// 区切り文字
	/// </summary>
	public string[] mDelimiters
	{
		get
		{
			return this.m_delimiters;
		}
		set
		{
			this.m_delimiters = value;
		}
	}

	/// <summary>
	/// クオート有効
	/// </summary>
	public bool mHasFieldsEnclosedInQuotes
	{
		get
		{
			return this.m_hasFieldsEnclosedInQuotes;
		}
		set
		{
			this.m_hasFieldsEnclosedInQuotes = value;
		}
	}

	/// <summary>
	/// 前後の空白を除去
	/// </summary>
	public bool mTrimWhiteSpace
	{
		get
		{
			return this.m_trimWhiteSpace;
		}
		set
		{
			this.m_trimWhiteSpace = value;
		}
	}


	/// <summary>
	/// 改行番号
	/// </summary>
	public long mLineNumber
	{
		get
		{
			return this.m_lineNumber;
		}
		private set
		{
			this.m_lineNumber = value;
		}
	}

	/// <summary>
	/// エラー行文字列
	/// </summary>
	public string mErrorLine
	{
		get
		{
			return this.m_errorLine;
		}
		private set
		{
			this.m_errorLine = value;
		}
	}

	/// <summary>
	/// エラー発生行
	/// </summary>
	public long mErrorLineNumber
	{
		get
		{
			return this.m_errorLineNumber;
		}
		private set
		{
			this.m_errorLineNumber = value;
		}
	}
	#endregion

	/// <summary>
	/// Lines split only on '\n', so a '\r' before it stays at the line end and is removed only when
	/// trimming is on. A trailing '\n' yields a final empty line, which is skipped.
	/// </summary>
	private void SetSource( string text )
	{
		// 改行コードで分割.
		m_source = text.Split( MARK_NEWLINE );
		
		// 最初に読む行を0行目とする
		mLineNumber = 0;
		
		// 改行数から終端チェック
		UpdateEndFlag();
	}

	private void	ClearError()
	{
		// エラー行をクリア
		this.mErrorLine = string.Empty;
		// エラーが発生した行数をクリア
		this.mErrorLineNumber = -1;
	}
	
	public class MalformedLineException : Exception
	{
		public MalformedLineException( string message )
			: base( message )
		{
		}
	}

	/// <summary>
	/// The test pass uses the mCommentTokens in effect now, so tokens set later apply only from the
	/// next check.
	/// </summary>
	private void UpdateEndFlag()
	{
		// 終端チェック
		mEndOfData = AnalyzeFields( true ) == null;
		if( mEndOfData ) {
			mLineNumber = -1;
		}
	}	
	
	/// <summary>
	/// 1行読み込んでフィールド分壊します。
	/// </summary>
	/// <returns></returns>
	public string[] ReadFields()
	{
		if ( this.mEndOfData == true ) {
			// After the end, further calls return null rather than throwing.
			return null;
		}

		return AnalyzeFields( false );
	}

	private string[] AnalyzeFields( bool test )
	{
		string[]   result = null;

		try {		
			// 複数行を繋げた一列データ.
			List<string> job_line = null;
			
			// 複数行継続のフラグ
			bool continue_flag = false;
			
			// ファイルロード
			long i = mLineNumber;
			// In a test pass, AnalyzeRow returns an empty list for the first line that is neither
			// empty nor a comment, so the loop stops there with a non-null result. The result is
			// null only when every remaining line is skipped.
			while( i < m_source.Length )
			{
				//一行分受け取る
				//変数Lineに格納
				string line = m_source[ i ];
				
				// エラーが発生した行数セット
				this.mErrorLineNumber = i;
				
				// エラーが発生した行の文字列セット。
				this.mErrorLine = line;

				// カンマで文字列を分解.
				List<string> splited = AnalyzeRow( line, ref continue_flag, test );
				
				i++;
				
				// 空行ならスルー
				if( splited == null )
				{
					continue;
				}
				
				// 行が未生成なら、今回生成を行う
				if( job_line == null )
				{
					job_line = splited;
				}
				// 複数行の場合、継続行を結合
				else
				{
					// A record continues only inside a quoted field, so the new line's first piece
					// is the rest of that field. With trimming off, lines a,"x and y",b give "a",
					// "x\ny" and "b"; with trimming on, the "\n" is trimmed off the piece.
					job_line[ job_line.Count - 1 ] += splited[ 0 ];
					splited.RemoveAt( 0 );
					
					job_line.AddRange( splited );
				}
				
				// 未デリミタなら、打ち切り。
				if( continue_flag == false )
				{
					break;
				}
			}

			// 打ち切った際に継続フラグが立ってる場合、終端を検出出来ずに終わったことになるので、それを知らせる。
			if( continue_flag == true ) {
				// The lines ran out while a quote was still open. Test passes never set this flag,
				// so only ReadFields raises this error, and mErrorLine keeps the last line
				// examined.
				throw new MalformedLineException( "not found end quoation." );
			}

			// 何も読み込んでいなかった場合、データ無し。
			if( test == false && job_line == null ) {
				// This is reached when the remaining lines are all empty or comments but the end
				// flag was false, for example when comment tokens were set after construction.
				throw new MalformedLineException( "nothing data." );
			}
			
			// NULLでない場合は読みだしたデータを
			if( job_line != null )
			{
				// 結果を格納
				result = job_line.ToArray();
			}

			// エラーをクリア
			this.ClearError();
			
			if( test == false ) {
				// Only a real read moves the cursor; test passes leave it in place so that
				// ReadFields starts from the same line.
				mLineNumber = i;
	
				// 終端チェック
				UpdateEndFlag();
			}
		}
		catch(MalformedLineException e)
		{
			throw e;
		}
		catch(Exception e)
		{
			// Any other exception is wrapped, so callers see only MalformedLineException.
			throw new MalformedLineException( "fail e=" + e);
		}
		
		return result;
	}

	/// <summary>
	/// 1行を分析する
	/// </summary>
	/// <param name="text">対象文</param>
	/// <param name="continueLine">複数行継続の分析を行う</param>
	/// <returns>分解された文字列</returns>
	private List<string> AnalyzeRow( string text, ref bool continueLine, bool test )
	{
		int index = 0;
		
		// 継続中でないなら行判定
		if( continueLine == false ) {
			// 空行なら無視。ただし継続中なら空行は有り得る。
			if( text.Length <= 0 ) {
				return null;
			}

			// コメント行なら無視
			if( CheckStartsWithArray( text, ref index, mCommentTokens ) == true ) {
				return null;
			}
		}
		
		List<string> job_line = new List<string>();
		
		// 分析
		if( test == false ) {
			// Fields are read until AnalyzeColumn reports the end of the line, so a trailing
			// delimiter yields a final empty field; for example, "a," gives "a" and "".
			do {
				bool nlflag;
				string word = AnalyzeColumn( text, ref index, out nlflag, ref continueLine );
				job_line.Add( word );
				
				if( nlflag == true )
				{
					break;
				}
			}while( true );
		}
		
		return job_line;
	}

	/// <summary>
	/// 一行の内、一文字ずつ繰り返されてこの中に入ってくる
	/// 入った文字を結果の文末尾に加える処理を書いていく
	/// </summary>
	/// <param name="text">対象になる文字列</param>
	/// <param name="index">参照位置</param>
	/// <param name="newLine">改行判定</param>
	/// <param name="continueLine">継続フラグ</param>
	private string AnalyzeColumn( string text, ref int index, out bool newLine, ref bool continueLine )
	{
		// ビルダ。これに追記していく。
		StringBuilder ret = new StringBuilder();
		// 改行判定は事前に行っておく
		newLine = false;
		bool delimited = false;

		while( index < text.Length )
		{
			// これから
			char c;
			if( continueLine == true )
			{
				// Inside quotes every character is taken as is, delimiters included, and a quote
				// ends the field only when it is not doubled.
				c = text[ index++ ];
				
				// クオート完了の判定
				if( c == MARK_QUOTATION )
				{
					// ラインの終端なら、クオートを閉じて抜ける。
					if( index >= text.Length )
					{
						continueLine = false;
						break;
					}
					
					// 次の文字列を確認
					c = text[ index++ ];
					
					// ２個続いた場合はエスケープ処理
					if( c == MARK_QUOTATION )
					{
						// エスケープされているクオートを出力
						ret.Append( MARK_QUOTATION );
					}
					else
					{
						continueLine = false;
						
						// ダブルクオートが終わった次の文字から、区切り文字か調べる。
						index--;
						
						// Reading resumes after the closing quote: a delimiter ends the field, and
						// anything else is appended as unquoted text, so "ab"cd gives abcd.
						if( CheckStartsWithArray( text, ref index, mDelimiters ) == true )
						{
							delimited = true;
							break;
						}
					}
				}
				else
				{
					ret.Append( c );
				}
			}
			else
			{
				// 該当パターンの文字列はスキップ
				if( CheckStartsWithArray( text, ref index, mDelimiters ) == true )
				{
					delimited = true;
					break;
				}

				// The delimiter test above runs before each character is consumed, so a delimiter
				// of several characters is matched as one unit.
				c = text[ index++ ];

				// A quote opens quoted mode only when quoting is enabled, even in the middle of a
				// field; otherwise it is kept as an ordinary character.
				if( mHasFieldsEnclosedInQuotes == true && c == MARK_QUOTATION )
				{
					continueLine = true;
				}
				else
				{
					ret.Append( c );
				}
			}
		}
		
		// 終了位置が、文末尾ぴったりで止まっている場合、改行による終端として処理する。
		newLine = (index >= text.Length) && delimited == false;
		
		// 改行フラグが立ってて、かつ継続中であるなら、改行文字を付与する
		if( newLine == true )
		{
			if( continueLine == true )
			{
				ret.Append( MARK_NEWLINE );
			}
		}
		
		// データ整形処理
		string retValue = ret.ToString();
		// Trimming also strips the "\n" added for an open quoted field and any leading or trailing
		// spaces inside the quotes.
		if( mTrimWhiteSpace == true )
		{
			retValue = retValue.Trim();
		}
		
		return retValue;
	}
	
	/// <summary>
	/// 指定した文字列で始まるか判定する
	/// 該当する場合、indexをその文字列の後ろへ進める
	/// </summary>
	/// <returns></returns>
	/// <param name="text">Text.</param>
	/// <param name="index">Index.</param>
	/// <param name="array">Array.</param>
	private static bool CheckStartsWithArray( string text, ref int index, string[] array )
	{
		// Tokens are tried in array order, and the first match wins and advances index past it. An
		// empty array never matches and leaves index unchanged, and at the end of the text the
		// remaining string is "", which matches no non-empty token.
		bool ret = false;
		
		// 現在の位置から始まる文章
		string rtext = text.Substring( index );
		
		foreach( string s in array )
		{
			// 該当文字か検査
			ret = rtext.StartsWith( s, StringComparison.Ordinal );
			
			if( ret == true )
			{
				// 今調べているデリミタに設定された文字で、始まっているかのチェック。
				string cp = rtext.Substring( 0, s.Length );
				ret = (cp == s);
				if( ret == false )
				{
					continue;
				}
				
				index += s.Length;
				break;
			}
		}
		
		return ret;
	}
}
