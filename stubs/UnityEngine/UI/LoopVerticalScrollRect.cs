// Stand-in for LoopVerticalScrollRect from the LoopScrollRect package (UnityEngine.UI), in the
// project's form with a `contentController` field. It makes one cell per index from its cell
// prefab under `content` and sends each cell SendMessage("ScrollCellController", contentController)
// and then SendMessage("ScrollCellIndex", i). It fills itself when it is enabled and when
// totalCount changes (checked in Update), besides RefillCells; nothing recycles, every index gets
// its own cell.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class LoopVerticalScrollRect : ScrollRect
    {
        /// <summary>The cell prefab (the scene's prefab source): a GameObject or one of its components, such as
        /// a Host.Prefab(typeof(WeaponItemUI)) value the host sets with Host.Field.</summary>
        public Object cellPrefab;

        /// <summary>The owner the cells call back into; set by code before the cells are filled.</summary>
        [System.NonSerialized] public Object contentController;

        public int totalCount;

        private readonly List<GameObject> cells = new List<GameObject>();
        private int filledCount = -1;

        private void OnEnable()
        {
            RefillCells();
        }

        private void Update()
        {
            if (totalCount != filledCount)
                RefillCells();
        }

        /// <summary>Removes the cells and sets totalCount to 0, as the package does.</summary>
        public void ClearCells()
        {
            totalCount = 0;
            RemoveCells();
            filledCount = 0;
        }

        /// <summary>Rebuilds every cell; offset is the first index shown, so the scroll goes back to the top.</summary>
        public void RefillCells(int offset = 0)
        {
            StopMovement();
            verticalNormalizedPosition = 1f;
            RemoveCells();
            filledCount = totalCount;
            if (cellPrefab == null)
                return;
            Transform parent = content != null ? (Transform)content : transform;
            for (int i = 0; i < totalCount; i++)
            {
                Object copy = Object.Instantiate(cellPrefab, parent);
                GameObject cell = copy as GameObject ?? ((Component)copy).gameObject;
                cell.name = cellPrefab.name + " " + i;
                cell.SetActive(true);
                cells.Add(cell);
                ProvideData(cell, i);
            }
        }

        /// <summary>Sends the current data again to the cells already shown; refills if the count changed.</summary>
        public void RefreshCells()
        {
            if (filledCount != totalCount)
            {
                RefillCells();
                return;
            }
            for (int i = 0; i < cells.Count; i++)
                ProvideData(cells[i], i);
        }

        private void ProvideData(GameObject cell, int index)
        {
            cell.SendMessage("ScrollCellController", contentController, SendMessageOptions.DontRequireReceiver);
            cell.SendMessage("ScrollCellIndex", index, SendMessageOptions.DontRequireReceiver);
        }

        private void RemoveCells()
        {
            foreach (GameObject cell in cells)
            {
                if (cell == null)
                    continue;
                cell.SetActive(false);
                cell.transform.SetParent(null);
                Object.Destroy(cell);
            }
            cells.Clear();
        }
    }
}
