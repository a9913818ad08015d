/*
 * Source of uniform random numbers for the weighted draws.
 */
public static class Randomness
{
	// Uniform in [0, 1].
	public static float Rnd()
	{
		return UnityEngine.Random.value;
	}
}
