// Stand-in for the game's Remix mod list: a button for each installed mod, its edge colour and the preview of its
// target game version.
using System.Collections.Generic;
using System.Linq;
using Menu.Remix.MixedUI;
using UnityEngine;
using static On.Hooks;

namespace Menu.Remix;

public class MenuModList
{
	public readonly List<ModButton> modButtons = [];

	/// <summary>
	/// Selects the button of each enabled mod.
	/// </summary>
	public void RefreshSavedSelections() => Chain<On.Menu.Remix.MenuModList.orig_RefreshSavedSelections>(l =>
	{
		foreach (ModButton button in l.modButtons)
			button.selectEnabled = ModManager.InstalledMods.Any(m => m.id == button.ModID && m.enabled);
	})(this);

	public class ModButton(OptionInterface itf) : OpSimpleButton(default, itf.mod.id)
	{
		public enum IconContext { None, Depended, Required, PriorityBelow, PriorityAbove, Warning }

		public static readonly Color cOutdated = new(0.9f, 0.8f, 0.2f), cRed = new(0.9f, 0.1f, 0.1f), cDepend = new(0.2f, 0.6f, 0.9f), cRequire = new(0.9f, 0.5f, 0.1f),
			cHasPriority = new(0.5f, 0.9f, 0.5f), cGivesPriority = new(0.9f, 0.5f, 0.9f), cItfError = new(0.9f, 0.3f, 0.6f);

		public readonly OptionInterface itf = itf;
		public bool invalid, selectEnabled, outdated;
		public Color? _setColor;
		public IconContext _curIcon;

		public string ModID => itf.mod.id;

		/// <summary>
		/// A selected mod's edge is medium grey, any other dark grey.
		/// </summary>
		public void UpdateColor() => Chain<On.Menu.Remix.MenuModList.ModButton.orig_UpdateColor>(b =>
			b.colorEdge = b.selectEnabled ? MenuColorEffect.rgbMediumGrey : MenuColorEffect.rgbDarkGrey)(this);
	}
}

public class InternalOI_Stats : OptionInterface
{
	public readonly OpLabel lblTargetVersion = new(0f, 0f, "", false);

	/// <summary>
	/// Shows the game version that the mod targets, in the outdated colour, unless it is this game's version.
	/// </summary>
	public void _PreviewMod(MenuModList.ModButton button) => Chain<On.Menu.Remix.InternalOI_Stats.orig__PreviewMod>((s, b) =>
	{
		s.lblTargetVersion.text = OptionalText.GetText(OptionalText.ID.ModRequires_3).Replace("<TargetVersion>", b.itf.mod.targetGameVersion).Replace("<GameVersion>", "v1.10.1");
		s.lblTargetVersion.color = MenuModList.ModButton.cOutdated;
		if (b.itf.mod.targetGameVersion == "v1.10.1")
			s.lblTargetVersion.Hide();
		else
			s.lblTargetVersion.Show();
	})(this, button);
}

public static class OptionalText
{
	public enum ID { ModRequires_3 }

	public static string GetText(ID id) => "Made for game version <TargetVersion>, running <GameVersion>";
}
