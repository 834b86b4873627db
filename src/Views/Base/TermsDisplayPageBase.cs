/*
 * Base page that keeps the ITermsHandler passed to its constructor and a replaceable button-panel
 * control whose changes are reported through OnPropertyChanged.
 */
using System.Windows.Controls;

using fenrivo.Abstractions;
using fenrivo.Components.Base;

namespace fenrivo.Views.Base
{
  public class TermsDisplayPageBase : PageBase
  {
    private UserControl _btn_panel_content;
    public UserControl btn_panel_content
    {
      get { return this._btn_panel_content; }
      set
      {
        this._btn_panel_content = value;
        // Reported after the field is set, so listeners that read btn_panel_content see the new
        // control.
        this.OnPropertyChanged(nameof( this.btn_panel_content ));
      }
    }

    protected ITermsHandler _ui_proxy { get; }

    public TermsDisplayPageBase( ITermsHandler ui_proxy )
    {
      this._ui_proxy = ui_proxy;
    }
  }
}
