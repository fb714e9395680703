/*
 * Rolls 0..99 and compares it with percent, so a percent of 5 comes true 5 times in 100.
 */
using UnityEngine;

public static class ProbabilityCalclator
{
	/// <summary>
	/// percent%の確率でtrue
	/// </summary>
	public static bool DetectFromPercent(int percent)
	{
		return Random.Range(0, 100) < percent;
	}
}
