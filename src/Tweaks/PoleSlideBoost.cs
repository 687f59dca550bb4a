using HarmonyLib;

using RWCustom;

using UnityEngine;

namespace PelvoRio.Tweaks;

internal class PoleSlideBoost : Tweak {
	public override void Initialize() {
		base.Initialize();

		On.Player.GrabVerticalPole += On_Player_GrabVerticalPole;
	}

	public override void Cleanup() {
		base.Cleanup();

		On.Player.GrabVerticalPole -= On_Player_GrabVerticalPole;
	}

	void On_Player_GrabVerticalPole(On.Player.orig_GrabVerticalPole orig, Player self) {
		if (!options.poleSlideBoost.Value) {
			orig(self);

			return;
		}

		// This is the tile under the main body chunk. Only this row is searched.
		IntVector2 tile = self.room.GetTilePosition(self.mainBodyChunk.pos);

		// checks if the bottom tile center of the player is horizontally grounded, if they are grounded and moving horizontally allows up to 3 different slide directions - left, centre, right
		// is neccessary to allow bellyslide gp
		bool checkSides = (self.bodyChunks[1].ContactPoint.y < 0) && self.input[0].x == 0;

		bool bellyslide = self.animation == Player.AnimationIndex.BellySlide;

		// This checks the centre tile, then the side nearer the player, then the other side, and
		// grabs the first pole it finds.
		int nearerSide = self.bodyChunks[0].pos.x < self.room.MiddleOfTile(tile).x ? -1 : 1;
		for (int i = 0; i < (checkSides ? 3 : 1); i++) {
			// maps i -> (0, nearerSide, -nearerSide)
			int dx = i > 0 ? (i == 1 ? nearerSide : -nearerSide) : 0;

			if (self.room.GetTile(tile + new IntVector2(dx, 0)).verticalBeam) {
				IntVector2 poleTile = tile + new IntVector2(dx, 0);
				self.room.PlaySound(SoundID.Slugcat_Grab_Beam, self.mainBodyChunk, false, 1f, 1f);
				self.animation = Player.AnimationIndex.ClimbOnBeam;

				// Only a centre pole uses the slide speed for facing, and only above 5 per frame.
				// Otherwise the player faces the side of the pole they are on.
				if (dx == 0 && Mathf.Abs(self.bodyChunks[0].vel.x) > 5f) { // if sliding into the bar -> face the direction we are sliding
					self.flipDirection = self.bodyChunks[0].vel.x < 0f ? -1 : 1; }

				else if (self.bodyChunks[0].pos.x < self.room.MiddleOfTile(poleTile).x) self.flipDirection = -1;
				else self.flipDirection = 1;

				if (bellyslide) {
					// no negation of bellyslide direction on input
					self.room.PlaySound(SoundID.Slugcat_Rocket_Jump, self.mainBodyChunk, false, 1f, 1f);

					// A belly slide is turned into an upward launch of 40 while halving the lower
					// chunk's sideways speed. Any other grab stops the upper chunk dead.
					self.bodyChunks[0].vel = new Vector2(0f, 40f);
					self.bodyChunks[1].vel.x *= 0.5f;
				} else self.bodyChunks[0].vel = new Vector2(0f, 0f);

				// This snaps the player horizontally onto the pole's tile centre.
				self.bodyChunks[0].pos.x = self.room.MiddleOfTile(poleTile).x;
				break;
			}
		}
	}
}
