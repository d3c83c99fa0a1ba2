// Stand-in for gong-wpf-dragdrop (not served by any registry here): the drop-target interfaces a view model implements.
using System.Windows;

namespace GongSolutions.Wpf.DragDrop
{
    /// <summary>What is being dragged over or dropped on a target.</summary>
    public interface IDropInfo
    {
        object Data { get; }

        DragDropEffects Effects { get; set; }
    }

    /// <summary>Told when something is dragged over it and when it is dropped.</summary>
    public interface IDropTarget
    {
        void DragOver(IDropInfo dropInfo);

        void Drop(IDropInfo dropInfo);
    }
}
