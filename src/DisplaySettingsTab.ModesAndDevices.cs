/*
 * Fills the display settings controls and reacts to their changes, in two groups. The first is the
 * general page's resolution, refresh rate, colour depth, rotation and scaling combos for one
 * selected path. The second is the multiple-displays page's view type, active display count and
 * per-role device combos. The mode combos form a chain: the resolution index picks an entry of
 * ResolutionData.GraphicsModes.SortedModeList, and the rate index picks one of that entry's
 * ModeInfo items, which supplies the rotation, scaling and depth options. Each selection handler
 * writes its choice into ResolutionData.selTopology and refills the next link. Fallbackmode
 * supplies usable indices when a path's stored mode is not in the list, and UpdateTopology
 * rebuilds paths and device combos from DeviceData.CurConfig after a topology change. All of them
 * share IsInternalUpdate and ResolutionData.IsServiceReq: refills run with the flag set and leave
 * the Apply request alone, while user changes set UPDATE_REQUEST.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Windows.Media;
using ServiceLibrary;

namespace GfxUI
{
    public partial class DisplaySettingsTab : GfxTabControl
    {
        /// <summary>
        /// Picks resolution, refresh rate and depth indices for a path in tiers and writes them to
        /// the three mode combos. Step 1 matches the mode stored for the selector's current path
        /// against the loaded mode list and, on a full match, also replaces unsupported scaling and
        /// rotation. Otherwise Step 2 tries, in order, the mode the same target device has in
        /// curTopology, then the optimal mode, then index 0 for all three. The indices only make
        /// sense for the GraphicsModes list loaded for this path's device, so the list must be
        /// loaded first.
        /// </summary>
        private void Fallbackmode(int selectedindex)
        {
            // Set only when Step 1 matched resolution, rate and depth; while false, Step 2 runs.
            bool customModeFound = false;
            // True once a curTopology path with the same target device id is found; currentpath
            // then holds that path's index.
            bool bfoundResInCurMode = false;

            // Index into SortedModeList, which is also the resolution combo's index; -1 until a
            // match is found.
            int actual_mode_x_found = -1;
            // Index into the matched resolution's ModeInfo list, which is also the refresh rate
            // combo's index.
            int actual_mode_xy_found = -1;
            // Index into the depth list decoded from the matched entry's bit mask, which is also
            // the colour depth combo's index.
            int actual_mode_xyc_found = -1;
            // These two are only compared with -1: -1 means the stored value is not offered by the
            // matched entry.
            int scalingOptionIndex = -1;
            int rotationOptionIndex = -1;
            int currentpath = 0;                      /* Take first path as default*/
            int iCounter1 = 0;
            int iCounter2 = 0;
            int iCounter3 = 0;
            int iCounter4 = 0;
            int iCounter5 = 0;

            // Step 1 : check if other paths have same mode, if so then set it up otherwise move to Step2
            actual_mode_x_found = ResolutionData.GraphicsModes.FindXYResolutionIndex(ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].currentMode.U16HzRes, ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].currentMode.U16VtRes);

            // With no listed resolution equal to the stored one, Step 1 does nothing and Step 2
            // starts from scratch.
            if (actual_mode_x_found != -1)
            {

                // Walks the matched resolution's ModeInfo entries in list order; the first entry
                // that qualifies ends the search.
                for (iCounter1 = 0; iCounter1 < ResolutionData.GraphicsModes.SortedModeList[actual_mode_x_found].ModeInfo.Count; iCounter1++)
                {
                    // An entry qualifies only if its interlace flag equals the stored flag; the
                    // rate test below differs by that flag.
                    if ((ResolutionData.GraphicsModes.SortedModeList[actual_mode_x_found].ModeInfo[iCounter1].BIsInterlaced == ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].currentMode.BInterlaceFlag))
                    {
                        if (ResolutionData.GraphicsModes.SortedModeList[actual_mode_x_found].ModeInfo[iCounter1].BIsInterlaced == true)
                        {
                            // Interlaced rates are compared after integer halving. A stored 60
                            // matches an entry of 60 or 61, since both give 30, while an entry of
                            // 59 gives 29 and is skipped.
                            if ((ResolutionData.GraphicsModes.SortedModeList[actual_mode_x_found].ModeInfo[iCounter1].SupportedRefreshRate.u16RefreshRate / 2) != (ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].currentMode.U16RefreshRate / 2))
                            {
                                continue;
                            }
                            else
                            {
                                actual_mode_xy_found = iCounter1;
                                break;
                            }
                        }
                        else
                        {
                            // Progressive entries need an exact rate match.
                            if (ResolutionData.GraphicsModes.SortedModeList[actual_mode_x_found].ModeInfo[iCounter1].SupportedRefreshRate.u16RefreshRate == ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].currentMode.U16RefreshRate)
                            {
                                actual_mode_xy_found = iCounter1;
                                break;
                            }
                        }
                    }
                }

                // When switching between clone and extended
                // Ignore RR and Interlaced match if neither found and try with below match
                // X,Y,C match
                if (actual_mode_xy_found == -1)
                {
                    // In clone view, no matching rate falls back to the resolution's first
                    // ModeInfo entry. In other views the search stays at -1 and Step 2 runs.
                    if (ResolutionData.selTopology.OpMode.ViewType == ServiceLibrary.eViewType.eCloneView)
                    {
                        actual_mode_xy_found = 0;

                    }
                }
                if (actual_mode_xy_found != -1)
                {
                    System.Collections.Generic.List<ushort> colordepthPerMode = new System.Collections.Generic.List<ushort>();
                    // U16PixelDepth here is a bit mask in which bit i stands for depth 4 << i, so
                    // bits 0 to 3 give 4, 8, 16 and 32. A mask of 12 (bits 2 and 3) gives [16,
                    // 32], and a stored depth of 32 then gets index 1. InitBPP decodes the mask
                    // the same way, so this index lines up with the colour depth combo.
                    UInt32 uiPixelFormats = ResolutionData.GraphicsModes.SortedModeList[actual_mode_x_found].ModeInfo[actual_mode_xy_found].U16PixelDepth;
                    colordepthPerMode.Clear();
                    for (int iCounterP = 0; iCounterP < 4; iCounterP++)
                    {
                        if (0 != ((1 << iCounterP) & uiPixelFormats))
                            colordepthPerMode.Add(Convert.ToUInt16(4 << iCounterP));
                    }
                    // -1 when the stored depth's bit is not set in the entry's mask, which ends
                    // Step 1 without success.
                    actual_mode_xyc_found = colordepthPerMode.IndexOf(ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].currentMode.U16PixelDepth);

                    // C match
                    List<UInt32> _scalingOptions = new List<uint>();

                    // Collects, in Utils.ScalingStrings order, every scaling value the matched
                    // entry's compensation mask supports.
                    foreach (Utils.CIntStringPair sp in Utils.ScalingStrings)
                    {
                        if (sp.IsSupported(ResolutionData.GraphicsModes.SortedModeList[actual_mode_x_found].ModeInfo[actual_mode_xy_found].SupportedCompensation.U16Compensation))
                            _scalingOptions.Add(sp.u32Value);
                    }
                    // Only the found/not-found outcome is used; the position itself is not.
                    scalingOptionIndex = _scalingOptions.IndexOf(ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].currentMode.compensationArgs.U16Compensation);

                    // ROTATION match
                    List<UInt32> _rotationOptions = new List<uint>();
                    // Collects, in Utils.RotationStrings order, every rotation the matched entry
                    // supports.
                    foreach (Utils.CIntStringPair sp in Utils.RotationStrings)
                    {
                        if (sp.IsSupported(ResolutionData.GraphicsModes.SortedModeList[actual_mode_x_found].ModeInfo[actual_mode_xy_found].SupportedRotation))
                            _rotationOptions.Add(sp.u32Value);
                    }
                    rotationOptionIndex = _rotationOptions.IndexOf(ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].currentMode.U16Rotation);

                    // Step 1 ends only when resolution, rate and colour depth were all found.
                    if ((actual_mode_xyc_found != -1 && actual_mode_xy_found != -1 && actual_mode_x_found != -1))
                    {
                        // The stored scaling is not supported by the matched entry, so it is
                        // replaced by the first supported value. Nothing is written when the entry
                        // supports no scaling at all.
                        if (scalingOptionIndex == -1)
                        {
                            if (_scalingOptions.Count > 0)
                            {
                                ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].currentMode.compensationArgs.U16Compensation = Convert.ToUInt16(_scalingOptions[0]);
                                // Only custom scaling carries X and Y values; any other
                                // replacement leaves the stored custom values as they were.
                                if (ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].currentMode.compensationArgs.U16Compensation == (ushort)ADL_DISPLAY_SCALING.CUSTOM_SCALING)
                                {
                                    // The custom X and Y values come from the mode entry matched
                                    // above.
                                    ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].currentMode.compensationArgs.U16CustomX = ResolutionData.GraphicsModes.SortedModeList[actual_mode_x_found].ModeInfo[actual_mode_xy_found].SupportedCompensation.U16CustomX;
                                    ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].currentMode.compensationArgs.U16CustomY = ResolutionData.GraphicsModes.SortedModeList[actual_mode_x_found].ModeInfo[actual_mode_xy_found].SupportedCompensation.U16CustomY;
                                }
                            }
                        }
                        // The stored rotation is not supported, so the first supported rotation is
                        // written into the path.
                        if (rotationOptionIndex == -1)
                        {
                            ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].currentMode.U16Rotation = Convert.ToUInt16(_rotationOptions[0]);
                        }
                        // The path keeps its resolution, rate and depth. Apart from the repairs
                        // above, the mode is unchanged and only the combo indices are set at the
                        // end.
                        customModeFound = true;
                    }
                }
            }
            // All indices are reset so that a partial Step 1 match cannot satisfy the checks in
            // Step 2's regions.
            if (!customModeFound)
            {
                //Step 2 :copy from current driver and map the paths
                actual_mode_x_found = -1;
                actual_mode_xy_found = -1;
                actual_mode_xyc_found = -1;
                scalingOptionIndex = -1;
                rotationOptionIndex = -1;

                #region 1 - Matching TargetDeviceid in curTopo and selTopo path
                // 1. Check if target device can be mapped to same path and preserve current mode - can be if clone and extended switched
                for (iCounter1 = 0; iCounter1 < ResolutionData.curTopology.U32NumOfPaths; iCounter1++)
                {
                    // Target device ids are compared between curTopology and selTopology, and the
                    // first curTopology path with an equal id is used.
                    if (ResolutionData.curTopology.PathInfo[iCounter1].TargetDevice.U32DeviceID == ResolutionData.selTopology.PathInfo[selectedindex].TargetDevice.U32DeviceID)
                    {
                        bfoundResInCurMode = true;
                        currentpath = iCounter1;
                        break;
                    }
                }

                if (bfoundResInCurMode)
                {
                    // The mode is read from curTopology's path, not from selTopology. The rate
                    // search below ignores the interlace flag and takes the first entry with an
                    // equal rate.
                    actual_mode_x_found = ResolutionData.GraphicsModes.FindXYResolutionIndex(ResolutionData.curTopology.PathInfo[currentpath].currentMode.U16HzRes, ResolutionData.curTopology.PathInfo[currentpath].currentMode.U16VtRes);
                    if (actual_mode_x_found != -1)
                    {
                        for (iCounter2 = 0; iCounter2 < ResolutionData.GraphicsModes.SortedModeList[actual_mode_x_found].ModeInfo.Count; iCounter2++)
                        {
                            if (ResolutionData.GraphicsModes.SortedModeList[actual_mode_x_found].ModeInfo[iCounter2].SupportedRefreshRate.u16RefreshRate == ResolutionData.curTopology.PathInfo[currentpath].currentMode.U16RefreshRate)
                            {
                                actual_mode_xy_found = iCounter2;
                                break;
                            }
                        }

                        if (actual_mode_xy_found != -1)
                        {
                            System.Collections.Generic.List<ushort> colordepthPerMode = new System.Collections.Generic.List<ushort>();
                            UInt32 uiPixelFormats = ResolutionData.GraphicsModes.SortedModeList[actual_mode_x_found].ModeInfo[actual_mode_xy_found].U16PixelDepth;
                            colordepthPerMode.Clear();
                            for (iCounter3 = 0; iCounter3 < 4; iCounter3++)
                            {
                                if (0 != ((1 << iCounter3) & uiPixelFormats))
                                    colordepthPerMode.Add(Convert.ToUInt16(4 << iCounter3));
                            }

                            actual_mode_xyc_found = colordepthPerMode.IndexOf(ResolutionData.curTopology.PathInfo[currentpath].currentMode.U16PixelDepth);

                            // The mode is copied only on a full match of resolution, rate and
                            // depth. A partial match leaves an index at -1, so region 2 runs next.
                            if (actual_mode_xyc_found != -1)
                            {
                                // copy current port , copy all
                                ResolutionData.selTopology.PathInfo[selectedindex].currentMode.copyMode(ref ResolutionData.curTopology.PathInfo[currentpath].currentMode, ref ResolutionData.selTopology.PathInfo[selectedindex].currentMode);
                            }
                        }
                    }
                }
                #endregion

                #region 2 - Take Optimal mode
                //2. Check if target device exists in curTopo, if yes, then set path to maintain topology. If device is not available in currentpath, take optimal mode
                if ((actual_mode_x_found == -1 || actual_mode_xyc_found == -1 || actual_mode_xy_found == -1))
                {
                    // Reached when region 1 found no device or any index is -1. The optimal mode
                    // reported with the mode list is tried, and a -1 resolution result skips the
                    // region.
                    actual_mode_x_found = ResolutionData.GraphicsModes.FindXYResolutionIndex(ResolutionData.GraphicsModes.optimalMode.U16OptimalHzRes, ResolutionData.GraphicsModes.optimalMode.U16OptimalVtRes);
                    if (actual_mode_x_found != -1)
                    {
                        for (iCounter4 = 0; iCounter4 < ResolutionData.GraphicsModes.SortedModeList[actual_mode_x_found].ModeInfo.Count; iCounter4++)
                        {
                            // An exact rate match, again without looking at the entry's interlace
                            // flag.
                            if (ResolutionData.GraphicsModes.SortedModeList[actual_mode_x_found].ModeInfo[iCounter4].SupportedRefreshRate.u16RefreshRate == ResolutionData.GraphicsModes.optimalMode.U16OptimalRefreshRate)
                            {
                                actual_mode_xy_found = iCounter4;
                                break;
                            }
                        }

                        if (actual_mode_xy_found != -1)
                        {
                            System.Collections.Generic.List<ushort> colordepthPerMode = new System.Collections.Generic.List<ushort>();
                            UInt32 uiPixelFormats = ResolutionData.GraphicsModes.SortedModeList[actual_mode_x_found].ModeInfo[actual_mode_xy_found].U16PixelDepth;
                            colordepthPerMode.Clear();
                            for (iCounter5 = 0; iCounter5 < 4; iCounter5++)
                            {
                                if (0 != ((1 << iCounter5) & uiPixelFormats))
                                    colordepthPerMode.Add(Convert.ToUInt16(4 << iCounter5));
                            }

                            actual_mode_xyc_found = colordepthPerMode.IndexOf(ResolutionData.GraphicsModes.optimalMode.U16OptimalPixelDepth);

                            // On a full match, every field of the path mode is copied from the
                            // optimal mode, including rotation and scaling with its custom X and
                            // Y. None of them is taken from the matched list entry.
                            if (actual_mode_xyc_found != -1)
                            {
                                // copy optimal mode
                                ResolutionData.selTopology.PathInfo[selectedindex].currentMode.U16HzRes = ResolutionData.GraphicsModes.optimalMode.U16OptimalHzRes;
                                ResolutionData.selTopology.PathInfo[selectedindex].currentMode.U16VtRes = ResolutionData.GraphicsModes.optimalMode.U16OptimalVtRes;
                                ResolutionData.selTopology.PathInfo[selectedindex].currentMode.U16RefreshRate = ResolutionData.GraphicsModes.optimalMode.U16OptimalRefreshRate;
                                ResolutionData.selTopology.PathInfo[selectedindex].currentMode.BInterlaceFlag = ResolutionData.GraphicsModes.optimalMode.BIsInterlaced;
                                ResolutionData.selTopology.PathInfo[selectedindex].currentMode.U16PixelDepth = ResolutionData.GraphicsModes.optimalMode.U16OptimalPixelDepth;
                                ResolutionData.selTopology.PathInfo[selectedindex].currentMode.U16Rotation = ResolutionData.GraphicsModes.optimalMode.U16OptimalRotation;
                                ResolutionData.selTopology.PathInfo[selectedindex].currentMode.compensationArgs.U16Compensation = ResolutionData.GraphicsModes.optimalMode.OptimalCompensation.U16Compensation;
                                ResolutionData.selTopology.PathInfo[selectedindex].currentMode.compensationArgs.U16CustomX = ResolutionData.GraphicsModes.optimalMode.OptimalCompensation.U16CustomX;
                                ResolutionData.selTopology.PathInfo[selectedindex].currentMode.compensationArgs.U16CustomY = ResolutionData.GraphicsModes.optimalMode.OptimalCompensation.U16CustomY;
                            }
                        }
                    }
                }
                #endregion

                #region 3 - Use other path's current mode
                //3. Use other path's current mode -
                if ((actual_mode_x_found == -1 || actual_mode_xy_found == -1 || actual_mode_xyc_found == -1))
                {
                    // Last resort: the first resolution, its first rate and its first depth. The
                    // path mode is not written here. It follows from the combo selection handlers,
                    // which write the selected entries into the path when the selections change.
                    actual_mode_x_found = 0;
                    actual_mode_xy_found = 0;
                    actual_mode_xyc_found = 0;
                }
                #endregion
            }
            // Reinitialize data with actual mode
            if ((actual_mode_x_found != -1 || actual_mode_xy_found != -1 || actual_mode_xyc_found != -1))
            {
                // The resolution is set first because its selection handler refills the rate combo
                // for that resolution, and the rate handler in turn refills rotation, scaling and
                // depth. The two later indices therefore refer to lists rebuilt by the earlier
                // assignment. An assignment that leaves an index unchanged raises no
                // SelectionChanged and refills nothing.
                comboResolutions.SelectedIndex = actual_mode_x_found;
                comboRefreshRate.SelectedIndex = actual_mode_xy_found;
                comboColorDepth.SelectedIndex = actual_mode_xyc_found;
            }
        }

        /// <summary>
        /// Rebuilds the scaling combo for the selected resolution and rate entry and makes the
        /// path's stored scaling one of the offered values. It keeps the stored value if offered,
        /// else takes the entry's preferred compensation, else the first offered value. It then
        /// shows the custom sliders only for custom scaling. Both mode combo indices must be valid
        /// because they index SortedModeList and ModeInfo directly.
        /// </summary>
        private void InitScaling()
        {
            chkTVFullScreen.Visibility = Visibility.Hidden;
            grpScaling.Visibility = Visibility.Visible;
            StkpanelScaling.Visibility = Visibility.Visible;

            // For a target device whose IsLFP() is true, the custom group is hidden when every bit
            // of MAINTAIN_ASPECT_RATION is set in the entry's compensation mask. The
            // custom-scaling branch below can show it again.
            if (ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].TargetDevice.IsLFP() &&
                ((int)ADL_DISPLAY_SCALING.MAINTAIN_ASPECT_RATION == ((int)ADL_DISPLAY_SCALING.MAINTAIN_ASPECT_RATION & ResolutionData.GraphicsModes.SortedModeList[comboResolutions.SelectedIndex].ModeInfo[comboRefreshRate.SelectedIndex].SupportedCompensation.U16Compensation))
            )
            {
                grpCustomScaling.Visibility = Visibility.Hidden;
            }

            // The combo stays disabled with no selection until at least one option is listed.
            comboScaling.IsEnabled = false;
            comboScaling.SelectedIndex = -1;
            List<GfxUI.Resources.UserControls.DisplaySettingCustomComboBoxItem> _items = new List<GfxUI.Resources.UserControls.DisplaySettingCustomComboBoxItem>();
            
            foreach (Utils.CIntStringPair sp in Utils.ScalingStrings)
            {
                if (sp.IsSupported(ResolutionData.GraphicsModes.SortedModeList[comboResolutions.SelectedIndex].ModeInfo[comboRefreshRate.SelectedIndex].SupportedCompensation.U16Compensation))
                {
                    // NO_SCALING and any value without a case are never listed, even when the
                    // entry supports them.
                    switch (sp.u32Value)
                    {
                        case (uint)ADL_DISPLAY_SCALING.NO_SCALING:
                            {
                            break;
                            }
                        case (uint)ADL_DISPLAY_SCALING.PANNING:
                            {
                                _items.Add(new GfxUI.Resources.UserControls.DisplaySettingCustomComboBoxItem(sp.ToString(), "Images\\CMD_CMD2_[Orientation-_-Rotation]_MENU_SCL_ICO3.png", GfxUI.Resources.UserControls.GfxComboBoxItemPosition.Middle, sp));
                                break;
                            }
                        case (uint)ADL_DISPLAY_SCALING.ASPEXT_RATIO:
                            {
                                _items.Add(new GfxUI.Resources.UserControls.DisplaySettingCustomComboBoxItem(sp.ToString(), "Images\\CMD_CMD2_[Orientation-_-Rotation]_MENU_SCL_ICO2.png", GfxUI.Resources.UserControls.GfxComboBoxItemPosition.Middle, sp));
                                break;
                            }
                        case (uint)ADL_DISPLAY_SCALING.CENTER_IMAGE:
                            {
                                _items.Add(new GfxUI.Resources.UserControls.DisplaySettingCustomComboBoxItem(sp.ToString(), "Images\\CMD_CMD2_[Orientation-_-Rotation]_MENU_SCL_ICO1.png", GfxUI.Resources.UserControls.GfxComboBoxItemPosition.Middle, sp));
                                break;
                            }
                        case (uint)ADL_DISPLAY_SCALING.MAINTAIN_ASPECT_RATION:
                            {
                                _items.Add(new GfxUI.Resources.UserControls.DisplaySettingCustomComboBoxItem(sp.ToString(), "Images\\CMD_CMD2_[Orientation-_-Rotation]_MENU_SCL_ICO5.png", GfxUI.Resources.UserControls.GfxComboBoxItemPosition.Middle, sp));
                                break;
                            }
                        case (uint)ADL_DISPLAY_SCALING.CUSTOM_SCALING:
                            {
                                _items.Add(new GfxUI.Resources.UserControls.DisplaySettingCustomComboBoxItem(sp.ToString(), "Images\\CMD_CMD2_[Orientation-_-Rotation]_MENU_SCL_ICO4.png", GfxUI.Resources.UserControls.GfxComboBoxItemPosition.Middle, sp));
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }
                }
            }
            // With no listed option, the stored scaling is left as it is and the combo stays
            // disabled.
            if (_items.Count > 0)
            {
                comboScaling.IsEnabled = true;
                // The items are shared objects, so positioning them through the array changes the
                // ones in _items. The first gets Top and the last gets Bottom; with a single item
                // both assignments hit it, and Bottom is what remains.
                GfxUI.Resources.UserControls.DisplaySettingCustomComboBoxItem[] _arrayitems = _items.ToArray();
                _arrayitems[0].Position = GfxUI.Resources.UserControls.GfxComboBoxItemPosition.Top;
                _arrayitems[_arrayitems.Length - 1].Position = GfxUI.Resources.UserControls.GfxComboBoxItemPosition.Bottom;
                comboScaling.ItemsSource = _items;

                // There is no break, so if more than one item carried the stored value, the last
                // one would stay selected.
                foreach (GfxUI.Resources.UserControls.DisplaySettingCustomComboBoxItem item in _items)
                {
                    if (ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].currentMode.compensationArgs.U16Compensation == ((Utils.CIntStringPair)item.ItemObj).u32Value)
                    {
                        comboScaling.SelectedItem = item;
                    }
                }

                // This step is skipped when the entry has no PreferredCompensation.
                if (comboScaling.SelectedIndex == -1 && ResolutionData.GraphicsModes.SortedModeList[comboResolutions.SelectedIndex].ModeInfo[comboRefreshRate.SelectedIndex].PreferredCompensation != null)
                {
                    // Take Preferred compensation mode
                    foreach (GfxUI.Resources.UserControls.DisplaySettingCustomComboBoxItem item in _items)
                    {
                        if (((Utils.CIntStringPair)item.ItemObj).u32Value == ResolutionData.GraphicsModes.SortedModeList[comboResolutions.SelectedIndex].ModeInfo[comboRefreshRate.SelectedIndex].PreferredCompensation.U16Compensation)
                        {
                            // Unlike the plain match above, the preferred value is also written
                            // back into the path mode.
                            ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].currentMode.compensationArgs.U16Compensation = Convert.ToUInt16(((Utils.CIntStringPair)item.ItemObj).u32Value);
                            comboScaling.SelectedItem = item;
                        }
                    }
                }

                // If still not found, take the first mode
                if (comboScaling.SelectedIndex == -1)
                {
                    // The first item is taken whatever it is.
                    GfxUI.Resources.UserControls.DisplaySettingCustomComboBoxItem firstItem = _items[0];
                    // Writing the first value into the path keeps the stored scaling equal to what
                    // the combo shows.
                    ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].currentMode.compensationArgs.U16Compensation = Convert.ToUInt16(((Utils.CIntStringPair)firstItem.ItemObj).u32Value);
                    comboScaling.SelectedIndex = 0;
                }
            }

            // Custom scaling shows both sliders, loaded from the path's custom X and Y and ranged
            // 0 to 100 in steps of 1.
            if ((int)ADL_DISPLAY_SCALING.CUSTOM_SCALING == ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].currentMode.compensationArgs.U16Compensation)
            {
                grpCustomScaling.Visibility = Visibility.Visible;

                sliderHorizontalScaling.Value = ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].currentMode.compensationArgs.U16CustomX;
                sliderHorizontalScaling.Minimum = 0.0;
                sliderHorizontalScaling.Maximum = 100.0;
                sliderHorizontalScaling.TickFrequency = 1.0;

                sliderVerticalScaling.Value = ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].currentMode.compensationArgs.U16CustomY;
                sliderVerticalScaling.Minimum = 0.0;
                sliderVerticalScaling.Maximum = 100.0;
                sliderVerticalScaling.TickFrequency = 1.0;
                // The scaling group's style is picked by whether the custom group is shown.
                // FindResource throws if the key cannot be resolved.
                grpScaling.Style = (Style)FindResource("NoneRoundGroupBox");
              
            }
            else
            {
                grpScaling.Style = (Style)FindResource("BottomRoundGroupBox");
                grpCustomScaling.Visibility = Visibility.Hidden;
            }
            // Filling controls alone must not request an Apply. Handlers that represent user
            // changes set UPDATE_REQUEST after these Init calls return.
            ResolutionData.IsServiceReq = MODE_UPDATE_STATE.NO_UPDATE;
        }

      

        /// <summary>
        /// Sets the rotation group's visibility and rebuilds the rotation combo from the rotations
        /// the selected mode entry supports. It then selects the path's stored rotation, or writes
        /// the first offered one into the path.
        /// </summary>
        private void InitRotation()
        {
            // Without bIsIDDCRotSupported, clone view shows rotation only for selector index 0 and
            // hides the group for the other paths. An empty loaded label text leaves the group's
            // visibility unchanged.
            if (false == ResolutionData.selTopology.bIsIDDCRotSupported && ResolutionData.selTopology.OpMode.IsClone)
            {
                if (comboDisplayDeviceSelector.SelectedIndex > 0)
                {
                    grpRotation.Visibility = Visibility.Hidden;
                }
                else
                {
                    lblRotation.Content = Utils.LoadResource("DisplayRotation");
                    if (!lblRotation.Content.Equals(""))
                        grpRotation.Visibility = Visibility.Visible;
                }
            }
            else
            {
                lblRotation.Content = Utils.LoadResource("DisplayRotation");
                if (!lblRotation.Content.Equals(""))
                    grpRotation.Visibility = Visibility.Visible;
            }

            comboRotation.IsEnabled = false;
            List<GfxUI.Resources.UserControls.DisplaySettingCustomComboBoxItem> _items = new List<GfxUI.Resources.UserControls.DisplaySettingCustomComboBoxItem>();
            _items.Clear();
            comboRotation.SelectedIndex = -1;
            
            // Lists supported rotations in Utils.RotationStrings order; only the four ROTATION_
            // cases add items.
            foreach (Utils.CIntStringPair sp in Utils.RotationStrings)
            {
                if (sp.IsSupported(ResolutionData.GraphicsModes.SortedModeList[comboResolutions.SelectedIndex].ModeInfo[comboRefreshRate.SelectedIndex].SupportedRotation))
                {
                    switch (sp.u32Value)
                    {
                        case (uint)ADL_DISPLAY_ROTATION.ROTATION_000:
                            {
                                // With bIsIDDCRotSupported in clone view, a later path is offered
                                // ROTATION_000 only while path 0 is at ROTATION_000 or
                                // ROTATION_180. For any other rotation of path 0, the option is
                                // left out.
                                if(ResolutionData.selTopology.bIsIDDCRotSupported && comboDisplayDeviceSelector.SelectedIndex > 0 && ResolutionData.selTopology.OpMode.IsClone)
                                {
                                    if(ResolutionData.selTopology.PathInfo[0].currentMode.U16Rotation != (int)ADL_DISPLAY_ROTATION.ROTATION_000 && (int)ADL_DISPLAY_ROTATION.ROTATION_180 != ResolutionData.selTopology.PathInfo[0].currentMode.U16Rotation)
                                    {
                                        // A continue inside the switch moves the foreach on to the
                                        // next rotation string without adding an item.
                                        continue;
                                    }
                                    _items.Add(new GfxUI.Resources.UserControls.DisplaySettingCustomComboBoxItem(sp.ToString(),"Images\\CMD_CMD2_[Orientation-_-Rotation]_MENU_ROT_ICO1.png", GfxUI.Resources.UserControls.GfxComboBoxItemPosition.Middle, sp));
                                    break;
                                }
                                _items.Add(new GfxUI.Resources.UserControls.DisplaySettingCustomComboBoxItem(sp.ToString(),"Images\\CMD_CMD2_[Orientation-_-Rotation]_MENU_ROT_ICO1.png", GfxUI.Resources.UserControls.GfxComboBoxItemPosition.Middle, sp));
                                break;
                            }
                        case (uint)ADL_DISPLAY_ROTATION.ROTATION_090:
                            {
                                _items.Add(new GfxUI.Resources.UserControls.DisplaySettingCustomComboBoxItem(sp.ToString(),"Images\\CMD_CMD2_[Orientation-_-Rotation]_MENU_ROT_ICO2.png", GfxUI.Resources.UserControls.GfxComboBoxItemPosition.Middle, sp));
                                break;
                            }
                        case (uint)ADL_DISPLAY_ROTATION.ROTATION_180:
                            {
                                _items.Add(new GfxUI.Resources.UserControls.DisplaySettingCustomComboBoxItem(sp.ToString(),"Images\\CMD_CMD2_[Orientation-_-Rotation]_MENU_ROT_ICO4.png", GfxUI.Resources.UserControls.GfxComboBoxItemPosition.Middle, sp));
                                break;
                            }
                        case (uint)ADL_DISPLAY_ROTATION.ROTATION_270:
                            {
                                _items.Add(new GfxUI.Resources.UserControls.DisplaySettingCustomComboBoxItem(sp.ToString(),"Images\\CMD_CMD2_[Orientation-_-Rotation]_MENU_ROT_ICO3.png", GfxUI.Resources.UserControls.GfxComboBoxItemPosition.Middle, sp));
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }
                }
            }
            if (_items.Count > 0)
            {
                comboRotation.IsEnabled = true;
                GfxUI.Resources.UserControls.DisplaySettingCustomComboBoxItem[] _arrayitems = _items.ToArray();
                // Same positioning as for scaling: the first item is Top and the last is Bottom,
                // and a single item ends as Bottom.
                _arrayitems[0].Position = GfxUI.Resources.UserControls.GfxComboBoxItemPosition.Top;
                _arrayitems[_arrayitems.Length - 1].Position = GfxUI.Resources.UserControls.GfxComboBoxItemPosition.Bottom;
                comboRotation.ItemsSource = _items;
                // The first item whose value equals the stored rotation is selected, and the loop
                // stops there.
                foreach (GfxUI.Resources.UserControls.DisplaySettingCustomComboBoxItem item in _items)
                {

                    int _value = Convert.ToInt32(((Utils.CIntStringPair)item.ItemObj).u32Value);
                    if (ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].currentMode.U16Rotation == _value)
                    {
                        comboRotation.SelectedItem = item;
                        break;
                    }
                }
                // The stored rotation is not offered, so the first offered rotation is written
                // into the path and selected, keeping the data and combo in step.
                if (comboRotation.SelectedIndex == -1)
                {
                    GfxUI.Resources.UserControls.DisplaySettingCustomComboBoxItem firstRotationItem = _items[0];
                    ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].currentMode.U16Rotation = Convert.ToUInt16(((Utils.CIntStringPair)firstRotationItem.ItemObj).u32Value);
                    comboRotation.SelectedIndex = 0;
                }

            }
            comboRotation.IsEnabled = true;
            ResolutionData.IsServiceReq = MODE_UPDATE_STATE.NO_UPDATE;
        }

        /// <summary>
        /// Refills the rate combo with every ModeInfo entry of the selected resolution, so the
        /// combo index equals the ModeInfo index. It then selects the entry matching the path's
        /// stored rate, or the first entry.
        /// </summary>
        private void InitRefreshRate()
        {
            // Clearing the selection first lets the rate handler see -1 and do nothing while the
            // list is rebuilt.
            comboRefreshRate.SelectedIndex = -1;
            try
            {
                comboRefreshRate.IsEnabled = false;
                comboRefreshRate.Items.Clear();
                for (int i = 0; i < ResolutionData.GraphicsModes.SortedModeList[comboResolutions.SelectedIndex].ModeInfo.Count; i++)
                {
                    // The items are the SupportedRefreshRate objects themselves; the rate handler
                    // wraps the selected one in CFuncScanRate.
                    comboRefreshRate.Items.Add(ResolutionData.GraphicsModes.SortedModeList[comboResolutions.SelectedIndex].ModeInfo[i].SupportedRefreshRate);
                }

                if (ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].currentMode.BInterlaceFlag)
                {
                    // For interlaced modes the lookup takes the interlaced entry of the stored
                    // rate.
                    comboRefreshRate.SelectedIndex = ResolutionData.GraphicsModes.SortedModeList[comboResolutions.SelectedIndex].ModeInfo.FindIndex(ModeInfo => ModeInfo.SupportedRefreshRate.u16RefreshRate == ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].currentMode.U16RefreshRate && ModeInfo.BIsInterlaced);

                }
                else
                {
                    // For a progressive stored mode, the first entry with an equal rate is taken
                    // whatever its interlace flag, so list order decides between equal rates.
                    comboRefreshRate.SelectedIndex = ResolutionData.GraphicsModes.SortedModeList[comboResolutions.SelectedIndex].ModeInfo.FindIndex(ModeInfo => ModeInfo.SupportedRefreshRate.u16RefreshRate == ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].currentMode.U16RefreshRate);
                }
                // No match: the first entry's rate is written into the path and selected. Its
                // interlace flag reaches the path through the rate handler.
                if (comboRefreshRate.SelectedIndex == -1)
                {
                    ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].currentMode.U16RefreshRate = ResolutionData.GraphicsModes.SortedModeList[comboResolutions.SelectedIndex].ModeInfo[0].SupportedRefreshRate.u16RefreshRate;
                    comboRefreshRate.SelectedIndex = 0;
                }

                comboRefreshRate.IsEnabled = true;
                ResolutionData.IsServiceReq = MODE_UPDATE_STATE.NO_UPDATE;
            }
            catch (Exception ex)
            {
                // A failure, such as an empty ModeInfo list making ModeInfo[0] throw or a
                // resolution index of -1, is only printed, and the combo stays disabled.
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds the colour depth combo from the selected entry's depth mask. ColorDepthOptions
        /// is kept parallel to the combo items, and the stored depth or the first option is
        /// selected.
        /// </summary>
        private void InitBPP()
        {
            UInt32 PixelFormats = ResolutionData.GraphicsModes.SortedModeList[comboResolutions.SelectedIndex].ModeInfo[comboRefreshRate.SelectedIndex].U16PixelDepth;
            ColorDepthOptions.Clear();
            comboColorDepth.Items.Clear();
            for (int i = 0; i < 4; i++)
            {
                if (0 != ((1 << i) & PixelFormats))
                {
                    ColorDepthOptions.Add(Convert.ToUInt16(4 << i));
                    // Each item is the bppFormat resource formatted with the depth under the
                    // current UI culture.
                    comboColorDepth.Items.Add(string.Format(System.Globalization.CultureInfo.CurrentUICulture, Utils.LoadResource("bppFormat"), Convert.ToUInt16(4 << i)));
                }
            }

            comboColorDepth.IsEnabled = true;
            comboColorDepth.SelectedIndex = ColorDepthOptions.IndexOf(ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].currentMode.U16PixelDepth);
            // An unoffered stored depth selects index 0. The depth handler then writes
            // ColorDepthOptions[0] into the path when the index changes.
            if (comboColorDepth.SelectedIndex == -1)
                comboColorDepth.SelectedIndex = 0;
            ResolutionData.IsServiceReq = MODE_UPDATE_STATE.NO_UPDATE;
        }
        #region Event Handlers

        /// <summary>
        /// Ignores a cleared selection. Otherwise it records the chosen path in the builder's
        /// DisplaySettings and refills the general page for that path.
        /// </summary>
        private void comboDisplayDeviceSelectorSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboDisplayDeviceSelector.SelectedIndex != -1)
            {
                wndParent.m_gfxFunc.m_builder.DisplaySettings.currentPath = (uint)comboDisplayDeviceSelector.SelectedIndex;
                InitResolutionControls(comboDisplayDeviceSelector.SelectedIndex);
                ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].EModeInfoType = CDisplayConfig.ModeInfoType.MODEINFOTYPE_3PIPEDISPLAYMODE;
                // A change still pending for another display stays pending for Apply.
            }
        }
        /// <summary>
        /// Writes the chosen resolution into the selected path, or into every path in clone view so
        /// all displays share it. It then refills the rate combo, which continues the chain.
        /// </summary>
        private void comboResolutionsSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboResolutions.SelectedIndex != -1)
            {
                if (ResolutionData.selTopology.OpMode.ViewType == eViewType.eCloneView)
                {
                    for (int iCounter = 0; iCounter < (ResolutionData.selTopology.U32NumOfPaths); iCounter++)
                    {
                        ResolutionData.selTopology.PathInfo[iCounter].currentMode.U16HzRes = ResolutionData.GraphicsModes.SortedModeList[comboResolutions.SelectedIndex].U16HzRes;
                        ResolutionData.selTopology.PathInfo[iCounter].currentMode.U16VtRes = ResolutionData.GraphicsModes.SortedModeList[comboResolutions.SelectedIndex].U16VtRes;
                    }
                }
                else
                {
                    ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].currentMode.U16HzRes = ResolutionData.GraphicsModes.SortedModeList[comboResolutions.SelectedIndex].U16HzRes;
                    ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].currentMode.U16VtRes = ResolutionData.GraphicsModes.SortedModeList[comboResolutions.SelectedIndex].U16VtRes;
                }
                InitRefreshRate();
            }
            // This follows InitRefreshRate, which resets IsServiceReq to NO_UPDATE; in the reverse
            // order a user change would not reach Apply. The request is made even when the index
            // became -1.
            if (!IsInternalUpdate)
            {
                // Enable Apply button
                ResolutionData.IsServiceReq = MODE_UPDATE_STATE.UPDATE_REQUEST;
            }
        }
        /// <summary>
        /// Same pattern for depth: the combo index picks from ColorDepthOptions, which InitBPP
        /// keeps aligned with the combo items.
        /// </summary>
        private void comboColorDepthSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboColorDepth.SelectedIndex != -1)
            {
                if (ResolutionData.selTopology.OpMode.ViewType == eViewType.eCloneView)
                {
                    for (int iCounter = 0; iCounter < (ResolutionData.selTopology.U32NumOfPaths); iCounter++)
                    {
                        ResolutionData.selTopology.PathInfo[iCounter].currentMode.U16PixelDepth = ColorDepthOptions[comboColorDepth.SelectedIndex];
                    }
                }
                else
                {
                    ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].currentMode.U16PixelDepth = ColorDepthOptions[comboColorDepth.SelectedIndex];
                }
            }
            if (!IsInternalUpdate)
            {
                // Enable Apply button
                ResolutionData.IsServiceReq = MODE_UPDATE_STATE.UPDATE_REQUEST;
            }
        }

        private void comboRefreshRateSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // An exception from the rebuilds is swallowed without output, leaving the rotation,
            // scaling and depth controls as far as they got.
            try
            {
                if (comboRefreshRate.SelectedIndex != -1)
                {
                    // Wraps the selected SupportedRefreshRate item to read its rate and interlace
                    // flag.
                    CFuncScanRate SelectedSR = new CFuncScanRate(comboRefreshRate.SelectedItem);
                    if ((ResolutionData.selTopology.OpMode.ViewType == eViewType.eCloneView))
                    {
                        for (int iCounter = 0; iCounter < (ResolutionData.selTopology.U32NumOfPaths); iCounter++)
                        {
                            // In clone view, only paths whose rate is still 0 take the selected
                            // rate; paths with a rate keep theirs.
                            if (ResolutionData.selTopology.PathInfo[iCounter].currentMode.U16RefreshRate == 0)
                            {
                                ResolutionData.selTopology.PathInfo[iCounter].currentMode.U16RefreshRate = SelectedSR.u16RefreshRate;
                            }

                        }
                    }

                    ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].currentMode.U16RefreshRate = SelectedSR.u16RefreshRate;
                    ResolutionData.selTopology.PathInfo[comboDisplayDeviceSelector.SelectedIndex].currentMode.BInterlaceFlag = SelectedSR.IsInterlaced;
                    // These rebuilds index SortedModeList and ModeInfo through the resolution and
                    // rate combos, both of which point at the new entry by now.
                    InitRotation();
                    InitScaling();
                    InitBPP();
                    // Each Init call above resets IsServiceReq, so the Apply request has to come
                    // after all three.
                    if (!IsInternalUpdate)
                    {
                        // Enable Apply button
                        ResolutionData.IsServiceReq = MODE_UPDATE_STATE.UPDATE_REQUEST;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Resolution, operating mode and devices

        /// <summary>
        /// Fills the general page for path index: the mode list of its device, the resolution
        /// (which cascades to refresh rate, rotation, scaling and depth), MBM and the per-device
        /// Resolution and RotationScaling entries. A current mode missing from the list is left to
        /// Fallbackmode. Filling the controls leaves the Apply request as it was.
        /// </summary>
        private void InitResolutionControls(int index)
        {
            // The caller's flag and request are saved. The refill below runs with IsInternalUpdate
            // set, so the resolution and depth handlers it raises do not request an Apply.
            bool bInternalUpdate = IsInternalUpdate;
            uint serviceReq = ResolutionData.IsServiceReq;
            IsInternalUpdate = true;
            try
            {
                Resolution = ResolutionData.Resolutions[index];
                RotationScaling = RotationScalingData.RotationScaling[index];
                CDevice device = ResolutionData.selTopology.PathInfo[index].TargetDevice;
                // Loads this path's device mode list into the shared ResolutionData.GraphicsModes.
                // From here on, every index used by the mode combos and by Fallbackmode refers to
                // this list.
                ResolutionData.getGraphicsModeList(ref device);

                comboResolutions.Items.Clear();
                for (int i = 0; i < ResolutionData.GraphicsModes.SortedModeList.Count; i++)
                {
                    // Items follow SortedModeList order, so the combo index is the list index.
                    // Each item is the ResolutionFormat resource with width and height.
                    comboResolutions.Items.Add(string.Format(System.Globalization.CultureInfo.CurrentUICulture, Utils.LoadResource("ResolutionFormat"), ResolutionData.GraphicsModes.SortedModeList[i].U16HzRes, ResolutionData.GraphicsModes.SortedModeList[i].U16VtRes));
                }
                int resolutionIndex = ResolutionData.GraphicsModes.FindXYResolutionIndex(ResolutionData.selTopology.PathInfo[index].currentMode.U16HzRes, ResolutionData.selTopology.PathInfo[index].currentMode.U16VtRes);
                if (-1 == resolutionIndex)
                {
                    Fallbackmode(index);
                }
                else
                {
                    comboResolutions.SelectedIndex = resolutionIndex;
                }

                // The MBM group needs both support in the data and a non-empty checkbox text.
                if (Resolution.MBMSettings.bSupported && !chkMBM.Content.Equals(""))
                {
                    grpMBM.Visibility = Visibility.Visible;
                    chkMBM.IsChecked = Resolution.MBMSettings.bEnabled;
                }
                else
                {
                    grpMBM.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            // Restored after the catch, so a failed refill still leaves the flag and request as
            // the caller had them.
            ResolutionData.IsServiceReq = serviceReq;
            IsInternalUpdate = bInternalUpdate;
        }

        /// <summary>
        /// Fills the multiple-displays page and the display selectors from the data read by
        /// InitDeviceControls, then the colour page, and takes the load-time colour snapshots.
        /// </summary>
        private void UpdateModeAndDevices()
        {
            // Order matters. FillActiveDevices sets the active count and path list through
            // SetActiveDevices, and FillDeviceCombos and FillDisplayDeviceSelector then read
            // those.
            FillOpModes();
            FillActiveDevices();
            FillDeviceCombos();
            FillDisplayDeviceSelector(false);
            ShowMonitorLayout();

            // The snapshots are taken only while still null, so later calls keep the first ones.
            if (null == backupColorData)
            {
                backupColorData = colorData.Clone();
            }
            if (null == LastcolorData)
            {
                LastcolorData = (CColorData)colorData.Clone();
            }
            if (null == wndColorPreview)
            {
                wndColorPreview = new GfxUI.ColorPreview.ColorPreviewWindow();
            }
            // Colour slots are filled in path order; the first empty slot ends the list, so the
            // combo index is the slot index.
            comboColorDeviceSelector.Items.Clear();
            // Each color slot's device id is turned into the display string used by the other
            // device selectors.
            for (int i = 0; i < colorData.colors.Length && null != colorData.colors[i].device && 0 != colorData.colors[i].device.U32DeviceID; i++)
            {
                comboColorDeviceSelector.Items.Add(Utils.GetDeviceDisplayStrings(colorData.colors[i].device.U32DeviceID));
            }
            // Colour controls are filled only when at least one slot holds a device.
            if (0 < comboColorDeviceSelector.Items.Count)
            {
                comboColorDeviceSelector.SelectedIndex = 0;
                InitColorControls();
            }
        }

        /// <summary>
        /// Lists the view types the driver offers (the same walk as the wizard's operating mode
        /// page) and selects the current one. Items go in through ItemsSource, which
        /// DisplaySettingComboBox walks.
        /// </summary>
        private void FillOpModes()
        {
            OpModeOptions.Clear();
            for (int index = 0; index < DeviceData.AvailableConfigs.AvailableViewTypesList.Count; index++)
            {
                uint viewType = (uint)DeviceData.AvailableConfigs.AvailableViewTypesList[index].ViewType;
                // A view type is listed once, and only when it has a display string.
                if (0 != Utils.GetOpModeDisplayString(viewType).Length && !OpModeOptions.Contains(viewType))
                {
                    OpModeOptions.Add(viewType);
                }
            }
            // Sorted ascending by numeric value. The combo items follow this order, so an
            // OpModeOptions index equals the combo index.
            OpModeOptions.Sort();

            List<GfxUI.Resources.UserControls.DisplaySettingCustomComboBoxItem> _items = new List<GfxUI.Resources.UserControls.DisplaySettingCustomComboBoxItem>();
            foreach (uint viewType in OpModeOptions)
            {
                // Single view gets one icon and every other view type gets another. ItemObj
                // carries the numeric view type, which the op mode handler converts back.
                string image = (eViewType.eSingleView == (eViewType)viewType) ? "Images\\CMD_CMD2_[Orientation-_-Rotation]_MENU_SPN_ICO5.png" : "Images\\CMD_CMD2_[Orientation-_-Rotation]_MENU_SPN_ICO2.png";
                _items.Add(new GfxUI.Resources.UserControls.DisplaySettingCustomComboBoxItem(Utils.GetOpModeDisplayString(viewType), image, GfxUI.Resources.UserControls.GfxComboBoxItemPosition.Middle, viewType));
            }
            comboDisplayOpMode.IsEnabled = (0 < _items.Count);
            if (0 < _items.Count)
            {
                // The first item is Top and the last is Bottom; with a single item both
                // assignments hit it and Bottom remains.
                _items[0].Position = GfxUI.Resources.UserControls.GfxComboBoxItemPosition.Top;
                _items[_items.Count - 1].Position = GfxUI.Resources.UserControls.GfxComboBoxItemPosition.Bottom;
            }
            comboDisplayOpMode.ItemsSource = _items;
            // -1 when the current view type is not offered, which leaves the combo with nothing
            // selected.
            comboDisplayOpMode.SelectedIndex = OpModeOptions.IndexOf((uint)ResolutionData.selTopology.OpMode.ViewType);
        }

        /// <summary>
        /// Lists the numbers of active displays the selected view type offers and selects the
        /// current one, or the first when the current one is not offered.
        /// </summary>
        private void FillActiveDevices()
        {
            ActiveDeviceOptions.Clear();
            cmbActiveDevices.Items.Clear();
            // Index of the selected view type in AvailableViewTypesList; -1 leaves the option list
            // empty.
            int k = DeviceData.AvailableConfigs.GetIndexOf(ResolutionData.selTopology.OpMode.ViewType);
            if (-1 != k)
            {
                for (int index = 0; index < DeviceData.AvailableConfigs.AvailableViewTypesList[k].AvailableViewsList.Count; index++)
                {
                    // Several views can share a display count, so each count is listed once.
                    if (-1 == ActiveDeviceOptions.IndexOf(DeviceData.AvailableConfigs.AvailableViewTypesList[k].AvailableViewsList[index].u16NActiveDevices))
                    {
                        ActiveDeviceOptions.Add(DeviceData.AvailableConfigs.AvailableViewTypesList[k].AvailableViewsList[index].u16NActiveDevices);
                    }
                }
            }
            ActiveDeviceOptions.Sort();
            foreach (ushort count in ActiveDeviceOptions)
            {
                cmbActiveDevices.Items.Add(count);
            }
            // Matches against DeviceData.CurConfig's count, not selTopology's, so a count set by
            // the active-devices handler survives this refill.
            int selected = ActiveDeviceOptions.IndexOf(DeviceData.CurConfig.OpMode.U16NActiveDevices);
            if (-1 == selected && 0 < ActiveDeviceOptions.Count)
            {
                selected = 0;
            }
            cmbActiveDevices.SelectedIndex = selected;
            if (-1 != selected)
            {
                // Also resizes selTopology's path list to the selected count.
                SetActiveDevices(ActiveDeviceOptions[selected]);
            }
            // The group is collapsed in single view or when its label text is empty.
            grpActiveDisplay.Visibility = (eViewType.eSingleView == ResolutionData.selTopology.OpMode.ViewType || lblActiveDisplays.Content.Equals("")) ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// Writes count into selTopology's op mode and path count and into CurConfig's op mode,
        /// then trims or extends PathInfo to match. With three paths and count 2, the last path is
        /// removed; with count 4, addPaths(1) adds one. Trimming works from the end, so lower paths
        /// keep their modes.
        /// </summary>
        private void SetActiveDevices(ushort count)
        {
            ResolutionData.selTopology.OpMode.U16NActiveDevices = count;
            ResolutionData.selTopology.U32NumOfPaths = count;
            DeviceData.CurConfig.OpMode.U16NActiveDevices = count;
            while (ResolutionData.selTopology.PathInfo.Count > count)
            {
                ResolutionData.selTopology.PathInfo.RemoveAt(ResolutionData.selTopology.PathInfo.Count - 1);
            }
            if (ResolutionData.selTopology.PathInfo.Count < count)
            {
                ResolutionData.selTopology.addPaths(Convert.ToUInt32(count - ResolutionData.selTopology.PathInfo.Count));
            }
        }

        /// <summary>
        /// Fills each role's combo with the devices that role can take in the views of the
        /// selected type and count (DeviceOptions[k] holds their ids in combo order), selects the
        /// configured device and copies it into the path.
        /// </summary>
        private void FillDeviceCombos()
        {
            // The three arrays are parallel by role index 0 to 3, matching DeviceOptions[k].
            ComboBox[] combos = { comboPrimaryDevice, comboSecondaryDevice, comboThirdDevice, comboFourthDevice };
            GroupBox[] groups = { grpPrimaryDevice, grpSecondaryDevice, grpThirdDevice, grpFourthDevice };
            Label[] labels = { lblPrimaryDevice, lblSecondaryDevice, lblThirdDevice, lblFourthDevice };
            int count = ResolutionData.selTopology.OpMode.U16NActiveDevices;

            for (int k = 0; k < combos.Length; k++)
            {
                DeviceOptions[k].Clear();
                combos[k].Items.Clear();
            }
            int viewTypeIndex = DeviceData.AvailableConfigs.GetIndexOf(ResolutionData.selTopology.OpMode.ViewType);
            if (-1 != viewTypeIndex)
            {
                // Finds the available views with the selected active count; -1 leaves every role's
                // options empty.
                int activeCountIndex = DeviceData.AvailableConfigs.AvailableViewTypesList[viewTypeIndex].GetIndexOf((ushort)count);
                if (-1 != activeCountIndex)
                {
                    foreach (var view in DeviceData.AvailableConfigs.AvailableViewTypesList[viewTypeIndex].AvailableViewsList[activeCountIndex].ViewList)
                    {
                        // Role k takes the device at position k of each view. Roles at or past
                        // count, or past the four combos, are not filled.
                        for (int k = 0; k < count && k < combos.Length; k++)
                        {
                            if (!DeviceOptions[k].Contains(view.Devices[k].U32DeviceID))
                            {
                                DeviceOptions[k].Add(view.Devices[k].U32DeviceID);
                            }
                        }
                    }
                }
            }
            for (int k = 0; k < combos.Length; k++)
            {
                // Sorting ascending fixes the combo order, and DeviceSelectionChanged maps a combo
                // index back to an id through DeviceOptions[role].
                DeviceOptions[k].Sort();
                foreach (uint id in DeviceOptions[k])
                {
                    combos[k].Items.Add(Utils.GetDeviceDisplayStrings(id));
                }
                if (k < count)
                {
                    // Path k's target takes the configured device even when it is not among the
                    // options; the combo then shows no selection (-1).
                    ResolutionData.selTopology.PathInfo[k].TargetDevice.U32DeviceID = DeviceData.CurConfig.ConfigElements.Devices[k].U32DeviceID;
                    combos[k].SelectedIndex = DeviceOptions[k].IndexOf(DeviceData.CurConfig.ConfigElements.Devices[k].U32DeviceID);
                }
                // Roles beyond the active count, or with empty label text, are collapsed.
                groups[k].Visibility = (k < count && !labels[k].Content.Equals("")) ? Visibility.Visible : Visibility.Collapsed;
            }
            // The fifth and sixth device groups are collapsed on every fill.
            grpFifthDevice.Visibility = Visibility.Collapsed;
            grpSixthDevice.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Lists the paths in the general page's display selector and selects the current path,
        /// which fills the resolution controls. After a topology change every path first gets a
        /// valid mode through Fallbackmode.
        /// </summary>
        private void FillDisplayDeviceSelector(bool bFallback)
        {
            comboDisplayDeviceSelector.Items.Clear();
            // One item per path in path order, so a selector index is a path index.
            for (int i = 0; i < ResolutionData.selTopology.U32NumOfPaths; i++)
            {
                comboDisplayDeviceSelector.Items.Add(Utils.GetDeviceDisplayStrings(ResolutionData.selTopology.PathInfo[i].TargetDevice.U32DeviceID));
            }
            if (bFallback)
            {
                // Each path is selected before Fallbackmode(i). That way the selector's handler
                // has loaded that path's mode list, and Fallbackmode's reads of the selector index
                // refer to path i.
                for (int i = 0; i < comboDisplayDeviceSelector.Items.Count; i++)
                {
                    comboDisplayDeviceSelector.SelectedIndex = i;
                    Fallbackmode(i);
                }
            }
            int path = (int)dspSettings.currentPath;
            // A saved path past the end falls back to path 0. For example, with currentPath 2
            // after the count drops from 3 to 2, 2 is not below 2, so path 0 is selected.
            comboDisplayDeviceSelector.SelectedIndex = (path < comboDisplayDeviceSelector.Items.Count) ? path : 0;
        }

        /// <summary>
        /// The monitor tiles are only meaningful in extended view.
        /// </summary>
        private void ShowMonitorLayout()
        {
            // Besides extended view, the positioning label must have text. InitMonitors runs only
            // when the group is shown.
            if (eViewType.eExtendedView == ResolutionData.selTopology.OpMode.ViewType && !lblPositioning.Content.Equals(""))
            {
                grpPositionBox.Visibility = Visibility.Visible;
                InitMonitors();
            }
            else
            {
                grpPositionBox.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// After a user change of view type, display count or device: makes the configuration
        /// valid around the device in slot source, rebuilds the page from it, gives every path a
        /// valid mode and marks display and device data for Apply.
        /// </summary>
        private void UpdateTopology(ushort source)
        {
            bool bInternalUpdate = IsInternalUpdate;
            // While the flag is set, the SelectionChanged handlers raised by refilled combos
            // neither start another topology update nor request Apply.
            IsInternalUpdate = true;
            try
            {
                // FillActiveDevices runs before MakeConfigValid, so CurConfig's count and the path
                // list already fit the view type being validated.
                FillActiveDevices();
                DeviceData.AvailableConfigs.MakeConfigValid(ref DeviceData.CurConfig, source);
                FillDeviceCombos();
                FillDisplayDeviceSelector(true);
                ShowMonitorLayout();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            IsInternalUpdate = bInternalUpdate;
            // These are set after the flag is restored and the refill has run, because the Init
            // methods reset ResolutionData.IsServiceReq to NO_UPDATE along the way. They are set
            // even when the refill threw.
            ResolutionData.IsServiceReq = MODE_UPDATE_STATE.UPDATE_REQUEST;
            DeviceData.IsServiceReq = MODE_UPDATE_STATE.UPDATE_REQUEST;
            UpdateDirtyBitForDisplayProfiles(true);
        }

        private void comboDisplayOpModeSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignored during refills, and when the combo has no selected item.
            if (IsInternalUpdate || null == comboDisplayOpMode.SelectedItem)
            {
                return;
            }
            eViewType viewType = (eViewType)Convert.ToUInt32(((GfxUI.Resources.UserControls.DisplaySettingCustomComboBoxItem)comboDisplayOpMode.SelectedItem).ItemObj);
            ResolutionData.selTopology.OpMode.ViewType = viewType;
            // The view type goes into both selTopology and CurConfig, so FillActiveDevices and
            // MakeConfigValid see the same value.
            DeviceData.CurConfig.OpMode.ViewType = viewType;
            // Slot 0 is passed as the slot whose device the validation keeps.
            UpdateTopology(0);
        }

        private void cmbActiveDevicesSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsInternalUpdate || -1 == cmbActiveDevices.SelectedIndex)
            {
                return;
            }
            // CurConfig's count is updated here, so the FillActiveDevices call inside
            // UpdateTopology selects the user's count rather than the old one.
            SetActiveDevices(ActiveDeviceOptions[cmbActiveDevices.SelectedIndex]);
            UpdateTopology(0);
        }

        /// <summary>
        /// The four role handlers differ only in role index and combo.
        /// </summary>
        private void comboPrimaryDevice_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DeviceSelectionChanged(0, comboPrimaryDevice);
        }

        private void comboSecondaryDevice_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DeviceSelectionChanged(1, comboSecondaryDevice);
        }

        private void comboThirdDevice_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DeviceSelectionChanged(2, comboThirdDevice);
        }

        private void comboFourthDevice_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DeviceSelectionChanged(3, comboFourthDevice);
        }

        /// <summary>
        /// Puts the chosen device in role; a role that already had it takes this role's old device
        /// (as in the wizard), then the configuration is made valid keeping the chosen device.
        /// </summary>
        private void DeviceSelectionChanged(int role, ComboBox combo)
        {
            // Ignored during refills and when the combo is cleared.
            if (IsInternalUpdate || -1 == combo.SelectedIndex)
            {
                return;
            }
            // The combo index maps to a device id through DeviceOptions[role], which shares the
            // combo's sorted order.
            uint deviceId = DeviceOptions[role][combo.SelectedIndex];
            // Swap step. With role 0 holding A and role 1 holding B, choosing B for role 0 gives
            // role 1 A and role 0 B. Only the first other active role holding the id is changed.
            for (int i = 0; i < DeviceData.CurConfig.OpMode.U16NActiveDevices; i++)
            {
                if (i != role && DeviceData.CurConfig.ConfigElements.Devices[i].U32DeviceID == deviceId)
                {
                    DeviceData.CurConfig.ConfigElements.Devices[i].U32DeviceID = DeviceData.CurConfig.ConfigElements.Devices[role].U32DeviceID;
                    break;
                }
            }
            DeviceData.CurConfig.ConfigElements.Devices[role].U32DeviceID = deviceId;
            UpdateTopology((ushort)role);
        }
        #endregion
    }
}
