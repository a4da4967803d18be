/*
 * Extends ColorInfo with three service-request words and a Clone that copies color state depending
 * on which features are supported. Clone always copies the three request words, both support
 * switches and the selected color, and gives the copy a new GammaRamp. The device, gamma,
 * brightness, contrast and ramp are cloned only when gamma is supported, and hue and saturation
 * only when HLS is supported. Gamut expansion is cloned only when it is present.
 */
using ServiceLibrary;
using System;

namespace GfxUI
{
    public class CColor : ColorInfo, ICloneable
    {
        /// <summary>
        /// Red is 0, Green is 1 and Blue is 2, so NumColors equals 3, the count of channels listed
        /// before it.
        /// </summary>
        public enum Colors
        {
            Red,
            Green,
            Blue,
            NumColors
        }
        public const int GAMUTEXPANSIONDEFAULT = 5;

        private uint _isServiceReq;
        public uint IsServiceReq
        {
            get { return _isServiceReq; }
            set { _isServiceReq = value; }
        }
        private uint _isHLSServiceReq;
        public uint IsHLSServiceReq
        {
            get { return _isHLSServiceReq; }
            set { _isHLSServiceReq = value; }
        }
        private uint _isWGServiceReq;
        public uint IsWGServiceReq
        {
            get { return _isWGServiceReq; }
            set { _isWGServiceReq = value; }
        }
        public object Clone()
        {
            CColor clone = new CColor();
            // A new ramp is assigned first so the copy has one even when gamma is unsupported. The
            // gamma branch below replaces it with a clone of the source ramp.
            clone.gammaRamp = new GammaRamp();
            clone.IsServiceReq = this.IsServiceReq;
            clone.IsHLSServiceReq = this.IsHLSServiceReq;
            clone.IsWGServiceReq = this.IsWGServiceReq;
            clone.bGammaSupport = this.bGammaSupport;
            clone.bHLSSupport = this.bHLSSupport;
            clone.selectedColor = this.selectedColor;

            // When bGammaSupport is true, device, Gamma, Brightness, Contrast and gammaRamp must
            // all be non-null, or Clone throws NullReferenceException. When it is false, these
            // members keep whatever a new CColor holds.
            if (this.bGammaSupport)
            {
                clone.device = (CDevice)this.device.Clone();
                clone.Gamma = (ColorFeature)this.Gamma.Clone();
                clone.Brightness = (ColorFeature)this.Brightness.Clone();
                clone.Contrast = (ColorFeature)this.Contrast.Clone();
                clone.gammaRamp = (GammaRamp)this.gammaRamp.Clone();
            }

            // Hue and Saturation are copied only under bHLSSupport, and they must be non-null when
            // it is set.
            if (this.bHLSSupport)
            {
                clone.Hue = (ColorFeature)this.Hue.Clone();
                clone.Saturation = (ColorFeature)this.Saturation.Clone();
            }
            // A null gamut expansion is left as the new instance has it instead of being cloned.
            if (this.gamutExpansion != null)
            {
                clone.gamutExpansion = (GamutExpansion)this.gamutExpansion.Clone();
            }
            return clone;
        }
    }
}
