/*
 * Extension on int that returns true when it equals any of the given values, and false when none
 * are given.
 */
using UnityEngine;
using UnityEngine.UI;

public static class GameExtension
{
	public static bool CheckInteger(this int self,params int[] values)
	{
		bool result = false;
		for(int i = 0; i < values.Length; ++i)
		{
			result = result || self == values[i];
		}
		return result;
	}
}
