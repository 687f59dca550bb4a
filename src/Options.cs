/*
 * Defines the mod's boolean settings and builds its Remix options screen from them. The
 * constructor binds each setting with a default of true. Initialize lays the settings out as
 * checkboxes on a General tab and, only when ModManager.Watcher is set, on a spoiler-coloured
 * Watcher tab. PopulateWithConfigs does the layout for one tab at a time, drawing each checkbox
 * with its label and chaining gamepad focus from row to row.
 */
using BepInEx;
using UnityEngine;
using Menu.Remix.MixedUI;
using System.Linq;
using System.Collections.Generic;

namespace PelvoRio;

internal class Options : OptionInterface
{
	static readonly Color spoilerColour = new(0.85f, 0.35f, 0.4f);
	static readonly Color cheatColour = new(0.85f, 0.35f, 0.4f);

	public readonly Configurable<bool> poleSlideBoost;
	public readonly Configurable<bool> namedSandboxItems;
	public readonly Configurable<bool> RWRemixPresetCustom;
	public readonly Configurable<bool> fasterCrawlTurn;
	public readonly Configurable<bool> modListColours;
	public readonly Configurable<bool> glowingFlashbangs;
	public readonly Configurable<bool> eatUnderwater;
	public readonly Configurable<bool> fasterSwallow;
	public readonly Configurable<bool> goldenFirecrackers;

	public readonly Configurable<bool> watcher_wormGrass;
	public readonly Configurable<bool> watcher_stunCamoLoss;


	private float topY;

	public Options(BaseUnityPlugin plugin)
	{
		poleSlideBoost = configurable("poleSlideBoost", "Pole Slide Boost", "If enabled, climbing a pole while sliding causes a large boost");
		namedSandboxItems = configurable("namedSandboxItems", "Named Sandbox Items", "Display the creature/item name when selected in the Sandbox editor");
		RWRemixPresetCustom = configurable("RWRemixPresetCustom", "Fix Rain World Remix Preset Text", "Changes the preset text in the RWRemix remix options");
		fasterCrawlTurn = configurable("fasterCrawlTurn", "Faster Crawl Turns", "Makes the player turn around in crawlspaces faster");
		modListColours = configurable("modListColours", "Mod List Extra Colours", "Adds extra colours into the mod list to show different things");
		glowingFlashbangs = configurable("glowingFlashbangs", "Glowing Flashbangs", "Adds a faint light around flashbangs to make them illuminate the ground");
		eatUnderwater = configurable("eatUnderwater", "All Scugs Eat Underwater", "Allows all slugcats to eat underwater instead of just Rivulet");
		fasterSwallow = configurable("fasterSwallow", "Faster Swallowing", "Swallow objects faster");
		goldenFirecrackers = configurable("goldenFirecrackers", "Golden Firecrackers", "Makes firecracker plants golden coloured");

		watcher_wormGrass = configurable("watcher_wormGrass", "Invisible Watcher Worm Grass Immunity", "Makes Worm Grass ignore the Watcher if invisible");
		watcher_stunCamoLoss = configurable("watcher_stunCamoLoss", "Keep camo when stunned", "Makes Watcher's camo stay when stunned");
	}

	/// <summary>
	/// The display name goes last into ConfigurableInfo, so it becomes Tags[0], which
	/// PopulateWithConfigs reads back for the label text.
	/// </summary>
	private Configurable<bool> configurable(string id, string name, string description)
	{
		return config.Bind(id, true, new ConfigurableInfo(description, null, "", name));
	}

	/// <summary>
	/// Lays out one tab top-down from y = 550, each row 30 lower, with the checkbox at x 20 and the
	/// label at x 60. The cheat list follows after one blank row, in cheatColour. For example, with
	/// nine normal settings the last box sits at 550 - 240 = 310 and the first cheat box at 550 -
	/// 300 = 250. Either array may be null and is then skipped.
	/// </summary>
	private void PopulateWithConfigs(OpTab tab, Configurable<bool>[] boolConfigs, Configurable<bool>[] cheatBoolConfigs)
	{
		float offsetY = 0f;
		// prev carries across both loops, so focus runs straight from the last normal row into the
		// first cheat row.
		UIfocusable prev = null;
		topY = 550f;

		if (boolConfigs != null)
		{
			for (int i = 0; i < boolConfigs.Length; i++)
			{
				OpCheckBox newConfigButton = new(boolConfigs[i], new Vector2(20f, topY - offsetY))
				{
					description = Translate(boolConfigs[i].info.description)
				};
				if (prev != null)
				{
					// Links this row and the one above in both directions for up and down
					// navigation.
					UIfocusable.MutualVerticalFocusableBind(prev, newConfigButton);
				}
				// Left from any row leads back to the current tab's button.
				newConfigButton.SetNextFocusable(UIfocusable.NextDirection.Left, FocusMenuPointer.GetPointer(FocusMenuPointer.MenuUI.CurrentTabButton));
				// Pressing up on the first row points back to itself; every later row keeps the link to
				// the row above from MutualVerticalFocusableBind.
				newConfigButton.SetNextFocusable(UIfocusable.NextDirection.Up, prev ?? newConfigButton);

				tab.AddItems(newConfigButton);
				prev = newConfigButton;

				// Sharing bumpBehav ties the label's highlight to the checkbox instead of giving
				// the label its own.
				tab.AddItems(new OpLabel(60f, topY - offsetY, Translate(boolConfigs[i].info.Tags[0] as string), false)
				{
					bumpBehav = newConfigButton.bumpBehav,
					description = newConfigButton.description
				});
				offsetY += 30f;
			}
		}

		// One empty row separates the normal settings from the cheat settings.
		offsetY += 30;

		if (cheatBoolConfigs != null)
		{
			for (int i = 0; i < cheatBoolConfigs.Length; i++)
			{
				OpCheckBox newConfigButton = new(cheatBoolConfigs[i], new Vector2(20f, topY - offsetY))
				{
					description = Translate(cheatBoolConfigs[i].info.description),
					colorEdge = cheatColour
				};
				if (prev != null)
				{
					UIfocusable.MutualVerticalFocusableBind(prev, newConfigButton);
				}
				newConfigButton.SetNextFocusable(UIfocusable.NextDirection.Left, FocusMenuPointer.GetPointer(FocusMenuPointer.MenuUI.CurrentTabButton));
				newConfigButton.SetNextFocusable(UIfocusable.NextDirection.Up, prev ?? newConfigButton);

				tab.AddItems(newConfigButton);
				prev = newConfigButton;

				tab.AddItems(new OpLabel(60f, topY - offsetY, Translate(cheatBoolConfigs[i].info.Tags[0] as string), false)
				{
					bumpBehav = newConfigButton.bumpBehav,
					description = newConfigButton.description,
					color = cheatColour
				});
				offsetY += 30f;
			}
		}
	}

	public override void Initialize()
	{
		base.Initialize();

		List<OpTab> tabs = new(1);
		tabs.Add(new(this, Translate("General")));

		// Both tabs pass an empty cheat list, so only the normal loop adds rows.
		PopulateWithConfigs(tabs.Last(),
			[
				poleSlideBoost,
				namedSandboxItems,
				RWRemixPresetCustom,
				fasterCrawlTurn,
				modListColours,
				glowingFlashbangs,
				eatUnderwater,
				fasterSwallow,
				goldenFirecrackers
			],
			[]);

		// The Watcher tab is built only when the Watcher mod is active, but its settings are bound
		// in the constructor either way, so tweaks can still read them.
		if (ModManager.Watcher)
		{
			tabs.Add(new(this, Translate("Watcher"))
			{
				colorButton = spoilerColour
			});

			PopulateWithConfigs(tabs.Last(),
				[
					watcher_wormGrass,
					watcher_stunCamoLoss
				],
				[]);
		}

		// Tabs is assigned once at the end, holding General and, if added, Watcher in that order.
		Tabs = tabs.ToArray();
	}
}
