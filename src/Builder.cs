/*
 * Holds one new instance of each settings and profile object as public fields, so one Builder
 * carries a full set of display, 3D, power, media, hotkey, profile and preference state.
 */
namespace GfxUI
{
    public class Builder
    {
        public DisplaySettings DisplaySettings = new DisplaySettings();
        public ThreeDSettings myThreeD = new ThreeDSettings();
        /// <summary>
        /// Power settings are kept twice, as separate instances for the DC and AC fields.
        /// </summary>
        public CPower powerSettingsDC = new CPower();
        public CPower powerSettingsAC = new CPower();
        public CInformation infoSettings = new CInformation();
        public CMediaSettings mediaSettingsInstance = new CMediaSettings();
        public HotKeySettings hkeySettings = new HotKeySettings();
        public CAdvancedDisplaySettings advancedDisplaySettings = new CAdvancedDisplaySettings();
        public CProfilesData profilesData = new CProfilesData();
        public CProfilesList profilesList = new CProfilesList();
        public Preferences preferences = new Preferences();
        
        public Builder()
        {
        }
        
        
        
    }
}
