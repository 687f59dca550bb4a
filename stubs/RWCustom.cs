// Stand-in for the game's RWCustom helpers: the running game and whole-number tile positions.
using System;
using UnityEngine;

namespace RWCustom;

public static class Custom
{
	public static RainWorld rainWorld;

	public static Vector2 DegToVec(float deg) => new(MathF.Sin(deg * MathF.PI / 180f), MathF.Cos(deg * MathF.PI / 180f));
}

public record struct IntVector2(int x, int y)
{
	public static IntVector2 operator +(IntVector2 a, IntVector2 b) => new(a.x + b.x, a.y + b.y);

	public readonly Vector2 ToVector2() => new(x, y);
}
