using System;
using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using GfxUI.HelpProvider;

namespace GfxUI
{
    /// <summary>
    /// Shared helpers of the screens: UI texts from the string resource, the help balloon, display
    /// names of devices and modes. The nested CIntStringPair, COLORREF and CUI_PROFILE_CATEGORY come
    /// from ServiceLibrary.Utils.
    /// </summary>
    public class Utils : ServiceLibrary.Utils
    {
        public const uint CUI_FLAG_BASIC_MODE = 0x1;
        public const uint CUI_FLAG_ADV_MODE = 0x2;
        public const uint CUI_FLAG_REMOVE_MODE = 0x4;
        public const uint CUI_FLAG_GET_TIMING = 0x8;

        public static bool bShowExceptoin = false;

        /// <summary>
        /// True while the help toggle of the main window is checked.
        /// </summary>
        static bool bHelpBalloonOn = false;

        static ResourceSet texts = null;

        public enum eTabNames
        {
            DISPLAY_TAB,
            THREED_TAB,
            MEDIA_TAB,
            POWER_TAB,
            TOOLS_TAB
        }

        public enum DFP_TYPES
        {
        }

        /// <summary>
        /// Font settings the main window's bindings read (its DataContext).
        /// </summary>
        public class CustomFont
        {
            public double FontSizeBlade { get; set; }
            public double FontSizeTabName { get; set; }
            public double FontSizeLabel { get; set; }
            public double FontSize24 { get; set; }
            public FontStyle FontStyleName { get; set; }
            public FontFamily currentFontFamily { get; set; }
            public FontFamily SliderValueFontFamily { get; set; }
        }

        /// <summary>
        /// One adjustable value of the advanced display settings.
        /// </summary>
        public class Values : ICloneable
        {
            public uint CurValue;
            public uint MinValue;
            public uint MaxValue;
            public uint DefValue;
            public uint StepValue;
            public bool bIsChanged;

            public object Clone()
            {
                return MemberwiseClone();
            }
        }

        public static CIntStringPair[] ScalingStrings = new CIntStringPair[]
        {
            new CIntStringPair((uint)ServiceLibrary.ADL_DISPLAY_SCALING.NO_SCALING, "No Scaling"),
            new CIntStringPair((uint)ServiceLibrary.ADL_DISPLAY_SCALING.PANNING, "Panning"),
            new CIntStringPair((uint)ServiceLibrary.ADL_DISPLAY_SCALING.ASPEXT_RATIO, "Scale Full Screen"),
            new CIntStringPair((uint)ServiceLibrary.ADL_DISPLAY_SCALING.CENTER_IMAGE, "Center Image"),
            new CIntStringPair((uint)ServiceLibrary.ADL_DISPLAY_SCALING.MAINTAIN_ASPECT_RATION, "Maintain Aspect Ratio"),
            new CIntStringPair((uint)ServiceLibrary.ADL_DISPLAY_SCALING.CUSTOM_SCALING, "Customize Aspect Ratio")
        };

        public static CIntStringPair[] RotationStrings = new CIntStringPair[]
        {
            new CIntStringPair((uint)ServiceLibrary.ADL_DISPLAY_ROTATION.ROTATION_000, "0 Degrees"),
            new CIntStringPair((uint)ServiceLibrary.ADL_DISPLAY_ROTATION.ROTATION_090, "90 Degrees"),
            new CIntStringPair((uint)ServiceLibrary.ADL_DISPLAY_ROTATION.ROTATION_180, "180 Degrees"),
            new CIntStringPair((uint)ServiceLibrary.ADL_DISPLAY_ROTATION.ROTATION_270, "270 Degrees")
        };

        public static CIntStringPair[] HDMIPARStrings = new CIntStringPair[]
        {
            new CIntStringPair(1, LoadResource("HDMIPAR43")),
            new CIntStringPair(2, LoadResource("HDMIPAR169"))
        };

        // In ascending bit order: GetBitIndexIn counts positions in the same order.
        public static CIntStringPair[] SDTVStandards = new CIntStringPair[]
        {
            new CIntStringPair(1u << 0, "NTSC-M"),
            new CIntStringPair(1u << 1, "NTSC-J"),
            new CIntStringPair(1u << 2, "PAL-B"),
            new CIntStringPair(1u << 3, "PAL-G"),
            new CIntStringPair(1u << 4, "PAL-D"),
            new CIntStringPair(1u << 5, "PAL-I"),
            new CIntStringPair(1u << 6, "PAL-M"),
            new CIntStringPair(1u << 7, "PAL-N"),
            new CIntStringPair(1u << 8, "SECAM-L")
        };

        public static CIntStringPair[] HDTVStandards = new CIntStringPair[]
        {
            new CIntStringPair(1u << 0, "480p"),
            new CIntStringPair(1u << 1, "576p"),
            new CIntStringPair(1u << 2, "720p 60Hz"),
            new CIntStringPair(1u << 3, "720p 50Hz"),
            new CIntStringPair(1u << 4, "1080i 60Hz"),
            new CIntStringPair(1u << 5, "1080i 50Hz"),
            new CIntStringPair(1u << 6, "1080p 60Hz")
        };

        /// <summary>
        /// Text of a key from the string resource that ships with the program. An unknown key gives
        /// "", which the screens read as "feature not offered". Interned, because some callers compare
        /// the texts by reference.
        /// </summary>
        public static string LoadResource(string key)
        {
            // Read from the embedded Properties/Resources.resx straight, without the culture lookup
            // of a ResourceManager (the program ships one language).
            if (null == texts)
            {
                texts = new ResourceSet(typeof(Utils).Assembly.GetManifestResourceStream("GfxUI.Properties.Resources.resources"));
            }
            string text = texts.GetString(key);
            return string.Intern(text ?? "");
        }

        /// <summary>
        /// Device IDs carry the device type in bits 8-15 and the 1-based instance in bits 0-7.
        /// </summary>
        public static string GetDeviceDisplayStrings(uint deviceId)
        {
            string name;
            switch ((deviceId >> 8) & 0xFF)
            {
                case 1: name = "Monitor"; break;
                case 2: name = "Television"; break;
                case 3: name = "Built-in Display"; break;
                case 4: name = "Digital Display"; break;
                default: return "";
            }
            uint instance = deviceId & 0xFF;
            if (instance > 1)
            {
                name += " " + instance;
            }
            return name;
        }

        /// <summary>
        /// Name of an operating mode (eViewType value); "" for a mode that is not offered.
        /// </summary>
        public static string GetOpModeDisplayString(uint viewType)
        {
            switch (viewType)
            {
                case (uint)ServiceLibrary.eViewType.eSingleView: return LoadResource("WizardDisplayOpmodeSingleDisplay");
                case (uint)ServiceLibrary.eViewType.eCloneView: return LoadResource("WizardDisplayOpmodeClone");
                case (uint)ServiceLibrary.eViewType.eExtendedView: return LoadResource("WizardDisplayOpmodeExtended");
            }
            return "";
        }

        /// <summary>
        /// Position of the single bit u32Bit among the set bits of u32Mask, counted from the lowest;
        /// -1 when the bit is not in the mask.
        /// </summary>
        public static int GetBitIndexIn(uint u32Mask, uint u32Bit)
        {
            if (0 == u32Bit || 0 == (u32Mask & u32Bit))
            {
                return -1;
            }
            int index = 0;
            for (uint rest = u32Mask & (u32Bit - 1); rest != 0; rest &= rest - 1)
            {
                index++;
            }
            return index;
        }

        /// <summary>
        /// Field-by-field comparison of two settings objects, descending into nested classes.
        /// </summary>
        public static bool AreEqual(object a, object b)
        {
            if (a == null || b == null)
            {
                return a == b;
            }
            Type type = a.GetType();
            if (type != b.GetType())
            {
                return false;
            }
            if (type.IsPrimitive || type.IsEnum || a is string || a is decimal)
            {
                return a.Equals(b);
            }
            if (a is Delegate)
            {
                return true;
            }
            if (a is Array)
            {
                Array arrayA = (Array)a;
                Array arrayB = (Array)b;
                if (arrayA.Length != arrayB.Length)
                {
                    return false;
                }
                for (int i = 0; i < arrayA.Length; i++)
                {
                    if (!AreEqual(arrayA.GetValue(i), arrayB.GetValue(i)))
                    {
                        return false;
                    }
                }
                return true;
            }
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!AreEqual(field.GetValue(a), field.GetValue(b)))
                {
                    return false;
                }
            }
            return true;
        }

        public static void Click_HelpBalloon_Handler(object sender, RoutedEventArgs e)
        {
            bHelpBalloonOn = ((ToggleButton)sender).IsChecked == true;
            if (!bHelpBalloonOn)
            {
                Disable_HelpBalloon_Handler(sender, null);
            }
        }

        /// <summary>
        /// Shows the help text of the element under the mouse in the main window's balloon while
        /// the help toggle is on.
        /// </summary>
        public static void Enable_HelpBalloon_Handler(object sender, MouseEventArgs e)
        {
            if (!bHelpBalloonOn || !(sender is DependencyObject) || null == Application.Current || null == Application.Current.MainWindow)
            {
                return;
            }
            string text = HelpAttachedProperties.GetHelpText((DependencyObject)sender);
            Popup popup = Application.Current.MainWindow.FindName("popupHelp") as Popup;
            TextBlock textBlock = Application.Current.MainWindow.FindName("textblockBalloonDecorator") as TextBlock;
            if (popup == null || textBlock == null || string.IsNullOrEmpty(text))
            {
                return;
            }
            textBlock.Text = text;
            popup.IsOpen = false;
            popup.IsOpen = true;
        }

        public static void Disable_HelpBalloon_Handler(object sender, MouseEventArgs e)
        {
            if (null == Application.Current || null == Application.Current.MainWindow)
            {
                return;
            }
            Popup popup = Application.Current.MainWindow.FindName("popupHelp") as Popup;
            if (popup != null)
            {
                popup.IsOpen = false;
            }
        }
    }
}
