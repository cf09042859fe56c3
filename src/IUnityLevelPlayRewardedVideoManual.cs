/*
 * Declares two events for a rewarded ad: ready with info, or load failed.
 */
using System;

public interface IUnityLevelPlayRewardedVideoManual
{
    event Action<IronSourceAdInfo> OnAdReady;
    event Action<IronSourceError> OnAdLoadFailed;
}
