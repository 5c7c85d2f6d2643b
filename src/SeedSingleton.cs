using UnityEngine;

/// <summary>
/// One seed per run, picked once from the clock; DebugGUI shows it.
/// </summary>
public static class SeedSingleton
{
    public static readonly int Seed = (int)(System.DateTime.Now.Ticks % int.MaxValue);
}
