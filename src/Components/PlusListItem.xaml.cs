using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace fenrivo.Components
{
    /// <summary>
    /// One item of a plus list: an icon and its text.
    /// </summary>
    public partial class PlusListItem : UserControl
    {
        public PlusListItem()
        {
            InitializeComponent();
        }

        public Style plus_text_style
        {
            get { return plus_text_block.Style; }
            set { plus_text_block.Style = value; }
        }

        /// <summary>
        /// A pack URI of the icon.
        /// </summary>
        public string plus_image_source
        {
            get { return plus_image.Source?.ToString(); }
            set { plus_image.Source = new BitmapImage(new Uri(value)); }
        }

        public string plus_text
        {
            get { return plus_text_block.Text; }
            set { plus_text_block.Text = value; }
        }
    }
}
