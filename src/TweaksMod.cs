/*
 * BepInEx entry point that owns the Options and a fixed list of tweaks. OnEnable hands every tweak
 * the Options and hooks RainWorld.OnModsInit. Once the game's own mod init has run, that hook
 * registers the options interface and calls Initialize on each tweak in list order. OnDisable
 * calls Cleanup on each tweak.
 */
using BepInEx;
using System;
using UnityEngine;
using System.Collections.Generic;

#pragma warning disable CS0618

namespace PelvoRio;

[BepInPlugin(PLUGIN_GUID, PLUGIN_NAME, PLUGIN_VERSION)]
public class TweaksMod : BaseUnityPlugin
{
	public const string PLUGIN_GUID = "pelvorio";
	public const string PLUGIN_NAME = "Belnotra's Tweaks";
	public const string PLUGIN_VERSION = "1.2";
	public const string MOD_ID = "pelvorio";

	static readonly List<Tweak> tweaks = [
		// General
		new Tweaks.FasterCrawlTurn(),
		new Tweaks.NamedSandboxItems(),
		new Tweaks.PoleSlideBoost(),
		new Tweaks.RWRemixPresetCustom(),
		new Tweaks.ModListColours(),
		new Tweaks.GlowingFlashbang(),
		new Tweaks.EatUnderwater(),
		new Tweaks.FasterSwallow(),
		new Tweaks.OrangeFirecrackers(),

		// Watcher
		new WatcherTweaks.WormGrass(),
		new WatcherTweaks.StunCamoLoss(),
	];

	private readonly Options options;

	public TweaksMod()
	{
		options = new Options(this);
	}

	public void OnEnable()
	{
		On.RainWorld.OnModsInit += OnModsInit;

		foreach (Tweak tweak in tweaks)
		{
			// Options reach every tweak here, before OnModsInit runs any Initialize that installs
			// hooks reading them.
			tweak.EnableInitialize(options);
		}
	}

	private void OnModsInit(On.RainWorld.orig_OnModsInit orig, RainWorld self)
	{
		orig(self);

		// One try covers the whole loop, so an exception logs an error and leaves the remaining
		// tweaks uninitialized.
		try
		{
			MachineConnector.SetRegisteredOI(MOD_ID, options);

			foreach (Tweak tweak in tweaks)
			{
				tweak.Initialize();
			}
		}
		catch (Exception e)
		{
			Debug.LogError("Belnotra's Tweaks Failed to load: " + e);
		}
	}

	public void OnDisable()
	{
		foreach (Tweak tweak in tweaks)
		{
			tweak.Cleanup();
		}
	}
}
