using System;
using PelvoRio;
using Xunit;

// Hooks and Harmony patches are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PelvoRio.Tests;

/// <summary>
/// A tweak joined as TweaksMod joins it: the plug-in's Options handed over, then Initialize; Cleanup on Dispose.
/// </summary>
sealed class Joined<T> : IDisposable where T : Tweak, new()
{
	public readonly T tweak = new();
	public readonly Options options = new(new TweaksMod());

	public Joined()
	{
		tweak.EnableInitialize(options);
		tweak.Initialize();
	}

	public void Dispose() => tweak.Cleanup();
}
