using System.Globalization;

public static class StringHelper
{
	/// <summary>
	/// Plain digits below a million; from a million on, millions with at most two decimals and "M":
	/// 1250000 gives "1.25M".
	/// </summary>
	public static string ConvertNumberMilion(int number)
	{
		if (number < 1000000)
		{
			return number.ToString(CultureInfo.InvariantCulture);
		}

		return (number / 1000000f).ToString("0.##", CultureInfo.InvariantCulture) + "M";
	}
}
