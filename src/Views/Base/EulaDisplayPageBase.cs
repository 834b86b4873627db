using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using fenrivo.Abstractions;
using fenrivo.Abstractions.Models;
using fenrivo.Components;
using fenrivo.Components.Base;

namespace fenrivo.Views.Base
{
    public abstract class EulaDisplayPageBase : PageBase
    {
        protected readonly IEulaHandler _ui_proxy;
        
        private UserControl _btn_panel_content;
        public UserControl btn_panel_content
        { 
            get { return _btn_panel_content; }
            protected set
            {
                _btn_panel_content = value;
                OnPropertyChanged(nameof(btn_panel_content));
            }
        }

        public EulaDisplayPageBase(IEulaHandler ui_proxy)
        {
            _ui_proxy = ui_proxy;
        }

        protected void InitializePlusItems(Grid plusGrid, ICollection<PlusItemData> plusItems)
        {
            if (plusGrid is null)
                return;

            // A null plusItems throws here; only a null grid is skipped.
            var items = plusItems.ToList();
            for (var i = 0; i < items.Count; i++)
            {
                var plus_item = new PlusListItem();
                // FindResource throws if "PlusText_2" is missing from the page's reachable
                // resources.
                plus_item.plus_text_style = FindResource("PlusText_2") as Style;
                plus_item.plus_image_source = "pack://application:,,,/fenrivo;component/Images/Icons/wavy_check_blue.png";
                plus_item.plus_text = items[i].Text;

                // Rows are appended, so Grid.SetRow(i) matches only when the grid starts with no
                // row definitions.
                plusGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                plusGrid.Children.Add(plus_item);
                Grid.SetRow(plus_item, i);

                // The first row gets only a bottom margin and the last only a top one, so adjacent
                // rows sit 8 apart with no padding at the grid edges. With one item, only the
                // first branch applies.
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
