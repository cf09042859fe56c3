/*
 * Declares one event signalling that SDK initialization has completed.
 */
using System;

public interface IUnityInitialization
{
    event Action OnSdkInitializationCompletedEvent;
}
