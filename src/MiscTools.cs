/// <summary>
/// Returns a Fisher–Yates shuffled copy of the array, using Unity's Random, and leaves the input's
/// order unchanged.
/// </summary>
public static class MiscTools
{
	public static T[] shuffleArray<T>(T[] _array)
	{
		T[] shuffled = (T[])_array.Clone();
		for (int i = shuffled.Length - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			T swap = shuffled[i];
			shuffled[i] = shuffled[j];
			shuffled[j] = swap;
		}
		return shuffled;
	}
}
