// Stand-in for the game's More Slugcats expansion: the Rivulet slugcat and the Remix options with their presets.
using System.Linq;
using Menu.Remix.MixedUI;
using static On.Hooks;

namespace MoreSlugcats;

public static class MoreSlugcatsEnums
{
	public static class SlugcatStatsName
	{
		public static readonly SlugcatStats.Name Rivulet = new("Rivulet");
	}
}

public class MMFOptionInterface : OptionInterface
{
	/// <summary>
	/// Each preset is one value for each of the interface's settings.
	/// </summary>
	public static readonly bool[] remix = [true, true, false], classic = [false, false, false], relaxed = [true, true, true];

	public bool[] settings = [false, true, false];
	public OpSimpleButton remixPresetBtn = new(default, "REMIX"), classicPresetBtn = new(default, "CLASSIC"), relaxedPresetBtn = new(default, "RELAXED");

	public bool CheckPresetRemix() => settings.SequenceEqual(remix);

	public bool CheckPresetClassic() => settings.SequenceEqual(classic);

	public bool CheckPresetRelaxed() => settings.SequenceEqual(relaxed);

	public string GetCurrentPresetString() => Chain<On.MoreSlugcats.MMFOptionInterface.orig_GetCurrentPresetString>(m =>
		"Preset: " + (m.CheckPresetRemix() ? "Remix" : m.CheckPresetClassic() ? "Classic" : m.CheckPresetRelaxed() ? "Relaxed" : "Custom"))(this);
}
