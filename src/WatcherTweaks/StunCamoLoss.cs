namespace PelvoRio.WatcherTweaks;

internal class StunCamoLoss : Tweak
{
	public override void Initialize()
	{
		base.Initialize();
		On.Player.CamoUpdate += On_Player_CamoUpdate;
	}

	public override void Cleanup()
	{
		base.Cleanup();
		On.Player.CamoUpdate -= On_Player_CamoUpdate;
	}

	/// <summary>
	/// With the switch on, runs the camo update as if not stunned, then puts the real stun value back
	/// so other code still sees it.
	/// </summary>
	private void On_Player_CamoUpdate(On.Player.orig_CamoUpdate orig, Player self)
	{
		if (!options.watcher_stunCamoLoss.Value)
		{
			orig(self);
			return;
		}

		int stun = self.stun;
		self.stun = 0;

		orig(self);

		self.stun = stun;
	}
}
