/*
 * Builds the shared V2 EULA page. After loading its XAML, it fills PlusGrid from the given plus
 * items. It then creates a EulaButtonsPanel whose version and styles both come from V2.
 */
using fenrivo.Abstractions;
using fenrivo.Abstractions.Configurations;
using fenrivo.Components;
using fenrivo.Views.Base;
using System.Collections.Generic;

namespace fenrivo.Views.Eula
{
    /// <summary>
    /// Interaction logic for EulaPageSharedV2.xaml
    /// </summary>
    public partial class EulaPageSharedV2 : EulaDisplayPageBase
    {


        public EulaPageSharedV2(IEulaHandler ui_proxy, ICollection<Abstractions.Models.PlusItemData> plusItems) :
            base(ui_proxy)
        {
            this.DataContext = this;

            var version = EulaScreenVersion.V2;
            InitializeComponent();
            // PlusGrid exists only after InitializeComponent, so this call must follow it.
            InitializePlusItems(PlusGrid, plusItems);
            this.btn_panel_content = new EulaButtonsPanel(ui_proxy, version, this.GetBtnPanelStyles(version));
        }
    }
}
