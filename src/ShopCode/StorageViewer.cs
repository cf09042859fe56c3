using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace CodeBase.ShopCode
{
    public class StorageViewer : MonoBehaviour
    {
        [SerializeField] private TMP_Text mainCounterText;
        [SerializeField] private List<TMP_Text> resourceCountersText;
        
        /// <summary>
        /// Takes capacity and per-resource counts; the counts list pairs with the counter texts.
        /// </summary>
        public void ShowStorage(int _max, List<int> _counters) { }
    }
}
