/*
 * Keeps one TabItem for each LayoutDocument of a pane, tagging each tab with its document so that
 * it can be found again when the document is removed. Tab selection is turned into the documents'
 * IsActive flags. Header visibility follows tabStatus, both for new tabs and for all existing ones
 * when it changes.
 */
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using quadaNix.Theme.CDock.Layout;

namespace quadaNix.Theme.CDock.Controls
{
    /// <summary>
    /// Shows each document of a pane as a tab. The first document added is selected; the selected
    /// document is the active one.
    /// </summary>
    public class LayoutDocumentPaneControl : TabControl
    {
        private Enum_TabStatus tabStatus = Enum_TabStatus.FLOATTING;

        public LayoutDocumentPaneControl(LayoutDocumentPane pane)
        {
            // Tabs come only from changes raised after this subscription. On a Reset all tabs go,
            // then tabs of old items are removed and tabs of new items are appended.
            pane.Children.CollectionChanged += (s, e) =>
            {
                if (e.Action == NotifyCollectionChangedAction.Reset)
                {
                    Items.Clear();
                }
                if (e.OldItems != null)
                {
                    foreach (LayoutDocument document in e.OldItems)
                    {
                        // Tags are compared by reference. First throws if no tab holds this
                        // document instance.
                        Items.Remove(Items.Cast<TabItem>().First(t => t.Tag == document));
                    }
                }
                if (e.NewItems != null)
                {
                    foreach (LayoutDocument document in e.NewItems)
                    {
                        Items.Add(new TabItem { Header = document.Title, Content = document.Content, Tag = document, Visibility = HeaderVisibility });
                    }
                }
                // With no selection and at least one tab (for example, when the first document
                // arrives), the first tab is selected, which makes its document active.
                if (SelectedIndex < 0 && Items.Count > 0)
                {
                    SelectedIndex = 0;
                }
            };
        }

        /// <summary>HIDE hides the tab headers, FLOATTING shows them; the selected document stays shown.</summary>
        public Enum_TabStatus IsTabItemHeaderFloatting
        {
            get { return tabStatus; }
            set
            {
                tabStatus = value;
                foreach (TabItem tab in Items)
                {
                    tab.Visibility = HeaderVisibility;
                }
            }
        }

        private Visibility HeaderVisibility => tabStatus == Enum_TabStatus.HIDE ? Visibility.Collapsed : Visibility.Visible;

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            // Removed tabs are deactivated before added ones are activated, so when the selection
            // moves from A to B, A's IsActiveChanged fires before B's.
            foreach (TabItem tab in e.RemovedItems)
            {
                ((LayoutDocument)tab.Tag).IsActive = false;
            }
            foreach (TabItem tab in e.AddedItems)
            {
                ((LayoutDocument)tab.Tag).IsActive = true;
            }
        }
    }

    public enum Enum_TabStatus
    {
        HIDE,
        FLOATTING
    }
}
