/*
 * Tests world-object tweaks: the flashbang light, the firecracker colours, and the Watcher tweaks
 * for worm grass and for camo when stunned. Each test wraps one tweak in a Joined and checks the
 * changed behaviour on objects built by hand. It then turns off that tweak's switch in
 * joined.options and checks that the vanilla behaviour returns.
 */
using System.Linq;
using PelvoRio.Tweaks;
using PelvoRio.WatcherTweaks;
using UnityEngine;
using Xunit;
using CreatureAndPull = WormGrass.WormGrassPatch.CreatureAndPull;

namespace PelvoRio.Tests;

public class WorldTweakTests
{
	[Fact]
	public void GlowingFlashbangLightsTheBombUntilItIsDeleted()
	{
		using Joined<GlowingFlashbang> joined = new();
		Room room = new(1, 1), next = new(1, 1);
		// With burnTime 3, the third Update below leaves the bomb slated for deletion, and its
		// light must go with it.
		FlareBomb bomb = new() { burnTime = 3 };
		room.AddObject(bomb);
		bomb.Update(false);
		LightSource light = Assert.Single(room.updateList.OfType<LightSource>());
		Assert.Equal(bomb.color, light.color);
		Assert.Equal(0.5f, light.affectedByPaletteDarkness);

		// After the move, the same light must follow the bomb to the new room and take the bomb's
		// position, radius 250 and alpha 1.
		next.AddObject(bomb);
		bomb.firstChunk.pos = new(8f, 9f);
		bomb.Update(false);
		Assert.Empty(room.updateList.OfType<LightSource>());
		Assert.Same(light, Assert.Single(next.updateList.OfType<LightSource>()));
		Assert.Equal((new Vector2(8f, 9f), 250f, 1f), (light.pos, light.setRad, light.setAlpha));

		bomb.Update(false);
		Assert.True(bomb.slatedForDeletetion);
		Assert.Empty(next.updateList.OfType<LightSource>());

		joined.options.glowingFlashbangs.Value = false;
		FlareBomb plain = new();
		room.AddObject(plain);
		plain.Update(false);
		// Only a light with the tweak's 0.5 palette-darkness value is checked for.
		Assert.DoesNotContain(room.updateList.OfType<LightSource>(), l => l.affectedByPaletteDarkness == 0.5f);
	}

	[Fact]
	public void GoldenFirecrackersDrawTheLumpsGoldenOrange()
	{
		using Joined<OrangeFirecrackers> joined = new();
		(FirecrackerPlant, FSprite[]) Draw()
		{
			FirecrackerPlant plant = new();
			// Six sprites are supplied, and the lumps are read at indices 1, 3 and 5.
			FSprite[] sprites = [.. Enumerable.Range(0, 6).Select(_ => new FSprite())];
			plant.DrawSprites(new() { sprites = sprites }, new(), 0f, Vector2.zero);
			return (plant, sprites);
		}

		(FirecrackerPlant plant, FSprite[] sprites) = Draw();
		// The tweak raises the green of explodeColor to 0.55.
		Assert.Equal(0.55f, plant.explodeColor.g);
		// The first lump lies between explodeColor (1, 0.2, 0.2) and orange (1, 0.5, 0), the others start from green 0.55.
		Assert.InRange(sprites[1].color.g, 0.27f, 0.43f);
		foreach (int lump in new[] { 1, 3, 5 })
			Assert.InRange(sprites[lump].color.b, 0.049f, 0.151f);

		joined.options.goldenFirecrackers.Value = false;
		(plant, sprites) = Draw();
		// Vanilla keeps explodeColor at (1, 0.2, 0.2) and draws the last lump exactly in it.
		Assert.Equal(new Color(1f, 0.2f, 0.2f), plant.explodeColor);
		Assert.Equal(plant.explodeColor, sprites[5].color);
	}

	[Fact]
	public void WormGrassIgnoresACamouflagedPlayer()
	{
		using Joined<PelvoRio.WatcherTweaks.WormGrass> joined = new();
		Player hidden = new() { isCamo = true }, seen = new();
		WormGrass.Worm worm = new() { focusCreature = hidden };
		WormGrass.WormGrassPatch patch = new();
		CreatureAndPull hiddenPull = new(hidden), seenPull = new(seen);
		patch.trackedCreatures.AddRange([hiddenPull, seenPull]);

		worm.Act();
		patch.InteractWithCreature(hiddenPull);
		patch.InteractWithCreature(seenPull);
		Assert.Null(worm.focusCreature);
		Assert.Equal([seenPull], patch.trackedCreatures);
		// Act drops a camouflaged focus, and InteractWithCreature removes the hidden player from
		// trackedCreatures without pulling it, while the visible player is pulled down by 1.
		Assert.Equal((0f, -1f), (hidden.mainBodyChunk.vel.y, seen.mainBodyChunk.vel.y));

		joined.options.watcher_wormGrass.Value = false;
		worm.focusCreature = hidden;
		worm.Act();
		patch.InteractWithCreature(hiddenPull);
		Assert.Same(hidden, worm.focusCreature);
		// With the switch off, the worm keeps its focus on the hidden player and pulls it down
		// like any other.
		Assert.Equal(-1f, hidden.mainBodyChunk.vel.y);
	}

	[Fact]
	public void StunCamoLossKeepsCamoWhenStunnedOnlyWithItsSwitch()
	{
		using Joined<StunCamoLoss> joined = new();
		Player player = new() { isCamo = true, stun = 12 };
		player.CamoUpdate();
		Assert.True(player.isCamo);
		// The tweak keeps camo without clearing the stun, which stays at 12.
		Assert.Equal(12, player.stun);

		joined.options.watcher_stunCamoLoss.Value = false;
		player.CamoUpdate();
		// With the switch off, a stun clears camo as usual.
		Assert.False(player.isCamo);
	}
}
