/*
 * Carries the information center's label and value lines; setting InformationInstance stores the
 * object and hands it to each StatesChanged handler.
 */
using System.Collections.Generic;

namespace GfxUI
{
    public class CInformation : FuncBaseClass
    {
        public delegate void StateChangedDelegate(object aService);
        private StateChangedDelegate _StatesChanged;
        public event StateChangedDelegate StatesChanged
        {
            add { _StatesChanged += value; }
            remove { _StatesChanged -= value; }
        }

        /// <summary>
        /// The information center's lines: label and value.
        /// </summary>
        public List<KeyValuePair<string, string>> Items = new List<KeyValuePair<string, string>>();

        private object _informationInstance;
        public object InformationInstance
        {
            // A StatesChanged handler must be attached first, since the delegate is invoked
            // without a null check.
            set { _informationInstance = value; _StatesChanged(_informationInstance); }
        }
    }
}
