public class Fun
{
	// Text that is not a number, such as an empty version part, reads as 0.
	public static int GetInt(string value)
	{
		int result;
		if (int.TryParse(value, out result))
			return result;
		return 0;
	}

	public static bool GetBool(int value)
	{
		return value != 0;
	}
}
