/*
 * Attributes attach either one label or an array of strings or ints per player type to an enum
 * member. Extension methods read the entry at (int)PlayerType, or the single label. The base
 * classes do the attribute lookup. A playerType past an array's end throws
 * IndexOutOfRangeException.
 */
using UnityEngine;
using System;
using System.Linq;

namespace PlayerAvatar
{
	public class PlayerNameFormatAttribute : LabelArrayAttributeBase
	{
		public PlayerNameFormatAttribute (string[] values) : base(values)
		{
		}
	}

	public class PlayerMaterialIndexAttribute : IntArrayAttributeBase
	{
		public PlayerMaterialIndexAttribute (int[] values) : base(values)
		{
		}
	}

	public class PlayerMaterialNameAttribute : LabelArrayAttributeBase
	{
		public PlayerMaterialNameAttribute (string[] values) : base(values)
		{
		}
	}

	public static class PlayerAttributeExtensions
	{

		public static string GetNameFormat(this System.Enum value, PlayerType playerType)
		{
			string[] arr = LabelArrayAttributeBase.Get<PlayerNameFormatAttribute>(value);
			return arr[(int)playerType];
		}

		public static int GetMaterialIndex(this System.Enum value, PlayerType playerType)
		{
			int[] arr = IntArrayAttributeBase.Get<PlayerMaterialIndexAttribute>(value);
			return arr[(int)playerType];
		}

		/// <summary>
		/// Returns the index of the first material whose name contains the configured substring, or
		/// -1 when the array is null or nothing matches. For example, the text "Shirt" would match
		/// a material named "Body_Shirt_01". The attribute is read before the null check.
		/// </summary>
		public static int GetMaterialIndexByMaterialName(this System.Enum value, PlayerType playerType, Material[] bodyMaterials){
			string[] arr = LabelArrayAttributeBase.Get<PlayerMaterialNameAttribute>(value);
			string MaterialName = arr[(int)playerType];
			if( bodyMaterials == null ){
				return -1;
			}

			for (int index = 0; index < bodyMaterials.Length; index++) {
				if (bodyMaterials [index].name.Contains (MaterialName)) {
					return index;
				}
			}
			return -1;
		}
	}

    public class IdntAttribute : LabelAttributeBase
    {
        public IdntAttribute (string str): base(str)
        {
        }
    }

    public static class IdntAttributeExtensions
    {

        /// <summary>
        /// Reads the single label from the member's IdntAttribute.
        /// </summary>
        public static string GetIdnt(this System.Enum value)
        {
            return LabelAttributeBase.Get<IdntAttribute>(value);
        }
    }


    public class NameFormatAttribute : LabelAttributeBase
    {
        public NameFormatAttribute (string str): base(str)
        {
        }
    }

    public static class NameFormatAttributeExtensions
    {

        /// <summary>
        /// The single-label form, separate from the per-player-type GetNameFormat above.
        /// </summary>
        public static string GetNameFormat(this System.Enum value)
        {
            return LabelAttributeBase.Get<NameFormatAttribute>(value);
        }
    }
}
