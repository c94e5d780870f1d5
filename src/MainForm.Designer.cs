using System.Drawing;
using System.Windows.Forms;

namespace DrawGD.ImageToLevelAPI
{
    partial class MainForm
    {
        private void InitializeComponent()
        {
            this.inputPanel = new Panel { Location = new Point(0, 0), Size = new Size(420, 250), Enabled = false };
            this.imagePathBox = new TextBox { Location = new Point(12, 12), Size = new Size(250, 20), ReadOnly = true };
            this.browseButton = new Button { Location = new Point(270, 10), Size = new Size(65, 23), Text = "Browse..." };
            this.clipboardButton = new Button { Location = new Point(340, 10), Size = new Size(68, 23), Text = "Clipboard" };
            this.resolutionLabel = new Label { Location = new Point(12, 43), AutoSize = true, Text = "Resolution: ? x ?" };
            this.editButton = new Button { Location = new Point(270, 38), Size = new Size(138, 23), Text = "Edit", Enabled = false };
            this.scaleLabel = new Label { Location = new Point(12, 77), AutoSize = true, Text = "Object scale" };
            this.objectScaleNumeric = new NumericUpDown { Location = new Point(120, 75), Size = new Size(80, 20), DecimalPlaces = 2, Increment = 0.05M, Minimum = 0.01M, Maximum = 100, Value = 1 };
            this.layerLabel = new Label { Location = new Point(12, 104), AutoSize = true, Text = "Layer" };
            this.layerNumeric = new NumericUpDown { Location = new Point(120, 102), Size = new Size(80, 20), Maximum = 999 };
            this.rangecolLabel = new Label { Location = new Point(12, 131), AutoSize = true, Text = "Colour channels" };
            this.rangecolMinNumeric = new NumericUpDown { Location = new Point(120, 129), Size = new Size(80, 20), Minimum = 1, Maximum = 899, Value = 1 };
            this.rangecolMaxNumeric = new NumericUpDown { Location = new Point(210, 129), Size = new Size(80, 20), Minimum = 101, Maximum = 999, Value = 101, Enabled = false };
            this.toExistingRbutton = new RadioButton { Location = new Point(12, 162), AutoSize = true, Text = "Apply to an existing level" };
            this.levelComboBox = new ComboBox { Location = new Point(210, 160), Size = new Size(198, 21), DropDownStyle = ComboBoxStyle.DropDownList };
            this.toGmdRbutton = new RadioButton { Location = new Point(12, 189), AutoSize = true, Text = "Export to .gmd", Checked = true };
            this.generateButton = new Button { Location = new Point(12, 216), Size = new Size(396, 28), Text = "Generate", Enabled = false };
            this.progressPanel = new Panel { Location = new Point(0, 250), Size = new Size(420, 60), Visible = false };
            this.progressBar1 = new ProgressBar { Location = new Point(12, 4), Size = new Size(300, 20), Style = ProgressBarStyle.Marquee };
            this.progressCounter = new Label { Location = new Point(320, 7), AutoSize = true, Text = "Preparing.." };
            this.pauseButton = new Button { Location = new Point(12, 30), Size = new Size(80, 23), Text = "Pause" };
            this.continueButton = new Button { Location = new Point(100, 30), Size = new Size(80, 23), Text = "Continue" };
            this.stopButton = new Button { Location = new Point(188, 30), Size = new Size(80, 23), Text = "Stop" };
            this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
            this.clipboardButton.Click += new System.EventHandler(this.clipboardButton_Click);
            this.editButton.Click += new System.EventHandler(this.editButton_Click);
            this.rangecolMinNumeric.ValueChanged += new System.EventHandler(this.rangecolMinNumeric_ValueChanged);
            this.generateButton.Click += new System.EventHandler(this.generateButton_Click);
            this.pauseButton.Click += new System.EventHandler(this.pauseButton_Click);
            this.continueButton.Click += new System.EventHandler(this.continueButton_Click);
            this.stopButton.Click += new System.EventHandler(this.stopButton_Click);
            this.inputPanel.Controls.AddRange(new Control[] { this.imagePathBox, this.browseButton, this.clipboardButton, this.resolutionLabel, this.editButton, this.scaleLabel, this.objectScaleNumeric, this.layerLabel, this.layerNumeric, this.rangecolLabel, this.rangecolMinNumeric, this.rangecolMaxNumeric, this.toExistingRbutton, this.levelComboBox, this.toGmdRbutton, this.generateButton });
            this.progressPanel.Controls.AddRange(new Control[] { this.progressBar1, this.progressCounter, this.pauseButton, this.continueButton, this.stopButton });
            this.Controls.AddRange(new Control[] { this.inputPanel, this.progressPanel });
            this.ClientSize = new Size(420, 310);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Text = "Image to Level";
            this.Shown += new System.EventHandler(this.MainForm_Shown);
        }

        private Panel inputPanel;
        public TextBox imagePathBox;
        private Button browseButton;
        private Button clipboardButton;
        public Label resolutionLabel;
        public Button editButton;
        private Label scaleLabel;
        public NumericUpDown objectScaleNumeric;
        private Label layerLabel;
        public NumericUpDown layerNumeric;
        private Label rangecolLabel;
        public NumericUpDown rangecolMinNumeric;
        public NumericUpDown rangecolMaxNumeric;
        public RadioButton toExistingRbutton;
        public ComboBox levelComboBox;
        public RadioButton toGmdRbutton;
        public Button generateButton;
        private Panel progressPanel;
        public ProgressBar progressBar1;
        public Label progressCounter;
        private Button pauseButton;
        private Button continueButton;
        private Button stopButton;
    }
}
