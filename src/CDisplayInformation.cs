/*
 * A plain record of facts about one display, with no behavior. It holds the display's index, its
 * active and supported switches and a DFP type. The remaining attributes, such as DPMS and DDC2
 * support, size, gamma, serial number, name, modes and connector, are all kept as strings.
 */
namespace GfxUI
{
    public class CDisplayInformation
    {
        public int i32Device;
        public bool bActive;
        public bool bIsSupported;
        public Utils.DFP_TYPES eDFPDevType;
        public string strDisplayType;
        public string strIsDPMSStandbySupported;
        public string strIsDPMSSuspendSupported;
        public string strIsActiveOffModeSupported;
        public string strGamma;
        public string strSerialNumber;
        public string strIsDDC2Supported;
        public string strHorSize;
        public string strVerSize;
        public string strDisplayName;
        public string strDisplayModes;
        public string strConnectorInfo;
        public string strDeviceType;
    }
}
