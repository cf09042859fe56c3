/*
 * Picks a random element of a list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CodeBase.UserInterface
{
    public static class ListExtensions
    {
        public static T PickRandom<T>(this IList<T> _list)
        {
            // Int Random.Range excludes its upper bound, so indexes run from 0 to Count-1.
            return _list[Random.Range(0, _list.Count)];
        }
    }
}
