/// <summary>
/// A pair of ints, used by the save files to store dictionary entries as (key, value).
/// </summary>
[System.Serializable]
public class Vec2
{
	public int x;
	public int y;

	public Vec2()
	{
	}

	public Vec2(int x, int y)
	{
		this.x = x;
		this.y = y;
	}
}
