// Stand-in for the graphics driver's service library: CDisplayConfig, the display-configuration
// interface (topology, modes, operating modes, device information, custom modes) and its data
// classes. Every answer is read from, and every change made to, the simulated adapter (Adapter.cs).
using System;
using System.Collections.Generic;

namespace ServiceLibrary
{
    public partial class CDisplayConfig
    {
        public const int MAX_TARGETS = 4;

        public enum DeviceDisplay : uint
        {
            PRIMARY = 0,
            SECONDARY = 1,
            THIRD = 2
        }

        /// <summary>
        /// What getGraphicsModes does with a path: PLSPARSE marks the path whose modes are asked
        /// for; the other paths only constrain them.
        /// </summary>
        public enum ModeInfoType : uint
        {
            FLAGSPARSE = 0,
            SPARSE = 1,
            PLSPARSE = 2,
            MODEINFOTYPE_3PIPEDISPLAYMODE = 3
        }

        public enum PROFILETYPE_PREFERENCE : uint
        {
            DISPLAY_PROFILE_USER = 1
        }

        /// <summary>
        /// Aspect options of a system configuration's scaling (ADL_DISPLAY_SCALING values):
        /// stretched by the custom X and Y percentages.
        /// </summary>
        public enum enumScalingType : uint
        {
            AR_STRETCHEDFULL = 8
        }

        #region Data classes

        public class CRectangle
        {
            public int ILeft;
            public int ITop;
            public int IRight;
            public int IBottom;

            internal object MemberwiseCopy()
            {
                return MemberwiseClone();
            }
        }

        public class CScanRate
        {
            public ushort u16RefreshRate;
            public bool IsInterlaced;

            public override string ToString()
            {
                return IsInterlaced ? u16RefreshRate + " Hz (interlaced)" : u16RefreshRate + " Hz";
            }
        }

        /// <summary>
        /// Scaling of a mode: the scaling bit(s) and the custom scaling in percent.
        /// </summary>
        public class CCompensation
        {
            public ushort U16Compensation;
            public ushort U16CustomX;
            public ushort U16CustomY;
        }

        public class CCustomScaling
        {
            public uint u32CustomActionCurrent;

            public void Clear()
            {
                u32CustomActionCurrent = 0;
            }
        }

        /// <summary>
        /// A mode of one path of a topology.
        /// </summary>
        public class CThreePipe_CMode
        {
            public ushort U16HzRes;
            public ushort U16VtRes;
            public ushort U16RefreshRate;
            public bool BInterlaceFlag;
            public ushort U16PixelDepth;
            public ushort U16Rotation;
            public CCompensation compensationArgs = new CCompensation();

            public void copyMode(ref CThreePipe_CMode src, ref CThreePipe_CMode dst)
            {
                dst.U16HzRes = src.U16HzRes;
                dst.U16VtRes = src.U16VtRes;
                dst.U16RefreshRate = src.U16RefreshRate;
                dst.BInterlaceFlag = src.BInterlaceFlag;
                dst.U16PixelDepth = src.U16PixelDepth;
                dst.U16Rotation = src.U16Rotation;
                dst.compensationArgs = new CCompensation();
                if (src.compensationArgs != null)
                {
                    dst.compensationArgs.U16Compensation = src.compensationArgs.U16Compensation;
                    dst.compensationArgs.U16CustomX = src.compensationArgs.U16CustomX;
                    dst.compensationArgs.U16CustomY = src.compensationArgs.U16CustomY;
                }
            }
        }

        public class COptimalMode
        {
            public ushort U16OptimalHzRes;
            public ushort U16OptimalVtRes;
            public ushort U16OptimalRefreshRate;
            public bool BIsInterlaced;
            public ushort U16OptimalPixelDepth;
            public ushort U16OptimalRotation;
            public CCompensation OptimalCompensation = new CCompensation();
        }

        /// <summary>
        /// Operating mode: the view and the number of active devices.
        /// </summary>
        public class COpMode
        {
            public eViewType ViewType;
            public ushort U16NActiveDevices;

            public bool IsClone
            {
                get { return ViewType == eViewType.eCloneView; }
            }

            public bool IsExtended
            {
                get { return ViewType == eViewType.eExtendedView; }
            }

            /// <summary>
            /// Single pipe, single display.
            /// </summary>
            public bool IsSPSD
            {
                get { return ViewType == eViewType.eSingleView; }
            }

            public bool Compare(COpMode other)
            {
                return other != null && other.ViewType == ViewType && other.U16NActiveDevices == U16NActiveDevices;
            }
        }

        public class CPathInfo
        {
            public CDevice TargetDevice = new CDevice();
            public uint SourceID;
            public ModeInfoType EModeInfoType;
            public CThreePipe_CMode currentMode = new CThreePipe_CMode();
            public COptimalMode optimalMode = new COptimalMode();
        }

        public class CTopology
        {
            public COpMode OpMode = new COpMode();
            public uint U32NumOfPaths;
            public List<CPathInfo> PathInfo = new List<CPathInfo>();
            public bool bIsIDDCRotSupported;

            public void addPaths(uint count)
            {
                for (uint i = 0; i < count; i++)
                {
                    PathInfo.Add(new CPathInfo());
                }
            }

            /// <summary>
            /// Gives each path its source: one shared source in clone, one each otherwise.
            /// </summary>
            public void AssigImpOrdinal()
            {
                for (int i = 0; i < PathInfo.Count; i++)
                {
                    PathInfo[i].SourceID = OpMode.IsClone ? 0u : (uint)i;
                }
            }

            /// <summary>
            /// The same configuration as a system configuration, the devices placed left to right
            /// in the extended view.
            /// </summary>
            public void ConvertTopology(ref CSystemConfig sysConfig)
            {
                sysConfig.OpMode.ViewType = OpMode.ViewType;
                sysConfig.OpMode.U16NActiveDevices = OpMode.U16NActiveDevices;
                int left = 0;
                for (int i = 0; i < MAX_TARGETS; i++)
                {
                    CDispCfg cfg = new CDispCfg();
                    if (i < U32NumOfPaths && i < PathInfo.Count)
                    {
                        CThreePipe_CMode mode = PathInfo[i].currentMode ?? new CThreePipe_CMode();
                        cfg.DisplayDev.U32DeviceID = PathInfo[i].TargetDevice.U32DeviceID;
                        cfg.Resolution.U16HzRes = mode.U16HzRes;
                        cfg.Resolution.U16VtRes = mode.U16VtRes;
                        cfg.Resolution.U16RefreshRate = mode.U16RefreshRate;
                        cfg.Resolution.BInterlaceFlag = mode.BInterlaceFlag;
                        cfg.Resolution.U16PixelDepth = mode.U16PixelDepth;
                        cfg.DisplayOrientation.Orientation = mode.U16Rotation;
                        if (mode.compensationArgs != null)
                        {
                            cfg.Scaling.u32AspectOption = mode.compensationArgs.U16Compensation;
                            cfg.Scaling.u32DevCurrentXX = mode.compensationArgs.U16CustomX;
                            cfg.Scaling.u32DevCurrentYY = mode.compensationArgs.U16CustomY;
                        }
                        bool quarter = mode.U16Rotation == (ushort)ADL_DISPLAY_ROTATION.ROTATION_090 || mode.U16Rotation == (ushort)ADL_DISPLAY_ROTATION.ROTATION_270;
                        int width = quarter ? mode.U16VtRes : mode.U16HzRes;
                        int height = quarter ? mode.U16HzRes : mode.U16VtRes;
                        cfg.Position.ILeft = OpMode.IsExtended ? left : 0;
                        cfg.Position.IRight = cfg.Position.ILeft + width;
                        cfg.Position.IBottom = height;
                        left += width;
                    }
                    sysConfig.DispCfg[i] = cfg;
                }
            }

            public static CTopology DeepCopy(CTopology src)
            {
                CTopology copy = new CTopology();
                copy.OpMode.ViewType = src.OpMode.ViewType;
                copy.OpMode.U16NActiveDevices = src.OpMode.U16NActiveDevices;
                copy.U32NumOfPaths = src.U32NumOfPaths;
                copy.bIsIDDCRotSupported = src.bIsIDDCRotSupported;
                foreach (CPathInfo path in src.PathInfo)
                {
                    CPathInfo p = new CPathInfo();
                    p.TargetDevice = new CDevice(path.TargetDevice.U32DeviceID);
                    p.SourceID = path.SourceID;
                    p.EModeInfoType = path.EModeInfoType;
                    CThreePipe_CMode srcMode = path.currentMode ?? new CThreePipe_CMode();
                    p.currentMode.copyMode(ref srcMode, ref p.currentMode);
                    p.optimalMode.U16OptimalHzRes = path.optimalMode.U16OptimalHzRes;
                    p.optimalMode.U16OptimalVtRes = path.optimalMode.U16OptimalVtRes;
                    p.optimalMode.U16OptimalRefreshRate = path.optimalMode.U16OptimalRefreshRate;
                    p.optimalMode.BIsInterlaced = path.optimalMode.BIsInterlaced;
                    p.optimalMode.U16OptimalPixelDepth = path.optimalMode.U16OptimalPixelDepth;
                    p.optimalMode.U16OptimalRotation = path.optimalMode.U16OptimalRotation;
                    p.optimalMode.OptimalCompensation.U16Compensation = path.optimalMode.OptimalCompensation.U16Compensation;
                    p.optimalMode.OptimalCompensation.U16CustomX = path.optimalMode.OptimalCompensation.U16CustomX;
                    p.optimalMode.OptimalCompensation.U16CustomY = path.optimalMode.OptimalCompensation.U16CustomY;
                    copy.PathInfo.Add(p);
                }
                return copy;
            }
        }

        /// <summary>
        /// A mode as a system configuration gives it, with the TV standards of the mode.
        /// </summary>
        public class CMode
        {
            public ushort U16HzRes;
            public ushort U16VtRes;
            public ushort U16RefreshRate;
            public bool BInterlaceFlag;
            public ushort U16PixelDepth;
            public uint U32SupportedStandard;
            public uint U32PreferredStandard;

            public void Assign(CMode src)
            {
                U16HzRes = src.U16HzRes;
                U16VtRes = src.U16VtRes;
                U16RefreshRate = src.U16RefreshRate;
                BInterlaceFlag = src.BInterlaceFlag;
                U16PixelDepth = src.U16PixelDepth;
                U32SupportedStandard = src.U32SupportedStandard;
                U32PreferredStandard = src.U32PreferredStandard;
            }
        }

        public class COrientation
        {
            public uint Orientation;
        }

        public class CScaling
        {
            public uint u32AspectOption;
            public uint u32DevCurrentXX;
            public uint u32DevCurrentYY;

            internal object MemberwiseCopy()
            {
                return MemberwiseClone();
            }
        }

        public class CTVParam
        {
            public bool bIsHDTV;
            public uint u32Flags;
            public uint u32TvStandard;
            public uint u32AvbStandard;
            public uint u32TvFormat;
            public uint u32OverScanX;
            public uint u32OverScanY;

            internal object MemberwiseCopy()
            {
                return MemberwiseClone();
            }
        }

        /// <summary>
        /// One display of a system configuration.
        /// </summary>
        public class CDispCfg
        {
            public CDevice DisplayDev = new CDevice();
            public CMode Resolution = new CMode();
            public CRectangle Position = new CRectangle();
            public COrientation DisplayOrientation = new COrientation();
            public CScaling Scaling = new CScaling();
            public CTVParam TVParam = new CTVParam();
        }

        public class CSystemConfig : ICloneable
        {
            public COpMode OpMode = new COpMode();
            public CDispCfg[] DispCfg = new CDispCfg[MAX_TARGETS];
            public bool bIsInvOptimizationReqd;

            public CSystemConfig()
            {
                for (int i = 0; i < MAX_TARGETS; i++)
                {
                    DispCfg[i] = new CDispCfg();
                }
            }

            public object Clone()
            {
                CSystemConfig clone = new CSystemConfig();
                clone.OpMode.ViewType = OpMode.ViewType;
                clone.OpMode.U16NActiveDevices = OpMode.U16NActiveDevices;
                clone.bIsInvOptimizationReqd = bIsInvOptimizationReqd;
                for (int i = 0; i < MAX_TARGETS; i++)
                {
                    CDispCfg cfg = clone.DispCfg[i];
                    cfg.DisplayDev = new CDevice(DispCfg[i].DisplayDev.U32DeviceID);
                    cfg.Resolution.Assign(DispCfg[i].Resolution);
                    cfg.Position = (CRectangle)DispCfg[i].Position.MemberwiseCopy();
                    cfg.DisplayOrientation.Orientation = DispCfg[i].DisplayOrientation.Orientation;
                    cfg.Scaling = (CScaling)DispCfg[i].Scaling.MemberwiseCopy();
                    cfg.TVParam = (CTVParam)DispCfg[i].TVParam.MemberwiseCopy();
                }
                return clone;
            }
        }

        public class CValidateAdviceCfgMode
        {
            public bool bIsCfgOnly;
            public CSystemConfig InSysConfig = new CSystemConfig();
            public CSystemConfig OutSysConfig = new CSystemConfig();
        }

        public class CDeviceInfo
        {
            public CDevice DisplayDev = new CDevice();
            public CMode NativeMode = new CMode();
        }

        /// <summary>
        /// The devices of a configuration, in order (primary first).
        /// </summary>
        public class CConfigElements
        {
            public CDevice[] Devices = new CDevice[MAX_TARGETS];

            public CConfigElements()
            {
                for (int i = 0; i < MAX_TARGETS; i++)
                {
                    Devices[i] = new CDevice();
                }
            }
        }

        public class CConfig
        {
            public COpMode OpMode = new COpMode();
            public CConfigElements ConfigElements = new CConfigElements();
        }

        /// <summary>
        /// The device combinations of one view with a given number of active devices.
        /// </summary>
        public class CAvailableViews
        {
            public ushort u16NActiveDevices;
            public List<CConfigElements> ViewList = new List<CConfigElements>();
        }

        public class CAvailableViewType
        {
            public eViewType ViewType;
            public List<CAvailableViews> AvailableViewsList = new List<CAvailableViews>();

            /// <summary>
            /// Index of the entry for that number of active devices, -1 if there is none.
            /// </summary>
            public int GetIndexOf(ushort nActiveDevices)
            {
                return AvailableViewsList.FindIndex(v => v.u16NActiveDevices == nActiveDevices);
            }
        }

        public class CAvailableConfigs
        {
            public List<CAvailableViewType> AvailableViewTypesList = new List<CAvailableViewType>();

            public int GetIndexOf(eViewType viewType)
            {
                return AvailableViewTypesList.FindIndex(v => v.ViewType == viewType);
            }

            /// <summary>
            /// Makes the configuration one of the available ones, keeping the device in slot
            /// source: of the combinations with that device there, the one that keeps most of
            /// the other slots wins. False when the view or the device has no combination.
            /// </summary>
            public bool MakeConfigValid(ref CConfig config, ushort source)
            {
                int viewIndex = GetIndexOf(config.OpMode.ViewType);
                if (viewIndex == -1)
                {
                    return false;
                }
                int countIndex = AvailableViewTypesList[viewIndex].GetIndexOf(config.OpMode.U16NActiveDevices);
                if (countIndex == -1)
                {
                    return false;
                }
                CConfigElements best = null;
                int bestMatches = -1;
                foreach (CConfigElements view in AvailableViewTypesList[viewIndex].AvailableViewsList[countIndex].ViewList)
                {
                    if (view.Devices[source].U32DeviceID != config.ConfigElements.Devices[source].U32DeviceID)
                    {
                        continue;
                    }
                    int matches = 0;
                    for (int i = 0; i < config.OpMode.U16NActiveDevices; i++)
                    {
                        if (view.Devices[i].U32DeviceID == config.ConfigElements.Devices[i].U32DeviceID)
                        {
                            matches++;
                        }
                    }
                    if (matches > bestMatches)
                    {
                        best = view;
                        bestMatches = matches;
                    }
                }
                if (best == null)
                {
                    return false;
                }
                for (int i = 0; i < config.OpMode.U16NActiveDevices; i++)
                {
                    config.ConfigElements.Devices[i].U32DeviceID = best.Devices[i].U32DeviceID;
                }
                return true;
            }
        }

        /// <summary>
        /// One rate of a resolution, with what the device offers at it.
        /// </summary>
        public class CThreePipe_CSortedModeDetails
        {
            public CScanRate SupportedRefreshRate = new CScanRate();
            public bool BIsInterlaced;
            public ushort U16PixelDepth;
            public CCompensation SupportedCompensation = new CCompensation();
            public ushort SupportedRotation;
            public CCompensation PreferredCompensation;
        }

        public class CThreePipe_CSortedMode
        {
            public ushort U16HzRes;
            public ushort U16VtRes;
            public List<CThreePipe_CSortedModeDetails> ModeInfo = new List<CThreePipe_CSortedModeDetails>();
        }

        public class CThreePipe_CSortedModeList
        {
            public List<CThreePipe_CSortedMode> SortedModeList = new List<CThreePipe_CSortedMode>();
            public COptimalMode optimalMode = new COptimalMode();
            /// <summary>
            /// 2 when the list was cut to fit the bandwidth the other active displays leave.
            /// </summary>
            public uint u32flags;

            public int FindXYResolutionIndex(ushort hzRes, ushort vtRes)
            {
                return SortedModeList.FindIndex(m => m.U16HzRes == hzRes && m.U16VtRes == vtRes);
            }
        }

        public class CSortedMode
        {
            public ushort U16HzRes;
            public ushort U16VtRes;
            public uint U32SupportedStandard;
            public List<CScanRate> ScanRateList = new List<CScanRate>();
        }

        /// <summary>
        /// The modes of one device, with the TV standards it can send.
        /// </summary>
        public class CSortedModeList
        {
            public List<CSortedMode> SortedModeList = new List<CSortedMode>();
            public uint u32SupportedTVStds;
        }

        #endregion
    }
}
