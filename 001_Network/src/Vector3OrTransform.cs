/*
 * Holds either a Vector3 or a Transform, with selected storing the index of the chosen option.
 */
using UnityEngine;

public class Vector3OrTransform
{
	/// <summary>
	/// Each label's index equals its constant below: Vector3 is 0 and Transform is 1.
	/// </summary>
	public static readonly string[] choices = new string[] { "Vector3", "Transform" };
	public static readonly int vector3Selected = 0;
	public static readonly int transformSelected = 1;

	public int selected;

	public Vector3 vector;
	public Transform transform;
}
