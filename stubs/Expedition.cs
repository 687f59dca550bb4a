// Stand-in for the game's Expedition mode: the unlocks that the player has chosen.
using System.Collections.Generic;

namespace Expedition;

public static class ExpeditionGame
{
	public static List<string> activeUnlocks = [];
}
