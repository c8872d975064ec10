/// <summary>
/// 랜덤. Both return min to max - 1, like System.Random.Next: GetRandom draws from the shared seed
/// (CDefine.randSeed), NewRandom from a new generator.
/// </summary>
public class CRand
{
	public static int GetRandom(int iMin, int iMax)
	{
		return CDefine.randSeed.Next(iMin, iMax);
	}

	public static int NewRandom(int iMin, int iMax)
	{
		return new System.Random().Next(iMin, iMax);
	}
}
