/// <summary>
/// Lists reward kinds with explicit, consecutive integer values from 0 to 19, so each kind keeps a
/// fixed number, and None, as 0, is the default value.
/// </summary>
public enum RewardType
{
    None = 0,
    Coins = 1,
    Unlock = 2,
    WatchToResume = 3,
    DoubleReward = 4,
    levelClearDoubleCash = 5,
    TempLevel = 6,
    LuckyReward = 7,
    challengetime = 8,
    saveme1 = 9,
    saveme2 = 10,
    saveme3 = 11,
    saveme4 = 12,
    saveme5 = 13,
    saveme6 = 14,
    saveme7 = 15,
    skipLevel2 = 16,
    skipLevel4 = 17,
    skipLevel6 = 18,
    saveme = 19

}
