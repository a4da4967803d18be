namespace GfxUI
{
    /// <summary>
    /// Power settings of one power source (the Builder keeps one for DC and one for AC).
    /// </summary>
    public class CPower : FuncBaseClass
    {
        public delegate void StateChangedDelegate(object aService);
        private StateChangedDelegate _StatesChanged;
        public event StateChangedDelegate StatesChanged
        {
            add { _StatesChanged += value; }
            remove { _StatesChanged -= value; }
        }

        /// <summary>
        /// Filled when the service layer (gfxFunc) is created. The power blade is shown only when it is true.
        /// </summary>
        public bool bIsChipsetMobile;
    }
}
