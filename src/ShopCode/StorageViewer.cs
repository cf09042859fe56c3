using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

namespace CodeBase.ShopCode
{
    public class StorageViewer : MonoBehaviour
    {
        [SerializeField] private TMP_Text mainCounterText;
        [SerializeField] private List<TMP_Text> resourceCountersText;

        /// <summary>
        /// Labels the viewer with the resource it stands for until the first count is shown.
        /// </summary>
        public void Init(string _resourceName)
        {
            mainCounterText.text = _resourceName;
        }
        
        /// <summary>
        /// Takes capacity and per-resource counts; the counts list pairs with the counter texts.
        /// </summary>
        public void ShowStorage(int _max, List<int> _counters)
        {
            mainCounterText.text = $"{_counters.Sum()}/{_max}";
            for (int i = 0; i < resourceCountersText.Count && i < _counters.Count; i++)
                resourceCountersText[i].text = _counters[i].ToString();
        }
    }
}
