namespace GfxUI
{
    /// <summary>
    /// IsServiceReq values of the display settings: nothing pending, or a change waiting for Apply.
    /// </summary>
    public static class MODE_UPDATE_STATE
    {
        public const uint NO_UPDATE = 0;
        public const uint UPDATE_REQUEST = 2;
    }

    public class FuncBaseClass : ApplyAnimationBase
    {
        /// <summary>
        /// 1 reads into the same object, 2 writes. Setting a write request enables Apply; 0 or a
        /// read leaves the button as it is.
        /// </summary>
        private uint _isServiceReq;
        public uint IsServiceReq
        {
            get { return _isServiceReq; }
            set
            {
                _isServiceReq = value;
                if (MODE_UPDATE_STATE.UPDATE_REQUEST == value)
                    OnApplyRequested();
            }
        }
    }
}
