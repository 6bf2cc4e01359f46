/// <summary>
/// The name of the car that the level spawned for the player.
/// </summary>
public static class GameManager
{
    public static string SelectedVehicle;
}
