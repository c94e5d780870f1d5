/*
 * xUnit tests that decode a stub save, append a channel and a block, and check the level strings
 * after rewriting, after ToGMD and after a gzip round trip. Other tests check the colour, float
 * and bitmap helpers. They also reach private members of ImageToLevelUtility through reflection to
 * drive a stop against a looping thread.
 */
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml;
using DrawGD.ImageToLevelAPI;
using Xunit;

public class ImageToLevelTests
{
    private const string Channel = "1_255_2_0_3_0_11_255_12_255_13_255_4_-1_6_5_7_0.5_15_1_18_0_8_1";
    private const string Block = "1,917,2,3.75,3,7.495,20,0,21,5,32,1,41,1,43,0a1a1a0a0";

    // Decodes the save as LoadLLDataFromMemory does.
    private static XmlDocument LoadStubSave()
    {
        XmlDocument plist = new XmlDocument();
        // The save is read from the working directory, XOR-decoded with key 11 and then gunzipped.
        plist.LoadXml(Coding.GZipDecompress(Coding.XorED(File.ReadAllText("CCLocalLevels.dat"), 11)));
        return plist;
    }

    [Fact]
    public void StubSaveDecodesToItsTwoLevels()
    {
        Level[] levels = Level.ExtractFromPlist(LoadStubSave());
        Assert.Equal(new[] { "First Level", "Second Level" }, new[] { levels[0].ToString(), levels[1].ToString() });
        // Each ending shows objects split at ';' and rejoined with a ';' after every one, and the
        // kS38 value ending in '|'.
        Assert.StartsWith("kS38,1_0_2_125_3_255_", levels[0].LevelString);
        Assert.EndsWith("|,kA2,0;1,1,2,15,3,15;1,1,2,45,3,15;", levels[0].LevelString);
        Assert.EndsWith("|;1,1,2,75,3,15,21,1;", levels[1].LevelString);
    }

    [Fact]
    public void RewriteInPlistChangesOnlyThatLevel()
    {
        XmlDocument plist = LoadStubSave();
        Level[] levels = Level.ExtractFromPlist(plist);
        levels[1].AddColorString(Channel);
        levels[1].AddObjectString(Block);
        levels[1].RewriteInPlist(plist);
        XmlDocument reread = new XmlDocument();
        // The rewritten plist goes through GZipCompress and GZipDecompress before it is parsed
        // again, so the new k4 is read back from text.
        reread.LoadXml(Coding.GZipDecompress(Coding.GZipCompress(plist.OuterXml)));
        Level[] after = Level.ExtractFromPlist(reread);
        Assert.Equal(levels[0].LevelString, after[0].LevelString);
        Assert.Equal(levels[1].LevelString, after[1].LevelString);
        Assert.EndsWith($"|{Channel}|;1,1,2,75,3,15,21,1;{Block};", after[1].LevelString);
    }

    [Fact]
    public void LevelWithoutDataGetsChannelsAndK4()
    {
        XmlDocument plist = new XmlDocument();
        // The _isArr key is skipped because it does not begin with k_. The one level has a name
        // but no k4.
        plist.LoadXml("<plist><dict><k>LLM_01</k><d><k>_isArr</k><t /><k>k_0</k><d><k>k2</k><s>Empty</s></d></d></dict></plist>");
        Level level = Level.ExtractFromPlist(plist)[0];
        Assert.Equal(";", level.LevelString);
        level.AddColorString(Channel);
        level.AddObjectString(Block);
        level.RewriteInPlist(plist);
        // AddColorString finds no kS38, so it adds the pair itself, and the value becomes Channel
        // followed by '|'.
        Assert.Equal($"kS38,{Channel}|;{Block};", Level.ExtractFromPlist(plist)[0].LevelString);
    }

    [Fact]
    public void ToGMDHoldsNameAndEncodedLevel()
    {
        Level level = new Level("Sky & <Sea>");
        level.AddColorString(Channel);
        level.AddObjectString(Block);
        XmlDocument gmd = new XmlDocument();
        gmd.LoadXml(level.ToGMD());
        // SecurityElement.Escape writes the ampersand and the angle brackets as entities, and the
        // parser gives back the original name.
        Assert.Equal("Sky & <Sea>", gmd.SelectSingleNode("/plist/dict/k[.='k2']/following-sibling::s[1]").InnerText);
        Assert.Equal($"kS38,{Channel}|;{Block};", Coding.GZipDecompress(gmd.SelectSingleNode("/plist/dict/k[.='k4']/following-sibling::s[1]").InnerText));
    }

    [Fact]
    public void ToHslGivesTheHsvShiftOfRed()
    {
        // For 0,0,128 the max is 128 and the min is 0, so S is 1 and L is 128/255. Grey has S 0
        // because max equals min, and black takes the max == 0 branch.
        foreach (var (color, h, s, l) in new[] { (Color.FromArgb(255, 0, 0), 0f, 1f, 1f), (Color.FromArgb(0, 0, 128), 240f, 1f, 128 / 255f), (Color.FromArgb(128, 128, 128), 0f, 0f, 128 / 255f), (Color.FromArgb(0, 0, 0), 0f, 0f, 0f) })
        {
            HSLColor hsl = HSLColor.ToHsl(color);
            Assert.Equal(new[] { h, s, l }, new[] { hsl.H, hsl.S, hsl.L });
        }
    }

    [Fact]
    public void WithPointUsesAPointUnderACommaCulture()
    {
        CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            // The sum is 3.75 + 2 × 7.495 = 18.74, which the de-DE culture alone would write as
            // 18,74.
            Assert.Equal("18.74", (3.75f + 2 * (7.5f * 1 - 0.005f)).WithPoint());
        }
        finally
        {
            Thread.CurrentThread.CurrentCulture = culture;
        }
    }

    [Fact]
    public void ResizeAndWithoutTransparency()
    {
        Bitmap image = new Bitmap(2, 2);
        image.SetPixel(1, 0, Color.Blue);
        image.SetPixel(0, 1, Color.Green);
        image.SetPixel(1, 1, Color.FromArgb(100, 200, 0, 0));
        Bitmap opaque = image.WithoutTransparency();
        Assert.Equal(255, opaque.GetPixel(0, 0).A);
        Assert.Equal(Color.FromArgb(255, image.GetPixel(1, 1)), opaque.GetPixel(1, 1));
        Assert.Equal(0, image.GetPixel(0, 0).A);
        Bitmap resized = image.Resize(5, 3);
        Assert.Equal(new Size(5, 3), resized.Size);
        // After scaling 2 by 2 to 5 by 3, each corner of the result keeps the matching source
        // corner.
        Assert.Equal(new[] { image.GetPixel(0, 0), image.GetPixel(1, 0), image.GetPixel(0, 1), image.GetPixel(1, 1) }, new[] { resized.GetPixel(0, 0), resized.GetPixel(4, 0), resized.GetPixel(0, 2), resized.GetPixel(4, 2) });
        Assert.Equal(new Size(2, 2), image.Size);
    }

    [Fact]
    public void ImageCheckTakesTheDialogsExtensionsInAnyCase()
    {
        MethodInfo check = typeof(ImageToLevelUtility).GetMethod("CheckIsFileAnImage", BindingFlags.NonPublic | BindingFlags.Static);
        // The check is private and static, so it is found by reflection. Extensions match in any
        // case, and an empty path is refused.
        Assert.Equal(new object[] { true, true, false, false }, new[] { "a.png", "B.JPEG", "notes.txt", "" }.Select(path => check.Invoke(null, new object[] { path })));
    }

    // Stop meets a run that is going, after a Continue with nothing to resume, and one that is
    // paused; each time the run ends and the picked level loses the blocks it had been given.
    // The form needs a display.
    [Fact]
    public void StopEndsARunningOrPausedRunAndDropsItsBlocks()
    {
        MainForm form = new MainForm();
        Set("_mainForm", form);
        XmlDocument save = LoadStubSave();
        Set("_localLevelsData", save);
        ImageToLevelUtility.LevelsList.AddRange(Level.ExtractFromPlist(save));
        form.levelComboBox.SelectedIndex = 1;
        foreach (bool paused in new[] { false, true })
        {
            // An endless background thread is set as the generation thread so Stop has a live
            // thread to end. Because it is a background thread, it cannot keep the test process
            // alive.
            Thread run = new Thread(() => { while (true) { Thread.Sleep(1); } }) { IsBackground = true };
            run.Start();
            Set("_generationThread", run);
            typeof(ImageToLevelUtility).GetProperty("processIsRunning").SetValue(null, true);
            ((Level)ImageToLevelUtility.LevelsList[1]).AddObjectString(Block);
            if (paused)
            {
                ImageToLevelUtility.PauseGenerationProcess();
                Assert.True(SpinWait.SpinUntil(() => (run.ThreadState & ThreadState.Suspended) != 0, 5000));
            }
            else
            {
                ImageToLevelUtility.ContinueGenerationProcess();
            }
            ImageToLevelUtility.StopGenerationProcess();
            Assert.False(ImageToLevelUtility.processIsRunning);
            Assert.True(run.Join(5000));
            // After Stop, the run flag must be false and Join must succeed within five seconds.
            // Level 1 must be back at its stub ending, without the Block.
            Assert.EndsWith("|;1,1,2,75,3,15,21,1;", ((Level)ImageToLevelUtility.LevelsList[1]).LevelString);
        }
    }

    private static void Set(string field, object value)
    {
        typeof(ImageToLevelUtility).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
    }
}
