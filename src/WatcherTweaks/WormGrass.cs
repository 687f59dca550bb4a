/*
 * Makes worm grass ignore a camouflaged player while watcher_wormGrass is on. A worm's focus on
 * such a player is cleared, and that player is dropped from a patch's tracked creatures.
 */
namespace PelvoRio.WatcherTweaks;

internal class WormGrass : Tweak
{
	public override void Initialize()
	{
		base.Initialize();
		On.WormGrass.WormGrassPatch.InteractWithCreature += On_WormGrassPatch_InteractWithCreature;
		On.WormGrass.Worm.Act += On_Worm_Act;
	}

	public override void Cleanup()
	{
		base.Cleanup();
		On.WormGrass.WormGrassPatch.InteractWithCreature -= On_WormGrassPatch_InteractWithCreature;
		On.WormGrass.Worm.Act -= On_Worm_Act;
	}

	private void On_Worm_Act(On.WormGrass.Worm.orig_Act orig, global::WormGrass.Worm self)
	{
		// The focus is cleared before orig runs, so this Act call starts without that target.
		if (options.watcher_wormGrass.Value && self.focusCreature is Player player && player.isCamo)
			self.focusCreature = null;

		orig(self);
	}

	private void On_WormGrassPatch_InteractWithCreature(On.WormGrass.WormGrassPatch.orig_InteractWithCreature orig, global::WormGrass.WormGrassPatch self, global::WormGrass.WormGrassPatch.CreatureAndPull creatureAndPull)
	{
		if (options.watcher_wormGrass.Value && creatureAndPull.creature is Player player && player.isCamo)
		{
			// The original interaction is skipped entirely, and the pair is no longer tracked.
			self.trackedCreatures.Remove(creatureAndPull);
		}
		else
		{
			orig(self, creatureAndPull);
		}
	}
}
