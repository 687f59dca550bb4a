/*
 * When the namedSandboxItems option is on, replaces the sandbox editor's hover label with "Add "
 * followed by the internal type name of the creature or item under the cursor. The hook either
 * hands the whole call to the game's method or handles the label itself, never both.
 */
using HarmonyLib;

using Menu.Remix.MixedUI;
using Menu.Remix;

using UnityEngine;

using static Menu.SandboxEditorSelector;

namespace PelvoRio.Tweaks;

internal class NamedSandboxItems : Tweak {
	public override void Initialize() {
		base.Initialize();

		On.Menu.SandboxEditorSelector.UpdateInfoLabel += On_SandboxEditorSelector_UpdateInfoLabel;
	}

	public override void Cleanup() {
		base.Cleanup();

		On.Menu.SandboxEditorSelector.UpdateInfoLabel -= On_SandboxEditorSelector_UpdateInfoLabel;
	}

    void On_SandboxEditorSelector_UpdateInfoLabel(On.Menu.SandboxEditorSelector.orig_UpdateInfoLabel orig, Menu.SandboxEditorSelector self, int x, int y) {
		if(!options.namedSandboxItems.Value) {
			orig(self, x, y);
		} else {
            // When a performance warning is active or the cell lies outside the Width by Height
            // grid, the label keeps its current text, and orig is not called in this branch.
            if (self.editor.performanceWarning <= 0 && x >= 0 && x < Menu.SandboxEditorSelector.Width && y >= 0 && y < Menu.SandboxEditorSelector.Height)
            {
                Button button = self.buttons[x, y];
                if (button == null)
                {
                    self.infoLabel.text = "";
                    return;
                }
                CreatureOrItemButton creatureOrItemButton = button as CreatureOrItemButton;
                if (creatureOrItemButton != null)
                {
                    // Creature buttons read critType from the icon data and all other object
                    // buttons read itemType, each shown by its value string.
                    if (creatureOrItemButton.data.itemType == AbstractPhysicalObject.AbstractObjectType.Creature)
                    {
                        self.infoLabel.text = "Add " + creatureOrItemButton.symbol.iconData.critType.value;
                    } else {
                        self.infoLabel.text = "Add " + creatureOrItemButton.symbol.iconData.itemType.value;
                    }
                }
                else
                {
                    self.infoLabel.text = button.DescriptorText;
                }
            }
            return;
        }
    }
}
