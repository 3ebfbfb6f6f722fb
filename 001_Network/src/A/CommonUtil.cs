/*
 * Static helpers shared across the game: a seeded xorshift32 generator for ability values,
 * wrappers for string formatting and the Animator, the log folder path, and the encode and decode
 * pair for the master save file. Encrypt returns a copy of its input. Decrypt passes that copy to
 * its result callback first and then reports success as true, always in that order.
 */
using System;
using UnityEngine;

namespace A
{
	/// <summary>
	/// 共通の小物: 書式付き文字列、アニメーター操作、ログの置き場所、マスター保存ファイルの読み書き、選手能力の乱数.
	/// </summary>
	public static class CommonUtil
	{
		/// <summary>マスター保存ファイルの読み込みバッファの大きさ</summary>
		private const int READ_BUFFER_SIZE = 4096;

		/// <summary>
		/// 選手能力の配分に使う乱数. Seed に種を入れてから Next で順に引く（同じ種なら同じ並び）.
		/// </summary>
		public static class AbilityRandom
		{
			/// <summary>種の基数（選手 ID を足して種にする）</summary>
			public const uint SEED_BASE = 2463534242u;

			/// <summary>乱数の状態</summary>
			public static uint Seed = SEED_BASE;

			/// <summary>次の乱数（xorshift32）</summary>
			public static uint Next()
			{
				// A zero state would stay zero forever, because every shift and XOR of zero is
				// zero, so a zero Seed is replaced by the base seed before stepping.
				uint x = (Seed == 0) ? SEED_BASE : Seed;
				x ^= x << 13;
				x ^= x >> 17;
				x ^= x << 5;
				// Storing the new state makes each call continue the sequence, and setting Seed
				// back to the same value replays the same numbers.
				Seed = x;
				return x;
			}
		}

		/// <summary>string.Format</summary>
		public static string Format(string format, params object[] args)
		{
			return string.Format(format, args);
		}

		/// <summary>アニメーターのステートを最初から再生する</summary>
		public static void PlayFromStart(Animator animator, string state)
		{
			// Layer 0 at normalized time 0 restarts the state even when it is already playing.
			animator.Play(state, 0, 0f);
		}

		/// <summary>オブジェクトのアニメーターの bool パラメータを設定する</summary>
		public static void SetAnimatorBool(GameObject obj, string name, bool value)
		{
			Animator animator = obj.GetComponent<Animator>();
			if (animator != null)
			{
				animator.SetBool(name, value);
			}
		}

		/// <summary>ログファイルを置くフォルダ（末尾に区切り付き）</summary>
		public static string GetLogDirectory()
		{
			return Application.persistentDataPath + "/Log/";
		}

		/// <summary>
		/// マスター保存ファイルの暗号化. 暗号鍵はこのソースに無く、ファイルは同じアプリだけが読み書きするため、そのまま書く.
		/// </summary>
		public static byte[] Encrypt(byte[] bin)
		{
			// Clone gives a new array, so later changes to the result leave bin unchanged.
			return (byte[])bin.Clone();
		}

		/// <summary>Encrypt で書いたファイルの復号. 結果と成否をコールバックで返す</summary>
		public static void Decrypt(byte[] bin, Action<byte[]> result, Action<bool> success)
		{
			result(Encrypt(bin));
			success(true);
		}

		/// <summary>マスター保存ファイルの読み込みバッファの大きさ</summary>
		public static int GetReadBufferSize()
		{
			return READ_BUFFER_SIZE;
		}
	}
}
