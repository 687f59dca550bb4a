/*
 * When the RWRemixPresetCustom option is on, builds the Remix menu's active-preset caption itself,
 * naming the first preset whose check passes or a translated CUSTOM when none does.
 */
using HarmonyLib;

using MoreSlugcats;

using static MoreSlugcats.MMFOptionInterface;

using RWCustom;

using UnityEngine;

namespace PelvoRio.Tweaks;

internal class RWRemixPresetCustom : Tweak {
	public override void Initialize() {
		base.Initialize();

		On.MoreSlugcats.MMFOptionInterface.GetCurrentPresetString += On_MMFOptionInterface_GetCurrentPresetString;
	}

	public override void Cleanup() {
		base.Cleanup();

		On.MoreSlugcats.MMFOptionInterface.GetCurrentPresetString -= On_MMFOptionInterface_GetCurrentPresetString;
	}

	string On_MMFOptionInterface_GetCurrentPresetString(On.MoreSlugcats.MMFOptionInterface.orig_GetCurrentPresetString orig, MMFOptionInterface self) {
		if (!options.RWRemixPresetCustom.Value) return orig(self);

		string text = OptionInterface.Translate("Currently Active Preset") + ": ";

		// Presets are tested in the order remix, classic, relaxed, so when the settings satisfy
		// several checks the earliest one's button text is shown.
		if (self.CheckPresetRemix()) {
			text += self.remixPresetBtn.text;
		} else if (self.CheckPresetClassic()) {
			text += self.classicPresetBtn.text;
		} else if (self.CheckPresetRelaxed()) {
			text += self.relaxedPresetBtn.text;
		} else {
			text += OptionInterface.Translate("CUSTOM");
		}

		return text;
	}
}
