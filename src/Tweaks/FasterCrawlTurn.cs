/*
 * Replaces the corridor-turn animation with a shorter one while fasterCrawlTurn is on. For calls
 * made during CorridorTurn the original UpdateAnimation is skipped entirely; every other call runs
 * the original unchanged.
 */
using System;

namespace PelvoRio.Tweaks;

internal class FasterCrawlTurn : Tweak
{
	public override void Initialize()
	{
		base.Initialize();
		On.Player.UpdateAnimation += On_Player_UpdateAnimation;
	}

	public override void Cleanup()
	{
		On.Player.UpdateAnimation -= On_Player_UpdateAnimation;
	}

	private void On_Player_UpdateAnimation(On.Player.orig_UpdateAnimation orig, Player self)
	{
		if (!options.fasterCrawlTurn.Value)
		{
			orig(self);
		}
		else if (self.animation == Player.AnimationIndex.CorridorTurn)
		{
			// Counts 0 to 4 jiggle the main chunk in a random direction. Counts 5 to 14 push the
			// two chunks apart along the turn direction. Each call halves both velocities and
			// holds slowMovementStun at 10 or more.
			if (self.corridorTurnDir.HasValue && self.bodyMode == Player.BodyModeIndex.CorridorClimb && self.corridorTurnCounter < 15)
			{
				self.slowMovementStun = Math.Max(10, self.slowMovementStun);
				self.mainBodyChunk.vel *= 0.5f;
				self.bodyChunks[1].vel *= 0.5f;

				if (self.corridorTurnCounter < 5)
				{
					self.mainBodyChunk.vel += RWCustom.Custom.DegToVec(UnityEngine.Random.value * 360f);
				}
				else
				{
					self.mainBodyChunk.vel += self.corridorTurnDir.Value.ToVector2();
					self.bodyChunks[1].vel -= self.corridorTurnDir.Value.ToVector2();
				}
				self.corridorTurnCounter++;
			}
			else
			{
				// Reached at count 15, or once the body mode leaves CorridorClimb, this flings the
				// body along the turn and ends the animation.
				self.mainBodyChunk.vel += self.corridorTurnDir.Value.ToVector2() * 6f;
				self.bodyChunks[1].vel += self.corridorTurnDir.Value.ToVector2() * 5f;
				if (self.graphicsModule != null)
				{
					for (int i = 0; i < self.graphicsModule.bodyParts.Length; i++)
					{
						self.graphicsModule.bodyParts[i].vel -= self.corridorTurnDir.Value.ToVector2() * 10f;
					}
				}
				self.corridorTurnDir = null;
				self.animation = Player.AnimationIndex.None;
				self.room.PlaySound(SoundID.Slugcat_Turn_In_Corridor, self.mainBodyChunk, false, 1f, 1f);
			}
		}
		else
		{
			orig(self);
		}
	}
}
