/*
 * Speeds up swallowing and regurgitating while fasterSwallow is on. Each change GrabUpdate makes
 * to swallowAndRegurgitateCounter is doubled, and PlayerGraphics.swallowing is zeroed after every
 * graphics update.
 */
namespace PelvoRio.Tweaks;

internal class FasterSwallow : Tweak
{
	public override void Initialize()
	{
		base.Initialize();
		On.Player.GrabUpdate += On_Player_GrabUpdate;
		On.PlayerGraphics.Update += On_PlayerGraphics_Update;
	}

	public override void Cleanup()
	{
		base.Cleanup();
		On.Player.GrabUpdate -= On_Player_GrabUpdate;
		On.PlayerGraphics.Update -= On_PlayerGraphics_Update;
	}

	private void On_PlayerGraphics_Update(On.PlayerGraphics.orig_Update orig, PlayerGraphics self)
	{
		orig(self);

		if (!options.fasterSwallow.Value)
			return;

		self.swallowing = 0;
	}

	private void On_Player_GrabUpdate(On.Player.orig_GrabUpdate orig, Player self, bool eu)
	{
		int old = self.swallowAndRegurgitateCounter;

		orig(self, eu);

		if (!options.fasterSwallow.Value)
			return;

		// Adds the same step again. A counter that went from 10 to 11 ends at 12. One that fell
		// from 3 to 1 would reach -1 and is clamped to 0. A reset to 0 is left as is.
		if (self.swallowAndRegurgitateCounter != old && self.swallowAndRegurgitateCounter != 0)
		{
			self.swallowAndRegurgitateCounter += self.swallowAndRegurgitateCounter - old;
			if (self.swallowAndRegurgitateCounter < 0) self.swallowAndRegurgitateCounter = 0;
		}
	}
}
