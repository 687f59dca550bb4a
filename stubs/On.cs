// Stand-in for MonoMod HookGen's generated On.* classes: an event for each game method that the plug-in hooks.
// Calling the game's method runs the hooks attached to it, newest first, each hook's orig running the next and the
// last one the method's own plain body, as MonoMod's detours do in the game.
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using UnityEngine;

namespace On;

public static class Hooks
{
	/// <summary>
	/// Set by the end of the chain for a method whose plain body stays in its own code (Harmony patches that code),
	/// so that calling the method again runs that body.
	/// </summary>
	[ThreadStatic]
	public static bool plain;

	/// <summary>
	/// The call chain of the method that orig type O stands for, read from the event of the same name beside O.
	/// </summary>
	public static O Chain<O>(O body) where O : Delegate
	{
		// Unlike HookGen's events, whose add and remove install and lift a detour on the game's
		// method at once, these are plain field-like events and nothing is patched; each call of
		// the game's method rebuilds its chain here from the event's backing field, found by the
		// orig type's name without orig_ (orig_OnModsInit gives OnModsInit).
		var hooks = (Delegate)typeof(O).DeclaringType.GetField(typeof(O).Name["orig_".Length..], BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		foreach (Delegate hook in hooks?.GetInvocationList() ?? [])
		{
			ParameterExpression[] args = [.. typeof(O).GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType))];
			// A new delegate is compiled for every hook on every call of the game's method, where
			// MonoMod builds its detour once, when the hook is added.
			body = Expression.Lambda<O>(Expression.Invoke(Expression.Constant(hook), [Expression.Constant(body), .. args]), args).Compile();
		}
		return body;
	}
}

public static class RainWorld
{
	public delegate void orig_OnModsInit(global::RainWorld self);
	public delegate void hook_OnModsInit(orig_OnModsInit orig, global::RainWorld self);
	public static event hook_OnModsInit OnModsInit;
}

public static class ModManager
{
	public delegate global::ModManager.Mod orig_LoadModFromJson(global::RainWorld rainWorld, string basepath, string modpath);
	public delegate global::ModManager.Mod hook_LoadModFromJson(orig_LoadModFromJson orig, global::RainWorld rainWorld, string basepath, string modpath);
	public static event hook_LoadModFromJson LoadModFromJson;
}

public static class Player
{
	public delegate void orig_GrabVerticalPole(global::Player self);
	public delegate void hook_GrabVerticalPole(orig_GrabVerticalPole orig, global::Player self);
	public static event hook_GrabVerticalPole GrabVerticalPole;

	public delegate void orig_UpdateAnimation(global::Player self);
	public delegate void hook_UpdateAnimation(orig_UpdateAnimation orig, global::Player self);
	public static event hook_UpdateAnimation UpdateAnimation;

	public delegate void orig_GrabUpdate(global::Player self, bool eu);
	public delegate void hook_GrabUpdate(orig_GrabUpdate orig, global::Player self, bool eu);
	public static event hook_GrabUpdate GrabUpdate;

	public delegate void orig_CamoUpdate(global::Player self);
	public delegate void hook_CamoUpdate(orig_CamoUpdate orig, global::Player self);
	public static event hook_CamoUpdate CamoUpdate;
}

public static class PlayerGraphics
{
	public delegate void orig_Update(global::PlayerGraphics self);
	public delegate void hook_Update(orig_Update orig, global::PlayerGraphics self);
	public static event hook_Update Update;
}

public static class FlareBomb
{
	public delegate void orig_Update(global::FlareBomb self, bool eu);
	public delegate void hook_Update(orig_Update orig, global::FlareBomb self, bool eu);
	public static event hook_Update Update;
}

public static class FirecrackerPlant
{
	public delegate void orig_DrawSprites(global::FirecrackerPlant self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, float timeStacker, Vector2 camPos);
	public delegate void hook_DrawSprites(orig_DrawSprites orig, global::FirecrackerPlant self, global::RoomCamera.SpriteLeaser sLeaser, global::RoomCamera rCam, float timeStacker, Vector2 camPos);
	public static event hook_DrawSprites DrawSprites;
}

public static class WormGrass
{
	public static class Worm
	{
		public delegate void orig_Act(global::WormGrass.Worm self);
		public delegate void hook_Act(orig_Act orig, global::WormGrass.Worm self);
		public static event hook_Act Act;
	}

	public static class WormGrassPatch
	{
		public delegate void orig_InteractWithCreature(global::WormGrass.WormGrassPatch self, global::WormGrass.WormGrassPatch.CreatureAndPull creatureAndPull);
		public delegate void hook_InteractWithCreature(orig_InteractWithCreature orig, global::WormGrass.WormGrassPatch self, global::WormGrass.WormGrassPatch.CreatureAndPull creatureAndPull);
		public static event hook_InteractWithCreature InteractWithCreature;
	}
}

public static class Menu
{
	public static class SandboxEditorSelector
	{
		public delegate void orig_UpdateInfoLabel(global::Menu.SandboxEditorSelector self, int x, int y);
		public delegate void hook_UpdateInfoLabel(orig_UpdateInfoLabel orig, global::Menu.SandboxEditorSelector self, int x, int y);
		public static event hook_UpdateInfoLabel UpdateInfoLabel;
	}

	public static class Remix
	{
		public static class MenuModList
		{
			public delegate void orig_RefreshSavedSelections(global::Menu.Remix.MenuModList self);
			public delegate void hook_RefreshSavedSelections(orig_RefreshSavedSelections orig, global::Menu.Remix.MenuModList self);
			public static event hook_RefreshSavedSelections RefreshSavedSelections;

			public static class ModButton
			{
				public delegate void orig_UpdateColor(global::Menu.Remix.MenuModList.ModButton self);
				public delegate void hook_UpdateColor(orig_UpdateColor orig, global::Menu.Remix.MenuModList.ModButton self);
				public static event hook_UpdateColor UpdateColor;
			}
		}

		public static class InternalOI_Stats
		{
			public delegate void orig__PreviewMod(global::Menu.Remix.InternalOI_Stats self, global::Menu.Remix.MenuModList.ModButton button);
			public delegate void hook__PreviewMod(orig__PreviewMod orig, global::Menu.Remix.InternalOI_Stats self, global::Menu.Remix.MenuModList.ModButton button);
			public static event hook__PreviewMod _PreviewMod;
		}
	}
}

public static class MoreSlugcats
{
	public static class MMFOptionInterface
	{
		public delegate string orig_GetCurrentPresetString(global::MoreSlugcats.MMFOptionInterface self);
		public delegate string hook_GetCurrentPresetString(orig_GetCurrentPresetString orig, global::MoreSlugcats.MMFOptionInterface self);
		public static event hook_GetCurrentPresetString GetCurrentPresetString;
	}
}
