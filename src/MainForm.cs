/*
 * Wires the window's buttons and numeric field to static calls on ImageToLevelUtility. It also
 * exposes four methods that show or hide the panels through Invoke. Loading starts when the form
 * first appears, and Stop ends the run before the inputs come back.
 */
using System;
using System.Windows.Forms;

namespace DrawGD.ImageToLevelAPI
{
    /// <summary>
    /// The inputs sit in inputPanel and the progress controls in progressPanel. The methods below
    /// go through Invoke, so the generation thread can call them.
    /// </summary>
    partial class MainForm : Form
    {
        public MainForm()
        {
            InitializeComponent();
        }
        public void EnableGUI()
        {
            // Invoke runs the action on the form's UI thread and blocks the caller until it
            // finishes, so the panel has changed before the method returns.
            Invoke(new Action(() => { inputPanel.Enable(); }));
        }
        public void DisableGUI()
        {
            Invoke(new Action(() => { inputPanel.Disable(); }));
        }
        public void ShowProgressUI()
        {
            Invoke(new Action(() => { progressPanel.Show(); }));
        }
        public void HideProgressUI()
        {
            Invoke(new Action(() => { progressPanel.Hide(); }));
        }
        private void MainForm_Shown(object sender, EventArgs e)
        {
            // Shown fires once, after the window first appears, so the form's handle exists by the
            // time loading runs.
            ImageToLevelUtility.LoadLLDataFromMemory();
        }
        private void browseButton_Click(object sender, EventArgs e)
        {
            ImageToLevelUtility.LoadImage();
        }
        private void clipboardButton_Click(object sender, EventArgs e)
        {
            ImageToLevelUtility.LoadImageFromClipboard();
        }
        private void editButton_Click(object sender, EventArgs e)
        {
            ImageToLevelUtility.EditImage();
        }
        private void generateButton_Click(object sender, EventArgs e)
        {
            ImageToLevelUtility.RunGenerationProcess();
        }
        private void rangecolMinNumeric_ValueChanged(object sender, EventArgs e)
        {
            // Only changes are copied. The designer's starting value of 1 is set before this
            // handler is attached.
            ImageToLevelUtility.TargetColorGroupMin = (int)rangecolMinNumeric.Value;
        }
        private void pauseButton_Click(object sender, EventArgs e)
        {
            ImageToLevelUtility.PauseGenerationProcess();
        }
        private void continueButton_Click(object sender, EventArgs e)
        {
            ImageToLevelUtility.ContinueGenerationProcess();
        }
        private void stopButton_Click(object sender, EventArgs e)
        {
            ImageToLevelUtility.StopGenerationProcess();
            HideProgressUI();
            EnableGUI();
        }
    }
}
