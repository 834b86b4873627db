/*
 * Builds the shared agreement page: binds its XAML to itself, shows the handler's product name,
 * fills the plus-item grid and attaches a buttons panel styled from page resources.
 */
using System.Windows;
using System.Windows.Controls;
using fenrivo.Abstractions;
using fenrivo.Abstractions.Models;
using fenrivo.Components;
using fenrivo.Views.Base;
using System.Collections.Generic;

namespace fenrivo.Views.Agreement
{
    /// <summary>
    /// Shared AgreePage view
    /// </summary>
    public partial class AgreePageSharedV1 : TermsDisplayPageBase
    {
        public string Product_name { get; set; }

        public AgreePageSharedV1(ITermsHandler ui_proxy, ICollection<PlusItemData> plusItems) : base(ui_proxy) {
            // Product_name raises no change notification, so it is set before InitializeComponent
            // creates the bindings that read it.
            this.DataContext = this;
            Product_name = ui_proxy.product_name;

            InitializeComponent();
            InitializePlusItems(PlusGrid, plusItems);

            // Styles are looked up after InitializeComponent loads the page resources; one button
            // style fills both button slots.
            btn_panel_content = new AgreementButtonsPanel(ui_proxy,
                ui_proxy.product_name, FindResource("BtnPanel_Shared_AlreadyMemberClarificationText") as Style,
                FindResource("NormetiaButton_Shared") as Style,
                FindResource("NormetiaButton_Shared") as Style, FindResource("BtnPanel_Shared_BtnText") as Style,
                FindResource("BtnPanel_Shared_Btn_ClarificationText") as Style,
                FindResource("LinkStyle_Shared_AlreadyMember") as Style, null);
        }
    }
}
