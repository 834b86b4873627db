/*
 * Builds a terms-agreement page that is its own binding source, lists the supplied benefit items
 * in a grid with a check icon beside each, and attaches an agreement buttons panel built from the
 * handler and from styles found with FindResource. The XAML is loaded first so that PlusGrid and
 * the resources exist before the items and the panel are created.
 */
using fenrivo.Abstractions.Models;
using fenrivo.Abstractions;
using fenrivo.Components;
using System.Windows;
using System.Windows.Documents;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Linq;
using fenrivo.Views.Base;

namespace fenrivo.Views.AgreeTest
{
    /// <summary>
    /// Interaction logic for AgreePageShared.xaml
    /// </summary>
    public partial class AgreePageShared : TermsDisplayPageBase
    {
        public AgreePageShared(ITermsHandler ui_proxy, IEnumerable<PlusItemData> plusItems) : base(ui_proxy)
        {
            // XAML bindings on this page resolve against the page's own properties.
            base.DataContext = this;
            this.InitializeComponent();
            this.InitializePlusItems(plusItems);
            // The same style resource is passed for both button-style arguments.
            this.btn_panel_content = new AgreementButtonsPanel(
                ui_proxy,
                ui_proxy.product_name, 
                this.FindResource("BtnPanel_Shared_DecideText") as Style,
                this.FindResource("BtnPanel_Shared_AlreadyMemberClarificationText") as Style,
                this.FindResource("NormetiaButton_Shared") as Style, 
                this.FindResource("NormetiaButton_Shared") as Style,
                this.FindResource("BtnPanel_Shared_BtnText") as Style,
                this.FindResource("BtnPanel_Shared_Btn_ClarificationText") as Style,
                this.FindResource("LinkStyle_Shared_AlreadyMember") as Style,
                null
                );
        }

        private void InitializePlusItems(IEnumerable<PlusItemData> plusItems)
        {
            // The list is copied once so the loop can use Count and indexing; an empty sequence
            // adds no rows.
            List<PlusItemData> plusItemsList = plusItems.ToList();
            for(int index = 0; index < plusItemsList.Count; ++index)
            {
                PlusListItem plusItem = new PlusListItem();
                plusItem.plus_text_style = this.FindResource("PlusText_2") as Style;
                plusItem.plus_image_source = "pack://application:,,,/fenrivo;component/Images/Icons/wavy_check_blue.png";
                plusItem.plus_text = plusItemsList[index].Text;
                // Each item gets its own Auto-height row, so the row number equals the item's list
                // index.
                this.PlusGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                this.PlusGrid.Children.Add(plusItem);
                Grid.SetRow(plusItem, index);
                // With three items, the first gets 4 below, the middle 4 on both sides, the last 4
                // above, so neighbours sit 8 apart. A single item takes this branch and only gets
                // the bottom margin.
                if (index == 0)
                {
                    plusItem.Margin = new Thickness(0, 0, 0, 4);
                }
                else if(index == plusItemsList.Count-1)
                {
                    plusItem.Margin = new Thickness(0, 4, 0, 0);
                }
                else
                {
                    plusItem.Margin = new Thickness(0, 4, 0, 4);
                }
            }
        }
    }
}
