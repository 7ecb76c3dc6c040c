using System;
using Vintasoft.Imaging.UI.VisualTools;

namespace ImageProcess
{
    /// <summary>
    /// Event data for a change of visual tool. Either value may be null; nothing here checks them.
    /// </summary>
    public class VisualToolChangingEventArgs : EventArgs
    {
        #region Fields

        private VisualTool _oldValue;
        private VisualTool _newValue;

        #endregion



        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="VisualToolChangingEventArgs"/> class.
        /// </summary>
        /// <param name="oldValue">The old value of the visual tool.</param>
        /// <param name="newValue">The new value of the visual tool.</param>
        public VisualToolChangingEventArgs(VisualTool oldValue, VisualTool newValue)
        {
            _oldValue = oldValue;
            _newValue = newValue;
        }

        #endregion



        #region Properties

        /// <summary>
        /// Gets the old value of the visual tool.
        /// </summary>
        public VisualTool OldValue
        {
            get
            {
                return _oldValue;
            }
        }

        /// <summary>
        /// Gets or sets the new value of the visual tool.
        /// </summary>
        public VisualTool NewValue
        {
            get
            {
                return _newValue;
            }
            // This is settable, unlike OldValue, so a handler can swap in a different incoming
            // tool.
            set
            {
                _newValue = value;
            }
        }

        #endregion

    }
}
