/// <summary>The pages whose interstitial AdsManager.SetStatusWithDelay shows.</summary>
public enum ReachedPage
{
    LevelComplete,
    LevelFail
}
