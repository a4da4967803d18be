using System;
using System.Globalization;
using GfxUI;
using Xunit;

namespace GfxUI.Tests
{
    /// <summary>
    /// Start-up rules of the program that run without WPF: the shipped texts and the two registry
    /// values the mode dialog and the main window share.
    /// </summary>
    [Collection("stand-in")]
    public class StartTests
    {
        // The main window matches the mode combo back by text, reads the font sizes as numbers
        // and switches to the narrow layout for any ControlPanelWidth text.
        [Fact]
        public void ShippedTexts_HaveTheFormsTheMainWindowParses()
        {
            string basic = Utils.LoadResource("BasicApplicationMode");
            string advanced = Utils.LoadResource("AdvancedApplicationMode");
            string wizard = Utils.LoadResource("WizardApplicationMode");
            Assert.NotEqual("", basic);
            Assert.NotEqual(basic, advanced);
            Assert.NotEqual(advanced, wizard);
            Assert.NotEqual(basic, wizard);
            Assert.True(Convert.ToDouble(Utils.LoadResource("FontSizeBlade")) > 0);
            Assert.Equal("", Utils.LoadResource("ControlPanelWidth"));
            Assert.Equal("1024 x 768", string.Format(CultureInfo.InvariantCulture, Utils.LoadResource("ResolutionFormat"), 1024, 768));
        }

        // ToolsTab.Preference_Click writes a flag; SetInitialBladesState reads it at the next start.
        [Fact]
        public void PreferenceWrittenByThePreferencesPage_IsReadAtTheNextStart()
        {
            Preferences page = new Preferences();
            page.getPreferencesRegistryValues();
            page.bShowTrayIcon = false;
            page.setPreferencesRegistryValues();

            Preferences nextStart = new Preferences();
            nextStart.getPreferencesRegistryValues();
            Assert.False(nextStart.bShowTrayIcon);
            page.bShowTrayIcon = true;
            page.setPreferencesRegistryValues();
        }
    }
}
