/*
 * A WPF user control that exposes three styles, a product string and a paragraph margin as
 * dependency properties, so each can be set, bound or styled from XAML. Its hyperlink handlers
 * open a navigated link's address by starting a process for it. A tooltip hyperlink opens its
 * ToolTip when clicked and closes it when the mouse leaves. Both tooltip handlers rely on
 * GetTooltip to find the ToolTip object attached to the sender.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Documents;

namespace fenrivo.Components
{
    /// <summary>
    /// Interaction logic for AgreementParagraph.xaml
    /// </summary>
    public partial class AgreementParagraph : UserControl
    {
        /// <summary>
        /// The registered name matches the CLR wrapper below; the default of null means no style is
        /// applied until a caller sets one.
        /// </summary>
        public static DependencyProperty AgreementTextStyleProperty { get; } = DependencyProperty.Register(
           "agreement_text_style", typeof(Style), typeof(AgreementParagraph), new PropertyMetadata(null)
        );
        public Style agreement_text_style
        {
            get { return (Style)GetValue(AgreementTextStyleProperty); }
            set { SetValue(AgreementTextStyleProperty, value); }
        }

        public static DependencyProperty LinkTextStyleProperty { get; } = DependencyProperty.Register(
            "link_text_style", typeof(Style), typeof(AgreementParagraph), new PropertyMetadata(null)
        );
        public Style link_text_style
        {
            get { return (Style)GetValue(LinkTextStyleProperty); }
            set { SetValue(LinkTextStyleProperty, value); }
        }

        public static DependencyProperty TooltipLinkTextStyleProperty { get; } = DependencyProperty.Register(
            "tooltip_link_text_style", typeof(Style), typeof(AgreementParagraph), new PropertyMetadata(null)
        );
        public Style tooltip_link_text_style
        {
            get { return (Style)GetValue(TooltipLinkTextStyleProperty); }
            set { SetValue(TooltipLinkTextStyleProperty, value); }
        }

        public static DependencyProperty ProductTextProperty { get; } = DependencyProperty.Register(
            "product_text", typeof(String), typeof(AgreementParagraph), new PropertyMetadata(null)
        );
        public String product_text
        {
            get { return (String)GetValue(ProductTextProperty); }
            set { SetValue(ProductTextProperty, value); }
        }

        public static DependencyProperty ParagraphMarginProperty { get; } = DependencyProperty.Register(
            "paragraph_margin", typeof(Thickness), typeof(AgreementParagraph), new PropertyMetadata(new Thickness(0, 6, 0, 0))
        );
        public Thickness paragraph_margin
        {
            get { return (Thickness)GetValue(ParagraphMarginProperty); }
            set { SetValue(ParagraphMarginProperty, value); }
        }

        public AgreementParagraph()
        {
            InitializeComponent();
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Passes the absolute URI string as the file name to start, so the link opens outside
            // the control rather than inside a navigation host.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            // Marking the event handled stops it from routing further once the link has been
            // started.
            e.Handled = true;
        }

        private void HyperlinkTooltip_MouseLeave(object sender, MouseEventArgs e)
        {
            var tooltip = GetTooltip(sender);

            if (tooltip == null) return;

            // Opening and closing is explicit here, so the tooltip shows on click and stays open
            // until the pointer leaves the link.
            tooltip.IsOpen = false;
        }

        private void HyperlinkTooltip_Click(object sender, RoutedEventArgs e)
        {
            var tooltip = GetTooltip(sender);

            if (tooltip == null) return;

            tooltip.IsOpen = true;
        }

        private ToolTip GetTooltip(object sender)
        {
            var hl = sender as Hyperlink;

            if (hl == null) return null;

            // Gives null when the ToolTip is plain content rather than a ToolTip object, and both
            // handlers then do nothing.
            return hl.ToolTip as ToolTip;
        }
    }
}
