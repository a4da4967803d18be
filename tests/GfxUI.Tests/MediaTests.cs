/*
 * Runs the media tab's service requests and its live-preview algorithms outside the window. Each
 * request helper fills the request fields of a Builder object, such as a request code, service,
 * category or operation. It then assigns the object to its own instance property, and that
 * assignment is what sends the request through the StatesChanged handlers hooked in Func. Results
 * are checked either with Driver(), a separate SrvMediaData that reads everything back, or with
 * profile list and query requests. The preview tests run MediaColor, MediaQuality and MediaScaling
 * on a 16x16 picture and compare whole pixel arrays. The static skin maps are shared by all tests,
 * so any test that sets one resets it to null in a finally block.
 */
using System;
using System.Drawing;
using System.Linq;
using GfxUI;
using ServiceLibrary;
using Xunit;

namespace GfxUI.Tests
{
    /// <summary>
    /// The media tab's requests as MediaSettingsTab makes them (CMediaSettings, gfxFunc, the
    /// stand-in), and the live-preview algorithms on a small picture (the tab's WPF parts are left out).
    /// </summary>
    [Collection("stand-in")]
    public class MediaTests
    {
        // GCPAMainWindow.CreateDelegates / StatesChanged without the window.
        static gfxFunc Func()
        {
            // Each lambda passes its own parameter o by ref, because callServiceLayer takes a ref
            // object; a replacement it assigns changes only that local and never reaches the
            // sender.
            gfxFunc f = new gfxFunc();
            f.m_builder.mediaSettingsInstance.StatesChanged += o => f.callServiceLayer(ref o);
            f.m_builder.profilesData.StatesChanged += o => f.callServiceLayer(ref o);
            f.m_builder.profilesList.StatesChanged += o => f.callServiceLayer(ref o);
            return f;
        }

        // GetAllMediaData / SetMediaData (MediaSettingsTab.MediaData.cs).
        static void Send(CMediaSettings m, uint req, CMediaSettings.Service service)
        {
            // The request code and service must be set before MediaInstance is assigned, since
            // that assignment sends the request. In these tests 1 is sent before values are read
            // and 2 after they are edited, after which Driver() sees the edits.
            m.IsServiceReq = req;
            m.curService = service;
            m.MediaInstance = m;
        }

        static SrvMediaData Driver()
        {
            // A new object on each call, so values come from GetAllMediaInfo and not from the
            // CMediaSettings the test is editing.
            SrvMediaData d = new SrvMediaData();
            d.GetAllMediaInfo();
            return d;
        }

        [Fact]
        public void PageWrite_ReachesTheDriver_ForThatPageOnly()
        {
            CMediaSettings m = Func().m_builder.mediaSettingsInstance;
            Send(m, 1u, CMediaSettings.Service.AllMedia);
            double brightness = m.cColor.sdBrightness.fValue;
            // Picks 20 when the current value is 10 and 10 otherwise, so the new brightness always
            // differs from the stored one (10 becomes 20, 50 becomes 10).
            m.cColor.sdBrightness.fValue = brightness == 10 ? 20 : 10;
            m.cQuality.sdDenoiseLuma.fValue = 33;

            // a handler of the image enhancement page sets iCurrentTab, then SetMediaData
            Send(m, 2u, (CMediaSettings.Service)(uint)MEDIA_PAGE.MEDIA_IMAGE_ENHANCEMENT_PAGE);

            // Writing only the image enhancement page carries the denoise edit but leaves the
            // driver's brightness unchanged; the colour page write below then carries the
            // brightness edit.
            Assert.Equal(33, Driver().cQuality.sdDenoiseLuma.fValue);
            Assert.Equal(brightness, Driver().cColor.sdBrightness.fValue);
            Send(m, 2u, (CMediaSettings.Service)(uint)MEDIA_PAGE.MEDIA_COLOR_CONTROL_PAGE);
            Assert.Equal(m.cColor.sdBrightness.fValue, Driver().cColor.sdBrightness.fValue);
        }

        // GetProfilesList (MediaSettingsTab.xaml.cs).
        static string[] List(gfxFunc f, bool user)
        {
            f.m_builder.profilesList.ProfileCategory = global::ServiceLibrary.Utils.CUI_PROFILE_CATEGORY.PROFILE_CATEGORY_MEDIA;
            f.m_builder.profilesList.IsServiceReq = 1;
            f.m_builder.profilesList.ProfilesListInstance = f.m_builder.profilesList;
            // A null list becomes an empty array, so Contains and DoesNotContain get a sequence to
            // search.
            return (user ? f.m_builder.profilesList.userProfiles : f.m_builder.profilesList.systemProfiles) ?? new string[0];
        }

        // GetMediaProfileData (MediaSettingsTab.ProfileData.cs), for a stored profile.
        static SrvMediaData Query(gfxFunc f, string name, ProfilesCenter.Preference preference)
        {
            // Reuses the Builder's single CProfilesData, so any field not set here keeps the value
            // left by the previous request.
            CProfilesData p = f.m_builder.profilesData;
            p.profileName = name;
            p.uiProfileCategory = (uint)ProfilesCenter.Category.Media_Settings;
            p.uiProfileOps = (uint)ProfilesCenter.Operations.Query;
            p.mediaSettings.uiProfilePreference = (uint)preference;
            p.IsServiceReq = (uint)ProfilesCenter.ServiceReq.GetAllMediaData;
            p.ProfilesInstance = p;
            return p.mediaSettings.mediaData;
        }

        // CreateNewMediaProfile / RenameMediaProfile / delete (MediaSettings.xaml.cs): the request block.
        static void Request(gfxFunc f, eProfileOps op, string name, string newName)
        {
            CProfilesData p = f.m_builder.profilesData;
            p.uiProfileCategory = (uint)eProfileCategory.Media;
            // The operation travels in uiProfileOps; create, rename and delete all take effect in
            // the test while IsServiceReq is eRequest_NoReq.
            p.uiProfileOps = (uint)op;
            p.mediaSettings.uiProfilePreference = (uint)eProfilePreferences.Current;
            p.profileName = name;
            p.newProfileName = newName;
            p.mediaSettings.uiVersion = (uint)eProfileVersionInfo.Windows;
            if (op == eProfileOps.Create)
            {
                // Only Create snapshots the driver's current colour, quality, scaling and gamut
                // into the request; rename and delete send whatever mediaData the previous request
                // left.
                CMediaSettings current = new CMediaSettings();
                current.GetAllMediaInfo();
                p.mediaSettings.mediaData.cColor = current.cColor;
                p.mediaSettings.mediaData.cQuality = current.cQuality;
                p.mediaSettings.mediaData.cScaling = current.cScaling;
                p.mediaSettings.mediaData.cGamut = current.cGamut;
            }
            p.IsServiceReq = (uint)GFX.eProfileRequest.eRequest_NoReq;
            p.ProfilesInstance = p;
        }

        [Fact]
        public void CreatedProfile_HoldsTheDriverState_AndIsRenamedThenDeleted()
        {
            gfxFunc f = Func();
            CMediaSettings m = f.m_builder.mediaSettingsInstance;
            Send(m, 1u, CMediaSettings.Service.AllMedia);
            m.cColor.sdHue.fValue = 42;
            // Hue 42 is written to the driver first, so the Create snapshot below contains it and
            // the Custom query returns 42.
            Send(m, 2u, CMediaSettings.Service.Color);

            Request(f, eProfileOps.Create, "Evening movie", null);
            Assert.Contains("Evening movie", List(f, true));
            Assert.Equal(42, Query(f, "Evening movie", ProfilesCenter.Preference.Custom).cColor.sdHue.fValue);

            Request(f, eProfileOps.Rename, "Evening movie", "Evening movie 2");
            // Filtering on the shared prefix shows that exactly one entry remains and that it
            // carries the new name, so the rename did not add a copy.
            Assert.Equal(new[] { "Evening movie 2" }, List(f, true).Where(n => n.StartsWith("Evening movie")));
            Request(f, eProfileOps.Delete, "Evening movie 2", null);
            Assert.DoesNotContain("Evening movie 2", List(f, true));
        }

        [Fact]
        public void PresetProfiles_AreListedByTheirStoredNames_AndDiffer()
        {
            gfxFunc f = Func();
            // Sorted before comparing because the order of the system list is not checked, only
            // its four names.
            Assert.Equal(new[] { "Brighten Movie", "Darken Movie", "Default Profile", "Vivid Colors" }, List(f, false).OrderBy(n => n));
            double bright = Query(f, "Brighten Movie", ProfilesCenter.Preference.Default).cColor.sdBrightness.fValue;
            double dark = Query(f, "Darken Movie", ProfilesCenter.Preference.Default).cColor.sdBrightness.fValue;
            Assert.True(bright > dark);
        }

        // ---- live preview algorithms (MediaSettingsTabBase.UpdateMediaBitmap) on a 16x16 picture ----

        const int N = 16;

        /// <summary>
        /// Pixels where (x + y) % 4 == 0 get one fixed colour and the rest get a gradient; for
        /// example (1,2) has sum 3, so it becomes (15, 30, 2). At x = y = 15 the channels reach
        /// 225, which is still within 0–255.
        /// </summary>
        static Bitmap Picture()
        {
            Bitmap b = new Bitmap(N, N);
            for (int x = 0; x < N; x++)
                for (int y = 0; y < N; y++)
                    b.SetPixel(x, y, (x + y) % 4 == 0 ? Color.FromArgb(220, 170, 140) : Color.FromArgb(x * 15, y * 15, (x * y) % 256));
            return b;
        }

        static int[] Pixels(Bitmap b)
        {
            // Row-major order: index i maps to x = i % width and y = i / width, so with width 16,
            // index 17 is pixel (1,1). ARGB ints let Assert.Equal compare two pictures element by
            // element.
            return Enumerable.Range(0, b.Width * b.Height).Select(i => b.GetPixel(i % b.Width, i / b.Width).ToArgb()).ToArray();
        }

        static MediaColor Colour()
        {
            // The static size is set before the algorithm object is built, as the preview code
            // sizes itself from MediaUtils.
            MediaUtils.SetWidthAndHeight(N, N);
            SrvMediaData.videoColor c = Driver().cColor;
            // All ten colour sliders are reset to their defaults, with video colour on and total
            // colour correction off, so that the brightness change is the only difference between
            // passes.
            foreach (SliderFeature s in new[] { c.sdBrightness, c.sdContrast, c.sdHue, c.sdSaturation, c.sdRed, c.sdGreen, c.sdBlue, c.sdYellow, c.sdCyan, c.sdMagenta })
                s.fValue = s.fDefault;
            c.cbVideoColor.bEnabled = true;
            c.cbTotalColorCorrection.bEnabled = false;
            return new MediaColor { video_width = N, video_height = N, Inbitmap = Picture(), m_videoColor = c };
        }

        static MediaQuality Quality()
        {
            MediaUtils.SetWidthAndHeight(N, N);
            // A fresh videoQuality with m_stde_mode true; the skin-map tests below turn
            // m_stde_mode off to run the map pass.
            return new MediaQuality { video_width = N, video_height = N, Inbitmap = Picture(), m_videoQuality = new SrvMediaData.videoQuality(), m_stde_mode = true };
        }

        [Fact]
        public void Brightness_RaisesThePreview()
        {
            MediaColor c = Colour();
            c.ModifyBitmap();
            int[] before = Pixels(c.Outbitmap);
            // GetBrightness lies in 0..1, so the average rise over all 256 pixels must exceed 0.05
            // when the slider moves to half its maximum.
            c.m_videoColor.sdBrightness.fValue = c.m_videoColor.sdBrightness.fMax / 2;
            c.ModifyBitmap();
            int[] after = Pixels(c.Outbitmap);

            Assert.True(after.Zip(before, (a, b) => Color.FromArgb(a).GetBrightness() - Color.FromArgb(b).GetBrightness()).Average() > 0.05);
        }

        [Fact]
        public void NoiseReduction_ChangesThePreview()
        {
            MediaQuality q = Quality();
            q.ModifyBitmap();
            int[] off = Pixels(q.Outbitmap);
            q.m_videoQuality.cbNoiseReduction.bEnabled = true;
            q.m_videoQuality.sdDenoiseLuma.fValue = 64;
            q.ModifyBitmap();

            Assert.NotEqual(off, Pixels(q.Outbitmap));
        }

        // Just below its default the sharpness slider sharpens almost as much as at the default.
        [Fact]
        public void Sharpness_JustBelowTheDefault_StillSharpens()
        {
            MediaQuality q = Quality();
            // Uses the driver's quality values so that sdSharpness carries its real default and
            // range.
            q.m_videoQuality = Driver().cQuality;
            q.ModifyBitmap();
            int[] off = Pixels(q.Outbitmap);
            q.m_videoQuality.cbSharpness.bEnabled = true;
            q.m_videoQuality.sdSharpness.fValue = q.m_videoQuality.sdSharpness.fDefault;
            q.ModifyBitmap();
            int[] atDefault = Pixels(q.Outbitmap);
            q.m_videoQuality.sdSharpness.fValue = q.m_videoQuality.sdSharpness.fDefault - 1;
            q.ModifyBitmap();
            int[] below = Pixels(q.Outbitmap);

            // Counts differing pixels: the step from the default to one below must change fewer
            // pixels than the step from sharpening off to one below.
            Assert.True(below.Zip(atDefault, (a, b) => a != b).Count(d => d) < below.Zip(off, (a, b) => a != b).Count(d => d));
        }

        // UpdateMediaBitmap (MediaSettingsTabBase.xaml.cs) runs the skin-map pass before TCC.
        [Fact]
        public void SkinMapPass_FillsTheMap_AndTheNextPassIsComplete()
        {
            MediaQuality q = Quality();
            q.m_videoQuality.cbNoiseReduction.bEnabled = true;
            q.m_videoQuality.sdDenoiseLuma.fValue = 64;
            // This first pass runs with m_stde_mode true and the tab's map null, and its output is
            // the reference.
            q.ModifyBitmap();
            int[] denoised = Pixels(q.Outbitmap);
            MediaSettingsTab.m_STE_dec = Map();
            try
            {
                q.m_stde_mode = false;
                q.ModifyBitmap();
                // With m_stde_mode false and a map present, the pass writes into the map, and at
                // least one entry gets a positive lR.
                Assert.Contains(MediaSettingsTab.m_STE_dec.Cast<BitmapColor>(), p => p.lR > 0);
            }
            finally
            {
                MediaSettingsTab.m_STE_dec = null;
            }
            // This pass runs with m_stde_mode still false but the map reset to null, and it must
            // give the same pixels as the reference pass.
            q.ModifyBitmap();

            Assert.Equal(denoised, Pixels(q.Outbitmap));
        }

        // The tab's map starts null (MediaSettingsTab.xaml.cs), so the wizard's enhancement preview with skin tone on uses its own map.
        [Fact]
        public void WizardSkinTone_UsesItsOwnMap_WhileTheTabsIsNull()
        {
            MediaQuality q = Quality();
            q.m_videoQuality.cbSkinToneEnhancement.bEnabled = true;
            q.m_videoQuality.sdSkinTone.fValue = 9;
            Resources.UserControls.WizardMediaImageEnhancement.m_STE_dec = Map();
            try
            {
                // A 16x8 array whose elements stay null, unlike Map, which constructs each one;
                // using it throws, which shows the tab's map is read when it is non-null.
                MediaSettingsTab.m_STE_dec = new BitmapColor[16, 8];
                Assert.Throws<NullReferenceException>(() => q.ModifyBitmap());
                MediaSettingsTab.m_STE_dec = null;
                // With the tab's map null, the pass takes the wizard's map and returns true.
                Assert.True(q.ModifyBitmap());
            }
            finally
            {
                MediaSettingsTab.m_STE_dec = null;
                Resources.UserControls.WizardMediaImageEnhancement.m_STE_dec = null;
            }
        }

        static BitmapColor[,] Map()
        {
            // Every cell is constructed, so the algorithm can read and write lR and the other
            // fields without a null check.
            BitmapColor[,] map = new BitmapColor[N, N];
            for (int i = 0; i < N; i++)
                for (int j = 0; j < N; j++)
                    map[i, j] = new BitmapColor();
            return map;
        }

        // 116x88 -> 150x88, as SetWidthAndHeightForCModelAlgorithms sizes it.
        [Fact]
        public void Scaling_StretchesToWidescreen_AndFollowsTheDistortionSetting()
        {
            SrvMediaData.videoScaling s = Driver().cScaling;
            // The vertical crop, linear region and non-linear crop sliders all start at their
            // minimum, so the only change between the two passes is the non-linear crop moving
            // from minimum to maximum.
            s.sdVerticalCrop.fValue = s.sdVerticalCrop.fMin;
            s.sdHLinearRegion.fValue = s.sdHLinearRegion.fMin;
            s.sdNonLinearCrop.fValue = s.sdNonLinearCrop.fMin;
            // Input is the picture resized to 116x88 and output is 150x88; only the width changes.
            MediaScaling m = new MediaScaling { video_width = 150, video_height = 88, input_video_width = 116, InputBitmap = new Bitmap(Picture(), 116, 88), m_videoScaling = s };
            m.ModifyBitmap();
            int[] plain = Pixels(m.OutputBitmap);
            s.sdNonLinearCrop.fValue = s.sdNonLinearCrop.fMax;
            m.ModifyBitmap();

            Assert.Equal(new Size(150, 88), m.OutputBitmap.Size);
            Assert.NotEqual(plain, Pixels(m.OutputBitmap));
        }
    }
}

namespace GfxUI
{
    // Test double: the tab's static skin map without the WPF control (PresentationFramework is absent under Mono).
    public class MediaSettingsTab
    {
        /// <summary>
        /// Static, so one value is seen by every MediaQuality in the process; tests that set it put
        /// null back in a finally block.
        /// </summary>
        public static BitmapColor[,] m_STE_dec;
    }
}

namespace GfxUI.Resources.UserControls
{
    // Test double: the wizard page's static skin map.
    public class WizardMediaImageEnhancement
    {
        /// <summary>
        /// Static as well, and read only while the tab's map is null.
        /// </summary>
        public static BitmapColor[,] m_STE_dec;
    }
}
