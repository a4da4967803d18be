using System;

namespace GfxUI
{
    /// <summary>
    /// Holds 3D settings as pairs of uint values, a current value (Val) and a default (Def), for
    /// the basic, vertex processing, texture quality, anisotropic and VSync settings. Clone makes a
    /// shallow member-wise copy. Setting D3DInstance stores the object and raises StatesChanged
    /// with it.
    /// </summary>
    public class ThreeDSettings : FuncBaseClass, ICloneable
    {
        public delegate void StateChangedDelegate(object aService);
        private StateChangedDelegate _StatesChanged;
        public event StateChangedDelegate StatesChanged
        {
            add { _StatesChanged += value; }
            remove { _StatesChanged -= value; }
        }
        public object Clone()
        {
            // MemberwiseClone copies every uint field by value and shares the reference fields.
            // The copy gets the same delegate, so it notifies the subscribers attached at clone
            // time, but later subscriptions to one object do not reach the other because delegates
            // are immutable. The stored D3D instance is the same object in both.
            return this.MemberwiseClone();
        }
        /// <summary>
        /// Each setting is a Val/Def pair of uint fields, and none of the accessors range-check or
        /// compare the two.
        /// </summary>
        private uint _i32BasicVal;
        public uint I32BasicVal
        {
            get { return _i32BasicVal; }
            set { _i32BasicVal = value; }
        }
        private uint _i32BasicDef;
        public uint I32BasicDef
        {
            get { return _i32BasicDef; }
            set { _i32BasicDef = value; }
        }
        private uint _i32VertexProcessingVal;
        public uint I32VertexProcessingVal
        {
            get { return _i32VertexProcessingVal; }
            set { _i32VertexProcessingVal = value; }
        }
        private uint _i32VertexProcessingDef;
        public uint I32VertexProcessingDef
        {
            get { return _i32VertexProcessingDef; }
            set { _i32VertexProcessingDef = value; }
        }
        private uint _i32TextureQualityVal;
        public uint I32TextureQualityVal
        {
            get { return _i32TextureQualityVal; }
            set { _i32TextureQualityVal = value; }
        }
        private uint _i32TextureQualityDef;
        public uint I32TextureQualityDef
        {
            get { return _i32TextureQualityDef; }
            set { _i32TextureQualityDef = value; }
        }
        private uint _i32AnisotropicVal; 
        public uint I32AnisotropicVal
        {
            get { return _i32AnisotropicVal; }
            set { _i32AnisotropicVal = value; }
        }
        private uint _i32AnisotropicDef;
        public uint I32AnisotropicDef
        {
            get { return _i32AnisotropicDef; }
            set { _i32AnisotropicDef = value; }
        }
        private uint _i32VSyncVal;
        public uint I32VSyncVal
        {
            get { return _i32VSyncVal; }
            set { _i32VSyncVal = value; }
        }
        private uint _i32VSyncDef;
        public uint I32VSyncDef
        {
            get { return _i32VSyncDef; }
            set { _i32VSyncDef = value; }
        }
        private object _d3dInstance;
        public object D3DInstance
        {
            // As with the other StatesChanged setters, a subscriber must be attached first, or
            // invoking the null delegate throws NullReferenceException after the value is stored.
            set { _d3dInstance = value; _StatesChanged(_d3dInstance); }
        }
    }
}
