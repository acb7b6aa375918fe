/*
 * Checks, against the one shared running game, that start-up loading filled the glyph, caption,
 * chart and word-index tables from the data files. It also checks that saved bytes come back
 * through the save device, and that the string, number, list and file helpers handle edge inputs
 * such as empty strings and positions past the end. Finally it pins down how the table classes
 * truncate indices and store their values.
 */
using System.Linq;
using Xunit;

[Collection("Game")]
public sealed class LoaderTests
{
	[Fact]
	public void LoaderFillsTheTablesFromTheShippedData()
	{
		// 本 is the second kanji of the binary file: slot 1, cell 1 of row 0 on sheet 0.
		Assert.Equal(1, GameObject.GlyphIndex(0x672C));
		Assert.Equal(GameState.SheetSprites.GetValue(0), GameState.GlyphSheets.GetValue(1));
		Assert.Equal(1, GameState.GlyphColumns.GetValue(1));
		// The last slot sits on sheet 5: 2327 - 2000 = 327, column 7 of row 16.
		Assert.Equal(GameState.SheetSprites.GetValue(5), GameState.GlyphSheets.GetValue(2327));
		Assert.Equal(7, GameState.GlyphColumns.GetValue(2327));
		Assert.Equal(16, GameState.GlyphRows.GetValue(2327));
		Assert.Equal("na", GameState.Captions.GetItem(GameObject.GlyphIndex('な')));
		Assert.Equal("mo", GameState.KatakanaChart.GetTextCell(4, 6));
		// "mountain" is word 1, found under M, MO and MOU.
		double mou = 12 + (1 + 14) * 26 + (1 + 20) * 676;
		// Each letter adds its alphabet index plus one times a power of 26: M is 12, O gives (14 +
		// 1) × 26 = 390, U gives (20 + 1) × 676 = 14196, so the key is 14598.
		Assert.Equal(1, GameState.IndexCounts.GetCell(mou, 0));
		Assert.Equal(1, GameState.HeadwordIndex.GetCell(mou, 0));
		Assert.Equal(6, GameState.IndexCounts.GetCell(20500, 0));
		Assert.Equal(2, GameState.IndexCounts.GetCell(7, 1));
	}

	[Fact]
	public void SavedBytesComeBackAndAMissingFileLeavesNone()
	{
		GameApp.SaveData(new byte[] { 3, 1, 4 });
		GameApp.LoadData();
		Assert.Equal(new byte[] { 3, 1, 4 }, GameApp.SaveBytes.ToArray());
		string name = GameState.SaveFile;
		GameState.SaveFile = "missing";
		// With the name pointing at a file that does not exist, loading leaves SaveBytes empty
		// instead of keeping the three bytes read just before.
		GameApp.LoadData();
		// The name is restored before the assertion, so a failed check cannot leave later tests
		// reading the wrong file.
		GameState.SaveFile = name;
		Assert.Empty(GameApp.SaveBytes);
	}

	[Fact]
	public void StringsAndNumbersFollowGameMaker()
	{
		// Positions count from 1 and a count that runs past the end is clipped: from 2, taking 5
		// of "abc" gives "bc"; a start past the end gives an empty string.
		Assert.Equal("bc", GameObject.SubString("abc", 2, 5));
		Assert.Equal(string.Empty, GameObject.SubString("abc", 4, 2));
		Assert.Equal(string.Empty, GameObject.CharAt("abc", 4));
		Assert.Equal(0, GameObject.ToReal(string.Empty));
		Assert.Equal(12, GameObject.ToReal("12"));
		Assert.Equal(0, GameObject.Ord(string.Empty));
		// The remainder keeps the dividend's sign, so -1 mod 27 is -1, not 26.
		Assert.Equal(-1, GameObject.Mod(-1, 27));
		// Division truncates toward zero: -7 / 2 is -3.5, which gives -3, not -4.
		Assert.Equal(-3, GameObject.IntDiv(-7, 2));
		Assert.Equal("3", GameObject.ToText(3d));
		// Whole numbers are written with no decimals, and other numbers with two.
		Assert.Equal("1.50", GameObject.ToText(1.5d));
		// A read at index 0 of a new, empty list gives 0 instead of throwing; the result is cast
		// to double for the comparison.
		Assert.Equal(0, (double)GameObject.ListGet(GameObject.CreateList(), 0));
	}

	[Fact]
	public void FilesReadLikeGameMaker()
	{
		double text = GameObject.OpenTextFile("K-1904382407");
		Assert.Equal("0", GameObject.ReadLine(text));
		Assert.Equal("0", GameObject.ReadLine(text));
		GameObject.AdvanceLine(text);
		GameObject.AdvanceLine(text);
		GameObject.AdvanceLine(text);
		Assert.Equal(string.Empty, GameObject.ReadLine(text));
		GameObject.AdvanceLine(text);
		// Advancing again does not throw, and the read still gives an empty string.
		Assert.Equal(string.Empty, GameObject.ReadLine(text));
		double binary = GameObject.OpenFile("K-1904382573", 0);
		Assert.Equal(4274, GameObject.FileSize(binary));
		GameObject.SeekFile(binary, 2);
		Assert.Equal(0xE5, GameObject.ReadByte(binary));
		GameObject.SeekFile(binary, 4274);
		// An offset equal to the file size is one past the last byte, and the read there gives 0
		// instead of throwing.
		Assert.Equal(0, GameObject.ReadByte(binary));
		GameObject.LoadFileData("K-1904384599");
		Assert.Equal('(', GameObject.DataChars.GetCell(0, 0));
		Assert.Equal(GameObject.GlyphIndex('ア'), GameObject.DataRows.GetCell(0, 1));
		// Cells past the data in a row, and whole rows past it, read -999 rather than throwing.
		Assert.Equal(-999, GameObject.DataRows.GetCell(0, 210));
		Assert.Equal(-999, GameObject.DataRows.GetCell(5, 0));
	}

	[Fact]
	public void TablesTruncateAndStoreAsNamed()
	{
		ShortGrid grid = new ShortGrid(4, 4);
		grid.SetCell(1.7, 3.2, 40000);
		// 40000 does not fit in 16 bits, so the test expects the same value that C#'s unchecked
		// int-to-short wrap gives; 1.7 and 3.2 truncate to 1 and 3.
		Assert.Equal(unchecked((short)40000), grid.GetCell(1, 3));
		TenthGrid tenths = new TenthGrid(2, 2);
		tenths.SetEntry(0, 0, 12.34);
		// 12.34 was stored as 123 tenths, so it reads 12.3, and row 0.9 truncates to 0; the 6 is
		// the decimal precision of the comparison.
		Assert.Equal(12.3, tenths.GetEntry(0.9, 0), 6);
		StringList list = new StringList(3);
		list.SetItem(2.9, "x");
		Assert.Equal("x", list.GetItem(2));
	}
}
