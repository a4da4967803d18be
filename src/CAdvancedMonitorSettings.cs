/*
 * Holds one adjustable value per monitor control on top of the MCCS base: brightness, geometry,
 * color gain and black level, saturation, hue, keystone and gamma. It also holds a list of color
 * temperature names and three degauss and factory-default capability fields. Each control is a
 * Utils.Values object created by its field initializer, so a new instance has no null controls.
 * Clone builds a separate copy: it clones every Values field, copies each color temperature string
 * into the new list and copies the three capability fields by value. Edits to the copy's Values
 * objects or list therefore do not reach the original's.
 */
using System;
using System.Collections.Generic;
using ServiceLibrary;

namespace GfxUI
{
    public class CAdvancedMonitorSettings : MCCS, ICloneable
    {
        /// <summary>
        /// This is a uint rather than a bool, so it can hold values other than zero or one; Clone
        /// copies the number unchanged.
        /// </summary>
        private uint _uiIsDegaussRequired;
        private bool _bIsDegaussSupported;
        private bool _bisFactDefSupported;

        public uint IsDegaussRequired
        {
            get { return _uiIsDegaussRequired; }
            set { _uiIsDegaussRequired = value; }
        }

        public bool IsDegaussSupported
        {
            get { return _bIsDegaussSupported; }
            set { _bIsDegaussSupported = value; }
        }

        public bool IsFactDefSupported
        {
            get { return _bisFactDefSupported; }
            set { _bisFactDefSupported = value; }
        }

        /// <summary>
        /// Returns object to satisfy ICloneable, so callers cast the result back to
        /// CAdvancedMonitorSettings. Members inherited from MCCS are not assigned here, so the copy
        /// has whatever the base sets up for a new instance.
        /// </summary>
        public object Clone()
        {
            CAdvancedMonitorSettings AdvMonitorSettings = new CAdvancedMonitorSettings();
            // Each Values field must be non-null here: a field set to null makes this call throw a
            // NullReferenceException, and no copy is returned. The cast assumes Values.Clone
            // returns a Utils.Values.
            AdvMonitorSettings.Brightness = (Utils.Values)this.Brightness.Clone();
            AdvMonitorSettings.Contrast = (Utils.Values)this.Contrast.Clone();
            AdvMonitorSettings.Tilt = (Utils.Values)this.Tilt.Clone();
            AdvMonitorSettings.HorizontalSize = (Utils.Values)this.HorizontalSize.Clone();
            AdvMonitorSettings.HorizontalPosition = (Utils.Values)this.HorizontalPosition.Clone();
            AdvMonitorSettings.VerticalPosition = (Utils.Values)this.VerticalPosition.Clone();
            AdvMonitorSettings.VerticalSize = (Utils.Values)this.VerticalSize.Clone();
            AdvMonitorSettings.VideoBlackBlue = (Utils.Values)this.VideoBlackBlue.Clone();
            AdvMonitorSettings.VideoBlackGreen = (Utils.Values)this.VideoBlackGreen.Clone();
            AdvMonitorSettings.VideoBlackRed = (Utils.Values)this.VideoBlackRed.Clone();
            AdvMonitorSettings.VideoGainBlue = (Utils.Values)this.VideoGainBlue.Clone();
            AdvMonitorSettings.VideoGainGreen = (Utils.Values)this.VideoGainGreen.Clone();
            AdvMonitorSettings.VideoGainRed = (Utils.Values)this.VideoGainRed.Clone();
            AdvMonitorSettings.Trapezoid = (Utils.Values)this.Trapezoid.Clone();
            AdvMonitorSettings.Focus = (Utils.Values)this.Focus.Clone();
            AdvMonitorSettings.MisconvergenceHorizontal = (Utils.Values)this.MisconvergenceHorizontal.Clone();
            AdvMonitorSettings.MisconvergenceVertical = (Utils.Values)this.MisconvergenceVertical.Clone();
            AdvMonitorSettings.Parallelogram = (Utils.Values)this.Parallelogram.Clone();
            AdvMonitorSettings.PincushionHorizontal = (Utils.Values)this.PincushionHorizontal.Clone();
            AdvMonitorSettings.PincushionHorizontalBalance = (Utils.Values)this.PincushionHorizontalBalance.Clone();
            AdvMonitorSettings.PincushionVertical = (Utils.Values)this.PincushionVertical.Clone();
            AdvMonitorSettings.PincushionVerticalBalance = (Utils.Values)this.PincushionVerticalBalance.Clone();
            AdvMonitorSettings.SaturationBlue = (Utils.Values)this.SaturationBlue.Clone();
            AdvMonitorSettings.SaturationCyan = (Utils.Values)this.SaturationCyan.Clone();
            AdvMonitorSettings.SaturationGreen = (Utils.Values)this.SaturationGreen.Clone();
            AdvMonitorSettings.SaturationMagenta = (Utils.Values)this.SaturationMagenta.Clone();
            AdvMonitorSettings.SaturationRed = (Utils.Values)this.SaturationRed.Clone();
            AdvMonitorSettings.LinearityHorizontal = (Utils.Values)this.LinearityHorizontal.Clone();
            AdvMonitorSettings.LinearityHorizontalBalance = (Utils.Values)this.LinearityHorizontalBalance.Clone();
            AdvMonitorSettings.LinearityVertical = (Utils.Values)this.LinearityVertical.Clone();
            AdvMonitorSettings.LinearityVerticalBalance = (Utils.Values)this.LinearityVerticalBalance.Clone();
            AdvMonitorSettings.SaturationYellow = (Utils.Values)this.SaturationYellow.Clone();
            AdvMonitorSettings.HueBlue = (Utils.Values)this.HueBlue.Clone();
            AdvMonitorSettings.HueGreen = (Utils.Values)this.HueGreen.Clone();
            AdvMonitorSettings.HueRed = (Utils.Values)this.HueRed.Clone();
            AdvMonitorSettings.HueYellow = (Utils.Values)this.HueYellow.Clone();
            AdvMonitorSettings.HueMagenta = (Utils.Values)this.HueMagenta.Clone();
            AdvMonitorSettings.HueCyan = (Utils.Values)this.HueCyan.Clone();
            AdvMonitorSettings.KeystoneHorizontal = (Utils.Values)this.KeystoneHorizontal.Clone();
            AdvMonitorSettings.KeystoneVertical = (Utils.Values)this.KeystoneVertical.Clone();
            AdvMonitorSettings.Gamma = (Utils.Values)this.Gamma.Clone();
            // The new object's list comes from its initializer and is empty, so clearing it leaves
            // the copy holding exactly this instance's entries, in the same order.
            AdvMonitorSettings.ColorTempList.Clear();
            foreach (string s in this.ColorTempList)
            {
                // string.Copy gives the copy its own string instances; a null entry in the source
                // list would make string.Copy throw ArgumentNullException.
                AdvMonitorSettings.ColorTempList.Add(string.Copy(s));
            }
            // The three capability values are value types, so direct assignment already makes them
            // independent of the original.
            AdvMonitorSettings.IsDegaussRequired = this.IsDegaussRequired;
            AdvMonitorSettings.IsDegaussSupported = this.IsDegaussSupported;
            AdvMonitorSettings.IsFactDefSupported = this.IsFactDefSupported;
            return AdvMonitorSettings;
        }
        /// <summary>
        /// Every control below gets its own Values instance here. A new control field must also be
        /// cloned in Clone, or the copy keeps its initializer's new Values instead of this
        /// instance's data.
        /// </summary>
        public Utils.Values Brightness = new Utils.Values();
        public Utils.Values Contrast = new Utils.Values();
        public Utils.Values Tilt = new Utils.Values();
        public Utils.Values HorizontalSize = new Utils.Values();
        public Utils.Values VerticalSize = new Utils.Values();
        public Utils.Values VerticalPosition = new Utils.Values();
        public Utils.Values HorizontalPosition = new Utils.Values();
        public Utils.Values VideoGainRed = new Utils.Values();
        public Utils.Values VideoGainGreen = new Utils.Values();
        public Utils.Values VideoGainBlue = new Utils.Values();
        public Utils.Values VideoBlackRed = new Utils.Values();
        public Utils.Values VideoBlackGreen = new Utils.Values();
        public Utils.Values VideoBlackBlue = new Utils.Values();
        public Utils.Values Parallelogram = new Utils.Values();
        public Utils.Values Trapezoid = new Utils.Values();
        public Utils.Values Focus = new Utils.Values();
        public Utils.Values MisconvergenceHorizontal = new Utils.Values();
        public Utils.Values MisconvergenceVertical = new Utils.Values();
        public Utils.Values PincushionHorizontal = new Utils.Values();
        public Utils.Values PincushionHorizontalBalance = new Utils.Values();
        public Utils.Values PincushionVertical = new Utils.Values();
        public Utils.Values PincushionVerticalBalance = new Utils.Values();
        public Utils.Values LinearityHorizontal = new Utils.Values();
        public Utils.Values LinearityHorizontalBalance = new Utils.Values();
        public Utils.Values LinearityVertical = new Utils.Values();
        public Utils.Values LinearityVerticalBalance = new Utils.Values();
        public Utils.Values SaturationBlue = new Utils.Values();
        public Utils.Values SaturationGreen = new Utils.Values();
        public Utils.Values SaturationRed = new Utils.Values();
        public Utils.Values SaturationYellow = new Utils.Values();
        public Utils.Values SaturationMagenta = new Utils.Values();
        public Utils.Values SaturationCyan = new Utils.Values();
        public Utils.Values HueBlue= new Utils.Values();
        public Utils.Values HueGreen = new Utils.Values();
        public Utils.Values HueRed = new Utils.Values();
        public Utils.Values HueYellow = new Utils.Values();
        public Utils.Values HueMagenta = new Utils.Values();
        public Utils.Values HueCyan = new Utils.Values();
        public Utils.Values KeystoneHorizontal = new Utils.Values();
        public Utils.Values KeystoneVertical = new Utils.Values();
        public Utils.Values Gamma = new Utils.Values();
        /// <summary>
        /// Starts empty; Clone rebuilds it entry by entry, so the copy keeps the same order.
        /// </summary>
        public List<string> ColorTempList = new List<string>() ;

    }
}
