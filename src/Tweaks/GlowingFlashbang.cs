/*
 * Gives each flashbang a steady light of its own while glowingFlashbangs is on. Each hooked update
 * hands the bomb the shared FakeLight, whose Update and Destroy do nothing, in place of a light of
 * its own. It then keeps one real LightSource per bomb in lights: created on first sight, moved
 * with the bomb and between rooms, and removed when the bomb is slated for deletion.
 */
using System.Collections.Generic;

namespace PelvoRio.Tweaks;

internal class GlowingFlashbang : Tweak
{
	class FakeLight(UnityEngine.Vector2 initPos, bool environmentalLight, UnityEngine.Color color, UpdatableAndDeletable tiedToObject) : LightSource(initPos, environmentalLight, color, tiedToObject)
	{
		public FakeLight(UnityEngine.Vector2 initPos, bool environmentalLight, UnityEngine.Color color, UpdatableAndDeletable tiedToObject, bool submersible) : this(initPos, environmentalLight, color, tiedToObject)
		{
		}

		public override void Update(bool eu)
		{
		}

		public override void Destroy()
		{
		}
	}

	static FakeLight fakeLight;

	public override void Initialize()
	{
		base.Initialize();
		fakeLight = new FakeLight(UnityEngine.Vector2.zero, false, UnityEngine.Color.black, null);
		On.FlareBomb.Update += On_FlareBomb_Update;
	}

	public override void Cleanup()
	{
		base.Cleanup();
		lights.Clear();
		fakeLight = null;
		On.FlareBomb.Update -= On_FlareBomb_Update;
	}

	/// <summary>
	/// Maps each bomb to its light; an entry is removed only when its bomb is slated for deletion,
	/// and all are dropped on Cleanup.
	/// </summary>
	private readonly Dictionary<FlareBomb, LightSource> lights = [];

	private void On_FlareBomb_Update(On.FlareBomb.orig_Update orig, FlareBomb self, bool eu)
	{
		if (!options.glowingFlashbangs.Value)
		{
			orig(self, eu);
			return;
		}

		// Skipped so a deleted bomb does not run its update again; its light is still taken away below.
		if (!self.slatedForDeletetion)
		{
			self.light = fakeLight;

			orig(self, eu);
		}

		if (self.slatedForDeletetion)
		{
			if (lights.ContainsKey(self))
			{
				LightSource light = lights[self];
				light.room.RemoveObject(light);
				light.Destroy();
				lights.Remove(self);
			}
			return;
		}

		if (lights.ContainsKey(self))
		{
			LightSource light = lights[self];
			light.pos = self.firstChunk.pos;
			// Radius 250 and full alpha are set on every update after the first, since a new light
			// is made with only a position and colour.
			light.setRad = 250f;
			light.setAlpha = 1f;
			if (light.room != self.room)
			{
				// A bomb carried into another room takes its light along.
				light.room?.RemoveObject(light);
				self.room.AddObject(light);
			}
		}
		else
		{
			LightSource light = new(self.firstChunk.pos, false, self.color, null)
			{
				affectedByPaletteDarkness = 0.5f
			};
			lights.Add(self, light);
			self.room.AddObject(light);
		}
	}
}
