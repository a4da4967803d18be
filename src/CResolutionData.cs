/*
 * Tracks the display topology and fetches the mode list for one device. getCurTopology reads the
 * configuration into selTopology and stores a deep copy in curTopology, so selTopology can be
 * edited while curTopology keeps what was read. getGraphicsModeList needs selTopology filled
 * first. It marks each path's mode-info type, asks CDisplayConfig for modes into a new
 * GraphicsModes, and then sets the requested path to FLAGSPARSE. The class also holds four
 * CResolution slots.
 */
using ServiceLibrary;

namespace GfxUI
{
    public class CResolutionData : FuncBaseClass
    {
        /// <summary>
        /// Null until getGraphicsModeList finds a path for the requested device.
        /// </summary>
        public CDisplayConfig.CThreePipe_CSortedModeList GraphicsModes;
        public CDisplayConfig.CTopology selTopology = new CDisplayConfig.CTopology();
        public CDisplayConfig.CTopology curTopology = new CDisplayConfig.CTopology();
        public CResolution[] Resolutions = new CResolution[4];
        public CResolutionData()
        {
            for (int i = 0; i < 4; i++)
            {
                Resolutions[i] = new CResolution();
            }
        }
        public void getCurTopology()
        {
            new CDisplayConfig().GetConfiguration(ref selTopology);
            curTopology=CDisplayConfig.CTopology.DeepCopy(selTopology);
        }
        public void getGraphicsModeList(ref CDevice reqDevice)
        {
            // A value of -1 means no path targets the requested device.
            int index = -1;
            for (int i = 0; i < selTopology.U32NumOfPaths; i++)
            {
                if (reqDevice.U32DeviceID == selTopology.PathInfo[i].TargetDevice.U32DeviceID)
                {
                    // For example, with paths A (the requested device), B (already FLAGSPARSE) and
                    // C, the loop sets A to PLSPARSE, leaves B unchanged and sets C to SPARSE. If
                    // several paths match, the list is recreated each time and index ends at the
                    // last match.
                    GraphicsModes = new CDisplayConfig.CThreePipe_CSortedModeList();
                    selTopology.PathInfo[i].EModeInfoType = CDisplayConfig.ModeInfoType.PLSPARSE;
                    index = i;
                    continue;
                }
                else if (selTopology.PathInfo[i].EModeInfoType != CDisplayConfig.ModeInfoType.FLAGSPARSE)
                {
                    selTopology.PathInfo[i].EModeInfoType = CDisplayConfig.ModeInfoType.SPARSE;
                }
            }
            // On no match, GraphicsModes is left as it was, but the SPARSE marks already set on
            // other paths remain.
            if (index == -1)
            {
                return;
            }
            new CDisplayConfig().getGraphicsModes(ref selTopology, ref GraphicsModes);
            // index refers to the matched path here, since a missing device returns earlier.
            selTopology.PathInfo[index].EModeInfoType = CDisplayConfig.ModeInfoType.FLAGSPARSE;
        }
    }
}
