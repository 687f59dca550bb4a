/*
 * Holds two per-mod flags, both false after construction or Reset.
 */
namespace PelvoRio;

public class ExtraDataMod
{
	public bool unspecifiedVersion;

	public bool badMod;

	public ExtraDataMod()
	{
		this.Reset();
	}

	public void Reset()
	{
		this.unspecifiedVersion = false;
		this.badMod = false;
	}
}
