// Stand-in for BepInEx, the loader that creates the plug-in: its plug-in base class and attribute.
using System;
using UnityEngine;

namespace BepInEx;

public class BaseUnityPlugin : MonoBehaviour
{
}

[AttributeUsage(AttributeTargets.Class)]
public class BepInPlugin(string GUID, string Name, string Version) : Attribute;
