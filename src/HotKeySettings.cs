using System.Collections.Generic;

namespace GfxUI
{
    public class HotKeySettings : FuncBaseClass
    {
        public delegate void StateChangedDelegate(object aService);
        private StateChangedDelegate _StatesChanged;
        public event StateChangedDelegate StatesChanged
        {
            add { _StatesChanged += value; }
            remove { _StatesChanged -= value; }
        }

        /// <summary>
        /// One driver hot key: Key and Modifiers are WPF Key and ModifierKeys values, Key 0 is off.
        /// </summary>
        public class HotKey
        {
            public string Name;
            public uint Key;
            public uint Modifiers;
        }

        public List<HotKey> HotKeys = new List<HotKey>();

        private object _hotKeyInstance;
        public object HotKeyInstance
        {
            set { _hotKeyInstance = value; _StatesChanged(_hotKeyInstance); }
        }
    }
}
