using System.Windows.Controls;

namespace CalUI.Helpers
{
    /// <summary>
    /// Selects or expands the tree view item that shows a given data item, at any depth (only the levels
    /// whose containers exist are searched).
    /// </summary>
    public static class TreeViewHelper
    {
        public static void SetSelectedItem(TreeView treeView, object item)
        {
            // Searches only generated containers, so items under collapsed or virtualized parents
            // are not found and nothing happens.
            TreeViewItem container = FindContainer(treeView, item);
            if (container != null)
            {
                container.IsSelected = true;
                container.BringIntoView();
            }
        }

        public static void ExpandItem(TreeView treeView, object item)
        {
            TreeViewItem container = FindContainer(treeView, item);
            if (container != null)
                container.IsExpanded = true;
        }

        private static TreeViewItem FindContainer(ItemsControl parent, object item)
        {
            // A child whose container is not generated arrives here as null, and its branch is
            // skipped.
            if (parent == null || item == null)
                return null;
            // Direct children are checked first, then each child's subtree, depth first.
            TreeViewItem container = parent.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
            if (container != null)
                return container;
            foreach (object child in parent.Items)
            {
                container = FindContainer(parent.ItemContainerGenerator.ContainerFromItem(child) as TreeViewItem, item);
                if (container != null)
                    return container;
            }
            return null;
        }
    }
}
