/*
 * Declares events for a rewarded video becoming ready or failing to load.
 */
using System;

public interface IUnityRewardedVideoManual
{
    event Action OnRewardedVideoAdReady;
    event Action<IronSourceError> OnRewardedVideoAdLoadFailed;
}
