// Stand-in for the game's own types that the plug-in uses (the game is the host, not rebuilt): plain fields, and for
// each hooked method a small plain body of the game's own part, run at the end of its hook chain.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Menu.Remix.MixedUI;
using RWCustom;
using UnityEngine;
using static On.Hooks;

public class RainWorld
{
	public bool ExpeditionMode;

	public RainWorld() => Custom.rainWorld = this;

	public void OnModsInit() => Chain<On.RainWorld.orig_OnModsInit>(self => { })(this);
}

public static class ModManager
{
	public static bool MSC, Expedition, Watcher;
	public static List<Mod> InstalledMods = [];

	public class Mod
	{
		public string id, targetGameVersion;
		public bool DLCMissing, enabled;
	}

	/// <summary>
	/// Lists the mod in basepath from its modinfo.json; without a readable one, under its folder's name.
	/// </summary>
	public static Mod LoadModFromJson(RainWorld rainWorld, string basepath, string modpath) => Chain<On.ModManager.orig_LoadModFromJson>((rw, basepath, modpath) =>
	{
		string path = Path.Combine(basepath, "modinfo.json");
		Dictionary<string, object> json = File.Exists(path) ? File.ReadAllText(path).dictionaryFromJson() : null;
		return new Mod { id = json?.GetValueOrDefault("id") as string ?? Path.GetFileName(basepath), targetGameVersion = json?.GetValueOrDefault("target_game_version") as string ?? "" };
	})(rainWorld, basepath, modpath);
}

public static class JsonExtensions
{
	/// <summary>
	/// A JSON object's members, with text values as strings; null for text that is not a JSON object.
	/// </summary>
	public static Dictionary<string, object> dictionaryFromJson(this string text)
	{
		try
		{
			return JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(text)?.ToDictionary(p => p.Key, p => p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : (object)p.Value);
		}
		catch (JsonException)
		{
			return null;
		}
	}
}

public static class MachineConnector
{
	static readonly Dictionary<string, OptionInterface> registered = [];

	public static void SetRegisteredOI(string modID, OptionInterface oi) => registered[modID] = oi;

	public static OptionInterface GetRegisteredOI(string modID) => registered.GetValueOrDefault(modID);
}

public class OptionInterface
{
	public readonly ConfigHolder config = new();
	public OpTab[] Tabs;
	public ModManager.Mod mod;

	public virtual void Initialize()
	{
	}

	/// <summary>
	/// No translator stands in: every text shows as given.
	/// </summary>
	public static string Translate(string text) => text;
}

public class ConfigHolder
{
	public Configurable<T> Bind<T>(string key, T defaultValue, ConfigurableInfo info) => new(key, defaultValue, info);
}

public class Configurable<T>(string key, T defaultValue, ConfigurableInfo info)
{
	public readonly ConfigurableInfo info = info;
	public T Value = defaultValue;
}

public class ConfigurableInfo(string description, object acceptable = null, string autoTab = "", params object[] tags)
{
	public readonly string description = description;
	public readonly object[] Tags = tags;
}

public class ExtEnum(string value)
{
	public readonly string value = value;
}

public class SlugcatStats
{
	public class Name(string value) : ExtEnum(value);
}

public class CreatureTemplate
{
	public class Type(string value) : ExtEnum(value);
}

public class AbstractPhysicalObject
{
	public class AbstractObjectType(string value) : ExtEnum(value)
	{
		public static readonly AbstractObjectType Creature = new("Creature");
	}
}

public class IconSymbol
{
	public IconSymbolData iconData;

	public struct IconSymbolData
	{
		public CreatureTemplate.Type critType;
		public AbstractPhysicalObject.AbstractObjectType itemType;
	}
}

public enum SoundID
{
	Slugcat_Grab_Beam,
	Slugcat_Rocket_Jump,
	Slugcat_Turn_In_Corridor
}

public class UpdatableAndDeletable
{
	public Room room;
	public bool slatedForDeletetion;

	public virtual void Update(bool eu)
	{
	}

	public virtual void Destroy() => slatedForDeletetion = true;
}

public class BodyChunk
{
	public Vector2 pos, vel;
	public IntVector2 ContactPoint;
}

public class PhysicalObject : UpdatableAndDeletable
{
	public BodyChunk[] bodyChunks = [new()];
	public GraphicsModule graphicsModule;

	public BodyChunk firstChunk => bodyChunks[0];
}

public class Creature : PhysicalObject
{
	public int stun;

	public BodyChunk mainBodyChunk => bodyChunks[0];
}

public class Player : Creature
{
	public enum AnimationIndex { None, CorridorTurn, BellySlide, ClimbOnBeam }

	public enum BodyModeIndex { Default, CorridorClimb }

	public struct InputPackage
	{
		public int x;
		public bool pckp;
	}

	public InputPackage[] input = new InputPackage[10];
	public AnimationIndex animation;
	public BodyModeIndex bodyMode;
	public IntVector2? corridorTurnDir;
	public int flipDirection = 1, corridorTurnCounter, slowMovementStun, swallowAndRegurgitateCounter, foodInStomach;
	public bool isCamo, submerged;
	public PhysicalObject holding;
	public SlugcatStats.Name SlugCatClass;

	public Player() => bodyChunks = [new(), new()];

	public bool isRivulet => ModManager.MSC && (SlugCatClass == MoreSlugcats.MoreSlugcatsEnums.SlugcatStatsName.Rivulet || ModManager.Expedition && Custom.rainWorld.ExpeditionMode && Expedition.ExpeditionGame.activeUnlocks.Contains("unl-agility"));

	/// <summary>
	/// Holds on to a pole in the player's own tile.
	/// </summary>
	public void GrabVerticalPole() => Chain<On.Player.orig_GrabVerticalPole>(p =>
	{
		IntVector2 tile = p.room.GetTilePosition(p.mainBodyChunk.pos);
		if (!p.room.GetTile(tile).verticalBeam)
			return;
		p.animation = AnimationIndex.ClimbOnBeam;
		p.bodyChunks[0].vel = Vector2.zero;
		p.bodyChunks[0].pos.x = p.room.MiddleOfTile(tile).x;
	})(this);

	/// <summary>
	/// A corridor turn takes 30 frames, then ends.
	/// </summary>
	public void UpdateAnimation() => Chain<On.Player.orig_UpdateAnimation>(p =>
	{
		if (p.animation != AnimationIndex.CorridorTurn || p.bodyMode != BodyModeIndex.CorridorClimb || !p.corridorTurnDir.HasValue || p.corridorTurnCounter++ < 30)
			return;
		p.mainBodyChunk.vel += p.corridorTurnDir.Value.ToVector2() * 6f;
		p.corridorTurnDir = null;
		p.animation = AnimationIndex.None;
	})(this);

	/// <summary>
	/// Holding pick-up moves the swallow counter up a step a frame, and down again once let go; it eats what it
	/// holds unless submerged, where only isRivulet may. The body stays here, in the code that Harmony patches.
	/// </summary>
	public void GrabUpdate(bool eu)
	{
		if (!plain)
		{
			Chain<On.Player.orig_GrabUpdate>((p, e) => { plain = true; p.GrabUpdate(e); })(this, eu);
			return;
		}
		plain = false;
		if (!input[0].pckp)
		{
			swallowAndRegurgitateCounter = Math.Max(0, swallowAndRegurgitateCounter - 1);
			return;
		}
		swallowAndRegurgitateCounter++;
		if (holding != null && (!submerged || isRivulet))
		{
			foodInStomach++;
			holding = null;
		}
	}

	/// <summary>
	/// A stunned player loses its camouflage.
	/// </summary>
	public void CamoUpdate() => Chain<On.Player.orig_CamoUpdate>(p =>
	{
		if (p.stun > 0)
			p.isCamo = false;
	})(this);
}

public class BodyPart
{
	public Vector2 vel;
}

public class GraphicsModule
{
	public BodyPart[] bodyParts = [new(), new()];
}

public class PlayerGraphics : GraphicsModule
{
	public readonly Player player;
	public int swallowing;

	public PlayerGraphics(Player player) => (this.player = player).graphicsModule = this;

	/// <summary>
	/// Takes the swallowing pose while the swallow counter runs.
	/// </summary>
	public void Update() => Chain<On.PlayerGraphics.orig_Update>(g => g.swallowing = g.player.swallowAndRegurgitateCounter > 0 ? 20 : 0)(this);
}

/// <summary>
/// A grid of tiles 20 units wide.
/// </summary>
public class Room(int width, int height)
{
	public struct Tile
	{
		public bool verticalBeam;
	}

	public readonly Tile[,] tiles = new Tile[width, height];
	public readonly List<UpdatableAndDeletable> updateList = [];

	public IntVector2 GetTilePosition(Vector2 pos) => new((int)MathF.Floor(pos.x / 20f), (int)MathF.Floor(pos.y / 20f));

	public Tile GetTile(IntVector2 pos) => pos.x >= 0 && pos.x < width && pos.y >= 0 && pos.y < height ? tiles[pos.x, pos.y] : default;

	public Vector2 MiddleOfTile(IntVector2 pos) => new(pos.x * 20f + 10f, pos.y * 20f + 10f);

	public void PlaySound(SoundID soundId, BodyChunk chunk, bool loop, float vol, float pitch)
	{
	}

	public void AddObject(UpdatableAndDeletable obj)
	{
		updateList.Add(obj);
		obj.room = this;
	}

	public void RemoveObject(UpdatableAndDeletable obj) => updateList.Remove(obj);
}

public class LightSource(Vector2 initPos, bool environmentalLight, Color color, UpdatableAndDeletable tiedToObject) : UpdatableAndDeletable
{
	public Vector2 pos = initPos;
	public Color color = color;
	public float setRad, setAlpha, affectedByPaletteDarkness;
}

public class FlareBomb : PhysicalObject
{
	public LightSource light;
	public Color color = new(0.2f, 0f, 1f);
	public int burnTime = 40;

	/// <summary>
	/// Lights itself and, once burnt out, puts its light out and deletes itself.
	/// </summary>
	public override void Update(bool eu) => Chain<On.FlareBomb.orig_Update>((b, e) =>
	{
		if (b.light == null)
			b.room.AddObject(b.light = new LightSource(b.firstChunk.pos, false, b.color, b));
		b.light.Update(e);
		if (--b.burnTime > 0)
			return;
		b.light.Destroy();
		b.Destroy();
	})(this, eu);
}

public class RoomCamera
{
	public class SpriteLeaser
	{
		public FSprite[] sprites;
	}
}

public class FSprite
{
	public Color color;
}

public class FirecrackerPlant : PhysicalObject
{
	public Vector2[] lumps = new Vector2[3];
	public Color explodeColor = new(1f, 0.2f, 0.2f);

	public int LumpSprite(int lump, int part) => lump * 2 + part;

	public void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos) => Chain<On.FirecrackerPlant.orig_DrawSprites>((f, s, r, t, c) =>
	{
		for (int i = 0; i < f.lumps.Length; i++)
			s.sprites[f.LumpSprite(i, 1)].color = f.explodeColor;
	})(this, sLeaser, rCam, timeStacker, camPos);
}

public class WormGrass
{
	public class Worm
	{
		public Creature focusCreature;
		public Vector2 pos;

		/// <summary>
		/// Reaches for the creature it is focused on.
		/// </summary>
		public void Act() => Chain<On.WormGrass.Worm.orig_Act>(w =>
		{
			if (w.focusCreature != null)
				w.pos = w.focusCreature.mainBodyChunk.pos;
		})(this);
	}

	public class WormGrassPatch
	{
		public readonly List<CreatureAndPull> trackedCreatures = [];

		public class CreatureAndPull(Creature creature)
		{
			public readonly Creature creature = creature;
		}

		/// <summary>
		/// Pulls a tracked creature down into the grass.
		/// </summary>
		public void InteractWithCreature(CreatureAndPull creatureAndPull) => Chain<On.WormGrass.WormGrassPatch.orig_InteractWithCreature>((p, c) => c.creature.mainBodyChunk.vel.y -= 1f)(this, creatureAndPull);
	}
}
