/*
 * Base for every tweak: holds the shared Options from EnableInitialize until Cleanup clears it.
 */
namespace PelvoRio;

internal class Tweak
{
	public virtual void Initialize()
	{
	}

	public virtual void Cleanup()
	{
		options = null;
	}

	public virtual void EnableInitialize(Options options)
	{
		this.options = options;
	}

	protected Options options = null;
}
