using System;
using System.Windows.Forms;

namespace ZENMEFEN.WinControl
{
    /// <summary>
    /// Signature for drag-complete notifications. The sender is typed object, so handlers must cast
    /// it to reach the list.
    /// </summary>
    public delegate void DragCompleteEventHandler(object sender, DragCompleteEventArgs e);

    /// <summary>
    /// Specifies possible cursor types during drag-and-drop (or drag) operations.
    /// </summary>
    [Serializable()]
    public enum DragCursorType
    {
        /// <summary>
        /// No cursor
        /// </summary>
        None,
        /// <summary>
        /// Standard DragDrop icon
        /// </summary>
        DragIcon,
        /// <summary>
        /// Custom Cursor
        /// </summary>
        Custom
    }
}
