/// <summary>
/// Table classes shaped like SampleBuffer and GridBuffer: indices are truncated toward zero and
/// out-of-range indices throw. The Short tables store 16-bit values, TenthGrid stores tenths.
/// </summary>
public sealed class ShortArray
{
	public short[] Values;

	public ShortArray(double size)
	{
		// The cast truncates the size toward zero, so 3.9 gives three slots, and a negative size
		// makes array creation throw.
		Values = new short[(int)size];
	}

	public double GetValue(double index)
	{
		return Values[(int)index];
	}

	public void SetValue(double index, double value)
	{
		// Fractions are dropped toward zero by the cast, so 2.7 stores 2; values beyond the 16-bit
		// range do not survive unchanged.
		Values[(int)index] = (short)value;
	}
}

public sealed class ShortGrid
{
	public short[,] Cells;

	public ShortGrid(double rows, double columns)
	{
		Cells = new short[(int)rows, (int)columns];
	}

	public double GetCell(double row, double column)
	{
		return Cells[(int)row, (int)column];
	}

	public void SetCell(double row, double column, double value)
	{
		// Both indices truncate as in ShortArray, so SetCell(1.7, 3.2, v) writes cell [1, 3].
		Cells[(int)row, (int)column] = (short)value;
	}
}

public sealed class TenthGrid
{
	public short[,] Tenths;

	public TenthGrid(double rows, double columns)
	{
		Tenths = new short[(int)rows, (int)columns];
	}

	public double GetEntry(double row, double column)
	{
		// Dividing by 10d gives a double back, so a stored 123 reads as 12.3.
		return Tenths[(int)row, (int)column] / 10d;
	}

	public void SetEntry(double row, double column, double value)
	{
		// Stores to the nearest tenth: 12.34 times 10 is 123.4, which rounds to 123 and reads back
		// as 12.3; Math.Round sends ties to the even integer, so 0.25 stores 2.
		Tenths[(int)row, (int)column] = (short)System.Math.Round(value * 10d);
	}
}

public sealed class StringList
{
	public string[] Items;

	public StringList(double size)
	{
		Items = new string[(int)size];
	}

	public string GetItem(double index)
	{
		return Items[(int)index];
	}

	public void SetItem(double index, string value)
	{
		Items[(int)index] = value;
	}
}

public sealed class StringGrid
{
	public string[,] Cells;

	public StringGrid(double rows, double columns)
	{
		Cells = new string[(int)rows, (int)columns];
	}

	public string GetTextCell(double row, double column)
	{
		return Cells[(int)row, (int)column];
	}

	public void SetTextCell(double row, double column, string value)
	{
		Cells[(int)row, (int)column] = value;
	}
}
