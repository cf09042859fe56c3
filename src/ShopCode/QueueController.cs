/*
 * Keeps an ordered list of queue points and answers which are free, busy, or the first or last
 * free one, and links each point to the one behind it. Awake frees all points and builds those
 * links through GetNextPoint, which treats the previous list entry as the point ahead. The Find
 * lookups scan in list order, so the list order decides which point each call returns.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CodeBase.ShopCode
{
    public class QueueController : MonoBehaviour
    {
        #region Fields

        [Header("Parameters")]
        [SerializeField]
        private List<QueuePoint> queuePoints;

        private QueuePoint tmpPoint;
        private List<QueuePoint> tmpPoints;

        #endregion

        /// <summary>
        /// Frees every point and links each one to the point behind it, the inverse of
        /// GetNextPoint, so the final points must come first in the list.
        /// </summary>
        private void Awake()
        {
            // For a list [A (final), B, C], B sets A.next = B and C sets B.next = C; A, being
            // final, links nothing.
            foreach (QueuePoint point in queuePoints)
            {
                point.ReleasePoint();
                if (!point.IsFinalPoint)
                    GetNextPoint(point).next = point;
            }
        }

        #region GetMethods

        public QueuePoint GetFreePoint()
        {
            // Returns the earliest free point in list order, or null when none is free.
            QueuePoint freePoint = queuePoints.Find(_somePoint => _somePoint.IsFree);
            return freePoint;
        }

        public QueuePoint GetFreeFirstPoint()
        {
            // A point counts only if it is both final and free; null when every final point is
            // taken.
            QueuePoint firstPoint = queuePoints.Find(_somePoint => _somePoint.IsFinalPoint && _somePoint.IsFree);
            return firstPoint;
        }

        public QueuePoint GetFreeLastPoint()
        {
            // FindLast scans from the end, so this is the free point latest in list order, or
            // null.
            QueuePoint lastPoint = queuePoints.FindLast(_somePoint => _somePoint.IsFree);
            return lastPoint;
        }
        
        public QueuePoint GetNextPoint(QueuePoint _queuePoint)
        {
            int pointIndex = queuePoints.IndexOf(_queuePoint);
            // Final points give null; the others give the entry one index before them.
            return !_queuePoint.IsFinalPoint ? queuePoints[--pointIndex] : null;
        }

        #endregion

        #region GetCounts

        public int GetFreeCount()
        {
            // Free and busy are separate flags, so a point taken by a visitor who has not yet
            // arrived is neither free nor busy.
            int count = queuePoints.FindAll(_somePoint => _somePoint.IsFree).Count;
            return count;
        }

        public int GetBusyCount()
        {
            int count = queuePoints.FindAll(_somePoint => _somePoint.IsBusy).Count;
            return count;
        }

        public int GetQueuePower()
        {
            int queuePower= queuePoints.FindAll(_somePoint => _somePoint.IsBusy).Count;
            return queuePower;
        }

        #endregion

        public void ShuffleQueue()
        {
            // Writes a shuffled copy back index by index, so the same points stay in the list in a
            // new order; the next links from Awake stay as they were, while the lookups follow the
            // new order.
            tmpPoints = new List<QueuePoint>(queuePoints);
            
            var rand = new System.Random();
            // Sorting by a random key per point gives a random order, with a new System.Random
            // made on each call.
            var result = tmpPoints.OrderBy(c => rand.Next()).ToList();

            int index = 0;
            foreach (var point in result)
            {
                queuePoints[index] = point;
                index++;
            }
        }
    }
}
