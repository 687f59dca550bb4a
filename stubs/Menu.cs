// Stand-in for the game's sandbox editor menu: a grid of buttons and the label that names the hovered one.
using static On.Hooks;

namespace Menu;

public class MenuLabel
{
	public string text;
}

public class SandboxEditor
{
	public int performanceWarning;
}

public class SandboxEditorSelector
{
	public const int Width = 19, Height = 4;

	public readonly SandboxEditor editor = new();
	public readonly Button[,] buttons = new Button[Width, Height];
	public readonly MenuLabel infoLabel = new();

	public class Button
	{
		public string DescriptorText;
	}

	public class CreatureOrItemButton(IconSymbol.IconSymbolData data) : Button
	{
		public readonly IconSymbol.IconSymbolData data = data;
		public readonly IconSymbol symbol = new() { iconData = data };
	}

	/// <summary>
	/// Shows the hovered button's description.
	/// </summary>
	public void UpdateInfoLabel(int x, int y) => Chain<On.Menu.SandboxEditorSelector.orig_UpdateInfoLabel>((s, x, y) =>
	{
		if (s.editor.performanceWarning <= 0 && s.buttons[x, y] is Button button)
			s.infoLabel.text = button.DescriptorText;
	})(this, x, y);
}
