/*
 * Builds the shared EULA page for screen version V1, filling the plus-item grid and attaching a
 * buttons panel whose styles come from that version.
 */
using System.Windows.Controls;
using fenrivo.Abstractions;
using fenrivo.Abstractions.Configurations;
using fenrivo.Abstractions.Models;
using fenrivo.Components;
using fenrivo.Views.Base;
using System.Collections.Generic;

namespace fenrivo.Views.Eula
{
    /// <summary>
    /// Interaction logic for EulaPageSharedV1.xaml
    /// </summary>
    public partial class EulaPageSharedV1 : EulaDisplayPageBase
    {
        public EulaPageSharedV1(IEulaHandler ui_proxy, ICollection<PlusItemData> plusItems) : base(ui_proxy) {
            this.DataContext = this;
            var versionToUse = EulaScreenVersion.V1;
            InitializeComponent();
			// PlusGrid exists only once InitializeComponent has run, so this call must follow it.
			InitializePlusItems(PlusGrid, plusItems);

			btn_panel_content = new EulaButtonsPanel(ui_proxy, versionToUse, GetBtnPanelStyles(versionToUse));
        }
    }
}
