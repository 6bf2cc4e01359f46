/// <summary>
/// The product indices that callers pass to Purchaser.BuyProductID by name.
/// </summary>
public static class Purchasers
{
    public const int unlockAllVehiclesNormalMode = 1;
    public const int unlockAllRampsNormalMode = 3;
    // The everything product.
    public const int unlockAllNormalMode = 8;
}
