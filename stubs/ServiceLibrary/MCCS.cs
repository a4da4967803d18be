// Stand-in for the graphics driver's service library: monitor control (MCCS over DDC/CI). The
// simulated analog monitor answers VCP requests: continuous controls with a current and maximum
// value (minimum 0), degauss (0x01) and restore factory defaults (0x04).
using System;
using System.Collections.Generic;

namespace ServiceLibrary
{
    public class MCCSConstants
    {
        public const byte VCP_DEGAUSS = 0x01;
        public const byte VCP_FACTORY_RESET = 0x04;
        public const byte VCP_BRIGHTNESS = 0x10;
        public const byte VCP_CONTRAST = 0x12;
        public const byte VCP_VIDEO_GAIN_RED = 0x16;
        public const byte VCP_VIDEO_GAIN_GREEN = 0x18;
        public const byte VCP_VIDEO_GAIN_BLUE = 0x1A;
        public const byte VCP_FOCUS = 0x1C;
        public const byte VCP_H_POSITION = 0x20;
        public const byte VCP_H_SIZE = 0x22;
        public const byte VCP_H_PINCUSHION = 0x24;
        public const byte VCP_H_PINCUSHION_BALANCE = 0x26;
        public const byte VCP_H_CONVERGENCE = 0x28;
        public const byte VCP_H_LINEARITY = 0x2A;
        public const byte VCP_H_LINEARITY_BALANCE = 0x2C;
        public const byte VCP_V_POSITION = 0x30;
        public const byte VCP_V_SIZE = 0x32;
        public const byte VCP_V_PINCUSHION = 0x34;
        public const byte VCP_V_PINCUSHION_BALANCE = 0x36;
        public const byte VCP_V_CONVERGENCE = 0x38;
        public const byte VCP_V_LINEARITY = 0x3A;
        public const byte VCP_V_LINEARITY_BALANCE = 0x3C;
        public const byte VCP_PARALLELOGRAM = 0x40;
        public const byte VCP_TRAPEZOID = 0x42;
        public const byte VCP_TILT = 0x44;
        public const byte VCP_BLACK_LEVEL_RED = 0x6C;
        public const byte VCP_BLACK_LEVEL_GREEN = 0x6E;
        public const byte VCP_BLACK_LEVEL_BLUE = 0x70;

        /// <summary>
        /// The continuous controls the simulated monitor has.
        /// </summary>
        internal static readonly byte[] ContinuousControls = new byte[]
        {
            VCP_BRIGHTNESS, VCP_CONTRAST, VCP_VIDEO_GAIN_RED, VCP_VIDEO_GAIN_GREEN, VCP_VIDEO_GAIN_BLUE, VCP_FOCUS,
            VCP_H_POSITION, VCP_H_SIZE, VCP_H_PINCUSHION, VCP_H_PINCUSHION_BALANCE, VCP_H_CONVERGENCE, VCP_H_LINEARITY,
            VCP_H_LINEARITY_BALANCE, VCP_V_POSITION, VCP_V_SIZE, VCP_V_PINCUSHION, VCP_V_PINCUSHION_BALANCE, VCP_V_CONVERGENCE,
            VCP_V_LINEARITY, VCP_V_LINEARITY_BALANCE, VCP_PARALLELOGRAM, VCP_TRAPEZOID, VCP_TILT, VCP_BLACK_LEVEL_RED,
            VCP_BLACK_LEVEL_GREEN, VCP_BLACK_LEVEL_BLUE
        };
    }

    public class MCCS
    {
        /// <summary>
        /// True when device answers monitor-control requests; also says whether it can degauss
        /// and restore its factory defaults.
        /// </summary>
        public static bool GetMCCSCaps(CDevice device, ref bool degaussSupported, ref bool factoryResetSupported)
        {
            SimDevice d = Monitor(device);
            if (d == null)
            {
                return false;
            }
            degaussSupported = d.DegaussSupported;
            factoryResetSupported = d.FactoryResetSupported;
            return true;
        }

        /// <summary>
        /// Reads a continuous control. False when the monitor has no such control.
        /// </summary>
        public static bool GetVCP(CDevice device, byte code, ref uint current, ref uint maximum)
        {
            SimDevice d = Monitor(device);
            if (d == null || !d.Vcp.ContainsKey(code))
            {
                return false;
            }
            current = d.Vcp[code].Cur;
            maximum = d.Vcp[code].Max;
            return true;
        }

        /// <summary>
        /// Sets a continuous control (clamped to 0..maximum), or runs the degauss (0x01) or
        /// factory reset (0x04) command, which puts every control back to its factory value.
        /// </summary>
        public static bool SetVCP(CDevice device, byte code, uint value)
        {
            SimDevice d = Monitor(device);
            if (d == null)
            {
                return false;
            }
            if (code == MCCSConstants.VCP_DEGAUSS)
            {
                return d.DegaussSupported;
            }
            if (code == MCCSConstants.VCP_FACTORY_RESET)
            {
                if (d.FactoryResetSupported)
                {
                    foreach (SimVcp vcp in d.Vcp.Values)
                    {
                        vcp.Cur = vcp.Factory;
                    }
                }
                return d.FactoryResetSupported;
            }
            if (!d.Vcp.ContainsKey(code))
            {
                return false;
            }
            d.Vcp[code].Cur = Math.Min(value, d.Vcp[code].Max);
            return true;
        }

        private static SimDevice Monitor(CDevice device)
        {
            SimDevice d = device == null ? null : Adapter.Find(device.U32DeviceID);
            return d == null || d.Vcp == null ? null : d;
        }
    }

    /// <summary>
    /// The display's identification data (named by the control panel, no member used).
    /// </summary>
    public class CEDID
    {
    }
}
