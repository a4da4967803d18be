/*
 * Groups a system config, a topology, a Preferences object and three four-slot arrays, each
 * created at construction.
 */
using ServiceLibrary;

namespace GfxUI
{
    public class CBackUpDisplayData
    {
        public CDisplayConfig.CSystemConfig BackUpSysConfig = new CDisplayConfig.CSystemConfig();
        public CDisplayConfig.CTopology BackupTopology = new CDisplayConfig.CTopology();
        public CheckBoxFeature[] MBMSettings = new CheckBoxFeature[4];
        public CheckBoxFeature [] COLORIMETRYSettings = new CheckBoxFeature [4];
        public bool [] isXvycc = new bool [4];

        public Preferences bck_Preferences = new Preferences();

        public CBackUpDisplayData()
        {
            // Fills all four slots so no array entry is null. Valid indexes are 0 to 3, and
            // isXvycc starts false in every slot.
            for (int i = 0; i < 4; i++)
            {
                MBMSettings [i] = new CheckBoxFeature ();
                COLORIMETRYSettings [i] = new CheckBoxFeature ();
                isXvycc [i] = false;
            }
        }
    }
}
