/*
 * Immutable description of one monitor: its width and height plus two flags, set once in the
 * constructor and read through get-only properties.
 */
namespace fenrivo.Abstractions.Models
{
    public class MonitorData
    {
        #region Public Properties
        public int Width { get; }
        public int Height { get; }
        /// <summary>
        /// IsCurrent and IsPrimary are independent, so one monitor can have both set.
        /// </summary>
        public bool IsCurrent { get; }
        public bool IsPrimary { get; }
        #endregion

        #region Constructors
        public MonitorData(int width, int height, bool isCurrent, bool isPrimary)
        {
            Width = width;
            Height = height;
            IsCurrent = isCurrent;
            IsPrimary = isPrimary;
        }
        #endregion
    }
}
