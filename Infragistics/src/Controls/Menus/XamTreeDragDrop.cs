using System;
using System.Windows;

namespace Infragistics.Controls.Menus
{
    /// <summary>
    /// Provides arguments for the Dropped event of the <see cref="XamTree"/>.
    /// </summary>
    public class DroppedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the DropPosition in which an item was dropped into a <see cref="XamTree"/>.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// If an item is dropped onto (no repositioning) another item, this property will yield "DropOnto". If an item is dropped before/after
        /// (repositioning) another item, this property will yield "DropBefore"/"DropAfter".
        /// </para>
        /// </remarks>
        public DropPosition DropPosition { get; internal set; }

        /// <summary>
        /// Gets the the item that is being dragged.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// Use this property to retrieve the item that is being dragged.
        /// </para>
        /// </remarks>
        public object SourceItem { get; internal set; }

        /// <summary>
        /// Gets the the tree item the source item is dropped onto.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// If an item is dropped into an empty area, 'TargetItem' will be NULL. The <see cref="DropPosition"/> will be 'DropBefore' or 'DropAfter', independent of the item is
        /// dropped below or above other items.
        /// </para>
        /// <para class="body">
        /// Use this property to retrieve the target item.
        /// </para>
        /// </remarks>
        public object TargetItem { get; internal set; }
    }

    /// <summary>
    /// Provides arguments for the DragStart event of the <see cref="XamTree"/>.
    /// </summary>
    public class DragStartEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets whether the drag/operation has been cancelled.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// Use this property if the drag operation cannot be executed due to a user defined condition. If this is set to 'true', the operation will not be executed.
        /// </para>
        /// </remarks>
        public bool Cancel { get; set; }

        /// <summary>
        /// Gets the the concrete item where the drag operation started.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// Use this property to retrieve the source item.
        /// </para>
        /// </remarks>
        public object SourceItem { get; internal set; }

        /// <summary>
        /// Gets/Sets the values being dragged.
        /// </summary>
        public object DragContent { get; set; }
    }

    /// <summary>
    /// Provides arguments for the DragEnter event of the <see cref="XamTree"/>.
    /// </summary>
    public class DragEnterEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets whether the enter operation has been cancelled.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// Use this property if the enter operation should not be continued.
        /// </para>
        /// </remarks>
        public bool Cancel { get; set; }

        /// <summary>
        /// Gets the the concrete item where the drag operation started.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// Use this property to retrieve the source involved in the drag operation.
        /// </para>
        /// </remarks>
        public object SourceItem { get; internal set; }

        /// <summary>
        /// Gets the the tree item the source item is entering.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// If the source item enters an empty area, 'TargetItem' will be NULL.
        /// </para>
        /// <para class="body">
        /// Use this property to retrieve the target item.
        /// </para>
        /// </remarks>
        public object TargetItem { get; internal set; }
    }

    /// <summary>
    /// Provides arguments for the DragLeave event of the <see cref="XamTree"/>.
    /// </summary>
    public class DragLeaveEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the the concrete item where the drag operation started.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// Use this property to retrieve the item that is being dragged.
        /// </para>
        /// </remarks>
        public object SourceItem { get; internal set; }

        /// <summary>
        /// Gets the the tree item the source item is leaving.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// If the source item leaves an empty area, 'TargetItem' will be NULL.
        /// </para>
        /// <para class="body">
        /// Use this property to retrieve the target item.
        /// </para>
        /// </remarks>
        public object TargetItem { get; internal set; }
    }

    /// <summary>
    /// Provides arguments for the DragMove event of the <see cref="XamTree"/>.
    /// </summary>
    public class DragMoveEventArgs : EventArgs
	{
        /// <summary>
        /// Gets the the concrete item where the drag operation started.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// Use this property to retrieve the source involved in the drag operation.
        /// </para>
        /// </remarks>
        public object SourceItem { get; internal set; }

        /// <summary>
        /// Gets the new position of the source item in the XamTree
        /// </summary>
        public Point CursorPosition { get; internal set; }
	}

    /// <summary>
    /// Provides arguments for the DragCanceled event of the <see cref="XamTree"/>.
    /// </summary>
    public class DragCanceledEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the the concrete item where the drag operation started.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// Use this property to retrieve the item that is being dragged.
        /// </para>
        /// </remarks>
        public object SourceItem { get; internal set; }
    }

    /// <summary>
    /// Provides arguments for the DragEnded event of the <see cref="XamTree"/>.
    /// </summary>
    public class DragEndedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the the concrete item where the drag operation started.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// Use this property to retrieve the source item.
        /// </para>
        /// </remarks>
        public object SourceItem { get; internal set; }

        /// <summary>
        /// Gets the the concrete items the source item is dragged onto.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// Use this property to retrieve the target item.
        /// </para>
        /// </remarks>
        public object TargetItem { get; internal set; }

        /// <summary>
        /// Gets what operation was executed as a result of the drag/drop operation.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// Use this property to retrieve the user-initiated action that triggered the drag operation.
        /// </para>
        /// </remarks>
        public DragAction DragOperation { get; internal set; }
	}

    #region DragAction

    /// <summary>
    /// Flags indicating valid drop actions.
    /// </summary>
    public enum DragAction
    {
        /// <summary>
        /// No valid drop action available.
        /// </summary>
        Invalid,

        /// <summary>
        /// Indicates that the data being dragged should be moved to the drop target.
        /// </summary>
        Move,

        /// <summary>
        /// Indicates that the data being dragged should be copied to the drop target.
        /// </summary>
        Copy,
    } 
    #endregion //DragAction
}
