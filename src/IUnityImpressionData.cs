/*
 * Declares events raised when ad impression data is ready or an impression succeeds.
 */
using System;

public interface IUnityImpressionData
{
    event Action<IronSourceImpressionData> OnImpressionDataReady;
    event Action<IronSourceImpressionData> OnImpressionSuccess;
}
