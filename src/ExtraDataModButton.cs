/*
 * Wraps one ExtraDataMod reference, set once in the constructor.
 */
using Menu.Remix.MixedUI;

namespace PelvoRio;

internal class ExtraDataModButton
{
	public ExtraDataMod extraData;

	public ExtraDataModButton(ExtraDataMod mod)
	{
		extraData = mod;
	}
}
