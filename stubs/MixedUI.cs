// Stand-in for the game's Remix menu toolkit (MixedUI): elements keep what they are given; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Menu.Remix.MixedUI;

public class UIelement(Vector2 pos)
{
	public Vector2 pos = pos;
	public string description;
	public bool Hidden;

	public void Show() => Hidden = false;

	public void Hide() => Hidden = true;
}

public class BumpBehaviour
{
}

public class UIfocusable(Vector2 pos) : UIelement(pos)
{
	public enum NextDirection { Left, Up, Right, Down }

	public BumpBehaviour bumpBehav = new();
	public Color colorEdge = MenuColorEffect.rgbMediumGrey;
	public readonly Dictionary<NextDirection, UIfocusable> next = [];

	public void SetNextFocusable(NextDirection direction, UIfocusable focusable) => next[direction] = focusable;

	public static void MutualVerticalFocusableBind(UIfocusable top, UIfocusable bottom)
	{
		top.next[NextDirection.Down] = bottom;
		bottom.next[NextDirection.Up] = top;
	}
}

public class FocusMenuPointer() : UIfocusable(default)
{
	public enum MenuUI { CurrentTabButton }

	public static FocusMenuPointer GetPointer(MenuUI menuUI) => new();
}

public class OpCheckBox(Configurable<bool> config, Vector2 pos) : UIfocusable(pos)
{
	public readonly Configurable<bool> cfgEntry = config;
}

public class OpSimpleButton(Vector2 pos, string text) : UIfocusable(pos)
{
	public string text = text;
}

/// <summary>
/// bigText is ignored in this stub, while the game's OpLabel uses it to draw the label in the
/// larger font.
/// </summary>
public class OpLabel(float posX, float posY, string text, bool bigText) : UIelement(new(posX, posY))
{
	public string text = text;
	public Color color = MenuColorEffect.rgbMediumGrey;
	public BumpBehaviour bumpBehav;
}

public class OpTab(OptionInterface owner, string name)
{
	public readonly string name = name;
	public Color colorButton = MenuColorEffect.rgbMediumGrey;
	public readonly List<UIelement> items = [];

	public void AddItems(params UIelement[] elements) => items.AddRange(elements);
}

public static class MenuColorEffect
{
	public static readonly Color rgbMediumGrey = new(0.6f, 0.6f, 0.6f), rgbDarkGrey = new(0.3f, 0.3f, 0.3f), rgbDarkRed = new(0.5f, 0f, 0f);

	public static Color MidToDark(Color color) => Color.Lerp(color, Color.black, 0.5f);
}
