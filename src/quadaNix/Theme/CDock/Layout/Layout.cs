using System;
using System.Collections.ObjectModel;
using System.Windows.Markup;

namespace quadaNix.Theme.CDock.Layout
{
    /// <summary>A part of a DockingManager's layout that holds other parts.</summary>
    [ContentProperty(nameof(Children))]
    public class LayoutGroup<T>
    {
        public ObservableCollection<T> Children { get; } = new ObservableCollection<T>();
    }

    public class LayoutRoot : LayoutGroup<object>
    {
    }

    public class LayoutPanel : LayoutGroup<object>
    {
    }

    public class LayoutDocumentPaneGroup : LayoutGroup<object>
    {
    }

    /// <summary>The documents a LayoutDocumentPaneControl shows as tabs.</summary>
    public class LayoutDocumentPane : LayoutGroup<LayoutDocument>
    {
    }

    /// <summary>A document: its Content shown under its Title.</summary>
    public class LayoutDocument
    {
        private bool isActive;

        public string Title { get; set; }
        public object Content { get; set; }
        public bool CanClose { get; set; } = true;
        public bool CanFloat { get; set; } = true;
        public Enum_LayoutType LayoutType { get; set; }

        /// <summary>True while its tab is the selected one.</summary>
        public bool IsActive
        {
            get { return isActive; }
            set
            {
                if (isActive == value)
                {
                    return;
                }
                isActive = value;
                IsActiveChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler IsActiveChanged;

        public event EventHandler Closed;
    }

    /// <summary>A pane docked at a side of the layout.</summary>
    public class LayoutAnchorable
    {
    }

    public enum Enum_LayoutType
    {
        SYSTEM,
        DEVICE
    }
}
