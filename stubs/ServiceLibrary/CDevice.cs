// Stand-in for the graphics driver's service library: a display device as the driver names it.
// The device ID carries the kind of device in bits 8-15 (1 monitor, 2 TV, 3 built-in panel,
// 4 digital display) and the instance in bits 0-7.
using System;

namespace ServiceLibrary
{
    public class CDevice : ICloneable
    {
        public const uint KIND_TV = 2;
        public const uint KIND_LFP = 3;

        private uint _u32DeviceID;

        public CDevice()
        {
        }

        public CDevice(uint deviceID)
        {
            _u32DeviceID = deviceID;
        }

        public uint U32DeviceID
        {
            get { return _u32DeviceID; }
            set { _u32DeviceID = value; }
        }

        public uint Kind
        {
            get { return (_u32DeviceID >> 8) & 0xFF; }
        }

        /// <summary>
        /// True for the built-in flat panel.
        /// </summary>
        public bool IsLFP()
        {
            return Kind == KIND_LFP;
        }

        public bool IsTV()
        {
            return Kind == KIND_TV;
        }

        public object Clone()
        {
            return new CDevice(_u32DeviceID);
        }
    }
}
