using System.Drawing;
using System.Windows.Forms;

namespace DrawGD.ImageToLevelAPI
{
    partial class ParametersForm
    {
        private void InitializeComponent()
        {
            this.pictureBox = new PictureBox { Location = new Point(12, 12), Size = new Size(296, 180), SizeMode = PictureBoxSizeMode.Zoom, BorderStyle = BorderStyle.FixedSingle };
            this.widthLabel = new Label { Location = new Point(12, 204), AutoSize = true, Text = "Width" };
            this.widthNumeric = new NumericUpDown { Location = new Point(60, 202), Size = new Size(80, 20), Minimum = 1, Maximum = 10000 };
            this.heightLabel = new Label { Location = new Point(160, 204), AutoSize = true, Text = "Height" };
            this.heightNumeric = new NumericUpDown { Location = new Point(210, 202), Size = new Size(80, 20), Minimum = 1, Maximum = 10000 };
            this.notransCheck = new CheckBox { Location = new Point(12, 230), AutoSize = true, Text = "Remove transparency" };
            this.okButton = new Button { Location = new Point(152, 262), Size = new Size(75, 23), Text = "OK", DialogResult = DialogResult.OK };
            this.cancelButton = new Button { Location = new Point(233, 262), Size = new Size(75, 23), Text = "Cancel", DialogResult = DialogResult.Cancel };
            this.widthNumeric.ValueChanged += new System.EventHandler(this.Parameters_Changed);
            this.heightNumeric.ValueChanged += new System.EventHandler(this.Parameters_Changed);
            this.notransCheck.CheckedChanged += new System.EventHandler(this.Parameters_Changed);
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            this.Controls.AddRange(new Control[] { this.pictureBox, this.widthLabel, this.widthNumeric, this.heightLabel, this.heightNumeric, this.notransCheck, this.okButton, this.cancelButton });
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(320, 297);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Edit image";
        }

        public PictureBox pictureBox;
        private Label widthLabel;
        public NumericUpDown widthNumeric;
        private Label heightLabel;
        public NumericUpDown heightNumeric;
        public CheckBox notransCheck;
        private Button okButton;
        private Button cancelButton;
    }
}
