/*
 * Serializable holder for a public array of int indexes.
 */
using System;

[Serializable]
public class ArrayIndexes
{
	public int[] indexes;
}
