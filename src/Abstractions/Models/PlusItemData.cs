/*
 * Immutable wrapper around one text string for a plus item; the constructor stores the text
 * unchanged, including null.
 */
namespace fenrivo.Abstractions.Models
{
    public class PlusItemData
    {
        #region Public Properties
        public string Text{ get; }
        #endregion

        #region Constructors
        public PlusItemData(string text)
        {
            this.Text = text;
        }
        #endregion
    }
}
