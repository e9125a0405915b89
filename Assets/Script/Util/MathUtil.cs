/*
 * Vector comparison with a tolerance, and random selection without repeats.
 */
using System.Collections.Generic;
using UnityEngine;

public static class MathUtil {
	const float TOLERANCE = 0.01f;

	public static bool IsEqual(Vector3 a, Vector3 b) {
		// Comparing squared lengths avoids a square root: vectors count as equal when they are
		// less than 0.01 apart.
		return (a - b).sqrMagnitude < TOLERANCE * TOLERANCE;
	}

	//从 0..count-1 中随机取 num 个不重复的下标
	public static List<int> RandomSome(int count, int num) {
		List<int> pool = new List<int>();
		for (int i = 0; i < count; i++)
			pool.Add(i);
		List<int> result = new List<int>();
		// Stops when the pool runs out, so asking for 7 of 5 returns all 5 in random order; zero
		// or negative counts return an empty list.
		while (result.Count < num && pool.Count > 0) {
			int r = Random.Range(0, pool.Count);
			result.Add(pool[r]);
			// Removing the picked index means the next pick draws from one fewer, so no index
			// repeats.
			pool.RemoveAt(r);
		}
		return result;
	}
}
