/*
 * An edit dialog that redraws its preview from the source image whenever the width, the height or
 * the transparency box changes. When OK is pressed, it stores the box's state in a static field.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DrawGD.ImageToLevelAPI
{
    partial class ParametersForm : Form
    {
        /// <summary>
        /// The last choice of "Remove transparency" for the loaded image, stored on OK.
        /// </summary>
        public static bool noTransparency = false;
        public ParametersForm()
        {
            InitializeComponent();
            // Setting Checked raises CheckedChanged only when the value changes, so a stored true
            // already draws a preview here.
            notransCheck.Checked = noTransparency;
        }
        private void Parameters_Changed(object sender, EventArgs e)
        {
            Bitmap preview = ImageToLevelUtility.GetSourceImage((int)widthNumeric.Value, (int)heightNumeric.Value);
            pictureBox.Image = notransCheck.Checked ? preview.WithoutTransparency() : preview;
        }
        private void okButton_Click(object sender, EventArgs e)
        {
            noTransparency = notransCheck.Checked;
        }
    }
}
