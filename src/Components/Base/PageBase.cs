/*
 * Shared base for setup pages. It raises PropertyChanged for bindings and opens clicked links in
 * the default browser instead of navigating the page. It also fills a grid with one PlusListItem
 * row per item.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using fenrivo.Abstractions.Models;

namespace fenrivo.Components.Base
{
    /// <summary>
    /// A setup page: change notices for its bindings, links that open in the browser, and the
    /// list of plus items.
    /// </summary>
    public abstract class PageBase : Page, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // With no subscribers the null-conditional call does nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        protected void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }

        /// <summary>
        /// A null grid makes this a no-op, but a null item collection throws at ToList. Items are
        /// laid out in collection order.
        /// </summary>
        protected void InitializePlusItems(Grid plusGrid, ICollection<PlusItemData> plusItems)
        {
            if (plusGrid is null)
                return;

            // Copied once to a list for index access and a fixed count.
            var items = plusItems.ToList();
            for (var i = 0; i < items.Count; i++)
            {
                var plus_item = new PlusListItem();
                // FindResource throws if the key can't be found. The as-cast gives null if the
                // resource isn't a Style.
                plus_item.plus_text_style = FindResource("PlusText_2") as Style;
                plus_item.plus_image_source = "pack://application:,,,/fenrivo;component/Images/Icons/wavy_check_blue.png";
                plus_item.plus_text = items[i].Text;

                // Each item adds one auto-height row, and rows are numbered from 0. The items
                // match these rows only when the grid starts with no rows.
                plusGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                plusGrid.Children.Add(plus_item);
                Grid.SetRow(plus_item, i);

                // Adjacent items end up 8 apart: the first has 4 below, the last 4 above, the
                // middle ones 4 each side. With three items the margins are (0,0,0,4), (0,4,0,4)
                // and (0,4,0,0); a single item takes only the first case.
                if (i == 0)
                    plus_item.Margin = new Thickness(0, 0, 0, 4);
                else if (i == items.Count - 1)
                    plus_item.Margin = new Thickness(0, 4, 0, 0);
                else
                    plus_item.Margin = new Thickness(0, 4, 0, 4);
            }
        }
    }
}
