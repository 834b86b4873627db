/*
 * Snapshot of the display setup: optional X and Y scale factors, the DPI scale of the current
 * monitor, and the list of monitors.
 */
using System.Collections.Generic;

#nullable enable

namespace fenrivo.Abstractions.Models
{
    public class ScreenData
    {
        #region Public Properties
        /// <summary>
        /// Nullable, so an unknown scale can be told apart from a real value;
        /// CurrentMonitorDpiScale has no null state.
        /// </summary>
        public double? ScaleX { get; }
        public double? ScaleY { get; }
        public double CurrentMonitorDpiScale { get; }
        /// <summary>
        /// The list passed in is stored by reference, so later changes to it show here.
        /// </summary>
        public List<MonitorData> Monitors { get; }
        #endregion

        #region Constructors
        public ScreenData(double? scaleX, double? scaleY, double currentMonitorDpiScale, List<MonitorData> monitors)
        {
            ScaleX = scaleX;
            ScaleY = scaleY;
            CurrentMonitorDpiScale = currentMonitorDpiScale;
            Monitors = monitors;
        }
        #endregion
    }
}
