using System;

namespace CustomListView
{
    /// <summary>
    /// Tells an ItemChanged handler which cell of the *Ex listview was edited and to what text.
    /// Setting CancelEdit rejects the edit, and the cell keeps its old text.
    /// </summary>
    public class ItemChangedArgs : EventArgs
    {
        private int m_iRow;
        private int m_iColumn;
        public string Text;
        public bool CancelEdit;

        public ItemChangedArgs(int iRow, int iColumn)
        {
            this.m_iRow = iRow;
            this.m_iColumn = iColumn;
        }

        public int ChangedRow()
        {
            return this.m_iRow;
        }

        public int ChangedColumn()
        {
            return this.m_iColumn;
        }
    }
}
