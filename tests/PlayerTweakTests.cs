/*
 * Exercises four player tweaks (pole slide boost, faster crawl turns, eating underwater and faster
 * swallowing) on small players and rooms built by hand. Each test holds a Joined for one tweak and
 * checks the tweaked result. It then sets that tweak's switch in joined.options to false and
 * checks that the result changes back, which shows the switch is read on every call. The helpers
 * build a fresh player for each call so that state from one half cannot leak into the other.
 */
using PelvoRio.Tweaks;
using RWCustom;
using UnityEngine;
using Xunit;

namespace PelvoRio.Tests;

public class PlayerTweakTests
{
	/// <summary>
	/// A player at x in a room with one pole at tile (2, 1), sliding left at 12, grabbing for a pole.
	/// </summary>
	static Player GrabPole(float x, bool bellySlide, bool grounded)
	{
		// A 5 by 3 tile room with its only pole at tile (2, 1); the tests expect a grab to snap
		// the player's x to 50.
		Room room = new(5, 3);
		room.tiles[2, 1].verticalBeam = true;
		Player player = new() { animation = bellySlide ? Player.AnimationIndex.BellySlide : Player.AnimationIndex.None };
		room.AddObject(player);
		player.bodyChunks[0].pos = new(x, 30f);
		// The head moves at -12 and the lower chunk at -10, so the assertions can tell which chunk
		// each rule touched.
		player.bodyChunks[0].vel = new(-12f, 3f);
		player.bodyChunks[1].vel = new(-10f, 0f);
		// A ContactPoint y of -1 marks the lower chunk as touching the floor.
		player.bodyChunks[1].ContactPoint = new(0, grounded ? -1 : 0);
		player.GrabVerticalPole();
		return player;
	}

	[Fact]
	public void PoleSlideBoostLaunchesABellySlideUpThePole()
	{
		using Joined<PoleSlideBoost> joined = new();
		Player player = GrabPole(47f, true, false);
		// With the boost on, the head is launched straight up at 40 and the lower chunk keeps half
		// its x speed, so -10 becomes -5; flipDirection -1 matches the leftward slide.
		Assert.Equal(new Vector2(0f, 40f), player.bodyChunks[0].vel);
		Assert.Equal(-5f, player.bodyChunks[1].vel.x);
		Assert.Equal(Player.AnimationIndex.ClimbOnBeam, player.animation);
		Assert.Equal(50f, player.bodyChunks[0].pos.x);
		Assert.Equal(-1, player.flipDirection);

		joined.options.poleSlideBoost.Value = false;
		player = GrabPole(47f, true, false);
		// With the switch off, the grab zeroes the head's velocity and leaves the lower chunk's
		// -10 alone.
		Assert.Equal(Vector2.zero, player.bodyChunks[0].vel);
		Assert.Equal(-10f, player.bodyChunks[1].vel.x);
	}

	[Fact]
	public void PoleSlideBoostFindsSidePolesOnlyWhenGroundedWithoutXInput()
	{
		using Joined<PoleSlideBoost> joined = new();
		// At x 30 the player is off the pole's tile but grounded with no x input, so the pole
		// beside it is found and x snaps to 50; unlike the belly slide, no launch velocity is
		// given.
		Player player = GrabPole(30f, false, true);
		Assert.Equal(Player.AnimationIndex.ClimbOnBeam, player.animation);
		Assert.Equal(50f, player.bodyChunks[0].pos.x);
		Assert.Equal(-1, player.flipDirection);
		Assert.Equal(Vector2.zero, player.bodyChunks[0].vel);

		// In the air at the same spot, no side pole is found.
		Assert.Equal(Player.AnimationIndex.None, GrabPole(30f, false, false).animation);
	}

	[Fact]
	public void FasterCrawlTurnEndsACorridorTurnAfter15Frames()
	{
		using Joined<FasterCrawlTurn> joined = new();
		// Builds a player turning right in a corridor and steps its animation the given number of
		// frames.
		Player Turn(int frames)
		{
			Player player = new() { animation = Player.AnimationIndex.CorridorTurn, bodyMode = Player.BodyModeIndex.CorridorClimb, corridorTurnDir = new IntVector2(1, 0) };
			new Room(1, 1).AddObject(player);
			new PlayerGraphics(player);
			for (int i = 0; i < frames; i++)
				player.UpdateAnimation();
			return player;
		}

		// Fifteen frames still leave the turn running; the sixteenth ends it, clears
		// corridorTurnDir and pushes both chunks right, while the first graphics body part is set
		// to x -10.
		Assert.Equal(Player.AnimationIndex.CorridorTurn, Turn(15).animation);
		Player turned = Turn(16);
		Assert.Null(turned.corridorTurnDir);
		Assert.Equal(Player.AnimationIndex.None, turned.animation);
		Assert.True(turned.mainBodyChunk.vel.x > 6f);
		Assert.True(turned.bodyChunks[1].vel.x > 2f);
		Assert.Equal(-10f, turned.graphicsModule.bodyParts[0].vel.x);

		joined.options.fasterCrawlTurn.Value = false;
		// Without the tweak, sixteen frames are not enough to finish the turn.
		Assert.Equal(Player.AnimationIndex.CorridorTurn, Turn(16).animation);
	}

	[Fact]
	public void EatUnderwaterLetsEverySlugcatEatSubmergedUntilCleanup()
	{
		// Not a using declaration, because the test disposes it part way through; it is disposed
		// again in finally, so a second Dispose call must be harmless.
		Joined<EatUnderwater> joined = new();
		int Eat(SlugcatStats.Name slugcat)
		{
			Player player = new() { submerged = true, holding = new PhysicalObject(), SlugCatClass = slugcat };
			player.input[0].pckp = true;
			player.GrabUpdate(false);
			return player.foodInStomach;
		}

		// MSC is a static flag, so it is reset in finally and other tests see it off.
		ModManager.MSC = true;
		try
		{
			Assert.Equal(1, Eat(new("White")));
			joined.options.eatUnderwater.Value = false;
			Assert.Equal(0, Eat(new("White")));
			// Rivulet eats while submerged even with the switch off.
			Assert.Equal(1, Eat(MoreSlugcats.MoreSlugcatsEnums.SlugcatStatsName.Rivulet));

			joined.Dispose();
			joined.options.eatUnderwater.Value = true;
			// After disposal even a true switch no longer lets White eat, which shows the hook is
			// detached.
			Assert.Equal(0, Eat(new("White")));
		}
		finally
		{
			ModManager.MSC = false;
			joined.Dispose();
		}
	}

	[Fact]
	public void FasterSwallowDoublesTheSwallowCounterAndDropsThePose()
	{
		using Joined<FasterSwallow> joined = new();
		Player player = new();
		PlayerGraphics graphics = new(player);
		int Frame(bool pickUp)
		{
			player.input[0].pckp = pickUp;
			player.GrabUpdate(false);
			graphics.Update();
			return player.swallowAndRegurgitateCounter;
		}

		// Each pick-up frame adds 2 to the counter instead of 1, and swallowing stays 0 under the
		// tweak.
		Assert.Equal(2, Frame(true));
		Assert.Equal(4, Frame(true));
		Assert.Equal(0, graphics.swallowing);
		// On release the counter falls by 2 per frame, 4 to 2 to 0, and does not go below 0.
		Assert.Equal(2, Frame(false));
		Assert.Equal(0, Frame(false));
		Assert.Equal(0, Frame(false));

		joined.options.fasterSwallow.Value = false;
		Assert.Equal(1, Frame(true));
		// A vanilla frame adds only 1 and sets swallowing to 20.
		Assert.Equal(20, graphics.swallowing);
	}
}
