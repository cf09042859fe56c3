/*
 * Declares one event that hands over a received segment as a string.
 */
using System;

public interface IUnitySegment
{
    event Action<string> OnSegmentRecieved;
}
