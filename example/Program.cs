// The start: does the host's part. BepInEx creates and enables the plug-in, the game reads its modinfo.json and
// inits the mods, and the options menu that the plug-in registered is opened and printed, tab by tab.
using System;
using System.Linq;
using Menu.Remix.MixedUI;
using PelvoRio;

// The game runs with the Watcher expansion active, so the menu has its tab too.
ModManager.Watcher = true;

TweaksMod plugin = new();
plugin.OnEnable();

RainWorld rainWorld = new();
ModManager.Mod mod = ModManager.LoadModFromJson(rainWorld, AppContext.BaseDirectory, AppContext.BaseDirectory);
ModManager.InstalledMods.Add(mod);
rainWorld.OnModsInit();
Console.WriteLine($"{mod.id}: made for game version {mod.targetGameVersion}");

OptionInterface options = MachineConnector.GetRegisteredOI(TweaksMod.MOD_ID);
options.Initialize();
foreach (OpTab tab in options.Tabs)
{
	Console.WriteLine($"[{tab.name}]");
	foreach ((OpCheckBox box, OpLabel label) in tab.items.OfType<OpCheckBox>().Zip(tab.items.OfType<OpLabel>()))
		Console.WriteLine($"  [{(box.cfgEntry.Value ? "x" : " ")}] {label.text} - {label.description}");
}

plugin.OnDisable();
