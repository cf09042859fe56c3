using System;
using System.Collections.Generic;
using UnityEngine;

namespace CodeBase.ShopCode
{
    public class ShopGrid : MonoBehaviour
    {
        [SerializeField] 
        private List<GridCell> gridPoints;

        private List<GridCell> tmpGrid;
        
        /// <summary>
        /// Picks uniformly among cells still marked empty; with no empty cell, Range returns 0 and
        /// indexing the empty list throws.
        /// </summary>
        public GridCell GetRandomPoint()
        {
            tmpGrid = gridPoints.FindAll(_someCell => _someCell.IsEmpty == true);
            var gridCellIndex = UnityEngine.Random.Range(0, tmpGrid.Count);
            
            return tmpGrid[gridCellIndex];
        }
    }
}
