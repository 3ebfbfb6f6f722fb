/*
 * Array variant that also offers a third option, Path, whose value is the string pathName.
 */
using UnityEngine;

public class Vector3OrTransformArray
{
	/// <summary>
	/// Label order matches the constants below and the fields vectorArray, transformArray and
	/// pathName.
	/// </summary>
	public static readonly string[] choices = new string[] { "Vector3", "Transform", "Path" };
	public static readonly int vector3Selected = 0;
	public static readonly int transformSelected = 1;
	public static readonly int iTweenPathSelected = 2;

	public int selected;

	public Vector3[] vectorArray;
	public Transform[] transformArray;
	public string pathName;
}
