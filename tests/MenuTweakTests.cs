/*
 * Checks three menu tweaks by calling the stubbed game methods they hook: sandbox editor labels,
 * the Remix preset text, and mod-list edge and preview colours taken from each mod's modinfo.json.
 * Each test holds a Joined for its tweak and switches an option off partway through, to show that
 * the game's own result comes back. ModListColoursTests writes modinfo files into a temporary
 * folder and adds each loaded mod to ModManager.InstalledMods, which RefreshSavedSelections reads,
 * so both are cleared after every test.
 */
using System;
using System.IO;
using Menu;
using Menu.Remix;
using Menu.Remix.MixedUI;
using MoreSlugcats;
using PelvoRio.Tweaks;
using UnityEngine;
using Xunit;
using ModButton = Menu.Remix.MenuModList.ModButton;

namespace PelvoRio.Tests;

public class MenuTweakTests
{
	[Fact]
	public void NamedSandboxItemsNamesTheRawTypeOnlyWithItsOwnSwitch()
	{
		using Joined<NamedSandboxItems> joined = new();
		SandboxEditorSelector selector = new();
		selector.buttons[0, 0] = new SandboxEditorSelector.CreatureOrItemButton(new() { itemType = AbstractPhysicalObject.AbstractObjectType.Creature, critType = new("PinkLizard") }) { DescriptorText = "Add a pink lizard" };
		selector.buttons[1, 0] = new SandboxEditorSelector.CreatureOrItemButton(new() { itemType = new("Rock") }) { DescriptorText = "Add a rock" };
		selector.buttons[2, 0] = new SandboxEditorSelector.Button { DescriptorText = "Clear all" };
		string Label(int x, int y)
		{
			selector.UpdateInfoLabel(x, y);
			return selector.infoLabel.text;
		}

		// Switching off another tweak's option must leave this one working; only
		// namedSandboxItems, switched off at the end, brings back the game's text.
		joined.options.poleSlideBoost.Value = false;
		Assert.Equal("Add PinkLizard", Label(0, 0));
		Assert.Equal("Add Rock", Label(1, 0));
		Assert.Equal("Clear all", Label(2, 0));
		// An empty slot inside the grid gives an empty label, not the previous text that the
		// game's body alone would leave.
		Assert.Equal("", Label(3, 0));
		selector.infoLabel.text = "kept";
		// An x equal to Width lies past the grid, where the game's array access would throw; the
		// label must stay as it was.
		Assert.Equal("kept", Label(SandboxEditorSelector.Width, 0));
		selector.editor.performanceWarning = 1;
		Assert.Equal("kept", Label(0, 0));

		selector.editor.performanceWarning = 0;
		joined.options.poleSlideBoost.Value = true;
		joined.options.namedSandboxItems.Value = false;
		Assert.Equal("Add a pink lizard", Label(0, 0));
	}

	[Fact]
	public void RemixPresetTextNamesTheMatchingPresetButton()
	{
		using Joined<RWRemixPresetCustom> joined = new();
		MMFOptionInterface remix = new();
		foreach ((bool[] settings, string preset) in new[] { (MMFOptionInterface.remix, "REMIX"), (MMFOptionInterface.classic, "CLASSIC"), (MMFOptionInterface.relaxed, "RELAXED"), ([true, false, true], "CUSTOM") })
		{
			// The last case, [true, false, true], matches no preset and so names CUSTOM.
			remix.settings = settings;
			Assert.Equal("Currently Active Preset: " + preset, remix.GetCurrentPresetString());
		}

		joined.options.RWRemixPresetCustom.Value = false;
		Assert.Equal("Preset: Custom", remix.GetCurrentPresetString());
	}
}

public class ModListColoursTests : IDisposable
{
	/// <summary>
	/// Pure red for a mod that could not be read, and a light green of (185, 255, 115) out of 255
	/// for one that names no target version.
	/// </summary>
	static readonly Color cBadMod = new(1f, 0f, 0f), cUnspecifiedVersion = new(185f / 255f, 1f, 115f / 255f);

	// The hook on LoadModFromJson goes on at EnableInitialize, before the game reads the mods.
	readonly Joined<ModListColours> joined = new();
	/// <summary>
	/// xUnit builds a new instance for each test, so each test gets its own folder and its own
	/// Joined.
	/// </summary>
	readonly string folder = Directory.CreateTempSubdirectory().FullName;

	public void Dispose()
	{
		joined.Dispose();
		ModManager.InstalledMods.Clear();
		Directory.Delete(folder, true);
	}

	/// <summary>
	/// Has the game read the mod in folder id, with its modinfo.json (none for null) in its base path or in its
	/// mod path.
	/// </summary>
	ModManager.Mod Load(string id, string modinfo, bool inModpath = false)
	{
		// The stub's own LoadModFromJson reads only basepath, so a file written only into modpath
		// is found by the tweak or not at all.
		string basepath = Path.Combine(folder, id), modpath = Path.Combine(basepath, "newest");
		Directory.CreateDirectory(modpath);
		if (modinfo != null)
			File.WriteAllText(Path.Combine(inModpath ? modpath : basepath, "modinfo.json"), modinfo);
		ModManager.Mod mod = ModManager.LoadModFromJson(new RainWorld(), basepath, modpath);
		ModManager.InstalledMods.Add(mod);
		return mod;
	}

	/// <summary>
	/// set runs after RefreshSavedSelections, which would overwrite selectEnabled, and before
	/// UpdateColor, which reads the fields.
	/// </summary>
	static ModButton Button(ModManager.Mod mod, Action<ModButton> set = null)
	{
		MenuModList list = new();
		list.modButtons.Add(new(new OptionInterface { mod = mod }));
		list.RefreshSavedSelections();
		set?.Invoke(list.modButtons[0]);
		list.modButtons[0].UpdateColor();
		return list.modButtons[0];
	}

	static OpLabel Preview(ModButton button)
	{
		InternalOI_Stats stats = new();
		stats._PreviewMod(button);
		return stats.lblTargetVersion;
	}

	[Fact]
	public void ModListColoursFlagsEachModInTheListAndItsPreview()
	{
		ModManager.Mod good = Load("good", """{"target_game_version": "v1.10"}"""), plain = Load("plain", "{}"), broken = Load("broken", "{not json");
		good.enabled = true;

		ModButton button = Button(good);
		OpLabel label = Preview(button);
		Assert.Equal(MenuColorEffect.rgbMediumGrey, button.colorEdge);
		// Though v1.10 is not v1.10.1, the preview stays medium grey and shown; the edge is medium
		// grey because the mod is enabled.
		Assert.Equal(("Made for game version v1.10, running v1.10.1", MenuColorEffect.rgbMediumGrey, false), (label.text, label.color, label.Hidden));
		Assert.Equal("v1.10", good.targetGameVersion);

		label = Preview(button = Button(plain));
		// Not selected, so the green edge is darkened: MidToDark halves each channel toward black,
		// giving about (0.36, 0.5, 0.23).
		Assert.Equal(MenuColorEffect.MidToDark(cUnspecifiedVersion), button.colorEdge);
		Assert.Equal(("UNSPECIFIED MOD VERSION - Mod may not work", cUnspecifiedVersion), (label.text, label.color));

		label = Preview(button = Button(broken));
		Assert.Equal(cBadMod, button.colorEdge);
		Assert.Equal(("BAD MOD - Missing modinfo.json", cBadMod), (label.text, label.color));

		joined.options.modListColours.Value = false;
		label = Preview(button = Button(broken));
		Assert.Equal(MenuColorEffect.rgbDarkGrey, button.colorEdge);
		// With the option off, the game's dark grey edge returns, and the preview takes the
		// outdated colour because the broken mod's version does not match.
		Assert.Equal((MenuModList.ModButton.cOutdated, false), (label.color, label.text.StartsWith("BAD")));
	}

	[Fact]
	public void ModListColoursReadsBasepathFirstThenModpathAndResetsOnReload()
	{
		// The version matches the game and the mod is not enabled, so the edge is the game's plain
		// dark grey.
		Assert.Equal(MenuColorEffect.rgbDarkGrey, Button(Load("moved", """{"target_game_version": "v1.10.1"}""", true)).colorEdge);
		ModButton button = Button(Load("none", null));
		Assert.Equal(cBadMod, button.colorEdge);
		Assert.Equal("BAD MOD - Missing modinfo.json", Preview(button).text);

		Load("both", """{"target_game_version": "v1.10.1"}""", true);
		// "[]" is JSON but not an object, so it reads as null; the bad basepath file wins over the
		// good one in modpath.
		button = Button(Load("both", "[]"));
		Assert.Equal(cBadMod, button.colorEdge);
		Load("both", """{"target_game_version": "v1.10.1"}""");
		// Loading the same id again with a good basepath file clears the bad verdict for the
		// button already made.
		button.UpdateColor();
		Assert.Equal(MenuColorEffect.rgbDarkGrey, button.colorEdge);
	}

	[Fact]
	public void ModListColoursKeepsTheOrderOfTheEdgeRules()
	{
		ModManager.Mod mod = Load("mod", """{"target_game_version": "v1.9"}""");
		Color Edge(Action<ModButton> set) => Button(mod, set).colorEdge;

		Color set = new(0.1f, 0.2f, 0.3f);
		// Each case sets fields for two rules, and the earlier one must win: invalid over a set
		// colour, a set colour over the icon, then the icon over outdated.
		Assert.Equal(ModButton.cRed, Edge(b => (b.invalid, b._setColor) = (true, set)));
		Assert.Equal(set, Edge(b => (b._setColor, b._curIcon) = (set, ModButton.IconContext.Depended)));
		Assert.Equal(ModButton.cDepend, Edge(b => (b._curIcon, b.selectEnabled, b.outdated) = (ModButton.IconContext.Depended, true, true)));
		Assert.Equal(MenuColorEffect.MidToDark(ModButton.cRequire), Edge(b => b._curIcon = ModButton.IconContext.Required));
		Assert.Equal(ModButton.cHasPriority, Edge(b => (b._curIcon, b.selectEnabled) = (ModButton.IconContext.PriorityBelow, true)));
		Assert.Equal(ModButton.cGivesPriority, Edge(b => (b._curIcon, b.selectEnabled) = (ModButton.IconContext.PriorityAbove, true)));
		Assert.Equal(ModButton.cOutdated, Edge(b => (b._curIcon, b.selectEnabled, b.outdated) = (ModButton.IconContext.Warning, true, true)));
		Assert.Equal(MenuColorEffect.rgbDarkGrey, Edge(b => b._curIcon = ModButton.IconContext.Warning));
		Assert.Equal(ModButton.cOutdated, Preview(Button(mod)).color);

		mod.DLCMissing = true;
		// A missing expansion turns invalid into dark red instead of cRed, and the preview goes
		// dark grey.
		Assert.Equal(MenuColorEffect.rgbDarkRed, Edge(b => b.invalid = true));
		Assert.Equal(MenuColorEffect.rgbDarkGrey, Preview(Button(mod)).color);
		ModManager.Mod broken = Load("broken", "{");
		broken.DLCMissing = true;
		// The bad-mod colour still goes ahead of the missing-expansion rule.
		Assert.Equal(cBadMod, Button(broken).colorEdge);
		Assert.Equal(cBadMod, Preview(Button(broken)).color);
	}
}
