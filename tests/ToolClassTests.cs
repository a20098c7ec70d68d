/*
 * Checks the ToolClass helpers: the word filter and name check, mm:ss time text, length limiting,
 * single-byte bits, colour markup and the pack-dependent item name. Each test starts from a fresh
 * save, so an enabled shop pack does not carry over.
 */
using UnityEngine;
using Xunit;

public class ToolClassTests
{
	[Fact]
	public void DirtyWordsBecomeStarsAnyCaseAndStarredOrBlankNamesAreIllegal()
	{
		TestGame.Fresh();
		string filtered = ToolClass.FilterString("Big FUCKer Classy");
		// Matches are found in any case and inside words, and each becomes three stars.
		Assert.Equal("Big ***er Cl***y", filtered);
		// The check returns true only for an acceptable name: starred text, a leading space or
		// empty text give false.
		Assert.False(ToolClass.CheckIllegalCharacter(filtered));
		Assert.False(ToolClass.CheckIllegalCharacter(" Rex"));
		Assert.False(ToolClass.CheckIllegalCharacter(""));
		Assert.True(ToolClass.CheckIllegalCharacter(ToolClass.FilterString("Rex")));
	}

	[Fact]
	public void TimeIsShownAsMinutesAndSecondsWithinTheHour()
	{
		TestGame.Fresh();
		Assert.Equal("00:59", ToolClass.ParseTimeSeconds(59));
		Assert.Equal("01:05", ToolClass.ParseTimeSeconds(65));
		// Hours are dropped: 4200 s is 70 min, and 4200 mod 3600 = 600 s shows as 10:00.
		Assert.Equal("10:00", ToolClass.ParseTimeSeconds(4200));
	}

	[Fact]
	public void LongTextIsCutWithAnEllipsisWithinTheLimit()
	{
		TestGame.Fresh();
		// The limit includes the ellipsis, so 5 characters plus "..." make 8.
		Assert.Equal("abcde...", ToolClass.StringLengthLimited("abcdefghij", 8));
		Assert.Equal("abcdefgh", ToolClass.StringLengthLimited("abcdefgh", 8));
		Assert.Equal("", ToolClass.StringLengthLimited(null, 8));
	}

	[Fact]
	public void BitsAreSetAndReadWithinOneByte()
	{
		TestGame.Fresh();
		Assert.Equal(8, ToolClass.SetBitValue(0, 3, true));
		Assert.Equal(0xFE, ToolClass.SetBitValue(0xFF, 0, false));
		// Index 8 lies outside the byte, so 5 comes back unchanged; index -1 below likewise reads
		// 0.
		Assert.Equal(5, ToolClass.SetBitValue(5, 8, true));
		Assert.Equal(1, ToolClass.GetbitValue(8, 3));
		Assert.Equal(0, ToolClass.GetbitValue(8, 2));
		Assert.Equal(0, ToolClass.GetbitValue(0xFF, -1));
	}

	[Fact]
	public void ColoursAndItemLogosAreNamedAsTheUiShowsThem()
	{
		TestGame.Fresh();
		Assert.Equal("<color=#4876FF>Cop</color>", ToolClass.ColorString("Cop", GameDataKit.copColor));
		// Channels are divided by 255, so 51 gives 0.2.
		Assert.Equal(new Color(1f, 0f, 0.2f), ToolClass.ColorWithRgb(255, 0, 51));
		Assert.Equal("Great Sword", ToolClass.SantaItemName("Great Sword"));
		UserdataController.EnableShopItem("Christmas Pack");
		// Only items with a pack variant, such as Great Sword, get "_1" once the pack is enabled;
		// Axe stays plain.
		Assert.Equal("Great Sword_1", ToolClass.SantaItemName("Great Sword"));
		Assert.Equal("Axe", ToolClass.SantaItemName("Axe"));
	}
}
