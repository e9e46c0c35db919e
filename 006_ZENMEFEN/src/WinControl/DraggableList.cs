using System.Windows.Forms;

namespace ZENMEFEN.WinControl
{
    /// <summary>Represents the method that will handle the DragItem event of an DraggableList.</summary>
    public delegate void DragItemEventHandler(object sender, DragItemEventArgs e);
}
