// Platform shims, not part of the program's own code: two controls of Mono's Windows Forms differ
// from .NET's in ways the forms rely on, and these subclasses give them .NET's behaviour. The program
// compiles this file, and its own DataGrid and ListBox then take precedence over Mono's (warning
// CS0436, expected).
extern alias SWF;

namespace System.Windows.Forms {
    /// <summary>
    /// Mono's HitTest counts the first pixel row and column of a cell to the cell before it, so the
    /// forms' hit-test at GetCurrentCellBounds().Location finds the row above the current one, where
    /// .NET finds the current row. Moving the point one pixel in gives the cell .NET gives.
    /// </summary>
    internal class DataGrid : SWF::System.Windows.Forms.DataGrid {
        public new HitTestInfo HitTest(int x, int y) {
            return base.HitTest(x + 1, y + 1);
        }

        public new HitTestInfo HitTest(Drawing.Point position) {
            return HitTest(position.X, position.Y);
        }

        /// <summary>
        /// Mono's OnEnter starts editing the current cell and its OnLeave ends that edit and commits the
        /// current row, even when the grid has no row: entering an empty grid throws
        /// IndexOutOfRangeException (Edit, GetCellBounds), leaving one throws NullReferenceException
        /// without a DataSource (no ListManager) and IndexOutOfRangeException with an empty one
        /// (EndEdit, InvalidateRowHeader). On .NET, entering and leaving a grid with no row does nothing.
        /// </summary>
        protected override void OnEnter(EventArgs e) {
            if (ListManager != null && ListManager.Count > 0) base.OnEnter(e);
        }

        protected override void OnLeave(EventArgs e) {
            if (ListManager != null && ListManager.Count > 0) base.OnLeave(e);
        }
    }

    /// <summary>
    /// .NET raises SelectedValueChanged when ValueMember is set, so a pick list bound to its data
    /// already holds the value of the item it shows selected; Mono does not raise it.
    /// </summary>
    internal class ListBox : SWF::System.Windows.Forms.ListBox {
        protected override void OnValueMemberChanged(EventArgs e) {
            base.OnValueMemberChanged(e);
            OnSelectedValueChanged(EventArgs.Empty);
        }
    }
}
