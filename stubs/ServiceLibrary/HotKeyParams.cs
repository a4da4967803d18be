// Stand-in for the graphics driver's service library: the driver's hot keys (rotation and
// control-panel keys) with their default key combinations. Keys and modifiers are kept as the
// numbers the caller gives (the control panel gives WPF Key / ModifierKeys values).
namespace ServiceLibrary
{
    public class HotKeyParams
    {
        private const uint KEY_LEFT = 23, KEY_UP = 24, KEY_RIGHT = 25, KEY_DOWN = 26, KEY_F12 = 101;
        private const uint MOD_CTRL_ALT = 0x1 | 0x2;

        private static readonly string[] names = new string[] { "Rotate to 0 degrees", "Rotate to 90 degrees", "Rotate to 180 degrees", "Rotate to 270 degrees", "Open the control panel" };
        private static uint[] keys = new uint[] { KEY_UP, KEY_LEFT, KEY_DOWN, KEY_RIGHT, KEY_F12 };
        private static uint[] modifiers = new uint[] { MOD_CTRL_ALT, MOD_CTRL_ALT, MOD_CTRL_ALT, MOD_CTRL_ALT, MOD_CTRL_ALT };

        public static int Count
        {
            get { return names.Length; }
        }

        public static bool GetHotKey(int index, ref string name, ref uint key, ref uint keyModifiers)
        {
            if (index < 0 || index >= names.Length)
            {
                return false;
            }
            name = names[index];
            key = keys[index];
            keyModifiers = modifiers[index];
            return true;
        }

        /// <summary>
        /// Sets a hot key (key 0 switches it off). Refused when another hot key already has the
        /// same combination.
        /// </summary>
        public static bool SetHotKey(int index, uint key, uint keyModifiers)
        {
            if (index < 0 || index >= names.Length)
            {
                return false;
            }
            for (int i = 0; i < names.Length; i++)
            {
                if (i != index && key != 0 && keys[i] == key && modifiers[i] == keyModifiers)
                {
                    return false;
                }
            }
            keys[index] = key;
            modifiers[index] = keyModifiers;
            return true;
        }
    }
}
