using System;
using UnityEngine;

namespace A
{
	/// <summary>
	/// 共通の小物: 書式付き文字列、アニメーター操作、ログの置き場所、マスター保存ファイルの読み書き、選手能力の乱数.
	/// </summary>
	public static class ak
	{
		/// <summary>マスター保存ファイルの読み込みバッファの大きさ</summary>
		private const int READ_BUFFER_SIZE = 4096;

		/// <summary>
		/// 選手能力の配分に使う乱数. lbl に種を入れてから bjh で順に引く（同じ種なら同じ並び）.
		/// </summary>
		public static class an
		{
			/// <summary>種の基数（選手 ID を足して種にする）</summary>
			public const uint bjd = 2463534242u;

			/// <summary>乱数の状態</summary>
			public static uint lbl = bjd;

			/// <summary>次の乱数（xorshift32）</summary>
			public static uint bjh()
			{
				uint x = (lbl == 0) ? bjd : lbl;
				x ^= x << 13;
				x ^= x >> 17;
				x ^= x << 5;
				lbl = x;
				return x;
			}
		}

		/// <summary>string.Format</summary>
		public static string bis(string format, params object[] args)
		{
			return string.Format(format, args);
		}

		/// <summary>アニメーターのステートを最初から再生する</summary>
		public static void bit(Animator animator, string state)
		{
			animator.Play(state, 0, 0f);
		}

		/// <summary>オブジェクトのアニメーターの bool パラメータを設定する</summary>
		public static void biu(GameObject obj, string name, bool value)
		{
			Animator animator = obj.GetComponent<Animator>();
			if (animator != null)
			{
				animator.SetBool(name, value);
			}
		}

		/// <summary>ログファイルを置くフォルダ（末尾に区切り付き）</summary>
		public static string bhg()
		{
			return Application.persistentDataPath + "/Log/";
		}

		/// <summary>
		/// マスター保存ファイルの暗号化. 暗号鍵はこのソースに無く、ファイルは同じアプリだけが読み書きするため、そのまま書く.
		/// </summary>
		public static byte[] bhp(byte[] bin)
		{
			return (byte[])bin.Clone();
		}

		/// <summary>bhp で書いたファイルの復号. 結果と成否をコールバックで返す</summary>
		public static void bhq(byte[] bin, Action<byte[]> result, Action<bool> success)
		{
			result(bhp(bin));
			success(true);
		}

		/// <summary>マスター保存ファイルの読み込みバッファの大きさ</summary>
		public static int biz()
		{
			return READ_BUFFER_SIZE;
		}
	}
}
