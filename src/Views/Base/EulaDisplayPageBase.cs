/*
 * Abstract base for EULA pages: it keeps the IEulaHandler passed at construction and exposes a
 * bindable button-panel control. Subclasses set that panel and build its styles from resources
 * picked by screen version.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using fenrivo.Abstractions;
using fenrivo.Abstractions.Configurations;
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
            // Only subclasses assign the panel, and each assignment raises a change notification
            // so bound views show the new control.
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

        /// <summary>
        /// The button panel's styles of a screen version.
        /// </summary>
        protected EulaButtonsPanelStyles GetBtnPanelStyles(EulaScreenVersion version)
        {
            // Only V2 gets its own button style and every other version uses the shared one, while
            // both text styles are shared; a resource that is not a Style becomes null through the
            // as cast.
            return new EulaButtonsPanelStyles
            {
                Button = FindResource(version == EulaScreenVersion.V2 ? "NormetiaButton_Agreement_v2" : "NormetiaButton_Shared") as Style,
                Text = FindResource("BtnPanel_Shared_BtnText") as Style,
                Sub_text = FindResource("BtnPanel_Shared_Btn_ClarificationText") as Style
            };
        }
    }
}
