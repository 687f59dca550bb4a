// Stand-in for the Unity engine's types that the plug-in uses: plain values, a shared random source and a console log.
using System;

namespace UnityEngine;

public class MonoBehaviour
{
}

public record struct Vector2(float x, float y)
{
	public static readonly Vector2 zero = new(0f, 0f);

	public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);

	public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);

	public static Vector2 operator *(Vector2 a, float f) => new(a.x * f, a.y * f);
}

public record struct Color(float r, float g, float b, float a = 1f)
{
	public static readonly Color black = new(0f, 0f, 0f);

	public static Color Lerp(Color a, Color b, float t) => new(Mathf.Lerp(a.r, b.r, t), Mathf.Lerp(a.g, b.g, t), Mathf.Lerp(a.b, b.b, t), Mathf.Lerp(a.a, b.a, t));
}

public static class Mathf
{
	public static float Abs(float f) => Math.Abs(f);

	public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
}

public static class Random
{
	/// <summary>
	/// NextSingle never returns 1, while Unity's Random.value can return 1.0.
	/// </summary>
	public static float value => System.Random.Shared.NextSingle();
}

public static class Debug
{
	public static void LogError(object message) => Console.Error.WriteLine(message);
}
