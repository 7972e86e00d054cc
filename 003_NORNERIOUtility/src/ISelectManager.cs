namespace NORNERIO.Utility
{
    /// <summary>
    /// Marks all items selected or not, and counts them.
    /// </summary>
    public interface ISelectManager
    {
        void SelectAll();
        void UnSelectAll();
        int GetAllCount();
        int GetSelectedCount();
    }
}
