/*
 * Checks the INI parser: a strict read keeps section and key comments and writes text that reads
 * back to the same text, clones are independent, and bad or repeated lines throw unless a relaxed
 * read, which still rejects unparsable lines, merges repeats.
 */
using IniParser;
using Xunit;

public class IniTests
{
	const string Text = "; top\n[game]\n; start speed\nspeed = 5\nname = Runner\n\n[hero]\nlife=3\n";

	[Fact]
	public void StrictReadWritesBackTheSameData()
	{
		StringIniParser parser = new StringIniParser();
		IniData data = parser.ParseString(Text);
		Assert.Equal("5", data["game"]["speed"]);
		Assert.Equal("top", data.Sections[0].Comments[0]);
		Assert.Equal("start speed", data["game"].GetKeyData("speed").Comments[0]);
		data["hero"]["life"] = "4";
		string written = parser.WriteString(data);
		IniData again = parser.ParseString(written);
		// A second write matching the first shows the written form is stable after one round trip.
		Assert.Equal(written, parser.WriteString(again));
		Assert.Equal("4", again["hero"]["life"]);
		Assert.Equal("Runner", new FileIniDataParser().LoadString(Text)["game"]["name"]);

		SectionData copy = (SectionData)data.Sections[0].Clone();
		copy.Keys["speed"] = "9";
		Assert.Equal("5", data["game"]["speed"]);
	}

	[Theory]
	[InlineData("[a]\nx = 1\nx = 2")]
	[InlineData("[a]\n[a]")]
	[InlineData("k = v")]
	[InlineData("[a]\nbad key = 1")]
	[InlineData("[a]\nnonsense")]
	public void StrictReadThrowsOnBadOrRepeatedLines(string text)
	{
		Assert.Throws<ParsingException>(() => new StringIniParser().ParseString(text));
	}

	[Fact]
	public void RelaxedReadLetsRepeatsThrough()
	{
		StringIniParser parser = new StringIniParser();
		// The repeated [a] merges into the first, so two sections remain and the later x = 2
		// replaces x = 1.
		IniData data = parser.ParseString("[a]\nx = 1\n[b]\n[a]\nx = 2\ny = 3", true);
		Assert.Equal(2, data.Sections.Count);
		Assert.Equal("2", data["a"]["x"]);
		Assert.Equal("3", data["a"]["y"]);
		Assert.Throws<ParsingException>(() => parser.ParseString("[a]\nnonsense", true));
	}
}
