/*
 * Binding converter that decides whether tree connector lines are drawn for a TreeViewItem, based
 * on the item's position among its panel's children and on the parameter string.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Data;
using MyCtrlLib;


namespace ValmeMex.Model
{
    public class LineVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Collapsed is the result for any parameter other than the two handled strings, and
            // whenever no panel is found.
            Visibility visibility = Visibility.Collapsed;
            TreeViewItem treeViewItem = value as TreeViewItem;

            if (treeViewItem == null)
            {
                throw new ArgumentException("value");
            }

            // A non-string parameter makes this cast throw.
            if ((string)parameter == "Line")
            {
                Panel itemsPanel = treeViewItem.FindAncestor<Panel>();

                if (itemsPanel != null)
                {
                    int index = itemsPanel.Children.IndexOf(treeViewItem);
                    // Every item except the last in its panel gets the line; with 3 children,
                    // indexes 0 and 1 are visible and index 2 is collapsed.
                    if (index < itemsPanel.Children.Count - 1)
                    {
                        visibility = Visibility.Visible;
                    }
                }
            }
            else if ((string)parameter == "FirstLeafLine")
            {
                Panel itemsPanel = treeViewItem.FindAncestor<Panel>();

                if (itemsPanel != null)
                {
                    int index = itemsPanel.Children.IndexOf(treeViewItem);
                    // Only the first child qualifies, and only when its panel sits under a parent
                    // TreeViewItem, so first items at the top level stay collapsed.
                    if (index == 0)
                    {
                        TreeViewItem parentTreeViewItem = itemsPanel.FindAncestor<TreeViewItem>();
                        if (parentTreeViewItem != null)
                        {
                            visibility = Visibility.Visible;
                        }
                    }
                }
            }

            return visibility;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
