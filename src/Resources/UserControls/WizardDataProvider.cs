using ServiceLibrary;

namespace GfxUI.Resources.UserControls
{
    /// <summary>
    /// Data the newer wizard pages share: the main window's display data (through wiz_gfxfunc) and
    /// the topology they edit. The wizard window fills both when it starts.
    /// </summary>
    public class WizardDataProvider
    {
        /// <summary>
        /// Set by a page just before it sends its configuration to the driver.
        /// </summary>
        public static bool bApplyWizard = false;
        public gfxFunc wiz_gfxfunc;
        public CDisplayConfig.CTopology wizselTopology = new CDisplayConfig.CTopology();
    }
}
