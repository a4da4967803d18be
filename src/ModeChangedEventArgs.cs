namespace GfxUI
{
    #region

    using System;

    #endregion

    /// <summary>
    /// Class for keeping track of the app mode changes.
    /// </summary>
    public class ModeChangedEventArgs : EventArgs
    {
        #region Properties

        /// <summary>
        ///   Gets or sets the new mode.
        /// </summary>
        public AppMode NewMode { get; set; }

        #endregion
    } 
}
