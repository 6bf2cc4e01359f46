using UnityEngine;

/// <summary>
/// The sounds object of the car that the level spawned for the player.
/// </summary>
public static class LevelComplete
{
    public static GameObject playercarsounds;
}
