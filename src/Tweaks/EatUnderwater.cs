/*
 * Lets more slugcats eat underwater by rewriting Player.GrabUpdate with Harmony. Initialize
 * installs a transpiler that swaps the isRivulet call for CanEatUnderwater, which reads the
 * setting through the static Instance. Cleanup removes the patch and clears Instance.
 */
using HarmonyLib;
using System.Collections.Generic;
using System.Linq;
using System.Reflection.Emit;

namespace PelvoRio.Tweaks;

internal class EatUnderwater : Tweak
{
	private const string HarmonyID = "pelvorio.eatunderwater";
	private Harmony harmony = null;

	public static EatUnderwater Instance
	{
		get;
		private set;
	}

	public override void Initialize()
	{
		base.Initialize();

		// Set before patching, since the patched GrabUpdate calls the static CanEatUnderwater,
		// which reaches options only through Instance.
		Instance = this;

		harmony = new Harmony(HarmonyID);

		var originalMethod = AccessTools.Method(typeof(Player), nameof(Player.GrabUpdate));
		// GetMethod(string) finds only public methods, so GrabUpdateTranspiler must stay public.
		var patchMethod = new HarmonyMethod(GetType().GetMethod(nameof(GrabUpdateTranspiler)));
		harmony.Patch(originalMethod, transpiler: patchMethod);
	}

	public override void Cleanup()
	{
		base.Cleanup();

		if (harmony is not null)
		{
			harmony.UnpatchAll(HarmonyID);
			harmony = null;
		}

		if (Instance == this)
			Instance = null;
	}

	public static IEnumerable<CodeInstruction> GrabUpdateTranspiler(IEnumerable<CodeInstruction> instructions)
	{
		List<CodeInstruction> list = instructions.ToList();

		// `if (this.isRivulet) {` changed to `if (CanEatUnderwater(this)) {`

		for (int i = 0; i < list.Count; i++)
		{
			CodeInstruction code = list[i];

			// Matches by name text and stops at the first hit, so only one call is replaced. Both
			// methods pop a Player and push a bool, so the surrounding IL stays valid.
			if (code.opcode == OpCodes.Call && code.operand.ToString().Contains("get_isRivulet"))
			{
				list[i] = new CodeInstruction(OpCodes.Call, AccessTools.Method(typeof(EatUnderwater), nameof(CanEatUnderwater)));
				break;
			}

		}
		return list;
	}

	private static bool CanEatUnderwater(Player player)
	{
		if (Instance.options.eatUnderwater.Value)
			return true;

		bool isRivulet = ModManager.MSC && player.SlugCatClass == MoreSlugcats.MoreSlugcatsEnums.SlugcatStatsName.Rivulet;
		bool hasAgilityUnlock = ModManager.MSC && ModManager.Expedition && RWCustom.Custom.rainWorld.ExpeditionMode && Expedition.ExpeditionGame.activeUnlocks.Contains("unl-agility");
		return isRivulet || hasAgilityUnlock;
	}
}
