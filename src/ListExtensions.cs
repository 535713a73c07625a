/*
 * Adds GetLast, which returns the last item, or default for an empty list.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ListExtensions
{
	public static T GetLast<T>(this List<T> list)
	{
		if (list.Count == 0)
			return default(T);
		return list[list.Count - 1];
	}
}
