/*
 * Checks the plug-in's start-up and its options menu. The first test enables the plug-in and runs
 * mods-init. It then calls CamoUpdate on a stunned, camouflaged player as a probe: camo survives
 * while the tweaks are on and is lost after OnDisable. The second test builds Options directly and
 * checks the nine switch rows of the General tab, then initialises again with the Watcher flag set
 * to get a second tab.
 */
using System;
using System.Linq;
using Menu.Remix.MixedUI;
using UnityEngine;
using Xunit;

namespace PelvoRio.Tests;

public class StartTests
{
	[Fact]
	public void ModsInitRegistersTheOptionsAndPutsTheTweaksOnUntilDisable()
	{
		TweaksMod plugin = new();
		plugin.OnEnable();
		new RainWorld().OnModsInit();
		Player player = new() { isCamo = true, stun = 10 };
		try
		{
			Assert.IsType<Options>(MachineConnector.GetRegisteredOI("pelvorio"));
			player.CamoUpdate();
			// The stun-camo tweak is in effect here, so the stunned player keeps camo.
			Assert.True(player.isCamo);
		}
		finally
		{
			plugin.OnDisable();
			// The plug-in leaves its mods-init hook on; the test takes it off so that nothing stays attached.
			On.RainWorld.OnModsInit -= (On.RainWorld.hook_OnModsInit)Delegate.CreateDelegate(typeof(On.RainWorld.hook_OnModsInit), plugin, "OnModsInit");
		}
		// After OnDisable and unhooking, the same call clears camo.
		player.CamoUpdate();
		Assert.False(player.isCamo);
	}

	[Fact]
	public void OptionsMenuListsTheSwitchesInOrderAndTheWatcherTabOnlyWithWatcher()
	{
		Options options = new(new TweaksMod());
		options.Initialize();
		OpTab general = Assert.Single(options.Tabs);
		Assert.Equal("General", general.name);
		Configurable<bool>[] switches = [options.poleSlideBoost, options.namedSandboxItems, options.RWRemixPresetCustom, options.fasterCrawlTurn,
			options.modListColours, options.glowingFlashbangs, options.eatUnderwater, options.fasterSwallow, options.goldenFirecrackers];
		string[] names = ["Pole Slide Boost", "Named Sandbox Items", "Fix Rain World Remix Preset Text", "Faster Crawl Turns", "Mod List Extra Colours",
			"Glowing Flashbangs", "All Scugs Eat Underwater", "Faster Swallowing", "Golden Firecrackers"];
		// Eighteen items: a checkbox followed by its label for each of the nine switches, in the
		// order of the arrays above.
		Assert.Equal(18, general.items.Count);
		for (int i = 0; i < 9; i++)
		{
			OpCheckBox box = Assert.IsType<OpCheckBox>(general.items[2 * i]);
			OpLabel label = Assert.IsType<OpLabel>(general.items[2 * i + 1]);
			Assert.Same(switches[i], box.cfgEntry);
			Assert.True(box.cfgEntry.Value);
			// Rows step down 30 from y 550, so row i = 3 sits at 460, with the label 40 to the
			// right of its box.
			Assert.Equal(new Vector2(20f, 550f - 30f * i), box.pos);
			Assert.Equal(new Vector2(60f, 550f - 30f * i), label.pos);
			Assert.Equal(names[i], label.text);
			Assert.Equal(switches[i].info.description, label.description);
			Assert.Equal(label.description, box.description);
			// Up goes to the row above; the first row keeps its own.
			Assert.Equal(Math.Max(2 * i - 2, 0), general.items.IndexOf(box.next[UIfocusable.NextDirection.Up]));
		}

		ModManager.Watcher = true;
		try
		{
			// Initialising again rebuilds the tabs rather than adding to the old ones, since the
			// assertion below expects exactly one General tab.
			options.Initialize();
		}
		finally
		{
			// Watcher is static and is reset even if Initialize throws.
			ModManager.Watcher = false;
		}
		Assert.Equal(["General", "Watcher"], options.Tabs.Select(tab => tab.name));
		Assert.Equal(["Invisible Watcher Worm Grass Immunity", "Keep camo when stunned"], options.Tabs[1].items.OfType<OpLabel>().Select(label => label.text));
		Assert.Equal([options.watcher_wormGrass, options.watcher_stunCamoLoss], options.Tabs[1].items.OfType<OpCheckBox>().Select(box => box.cfgEntry));
	}
}
