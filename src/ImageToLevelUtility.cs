/*
 * Loads a picture from a file or the clipboard, lets the user resize it, and turns each
 * non-transparent pixel into an object string whose position comes from the pixel's coordinates
 * and whose colour comes from its HSL values. Local level data is read by passing the save file's
 * text through Coding.XorED and Coding.GZipDecompress into one shared XML document, from which the
 * level combo box is filled. Generation runs on a separate thread that reads form controls through
 * Invoke. It then either rewrites the picked level into the shared document and writes it back, or
 * writes a new level to a .gmd file. Initialize must run first, since every member works through
 * the one MainForm it creates.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace DrawGD.ImageToLevelAPI
{
    /// <summary>
    /// None is what SavingMethod reports when neither radio button is checked, or both are.
    /// </summary>
    enum SavingMethodType
    {
        None,
        ApplyToAnExistingLevel,
        ExportToGmdFile
    }
    static class ImageToLevelUtility
    {
        /// <summary>
        /// Assigned only by Initialize; every other member dereferences it, so none of them can run
        /// before Initialize.
        /// </summary>
        private static MainForm _mainForm;
        /// <summary>
        /// Loaded by LoadLLDataFromMemory, rewritten only by a finished apply-to-existing run, and
        /// read again by StopGenerationProcess to restore a level.
        /// </summary>
        private static XmlDocument _localLevelsData = new XmlDocument();
        /// <summary>
        /// Set to true only after the export save dialog has been accepted, and back to false at
        /// the end of a run or on stop; pause, resume and stop do nothing while it is false.
        /// </summary>
        public static bool processIsRunning { get; private set; } = false;
        private static string LLFilePath
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\GeometryDash\CCLocalLevels.dat";
            }
        }
        /// <summary>
        /// Both branches of the setter dispose the old bitmaps, load a new source, copy it into
        /// targetImage at full size, and reset noTransparency. The clipboard branch does nothing if
        /// the clipboard holds no image or a run is in progress; the file branch has no run check.
        /// </summary>
        private static string ImagePath
        {
            get => _mainForm.imagePathBox.Text;
            set
            {
                if (value == "[From Clipboard]")
                {
                    if(Clipboard.GetImage() != null && !processIsRunning)
                    {
                        ParametersForm.noTransparency = false;
                        _mainForm.imagePathBox.Text = value;
                        // The previous pictures are released, so no file stays locked.
                        _sourceImage?.Dispose();
                        targetImage?.Dispose();
                        _sourceImage = (Bitmap)Clipboard.GetImage();
                        targetImage = new Bitmap(_sourceImage);
                        _mainForm.resolutionLabel.Text = $"Resolution: {targetImage.Width} x {targetImage.Height}";
                        _mainForm.editButton.Enable();
                        _mainForm.generateButton.Enable();
                    }
                }
                else
                {
                    if (CheckIsFileAnImage(value))
                    {
                        ParametersForm.noTransparency = false;
                        _mainForm.imagePathBox.Text = value;
                        _sourceImage?.Dispose();
                        targetImage?.Dispose();
                        _sourceImage = new Bitmap(value);
                        targetImage = new Bitmap(_sourceImage);
                        _mainForm.resolutionLabel.Text = $"Resolution: {targetImage.Width} x {targetImage.Height}";
                        _mainForm.editButton.Enable();
                        _mainForm.generateButton.Enable();
                    }
                    else
                    {
                        _mainForm.imagePathBox.Text = string.Empty;
                        _mainForm.editButton.Disable();
                        _mainForm.generateButton.Disable();
                        _mainForm.resolutionLabel.Text = "Resolution: ? x ?";
                        MessageBox.Show("This file is not an image!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
        }
        /// <summary>
        /// Reads the path box text, so after a clipboard load the text "[From Clipboard]" fails the
        /// extension check and this is false.
        /// </summary>
        public static bool ImagePathCorrect => CheckIsFileAnImage(ImagePath);
        /// <summary>
        /// The bitmap that generation walks pixel by pixel; EditImage replaces it.
        /// </summary>
        public static Bitmap targetImage { get; private set; }
        /// <summary>
        /// Kept unchanged after loading, so every edit resizes from the original rather than from
        /// an earlier resized result.
        /// </summary>
        private static Bitmap _sourceImage;
        public static ComboBox.ObjectCollection LevelsList => _mainForm.levelComboBox.Items;
        /// <summary>
        /// Getters of these control-backed properties go through Invoke so the generation thread
        /// can read them; the setters touch the controls directly and are only called on the UI
        /// thread.
        /// </summary>
        private static Level SelectedLevel
        {
            get
            {
                object level = null;
                _mainForm.levelComboBox.Invoke(new Action(() => { level = _mainForm.levelComboBox.SelectedItem; }));
                return level as Level;
            }
            set => _mainForm.levelComboBox.SelectedItem = value;
        }
        private static float ObjectScale
        {
            get
            {
                float r = 0;
                _mainForm.objectScaleNumeric.Invoke(new Action(() => { r = (float)_mainForm.objectScaleNumeric.Value; }));
                return r;
            }
            set => _mainForm.objectScaleNumeric.Value = (decimal)value;
        }
        private static int TargetLayer
        {
            get
            {
                int r = 0;
                _mainForm.layerNumeric.Invoke(new Action(() => { r = (int)_mainForm.layerNumeric.Value; }));
                return r;
            }
            set => _mainForm.layerNumeric.Value = value;
        }
        /// <summary>
        /// The setter also moves the maximum to 100 above the minimum, e.g. 20 gives 20 to 120,
        /// while the getter reads only the minimum.
        /// </summary>
        public static int TargetColorGroupMin
        {
            get
            {
                int r = 0;
                _mainForm.rangecolMinNumeric.Invoke(new Action(() => { r = (int)_mainForm.rangecolMinNumeric.Value; }));
                return r;
            }
            set
            {
                _mainForm.rangecolMinNumeric.Value = value;
                _mainForm.rangecolMaxNumeric.Value = value + 100;
            }
        }
        public static SavingMethodType SavingMethod
        {
            get
            {
                bool toExistingCheck = false;
                bool toGmdCheck = false;
                _mainForm.toExistingRbutton.Invoke(new Action(() => { toExistingCheck = _mainForm.toExistingRbutton.Checked; }));
                _mainForm.toGmdRbutton.Invoke(new Action(() => { toGmdCheck = _mainForm.toGmdRbutton.Checked; }));
                // Exactly one checked button picks a method; otherwise None is returned, and a run
                // then builds a level but writes nothing.
                if (toExistingCheck && !toGmdCheck)
                {
                    return SavingMethodType.ApplyToAnExistingLevel;
                }
                if (!toExistingCheck && toGmdCheck)
                {
                    return SavingMethodType.ExportToGmdFile;
                }
                return SavingMethodType.None;
            }
            private set
            {
                // None leaves both buttons as they are.
                switch (value)
                {
                    case SavingMethodType.ApplyToAnExistingLevel:
                        _mainForm.toExistingRbutton.Checked = true;
                        break;
                    case SavingMethodType.ExportToGmdFile:
                        _mainForm.toGmdRbutton.Checked = true;
                        break;
                }
            }
        }
        /// <summary>
        /// Write-only. 100 or more shows "Done!", 0 or less shows "Preparing.." with a marquee bar,
        /// and anything between shows a percentage with a continuous bar; the bar's Value is set to
        /// the value in every case.
        /// </summary>
        private static int Progress
        {
            set
            {
                if (value >= 100)
                {
                    _mainForm.progressCounter.Invoke(new Action(() => { _mainForm.progressCounter.Text = "Done!"; }));
                }
                else if (value <= 0)
                {
                    _mainForm.progressCounter.Invoke(new Action(() => { _mainForm.progressCounter.Text = "Preparing.."; }));
                    _mainForm.progressBar1.Invoke(new Action(() => { _mainForm.progressBar1.Style = ProgressBarStyle.Marquee; }));
                }
                else
                {
                    _mainForm.progressCounter.Invoke(new Action(() => { _mainForm.progressCounter.Text = value.ToString() + "%"; }));
                    _mainForm.progressBar1.Invoke(new Action(() => { _mainForm.progressBar1.Style = ProgressBarStyle.Continuous; }));
                }
                _mainForm.progressBar1.Invoke(new Action(() => { _mainForm.progressBar1.Value = value; }));
            }
        }
        public static void Initialize()
        {
            _mainForm = new MainForm();

            // Blocks on the UI message loop until the main form closes.
            Application.Run(_mainForm);
        }
        /// <summary>
        /// Clears the list first, so loading again does not duplicate levels. Any exception while
        /// decoding, parsing or extracting ends in the error message with the list left cleared.
        /// </summary>
        public static void LoadLLDataFromMemory()
        {
            if (File.Exists(LLFilePath))
            {
                try
                {
                    LevelsList.Clear();
                    _localLevelsData.LoadXml(Coding.GZipDecompress(Coding.XorED(File.ReadAllText(LLFilePath), 11)));
                    Level[] levels = Level.ExtractFromPlist(_localLevelsData);
                    Console.WriteLine("Found data: " + _localLevelsData.OuterXml);
                    levels.Debug();
                    LevelsList.AddRange(levels);
                    // With levels found, the first one is selected and the apply option is chosen;
                    // with none, export to a .gmd file is chosen instead.
                    if (LevelsList.Count != 0)
                    {
                        SelectedLevel = LevelsList[0] as Level;
                        SavingMethod = SavingMethodType.ApplyToAnExistingLevel;
                    }
                    else
                    {
                        SavingMethod = SavingMethodType.ExportToGmdFile;
                        MessageBox.Show("The levels were not found. Create at least one level and try again.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show("An error occurred while trying to retrieve the data. The file may be corrupted.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                
            }
            else
            {
                MessageBox.Show("Failed to found your Geometry Dash local levels data!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Without a level, whether the save is missing, unreadable or empty, the existing-level
            // option is disabled.
            if (LevelsList.Count == 0)
            {
                _mainForm.toExistingRbutton.Disable();
            }
            // Runs on every path, including a missing or unreadable file.
            _mainForm.EnableGUI();
        }
        public static void LoadImage()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.InitialDirectory = @"c:\";
            // These are the same extensions CheckIsFileAnImage accepts, so a file picked here
            // passes that check.
            ofd.Filter = "Image Files|*.jpg;*.jpeg;*.png;*.bmp;*.gif";
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                ImagePath = ofd.FileName;
            }
        }
        public static void LoadImageFromClipboard()
        {
            ImagePath = "[From Clipboard]";
        }
        /// <summary>
        /// The dialog previews a copy of the current target. On OK the target is rebuilt from the
        /// source at the chosen size, so edits do not pile up: resizing 400 x 300 to 100 x 75 and
        /// then back to 400 x 300 resamples the original, not the small copy.
        /// </summary>
        public static void EditImage()
        {
            ParametersForm pf = new ParametersForm();
            pf.widthNumeric.Value = targetImage.Width;
            pf.heightNumeric.Value = targetImage.Height;
            pf.pictureBox.Image = new Bitmap(targetImage);
            if (pf.ShowDialog() == DialogResult.OK)
            {
                targetImage = _sourceImage.Resize((int)pf.widthNumeric.Value, (int)pf.heightNumeric.Value);
                if (pf.notransCheck.Checked)
                {
                    targetImage = targetImage.WithoutTransparency();
                }
                _mainForm.resolutionLabel.Text = $"Resolution: {targetImage.Width} x {targetImage.Height}";
            }
        }
        /// <summary>
        /// Returns a copy, so the caller can change or dispose it without touching the stored
        /// source.
        /// </summary>
        public static Bitmap GetSourceImage()
        {
            return new Bitmap(_sourceImage);
        }
        public static Bitmap GetSourceImage(int width, int height)
        {
            return new Bitmap(_sourceImage).Resize(width, height);
        }
        private static Thread _generationThread;
        /// <summary>
        /// Each call starts a new thread; the save dialog and all form updates are handled inside
        /// StartImageGeneration.
        /// </summary>
        public static void RunGenerationProcess()
        {
            _generationThread = new Thread(StartImageGeneration);
            _generationThread.Start();
        }
        public static void PauseGenerationProcess()
        {
            if (processIsRunning)
            {
                _generationThread.Suspend();
            }
        }
        public static void ContinueGenerationProcess()
        {
            // ThreadState is a set of flags, so the Suspended bit is tested with a mask.
            if (processIsRunning && (_generationThread.ThreadState & ThreadState.Suspended) != 0)
            {
                _generationThread.Resume();
            }
        }
        public static void StopGenerationProcess()
        {
            if (processIsRunning)
            {
                // A suspended thread is resumed first, since the framework refuses to abort it.
                // Resume throws on a thread that is not suspended.
                if ((_generationThread.ThreadState & ThreadState.Suspended) != 0)
                {
                    _generationThread.Resume();
                }
                _generationThread.Abort();
                _generationThread = null;
                processIsRunning = false;
                // The stopped run's blocks are dropped: the picked level is read again from the
                // document, which only a finished run rewrites.
                int index = _mainForm.levelComboBox.SelectedIndex;
                if (index != -1)
                {
                    LevelsList[index] = Level.ExtractFromPlist(_localLevelsData)[index];
                }
            }
        }
        private static void StartImageGeneration()
        {
            string savingPath = string.Empty;
            // The dialog is shown through Invoke on the UI thread. Cancelling returns before
            // processIsRunning is set, so the form is left as it was.
            if (SavingMethod == SavingMethodType.ExportToGmdFile)
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.InitialDirectory = @"c:\";
                sfd.Filter = "GMD File|*.gmd";
                sfd.FileName = "New_Picture_Level.gmd";
                DialogResult dResult = DialogResult.None;
                _mainForm.generateButton.Invoke(new Action(() => { dResult = sfd.ShowDialog(); }));
                if (dResult == DialogResult.OK)
                {
                    savingPath = sfd.FileName;
                }
                else
                {
                    MessageBox.Show("Operation was interrupted. The save path is not specified.", "Cancel", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            
            processIsRunning = true;
            _mainForm.DisableGUI();
            _mainForm.ShowProgressUI();

            // The spacing between objects grows with the scale: a scale of 1 gives 7.495, a scale
            // of 2 gives 14.995.
            float gridSize = 7.5f * ObjectScale - 0.005f;
            // When applying, objects are added to the Level instance held in the combo box, which
            // is why StopGenerationProcess replaces that entry.
            Level level = SavingMethod == SavingMethodType.ApplyToAnExistingLevel ? SelectedLevel : new Level("New Picture Level");
            // Maps each distinct opacity to a colour group id, counting up from
            // TargetColorGroupMin: with a minimum of 20, the first opacity seen gets 20 and the
            // next new one gets 21. A colour string is added once per new group.
            Dictionary<float, int> groupsDictionary = new Dictionary<float, int>();
            int pixelCounter = 0;
            for (int y = 0; y != targetImage.Height; y++)
            {
                for (int x = 0; x != targetImage.Width; x++)
                {
                    var pixel = targetImage.GetPixel(x, y);

                    // Fully transparent pixels produce no object but still count towards progress.
                    if (pixel.GetOpacity() != 0)
                    {
                        var hsl = HSLColor.ToHsl(pixel);
                        if (!groupsDictionary.ContainsKey(pixel.GetOpacity()))
                        {
                            int newVal = groupsDictionary.Count + TargetColorGroupMin;
                            groupsDictionary.Add(pixel.GetOpacity(), newVal);
                            level.AddColorString($"1_255_2_0_3_0_11_255_12_255_13_255_4_-1_6_{newVal}_7_{pixel.GetOpacity().WithPoint()}_15_1_18_0_8_1");
                        }
                        // The y value is flipped so row 0 is placed highest: at scale 1 on a
                        // 10-pixel-tall image, row 0 lands at 74.95 and row 9 at 7.495.
                        // ObjectScale and TargetLayer are read through Invoke for every pixel.
                        level.AddObjectString($"1,917,2,{(3.75f + x * gridSize).WithPoint()},3,{(targetImage.Height * gridSize - y * gridSize).WithPoint()},20,{TargetLayer},21,{groupsDictionary[pixel.GetOpacity()]},32,{ObjectScale.WithPoint()},41,1,43,{hsl.H.WithPoint()}a{hsl.S.WithPoint()}a{hsl.L.WithPoint()}a0a0");
                    }
                    pixelCounter++;

                    // The percentage is the rounded share of pixels visited: 5 of 200 gives 2.5,
                    // which Math.Round takes to the even value 2.
                    Progress = ((int)Math.Round((float)pixelCounter / (targetImage.Width * targetImage.Height) * 100f)).PercentageClamp();
                }
            }

            Console.WriteLine("New generated level -\n" + level.GetInformation());
            // SavingMethod is read again here rather than reused from the start of the run.
            switch (SavingMethod)
            {
                case SavingMethodType.ApplyToAnExistingLevel:
                    // The document is written back by reversing the load steps: gzip-compress,
                    // then XorED with the same key.
                    level.RewriteInPlist(_localLevelsData);
                    Console.WriteLine("New data: " + _localLevelsData.OuterXml);
                    File.WriteAllText(LLFilePath, Coding.XorED(Coding.GZipCompress(_localLevelsData.OuterXml), 11));
                    break;
                case SavingMethodType.ExportToGmdFile:
                    File.WriteAllText(savingPath, level.ToGMD());
                    break;
            }

            _mainForm.HideProgressUI();
            _mainForm.EnableGUI();
            // Resets the bar to 0 and the counter text to "Preparing.." for the next run.
            Progress = 0;
            MessageBox.Show("Successfully!", "Result", MessageBoxButtons.OK, MessageBoxIcon.Information);
            processIsRunning = false;
            StopGenerationProcess();
        }
        private static bool CheckIsFileAnImage(string path)
        {
            // The check only compares extensions, in any case, and never opens the file. An empty
            // path is rejected.
            path = path.ToLowerInvariant();
            return path != string.Empty && (path.EndsWith(".jpg") || path.EndsWith(".jpeg") || path.EndsWith(".png") || path.EndsWith(".bmp") || path.EndsWith(".gif"));
        }
    }
}
