/*
 * Holds shared game data with no behaviour: static colours, integers and strings read and written
 * process-wide, a three-member enum, and a class bundling five integers.
 */
namespace Skellig
{
	public class GameSettings
	{
		/// <summary>
		/// Components are 0–1 floats in RGBA order, and all four colours are opaque.
		/// </summary>
		public static readonly UnityEngine.Color ColorYellow = new UnityEngine.Color(1f, 0.94509804f, 0f, 1f);
		public static readonly UnityEngine.Color ColorBlue = new UnityEngine.Color(0f, 0.627451f, 0.9137255f, 1f);
		public static readonly UnityEngine.Color ColorRed = new UnityEngine.Color(0.9254902f, 0.101960786f, 0.2f, 1f);
		public static readonly UnityEngine.Color ColorWhite = UnityEngine.Color.white;
		/// <summary>
		/// Unassigned statics start at 0, and the strings at null, until other code sets them.
		/// </summary>
		public static int Value01;
		public static int Value02;
		public static int Value03;
		public static int Value04;
		public static int Value05;
		public static int Value06;
		public static int Value07;
		public static int Value08;
		public static int Value09;
		public static int Value10;
		public static int Value11;
		public static int Value12;
		public static string Text01;
		public static string Text02;
		public static string Text03;
		public static string Text04;
		public static string Text05;
		public static int Value13;
		public static int Value14;
		public static int Value15;
		public static int Value16;
		public static int Value17;
		public static int Value18;
		public static int Value19;
		public static int Value20;

		/// <summary>
		/// Implicit values: First is 0, Second 1, Third 2.
		/// </summary>
		public enum Choice
		{
			First, Second, Third
		}
	}
	public class ValueRecord
	{
		/// <summary>
		/// A new record holds zeros in all five fields.
		/// </summary>
		public int Value1;
		public int Value2;
		public int Value3;
		public int Value4;
		public int Value5;
	}
}
