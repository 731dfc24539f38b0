using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Markup;
using quadaNix.Theme.CDock.Controls;
using quadaNix.Theme.CDock.Layout;

namespace quadaNix.Theme.CDock
{
    /// <summary>Shows its layout: the document pane of the layout, as tabs.</summary>
    [ContentProperty(nameof(Layout))]
    public class DockingManager : ContentControl
    {
        public LayoutRoot Layout { get; set; }

        /// <summary>The control that shows the layout's document pane; made once the layout is read.</summary>
        public LayoutDocumentPaneControl LayoutDocumentPaneControl { get; private set; }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            LayoutDocumentPaneControl = new LayoutDocumentPaneControl(FindPane(Layout));
            Content = LayoutDocumentPaneControl;
        }

        private static LayoutDocumentPane FindPane(object part)
        {
            if (part is LayoutDocumentPane pane)
            {
                return pane;
            }
            return part is LayoutGroup<object> group ? group.Children.Select(FindPane).FirstOrDefault(p => p != null) : null;
        }
    }
}
