using System.Collections.Generic;
using UnityEngine;

namespace CodeBase.ShopCode
{
    public class ShopGrid : MonoBehaviour
    {
        [SerializeField] 
        private List<GridCell> gridPoints;
        [SerializeField]
        private List<GridCell> specialPoints;
        [SerializeField]
        private GridCell tempPoint;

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

        /// <summary>
        /// Returns the first empty cell without taking it, or null when every cell is taken.
        /// </summary>
        public GridCell TryGetCell() => gridPoints.Find(_someCell => _someCell.IsEmpty);

        public GridCell TryGetSpecialCell() => specialPoints.Find(_someCell => _someCell.IsEmpty);

        public GridCell GetTempPosition() => tempPoint;

        /// <summary>
        /// The visitor standing at the first special cell that has one, or null when none waits.
        /// </summary>
        public Transform ReachFirstPoint() => specialPoints.Find(_someCell => _someCell.Visitor != null)?.Visitor.transform;
    }
}
