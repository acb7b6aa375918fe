using System.Globalization;

/// <summary>
/// Stand-in for the hidden string table: every key gives an opaque token, "K" followed by the
/// key in invariant digits, stable and one per key. It never gives the hidden text; the data
/// files are named by these tokens.
/// </summary>
public static class StringResolver
{
	public static string LookupString(int key)
	{
		return "K" + key.ToString(CultureInfo.InvariantCulture);
	}
}
