using System;

namespace ZENMEFEN.WinControl
{
    /// <summary>Provides data for the DragItem event: the item that starts to be dragged and its index.</summary>
    public class DragItemEventArgs : EventArgs
    {
        public DragItemEventArgs(object item, int index)
        {
            Item = item;
            Index = index;
        }

        public object Item { get; private set; }
        public int Index { get; private set; }
    }

    /// <summary>Provides data for the DragComplete event: the dropped item, where it came from and where it went.</summary>
    public class DragCompleteEventArgs : EventArgs
    {
        public DragCompleteEventArgs(object item, int sourceIndex, int targetIndex)
        {
            Item = item;
            SourceIndex = sourceIndex;
            TargetIndex = targetIndex;
        }

        public object Item { get; private set; }
        public int SourceIndex { get; private set; }
        public int TargetIndex { get; private set; }
    }
}
