/*
 * Holds advanced HDMI and TV output settings as plain data that can be copied.
 * CAdvancedHDMISettings keeps four scalar values. CAdvancedTVSettings extends TVParam with a flag
 * word and a set of Utils.Values fields. Each Clone builds a new instance with the default
 * constructor and then sets only the members it lists, so any member left off a list keeps the
 * value a fresh instance has.
 */
using System;
using ServiceLibrary;

namespace GfxUI
{
    public class CAdvancedHDMISettings : ICloneable
    {
        public CAdvancedHDMISettings() { }
        public object Clone()
        {
            // All four properties are value types (uint and bool), so the copy shares nothing with
            // the source. A new field stays at its default in copies unless it is added to this
            // initializer.
            return new CAdvancedHDMISettings() { ITContent = ITContent, PictureAspectRatio = PictureAspectRatio, QuantizationRange = QuantizationRange, Flags = Flags };
        }
        /// <summary>
        /// The flag word is stored and returned unchanged. Neither this class nor Clone reads or
        /// checks its bits.
        /// </summary>
        private UInt32 _uiFlags;
        private bool _bITContent;
        private UInt32 _uiQuantizationRange;
        private UInt32 _uiPictureAspectRatio;
        public UInt32 Flags
        {
            get { return _uiFlags; }
            set { _uiFlags = value; }
        }
        public bool ITContent
        {
            get { return _bITContent; }
            set { _bITContent = value; }
        }
        public UInt32 QuantizationRange
        {
            get { return _uiQuantizationRange; }
            set { _uiQuantizationRange = value; }
        }
        public UInt32 PictureAspectRatio
        {
            get { return _uiPictureAspectRatio; }
            set { _uiPictureAspectRatio = value; }
        }
    }

    public class CAdvancedTVSettings : TVParam, ICloneable
    {
        public CAdvancedTVSettings() { }
        public object Clone()
        {
            // Calls Clone on each Utils.Values field and casts the result back, so every field of
            // the copy holds the object that call returns. Members inherited from TVParam are not
            // set here, so they keep the values a new CAdvancedTVSettings has.
            return new CAdvancedTVSettings()
            {
                AdvancedAdaptiveFlickerFilter = (Utils.Values)AdvancedAdaptiveFlickerFilter.Clone(),
                AdvancedFlickerFilter = (Utils.Values)AdvancedFlickerFilter.Clone(),
                BasicFlicker = (Utils.Values)BasicFlicker.Clone(),
                Brightness = (Utils.Values)Brightness.Clone(),
                Chroma = (Utils.Values)Chroma.Clone(),
                Composite = (Utils.Values)Composite.Clone(),
                Contrast = (Utils.Values)Contrast.Clone(),
                DotCrawl = (Utils.Values)DotCrawl.Clone(),
                HDRGB = (Utils.Values)HDRGB.Clone(),
                HDTV = (Utils.Values)HDTV.Clone(),
                HorizontalPosition = (Utils.Values)HorizontalPosition.Clone(),
                HorizontalSize = (Utils.Values)HorizontalSize.Clone(),
                Hue = (Utils.Values)Hue.Clone(),
                Luma = (Utils.Values)Luma.Clone(),
                RGB = (Utils.Values)RGB.Clone(),
                Saturation = (Utils.Values)Saturation.Clone(),
                Sharpness = (Utils.Values)Sharpness.Clone(),
                Tilt = (Utils.Values)Tilt.Clone(),
                VerticalPosition = (Utils.Values)VerticalPosition.Clone(),
                VerticalSize = (Utils.Values)VerticalSize.Clone(),
                YC = (Utils.Values)YC.Clone(),
                Flags=Flags
            };
        }
        /// <summary>
        /// A raw 32-bit flag word, copied as a plain value by Clone.
        /// </summary>
        private UInt32 _uiFlags;
        public UInt32 Flags
        {
            get { return _uiFlags; }
            set { _uiFlags = value; }
        }
        /// <summary>
        /// Each field starts as its own new Utils.Values, so Clone can call Clone on it without a
        /// null check. Because the fields are public, any of them can be reassigned, and assigning
        /// null makes Clone throw NullReferenceException.
        /// </summary>
        public Utils.Values Brightness = new Utils.Values();
        public Utils.Values Contrast = new Utils.Values();
        public Utils.Values Tilt = new Utils.Values();
        public Utils.Values HorizontalSize = new Utils.Values();
        public Utils.Values VerticalSize = new Utils.Values();
        public Utils.Values HorizontalPosition = new Utils.Values();
        public Utils.Values VerticalPosition = new Utils.Values();
        public Utils.Values BasicFlicker = new Utils.Values();
        public Utils.Values Saturation = new Utils.Values();
        public Utils.Values Chroma = new Utils.Values();
        public Utils.Values Hue = new Utils.Values();
        public Utils.Values Luma = new Utils.Values();
        public Utils.Values Sharpness = new Utils.Values();
        public Utils.Values AdvancedAdaptiveFlickerFilter = new Utils.Values();
        public Utils.Values AdvancedFlickerFilter = new Utils.Values();
        public Utils.Values DotCrawl = new Utils.Values();
        public Utils.Values RGB = new Utils.Values();
        public Utils.Values HDTV = new Utils.Values();
        public Utils.Values YC = new Utils.Values();
        public Utils.Values HDRGB = new Utils.Values();
        public Utils.Values Composite = new Utils.Values();
    }
}
