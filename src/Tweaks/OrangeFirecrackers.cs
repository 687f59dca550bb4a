/*
 * After the game draws a firecracker plant, tints each of its lump sprites toward orange, when the
 * goldenFirecrackers option is on.
 */
using HarmonyLib;

using RWCustom;

using UnityEngine;

using static RoomCamera;

namespace PelvoRio.Tweaks;

internal class OrangeFirecrackers : Tweak {
	public override void Initialize() {
		base.Initialize();

		On.FirecrackerPlant.DrawSprites += On_FirecrackerPlant_DrawSprites;
	}

	public override void Cleanup() {
		base.Cleanup();

		On.FirecrackerPlant.DrawSprites -= On_FirecrackerPlant_DrawSprites;
	}

    void On_FirecrackerPlant_DrawSprites(On.FirecrackerPlant.orig_DrawSprites orig, FirecrackerPlant self, SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos) {
		orig(self, sLeaser, rCam, timeStacker, camPos);
		if (!options.goldenFirecrackers.Value) return;

		for (int i = 0; i < self.lumps.Length; i++) {
			// Each lump gets a new random blend weight between 0.25 and 0.75 every frame, so the
			// lumps shimmer. The blend starts from the plant's explodeColor, whose green channel
			// is then stored as 0.55 on the plant itself and so carries into later frames.
			sLeaser.sprites[self.LumpSprite(i, 1)].color = Color.Lerp(self.explodeColor, new Color(255 / 255f, 0.5f, 0 / 255f), Mathf.Lerp(0.25f, 0.75f, Random.value));
			self.explodeColor.g = 0.55f;
		}
    }
}
