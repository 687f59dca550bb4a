/*
 * Recolours Remix mod-list buttons and the mod preview's target-version label. The colour depends
 * on whether each mod's modinfo.json could be parsed and whether it declares target_game_version.
 * Data moves in three steps: the LoadModFromJson hook reads the file and records flags per mod id
 * in modExtraData. The RefreshSavedSelections hook then attaches those records to the matching
 * buttons in modButtonExtraData, and the UpdateColor and _PreviewMod hooks read them when drawing.
 * Each hook defers to the game's own method when the modListColours option is off, and Cleanup
 * detaches all four hooks, including the one added in EnableInitialize.
 */
using System.Collections.Generic;
using System.IO;

using HarmonyLib;

using Menu;
using Menu.Remix.MixedUI;
using Menu.Remix;

using RWCustom;

using UnityEngine;

namespace PelvoRio.Tweaks;

internal class ModListColours : Tweak {
	/// <summary>
	/// Keyed by mod id; an entry exists only for mods whose modinfo.json was found when the mod was
	/// loaded.
	/// </summary>
	readonly Dictionary<string, ExtraDataMod> modExtraData = new();
	/// <summary>
	/// Keyed by the button instance and filled only from modExtraData, so a button without an entry
	/// belongs to a mod whose modinfo.json was not found, or it has not been refreshed yet.
	/// </summary>
	readonly Dictionary<MenuModList.ModButton, ExtraDataModButton> modButtonExtraData = new();

	static readonly Color cUnspecifiedVersion = new Color(185f / 255f, 1f, 115f / 255f);
	static readonly Color cBadMod = new Color(1f, 0 / 255f, 0 / 255f);

	public override void Initialize() {
		base.Initialize();

		On.Menu.Remix.MenuModList.ModButton.UpdateColor += On_ModButton_UpdateColor;
		On.Menu.Remix.MenuModList.RefreshSavedSelections += On_MenuModList_RefreshSavedSelections;
		On.Menu.Remix.InternalOI_Stats._PreviewMod += On_InternalOI_Stats_PreviewMod;
	}

	public override void EnableInitialize(Options options) {
		base.EnableInitialize(options);

		On.ModManager.LoadModFromJson += On_ModManager_LoadModFromJson;
	}

	public override void Cleanup() {
		base.Cleanup();

		On.Menu.Remix.MenuModList.ModButton.UpdateColor -= On_ModButton_UpdateColor;
		On.Menu.Remix.MenuModList.RefreshSavedSelections -= On_MenuModList_RefreshSavedSelections;
		On.Menu.Remix.InternalOI_Stats._PreviewMod -= On_InternalOI_Stats_PreviewMod;
		On.ModManager.LoadModFromJson -= On_ModManager_LoadModFromJson;
	}

	void On_InternalOI_Stats_PreviewMod(On.Menu.Remix.InternalOI_Stats.orig__PreviewMod orig, InternalOI_Stats self, MenuModList.ModButton button) {
		ModManager.Mod mod = button.itf.mod;

		if (!options.modListColours.Value) {
			orig(self, button);

			return;
		}

		// original value
		string oldTargetGameVersion = mod.targetGameVersion;
		// force orig to use preview value
		mod.targetGameVersion = "v0.0";

		// The version is swapped only while orig runs and is restored straight after, so the mod
		// object keeps its real value. The label's visibility, colour and text are then
		// overwritten below.
		orig(self, button);

		// restore original value
		mod.targetGameVersion = oldTargetGameVersion;

		// set colour
		self.lblTargetVersion.Show();

		// A mod with no recorded data is treated like one whose modinfo.json failed to parse. A
		// version counts as current when the version plus a dot is a prefix of "v1.10.1.": "v1.10"
		// gives "v1.10.", which matches and turns grey, while "v1.1" gives "v1.1.", which fails at
		// the fifth character and is shown as outdated.
		if (!modExtraData.ContainsKey(mod.id) || modExtraData[mod.id].badMod) {
			// mod has modinfo.json parsing issues
			self.lblTargetVersion.color = cBadMod;
		}
		else if (mod.DLCMissing) {
			// missing dlc
			self.lblTargetVersion.color = MenuColorEffect.rgbDarkGrey;
		}
		else if (modExtraData[mod.id].unspecifiedVersion) {
			// mod has no specified version
			self.lblTargetVersion.color = cUnspecifiedVersion;
		}
		else if ("v1.10.1.".StartsWith(mod.targetGameVersion + ".")) {
			// unmodified value
			self.lblTargetVersion.color = MenuColorEffect.rgbMediumGrey;
		}
		else {
			// outdated
			self.lblTargetVersion.color = MenuModList.ModButton.cOutdated;
		}

		// set text
		if (!modExtraData.ContainsKey(mod.id) || modExtraData[mod.id].badMod) {
			// mod has modinfo.json parsing issues
			self.lblTargetVersion.text = "BAD MOD - Missing modinfo.json";
		}
		else if (modExtraData[mod.id].unspecifiedVersion) {
			// mod has no specified version
			self.lblTargetVersion.text = "UNSPECIFIED MOD VERSION - Mod may not work";
		}
		else {
			// Only mods with valid data and a declared version reach this branch; the localized
			// template has its two placeholders filled with the mod's target and the fixed game
			// version string.
			self.lblTargetVersion.text = OptionalText.GetText(OptionalText.ID.ModRequires_3)
										.Replace("<TargetVersion>", mod.targetGameVersion)
										.Replace("<GameVersion>",   "v1.10.1");
		}
	}
	/// <summary>
	/// Runs after the game rebuilds its button list and links each button to the load-time data of
	/// the installed mod with the same id.
	/// </summary>
	void On_MenuModList_RefreshSavedSelections(On.Menu.Remix.MenuModList.orig_RefreshSavedSelections orig, MenuModList self) {
		orig(self);

		if (!options.modListColours.Value) return;

		foreach (MenuModList.ModButton button in self.modButtons) {
			// order here is: available mods -> all enabled mods -> all selectable enabled mods
			foreach (ModManager.Mod mod in ModManager.InstalledMods) {
				if (button.ModID != mod.id) continue;

				if (!modExtraData.ContainsKey(mod.id)) continue;

				// A button that already has an entry keeps it, so the data attached to a button is
				// fixed by the first refresh that finds a match.
				if (modButtonExtraData.ContainsKey(button)) continue; // already has one???

				modButtonExtraData.Add(button, new(modExtraData[mod.id]));
			}
		}
	}
	/// <summary>
	/// Lets the game load the mod first, then reads its modinfo.json separately to record whether
	/// the file parsed and whether it names a target version.
	/// </summary>
	ModManager.Mod On_ModManager_LoadModFromJson(On.ModManager.orig_LoadModFromJson orig, RainWorld rainWorld, string basepath, string modpath) {
		ModManager.Mod mod = orig(rainWorld, basepath, modpath);

		if (!options.modListColours.Value) return mod;

		// find the corresponding modinfo.json
		string path = $"{basepath}{Path.DirectorySeparatorChar}modinfo.json";

		// try the local dir first incase there are different edits
		if (!File.Exists(path)) {
			// try the 'current' mod dir
			path = $"{modpath}{Path.DirectorySeparatorChar}modinfo.json";
		}

		// If the file is found in neither folder, no entry is created, and the other hooks then
		// treat the mod as bad.
		if (File.Exists(path)) {
			// json file exists
			// dictionaryFromJson just returns null if its invalid, idrk how else to check if its valid tbh
			Dictionary<string, object> modinfoJson = File.ReadAllText(path).dictionaryFromJson();

			// Reloading a mod reuses and resets its existing record, because Dictionary.Add would
			// throw on a duplicate key.
			if (!modExtraData.ContainsKey(mod.id)) {
				modExtraData.Add(mod.id, new ExtraDataMod());
			}
			else {
				modExtraData[mod.id].Reset();
			}

			// A file that exists but does not parse marks the mod bad. A parsed file without a
			// target_game_version key marks it unspecified, and a parsed file with that key leaves
			// both flags as Reset left them.
			if (modinfoJson == null) {
				// dict from json is null -> is an invlaid file
				modExtraData[mod.id].badMod = true;
			}
			else {
				// dict from json is valid
				modExtraData[mod.id].unspecifiedVersion = !modinfoJson.ContainsKey("target_game_version");
			}
		}

		return mod;
	}
	/// <summary>
	/// Picks the button's edge colour by a fixed priority, setting colorEdge directly and calling
	/// orig only in the final fallback.
	/// </summary>
	void On_ModButton_UpdateColor(On.Menu.Remix.MenuModList.ModButton.orig_UpdateColor orig, MenuModList.ModButton self) {
		if (!options.modListColours.Value) { orig(self); return; } // do nothing

		// A missing entry counts as a bad mod, so every later branch can index
		// modButtonExtraData[self] without a missing-key exception.
		if (!modButtonExtraData.ContainsKey(self) || modButtonExtraData[self]?.extraData?.badMod == true) {
			// mod has modinfo.json parsing issues
			self.colorEdge = cBadMod;
		}
		else if (self.itf.mod.DLCMissing) {
			self.colorEdge = MenuColorEffect.rgbDarkRed;
		}
		else if (self.invalid) {
			self.colorEdge = MenuModList.ModButton.cRed;
		}
		else if (self._setColor is not null) {
			self.colorEdge = (Color)self._setColor;
		}
		else if (self._curIcon == MenuModList.ModButton.IconContext.Depended) {
			// Each relationship colour here and in the next three branches is darkened through
			// MidToDark when the button is not selectEnabled.
			self.colorEdge = self.selectEnabled ? MenuModList.ModButton.cDepend : MenuColorEffect.MidToDark(MenuModList.ModButton.cDepend);
		}
		else if (self._curIcon == MenuModList.ModButton.IconContext.Required) {
			self.colorEdge = self.selectEnabled ? MenuModList.ModButton.cRequire : MenuColorEffect.MidToDark(MenuModList.ModButton.cRequire);
		}
		else if (self._curIcon == MenuModList.ModButton.IconContext.PriorityBelow) {
			self.colorEdge = self.selectEnabled ? MenuModList.ModButton.cHasPriority : MenuColorEffect.MidToDark(MenuModList.ModButton.cHasPriority);
		}
		else if (self._curIcon == MenuModList.ModButton.IconContext.PriorityAbove) {
			self.colorEdge = self.selectEnabled ? MenuModList.ModButton.cGivesPriority : MenuColorEffect.MidToDark(MenuModList.ModButton.cGivesPriority);
		}
		else {
			// The warning colour is set first, but an outdated or unspecified-version mod
			// overrides it; if neither applies, orig is called after the warning colour was set.
			if (self._curIcon == MenuModList.ModButton.IconContext.Warning) {
				self.colorEdge = MenuModList.ModButton.cItfError;
			}

			if (self.outdated) {
				self.colorEdge = self.selectEnabled ? MenuModList.ModButton.cOutdated : MenuColorEffect.MidToDark(MenuModList.ModButton.cOutdated);
			}
			else if (modButtonExtraData[self]?.extraData?.unspecifiedVersion == true) {
				// mod has no specified version
				self.colorEdge = self.selectEnabled ? cUnspecifiedVersion : MenuColorEffect.MidToDark(cUnspecifiedVersion);
			}
			else orig(self);
		}
	}
}
