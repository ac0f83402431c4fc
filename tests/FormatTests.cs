/*
 * Checks two number formats against fixed examples: scores grouped in threes with dots, with zero
 * shown as empty, and milliseconds shown as padded hours, minutes, seconds and milliseconds.
 */
using Xunit;

/// <summary>The number formats the screens show.</summary>
public class FormatTests
{
	[Theory]
	[InlineData(0, "")]
	[InlineData(7, "7")]
	[InlineData(1005, "1.005")]
	[InlineData(1234567, "1.234.567")]
	[InlineData(1000005, "1.000.005")]
	public void ScoreIsGroupedInThousands(int score, string shown)
	{
		Assert.Equal(shown, GameStats.FormatScore(score));
	}

	/// <summary>
	/// 3723456 ms is 3600000 + 120000 + 3000 + 456, which is 1 h, 2 min, 3 s and 456 ms.
	/// </summary>
	[Theory]
	[InlineData(3723456, "01:02:03:456")]
	[InlineData(5007, "00:00:05:007")]
	public void TimeIsHoursMinutesSecondsMilliseconds(int ms, string shown)
	{
		Assert.Equal(shown, CommonLibrary.FormatTime(ms));
	}
}
