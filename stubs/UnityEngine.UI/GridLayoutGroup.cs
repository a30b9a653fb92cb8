// Stand-in for Unity's GridLayoutGroup: holds the cell size of the grid.
namespace UnityEngine.UI
{
    public class GridLayoutGroup : LayoutGroup
    {
        private Vector2 mCellSize = new Vector2(100f, 100f);

        public Vector2 cellSize
        {
            get { return mCellSize; }
            set { mCellSize = value; }
        }
    }
}
