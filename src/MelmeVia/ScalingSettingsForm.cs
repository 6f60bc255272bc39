/*
 * Provides a modal dialog that edits how one tag's value is scaled, by reading and writing an
 * "Expression" attribute on an XML node handed in by the caller. When the dialog loads, it parses
 * the attribute text to pick one of five modes (off, linear, square root, gain/offset, expression)
 * and to fill the matching fields. It falls back to defaults when the attribute is missing or
 * cannot be parsed. The mode radio buttons show only the group box of the chosen mode, and all
 * four boxes share one screen position. On OK, the chosen mode's fields are validated and written
 * back in the same call format that the load step parses, so OkButton_Click and
 * ScalingSettingsForm_Load must stay in step; Cancel leaves the node unchanged.
 */
#region Using directives

using System;
using System.Xml;
using System.Windows.Forms;

#endregion

namespace MelmeVia
{
    public class ScalingSettingsForm : Form
    {
        /// <summary>
        /// Designer component container, released by Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// One group box per scaling mode. Load moves all four to the same spot (5, 28), and Load
        /// and the mode handlers show at most one of them at a time.
        /// </summary>
        private GroupBox m_oLinearGroupBox;
        private GroupBox m_oSquareRootGroupBox;
        private GroupBox m_oGainOffsetGroupBox;
        private GroupBox m_oExpressionGroupBox;
        /// <summary>
        /// Linear range fields. OK accepts decimal text or a 0x-prefixed hexadecimal integer in
        /// each, and copies the typed text into the expression.
        /// </summary>
        private TextBox m_oLinearScaledLowTextBox;
        private TextBox m_oLinearScaledHighTextBox;
        private TextBox m_oLinearRawLowTextBox;
        private TextBox m_oLinearRawHighTextBox;
        private Label label4;
        private Label high;
        private Label Scaled;
        private Label Raw;
        /// <summary>
        /// Clamp flags, written into the expression as "1" when checked and "0" otherwise.
        /// </summary>
        private CheckBox m_oLinearClampHighCheckBox;
        private CheckBox m_oLinearClampLowCheckBox;
        private CheckBox m_oSquareRootClampLowCheckBox;
        private CheckBox m_oSquareRootClampHighCheckBox;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label5;
        /// <summary>
        /// Square-root range fields, read and written the same way as the linear ones but under the
        /// ScaleSquareRoot name.
        /// </summary>
        private TextBox m_oSquareRootScaledLowTextBox;
        private TextBox m_oSquareRootScaledHighTextBox;
        private TextBox m_oSquareRootRawLowTextBox;
        private TextBox m_oSquareRootRawHighTextBox;
        private Label label6;
        private Label label7;
        /// <summary>
        /// Gain and offset fields, copied as text into ScaleGainOffset(gain,offset).
        /// </summary>
        private TextBox m_oOffsetTextBox;
        private TextBox m_oGainTextBox;
        private Button button2;
        private Button button1;
        private Label label9;
        private TextBox textBox10;
        private Label label8;
        private TextBox textBox9;
        private RadioButton m_oSquareRootScalingRadioButton;
        private RadioButton m_oGainOffsetScalingRadioButton;
        /// <summary>
        /// The four mode buttons placed directly on the form share one mutually exclusive group.
        /// This one is a child of m_oExpressionGroupBox, so it forms a group of its own, which is
        /// why Load clears it explicitly whenever another mode is chosen.
        /// </summary>
        private RadioButton m_oExpressionScalingRadioButton;
        private RadioButton m_oScalingOffRadioButton;
        private RadioButton m_oLinearScalingRadioButton;
        private Panel panel1;
        private Button m_oHelpButton;
        private Button m_oCancelButton;
        private Button m_oOkButton;

        /// <summary>
        /// Document that owns m_oTagXmlNode. It is needed only to create a new Expression attribute
        /// when the node has none.
        /// </summary>
        private XmlDocument m_oXmlDoc;
        /// <summary>
        /// Node whose Expression attribute Load reads and OK writes. Only the two-argument
        /// constructor sets it.
        /// </summary>
        private XmlNode m_oTagXmlNode;

        /// <summary>
        /// Builds the controls without a node. Load then reaches its catch on the null node, shows
        /// the config error and applies defaults. OK dereferences the node in every mode except
        /// expression, so a caller that saves needs the other constructor.
        /// </summary>
        public ScalingSettingsForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Keeps references to the caller's document and node rather than copies, so a successful
        /// OK changes the caller's node in place. Both are first read when the Load event fires.
        /// </summary>
        public ScalingSettingsForm(XmlDocument oXmlDoc, XmlNode oTagXmlNode)
        {
            InitializeComponent();

            this.m_oXmlDoc = oXmlDoc;
            this.m_oTagXmlNode = oTagXmlNode;
        }

        /// <summary>
        /// Releases the designer components when disposing explicitly, then lets the base form
        /// release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout. Each text field starts at 0 for low values, 1 for high values, 1 for
        /// gain and 0 for offset. Load later overrides the group box positions and the form height.
        /// The off, linear, square root and gain/offset buttons each have a CheckedChanged handler
        /// that switches the visible box; the expression button has none. OK, Cancel and Help are
        /// also wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_oLinearGroupBox = new System.Windows.Forms.GroupBox();
            this.m_oLinearClampLowCheckBox = new System.Windows.Forms.CheckBox();
            this.m_oLinearClampHighCheckBox = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.high = new System.Windows.Forms.Label();
            this.Scaled = new System.Windows.Forms.Label();
            this.Raw = new System.Windows.Forms.Label();
            this.m_oLinearScaledLowTextBox = new System.Windows.Forms.TextBox();
            this.m_oLinearScaledHighTextBox = new System.Windows.Forms.TextBox();
            this.m_oLinearRawLowTextBox = new System.Windows.Forms.TextBox();
            this.m_oLinearRawHighTextBox = new System.Windows.Forms.TextBox();
            this.m_oSquareRootGroupBox = new System.Windows.Forms.GroupBox();
            this.m_oSquareRootClampLowCheckBox = new System.Windows.Forms.CheckBox();
            this.m_oSquareRootClampHighCheckBox = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.m_oSquareRootScaledLowTextBox = new System.Windows.Forms.TextBox();
            this.m_oSquareRootScaledHighTextBox = new System.Windows.Forms.TextBox();
            this.m_oSquareRootRawLowTextBox = new System.Windows.Forms.TextBox();
            this.m_oSquareRootRawHighTextBox = new System.Windows.Forms.TextBox();
            this.m_oSquareRootScalingRadioButton = new System.Windows.Forms.RadioButton();
            this.m_oGainOffsetGroupBox = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.m_oOffsetTextBox = new System.Windows.Forms.TextBox();
            this.m_oGainTextBox = new System.Windows.Forms.TextBox();
            this.m_oGainOffsetScalingRadioButton = new System.Windows.Forms.RadioButton();
            this.m_oExpressionGroupBox = new System.Windows.Forms.GroupBox();
            this.m_oExpressionScalingRadioButton = new System.Windows.Forms.RadioButton();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.textBox10 = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.textBox9 = new System.Windows.Forms.TextBox();
            this.m_oScalingOffRadioButton = new System.Windows.Forms.RadioButton();
            this.m_oLinearScalingRadioButton = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_oHelpButton = new System.Windows.Forms.Button();
            this.m_oCancelButton = new System.Windows.Forms.Button();
            this.m_oOkButton = new System.Windows.Forms.Button();
            this.m_oLinearGroupBox.SuspendLayout();
            this.m_oSquareRootGroupBox.SuspendLayout();
            this.m_oGainOffsetGroupBox.SuspendLayout();
            this.m_oExpressionGroupBox.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_oLinearGroupBox
            // 
            this.m_oLinearGroupBox.Controls.Add(this.m_oLinearClampLowCheckBox);
            this.m_oLinearGroupBox.Controls.Add(this.m_oLinearClampHighCheckBox);
            this.m_oLinearGroupBox.Controls.Add(this.label4);
            this.m_oLinearGroupBox.Controls.Add(this.high);
            this.m_oLinearGroupBox.Controls.Add(this.Scaled);
            this.m_oLinearGroupBox.Controls.Add(this.Raw);
            this.m_oLinearGroupBox.Controls.Add(this.m_oLinearScaledLowTextBox);
            this.m_oLinearGroupBox.Controls.Add(this.m_oLinearScaledHighTextBox);
            this.m_oLinearGroupBox.Controls.Add(this.m_oLinearRawLowTextBox);
            this.m_oLinearGroupBox.Controls.Add(this.m_oLinearRawHighTextBox);
            this.m_oLinearGroupBox.Enabled = false;
            this.m_oLinearGroupBox.Location = new System.Drawing.Point(5, 28);
            this.m_oLinearGroupBox.Name = "m_oLinearGroupBox";
            this.m_oLinearGroupBox.Size = new System.Drawing.Size(324, 87);
            this.m_oLinearGroupBox.TabIndex = 4;
            this.m_oLinearGroupBox.TabStop = false;
            // 
            // m_oLinearClampLowCheckBox
            // 
            this.m_oLinearClampLowCheckBox.AutoSize = true;
            this.m_oLinearClampLowCheckBox.Location = new System.Drawing.Point(262, 60);
            this.m_oLinearClampLowCheckBox.Name = "m_oLinearClampLowCheckBox";
            this.m_oLinearClampLowCheckBox.Size = new System.Drawing.Size(55, 17);
            this.m_oLinearClampLowCheckBox.TabIndex = 5;
            this.m_oLinearClampLowCheckBox.Text = "Clamp";
            this.m_oLinearClampLowCheckBox.UseVisualStyleBackColor = true;
            // 
            // m_oLinearClampHighCheckBox
            // 
            this.m_oLinearClampHighCheckBox.AutoSize = true;
            this.m_oLinearClampHighCheckBox.Location = new System.Drawing.Point(262, 34);
            this.m_oLinearClampHighCheckBox.Name = "m_oLinearClampHighCheckBox";
            this.m_oLinearClampHighCheckBox.Size = new System.Drawing.Size(55, 17);
            this.m_oLinearClampHighCheckBox.TabIndex = 2;
            this.m_oLinearClampHighCheckBox.Text = "Clamp";
            this.m_oLinearClampHighCheckBox.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 61);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(30, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "Low:";
            // 
            // high
            // 
            this.high.AutoSize = true;
            this.high.Location = new System.Drawing.Point(6, 35);
            this.high.Name = "high";
            this.high.Size = new System.Drawing.Size(32, 13);
            this.high.TabIndex = 6;
            this.high.Text = "High:";
            // 
            // Scaled
            // 
            this.Scaled.AutoSize = true;
            this.Scaled.Location = new System.Drawing.Point(153, 16);
            this.Scaled.Name = "Scaled";
            this.Scaled.Size = new System.Drawing.Size(40, 13);
            this.Scaled.TabIndex = 5;
            this.Scaled.Text = "Scaled";
            // 
            // Raw
            // 
            this.Raw.AutoSize = true;
            this.Raw.Location = new System.Drawing.Point(39, 16);
            this.Raw.Name = "Raw";
            this.Raw.Size = new System.Drawing.Size(29, 13);
            this.Raw.TabIndex = 4;
            this.Raw.Text = "Raw";
            // 
            // m_oLinearScaledLowTextBox
            // 
            this.m_oLinearScaledLowTextBox.Location = new System.Drawing.Point(156, 58);
            this.m_oLinearScaledLowTextBox.Name = "m_oLinearScaledLowTextBox";
            this.m_oLinearScaledLowTextBox.Size = new System.Drawing.Size(100, 20);
            this.m_oLinearScaledLowTextBox.TabIndex = 4;
            this.m_oLinearScaledLowTextBox.Text = "0";
            // 
            // m_oLinearScaledHighTextBox
            // 
            this.m_oLinearScaledHighTextBox.Location = new System.Drawing.Point(156, 32);
            this.m_oLinearScaledHighTextBox.Name = "m_oLinearScaledHighTextBox";
            this.m_oLinearScaledHighTextBox.Size = new System.Drawing.Size(100, 20);
            this.m_oLinearScaledHighTextBox.TabIndex = 1;
            this.m_oLinearScaledHighTextBox.Text = "1";
            // 
            // m_oLinearRawLowTextBox
            // 
            this.m_oLinearRawLowTextBox.Location = new System.Drawing.Point(42, 58);
            this.m_oLinearRawLowTextBox.Name = "m_oLinearRawLowTextBox";
            this.m_oLinearRawLowTextBox.Size = new System.Drawing.Size(100, 20);
            this.m_oLinearRawLowTextBox.TabIndex = 3;
            this.m_oLinearRawLowTextBox.Text = "0";
            // 
            // m_oLinearRawHighTextBox
            // 
            this.m_oLinearRawHighTextBox.Location = new System.Drawing.Point(42, 32);
            this.m_oLinearRawHighTextBox.Name = "m_oLinearRawHighTextBox";
            this.m_oLinearRawHighTextBox.Size = new System.Drawing.Size(100, 20);
            this.m_oLinearRawHighTextBox.TabIndex = 0;
            this.m_oLinearRawHighTextBox.Text = "1";
            // 
            // m_oSquareRootGroupBox
            // 
            this.m_oSquareRootGroupBox.Controls.Add(this.m_oSquareRootClampLowCheckBox);
            this.m_oSquareRootGroupBox.Controls.Add(this.m_oSquareRootClampHighCheckBox);
            this.m_oSquareRootGroupBox.Controls.Add(this.label1);
            this.m_oSquareRootGroupBox.Controls.Add(this.label2);
            this.m_oSquareRootGroupBox.Controls.Add(this.label3);
            this.m_oSquareRootGroupBox.Controls.Add(this.label5);
            this.m_oSquareRootGroupBox.Controls.Add(this.m_oSquareRootScaledLowTextBox);
            this.m_oSquareRootGroupBox.Controls.Add(this.m_oSquareRootScaledHighTextBox);
            this.m_oSquareRootGroupBox.Controls.Add(this.m_oSquareRootRawLowTextBox);
            this.m_oSquareRootGroupBox.Controls.Add(this.m_oSquareRootRawHighTextBox);
            this.m_oSquareRootGroupBox.Location = new System.Drawing.Point(5, 121);
            this.m_oSquareRootGroupBox.Name = "m_oSquareRootGroupBox";
            this.m_oSquareRootGroupBox.Size = new System.Drawing.Size(324, 87);
            this.m_oSquareRootGroupBox.TabIndex = 5;
            this.m_oSquareRootGroupBox.TabStop = false;
            // 
            // m_oSquareRootClampLowCheckBox
            // 
            this.m_oSquareRootClampLowCheckBox.AutoSize = true;
            this.m_oSquareRootClampLowCheckBox.Location = new System.Drawing.Point(262, 60);
            this.m_oSquareRootClampLowCheckBox.Name = "m_oSquareRootClampLowCheckBox";
            this.m_oSquareRootClampLowCheckBox.Size = new System.Drawing.Size(55, 17);
            this.m_oSquareRootClampLowCheckBox.TabIndex = 5;
            this.m_oSquareRootClampLowCheckBox.Text = "Clamp";
            this.m_oSquareRootClampLowCheckBox.UseVisualStyleBackColor = true;
            // 
            // m_oSquareRootClampHighCheckBox
            // 
            this.m_oSquareRootClampHighCheckBox.AutoSize = true;
            this.m_oSquareRootClampHighCheckBox.Location = new System.Drawing.Point(262, 34);
            this.m_oSquareRootClampHighCheckBox.Name = "m_oSquareRootClampHighCheckBox";
            this.m_oSquareRootClampHighCheckBox.Size = new System.Drawing.Size(55, 17);
            this.m_oSquareRootClampHighCheckBox.TabIndex = 2;
            this.m_oSquareRootClampHighCheckBox.Text = "Clamp";
            this.m_oSquareRootClampHighCheckBox.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 61);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(30, 13);
            this.label1.TabIndex = 17;
            this.label1.Text = "Low:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 35);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(32, 13);
            this.label2.TabIndex = 16;
            this.label2.Text = "High:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(153, 16);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(40, 13);
            this.label3.TabIndex = 15;
            this.label3.Text = "Scaled";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(39, 16);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(29, 13);
            this.label5.TabIndex = 14;
            this.label5.Text = "Raw";
            // 
            // m_oSquareRootScaledLowTextBox
            // 
            this.m_oSquareRootScaledLowTextBox.Location = new System.Drawing.Point(156, 58);
            this.m_oSquareRootScaledLowTextBox.Name = "m_oSquareRootScaledLowTextBox";
            this.m_oSquareRootScaledLowTextBox.Size = new System.Drawing.Size(100, 20);
            this.m_oSquareRootScaledLowTextBox.TabIndex = 4;
            this.m_oSquareRootScaledLowTextBox.Text = "0";
            // 
            // m_oSquareRootScaledHighTextBox
            // 
            this.m_oSquareRootScaledHighTextBox.Location = new System.Drawing.Point(156, 32);
            this.m_oSquareRootScaledHighTextBox.Name = "m_oSquareRootScaledHighTextBox";
            this.m_oSquareRootScaledHighTextBox.Size = new System.Drawing.Size(100, 20);
            this.m_oSquareRootScaledHighTextBox.TabIndex = 1;
            this.m_oSquareRootScaledHighTextBox.Text = "1";
            // 
            // m_oSquareRootRawLowTextBox
            // 
            this.m_oSquareRootRawLowTextBox.Location = new System.Drawing.Point(42, 58);
            this.m_oSquareRootRawLowTextBox.Name = "m_oSquareRootRawLowTextBox";
            this.m_oSquareRootRawLowTextBox.Size = new System.Drawing.Size(100, 20);
            this.m_oSquareRootRawLowTextBox.TabIndex = 3;
            this.m_oSquareRootRawLowTextBox.Text = "0";
            // 
            // m_oSquareRootRawHighTextBox
            // 
            this.m_oSquareRootRawHighTextBox.Location = new System.Drawing.Point(42, 32);
            this.m_oSquareRootRawHighTextBox.Name = "m_oSquareRootRawHighTextBox";
            this.m_oSquareRootRawHighTextBox.Size = new System.Drawing.Size(100, 20);
            this.m_oSquareRootRawHighTextBox.TabIndex = 0;
            this.m_oSquareRootRawHighTextBox.Text = "1";
            // 
            // m_oSquareRootScalingRadioButton
            // 
            this.m_oSquareRootScalingRadioButton.AutoSize = true;
            this.m_oSquareRootScalingRadioButton.Location = new System.Drawing.Point(153, 12);
            this.m_oSquareRootScalingRadioButton.Name = "m_oSquareRootScalingRadioButton";
            this.m_oSquareRootScalingRadioButton.Size = new System.Drawing.Size(85, 17);
            this.m_oSquareRootScalingRadioButton.TabIndex = 2;
            this.m_oSquareRootScalingRadioButton.TabStop = true;
            this.m_oSquareRootScalingRadioButton.Text = "Square Root";
            this.m_oSquareRootScalingRadioButton.UseVisualStyleBackColor = true;
            this.m_oSquareRootScalingRadioButton.CheckedChanged += new System.EventHandler(this.SquareRootScalingRadioButton_CheckedChanged);
            // 
            // m_oGainOffsetGroupBox
            // 
            this.m_oGainOffsetGroupBox.Controls.Add(this.label6);
            this.m_oGainOffsetGroupBox.Controls.Add(this.label7);
            this.m_oGainOffsetGroupBox.Controls.Add(this.m_oOffsetTextBox);
            this.m_oGainOffsetGroupBox.Controls.Add(this.m_oGainTextBox);
            this.m_oGainOffsetGroupBox.Location = new System.Drawing.Point(5, 215);
            this.m_oGainOffsetGroupBox.Name = "m_oGainOffsetGroupBox";
            this.m_oGainOffsetGroupBox.Size = new System.Drawing.Size(324, 87);
            this.m_oGainOffsetGroupBox.TabIndex = 6;
            this.m_oGainOffsetGroupBox.TabStop = false;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 61);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(38, 13);
            this.label6.TabIndex = 17;
            this.label6.Text = "Offset:";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(6, 35);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(32, 13);
            this.label7.TabIndex = 16;
            this.label7.Text = "Gain:";
            // 
            // m_oOffsetTextBox
            // 
            this.m_oOffsetTextBox.Location = new System.Drawing.Point(50, 58);
            this.m_oOffsetTextBox.Name = "m_oOffsetTextBox";
            this.m_oOffsetTextBox.Size = new System.Drawing.Size(265, 20);
            this.m_oOffsetTextBox.TabIndex = 1;
            this.m_oOffsetTextBox.Text = "0";
            // 
            // m_oGainTextBox
            // 
            this.m_oGainTextBox.Location = new System.Drawing.Point(51, 32);
            this.m_oGainTextBox.Name = "m_oGainTextBox";
            this.m_oGainTextBox.Size = new System.Drawing.Size(264, 20);
            this.m_oGainTextBox.TabIndex = 0;
            this.m_oGainTextBox.Text = "1";
            // 
            // m_oGainOffsetScalingRadioButton
            // 
            this.m_oGainOffsetScalingRadioButton.AutoSize = true;
            this.m_oGainOffsetScalingRadioButton.Location = new System.Drawing.Point(244, 12);
            this.m_oGainOffsetScalingRadioButton.Name = "m_oGainOffsetScalingRadioButton";
            this.m_oGainOffsetScalingRadioButton.Size = new System.Drawing.Size(80, 17);
            this.m_oGainOffsetScalingRadioButton.TabIndex = 3;
            this.m_oGainOffsetScalingRadioButton.TabStop = true;
            this.m_oGainOffsetScalingRadioButton.Text = "Gain/Offset";
            this.m_oGainOffsetScalingRadioButton.UseVisualStyleBackColor = true;
            this.m_oGainOffsetScalingRadioButton.CheckedChanged += new System.EventHandler(this.GainOffsetScalingRadioButton_CheckedChanged);
            // 
            // m_oExpressionGroupBox
            // 
            this.m_oExpressionGroupBox.Controls.Add(this.m_oExpressionScalingRadioButton);
            this.m_oExpressionGroupBox.Controls.Add(this.button2);
            this.m_oExpressionGroupBox.Controls.Add(this.button1);
            this.m_oExpressionGroupBox.Controls.Add(this.label9);
            this.m_oExpressionGroupBox.Controls.Add(this.textBox10);
            this.m_oExpressionGroupBox.Controls.Add(this.label8);
            this.m_oExpressionGroupBox.Controls.Add(this.textBox9);
            this.m_oExpressionGroupBox.Location = new System.Drawing.Point(5, 308);
            this.m_oExpressionGroupBox.Name = "m_oExpressionGroupBox";
            this.m_oExpressionGroupBox.Size = new System.Drawing.Size(324, 87);
            this.m_oExpressionGroupBox.TabIndex = 7;
            this.m_oExpressionGroupBox.TabStop = false;
            // 
            // m_oExpressionScalingRadioButton
            // 
            this.m_oExpressionScalingRadioButton.AutoSize = true;
            this.m_oExpressionScalingRadioButton.Location = new System.Drawing.Point(10, 0);
            this.m_oExpressionScalingRadioButton.Name = "m_oExpressionScalingRadioButton";
            this.m_oExpressionScalingRadioButton.Size = new System.Drawing.Size(76, 17);
            this.m_oExpressionScalingRadioButton.TabIndex = 21;
            this.m_oExpressionScalingRadioButton.TabStop = true;
            this.m_oExpressionScalingRadioButton.Text = "Expression";
            this.m_oExpressionScalingRadioButton.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(280, 42);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(25, 23);
            this.button2.TabIndex = 3;
            this.button2.Text = "...";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(280, 17);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(25, 23);
            this.button1.TabIndex = 1;
            this.button1.Text = "...";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(7, 48);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(42, 13);
            this.label9.TabIndex = 20;
            this.label9.Text = "Output:";
            // 
            // textBox10
            // 
            this.textBox10.Location = new System.Drawing.Point(51, 45);
            this.textBox10.Name = "textBox10";
            this.textBox10.Size = new System.Drawing.Size(223, 20);
            this.textBox10.TabIndex = 2;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(7, 22);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(34, 13);
            this.label8.TabIndex = 18;
            this.label8.Text = "Input:";
            // 
            // textBox9
            // 
            this.textBox9.Location = new System.Drawing.Point(51, 19);
            this.textBox9.Name = "textBox9";
            this.textBox9.Size = new System.Drawing.Size(223, 20);
            this.textBox9.TabIndex = 0;
            // 
            // m_oScalingOffRadioButton
            // 
            this.m_oScalingOffRadioButton.AutoSize = true;
            this.m_oScalingOffRadioButton.Location = new System.Drawing.Point(12, 12);
            this.m_oScalingOffRadioButton.Name = "m_oScalingOffRadioButton";
            this.m_oScalingOffRadioButton.Size = new System.Drawing.Size(75, 17);
            this.m_oScalingOffRadioButton.TabIndex = 0;
            this.m_oScalingOffRadioButton.TabStop = true;
            this.m_oScalingOffRadioButton.Text = "Scaling off";
            this.m_oScalingOffRadioButton.UseVisualStyleBackColor = true;
            this.m_oScalingOffRadioButton.CheckedChanged += new System.EventHandler(this.ScalingOffRadioButton_CheckedChanged);
            // 
            // m_oLinearScalingRadioButton
            // 
            this.m_oLinearScalingRadioButton.AutoSize = true;
            this.m_oLinearScalingRadioButton.Location = new System.Drawing.Point(93, 12);
            this.m_oLinearScalingRadioButton.Name = "m_oLinearScalingRadioButton";
            this.m_oLinearScalingRadioButton.Size = new System.Drawing.Size(54, 17);
            this.m_oLinearScalingRadioButton.TabIndex = 1;
            this.m_oLinearScalingRadioButton.TabStop = true;
            this.m_oLinearScalingRadioButton.Text = "Linear";
            this.m_oLinearScalingRadioButton.UseVisualStyleBackColor = true;
            this.m_oLinearScalingRadioButton.CheckedChanged += new System.EventHandler(this.LinearScalingRadioButton_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.m_oHelpButton);
            this.panel1.Controls.Add(this.m_oCancelButton);
            this.panel1.Controls.Add(this.m_oOkButton);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 414);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(336, 39);
            this.panel1.TabIndex = 21;
            // 
            // m_oHelpButton
            // 
            this.m_oHelpButton.Location = new System.Drawing.Point(5, 7);
            this.m_oHelpButton.Name = "m_oHelpButton";
            this.m_oHelpButton.Size = new System.Drawing.Size(75, 23);
            this.m_oHelpButton.TabIndex = 2;
            this.m_oHelpButton.Text = "Help";
            this.m_oHelpButton.UseVisualStyleBackColor = true;
            this.m_oHelpButton.Click += new System.EventHandler(this.HelpButton_Click);
            // 
            // m_oCancelButton
            // 
            this.m_oCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_oCancelButton.Location = new System.Drawing.Point(254, 7);
            this.m_oCancelButton.Name = "m_oCancelButton";
            this.m_oCancelButton.Size = new System.Drawing.Size(75, 23);
            this.m_oCancelButton.TabIndex = 1;
            this.m_oCancelButton.Text = "Cancel";
            this.m_oCancelButton.UseVisualStyleBackColor = true;
            this.m_oCancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // m_oOkButton
            // 
            this.m_oOkButton.Location = new System.Drawing.Point(173, 7);
            this.m_oOkButton.Name = "m_oOkButton";
            this.m_oOkButton.Size = new System.Drawing.Size(75, 23);
            this.m_oOkButton.TabIndex = 0;
            this.m_oOkButton.Text = "OK";
            this.m_oOkButton.UseVisualStyleBackColor = true;
            this.m_oOkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // ScalingSettingsForm
            // 
            this.AcceptButton = this.m_oOkButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_oCancelButton;
            this.ClientSize = new System.Drawing.Size(336, 453);
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.m_oGainOffsetScalingRadioButton);
            this.Controls.Add(this.m_oSquareRootScalingRadioButton);
            this.Controls.Add(this.m_oLinearScalingRadioButton);
            this.Controls.Add(this.m_oScalingOffRadioButton);
            this.Controls.Add(this.m_oExpressionGroupBox);
            this.Controls.Add(this.m_oGainOffsetGroupBox);
            this.Controls.Add(this.m_oSquareRootGroupBox);
            this.Controls.Add(this.m_oLinearGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ScalingSettingsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ScalingSettingsForm";
            this.Load += new System.EventHandler(this.ScalingSettingsForm_Load);
            this.m_oLinearGroupBox.ResumeLayout(false);
            this.m_oLinearGroupBox.PerformLayout();
            this.m_oSquareRootGroupBox.ResumeLayout(false);
            this.m_oSquareRootGroupBox.PerformLayout();
            this.m_oGainOffsetGroupBox.ResumeLayout(false);
            this.m_oGainOffsetGroupBox.PerformLayout();
            this.m_oExpressionGroupBox.ResumeLayout(false);
            this.m_oExpressionGroupBox.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Sets the result to Cancel, which closes a modal dialog without touching the XML. The
        /// button's own DialogResult and the form's CancelButton give the same outcome, so Escape
        /// also cancels.
        /// </summary>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Shows only the gain/offset fields. The handler fires on both check and uncheck and
        /// ignores which, so the visible box is whatever the last fired handler set.
        /// </summary>
        private void GainOffsetScalingRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            m_oLinearGroupBox.Enabled = false;
            m_oLinearGroupBox.Visible = false;
            m_oSquareRootGroupBox.Enabled = false;
            m_oSquareRootGroupBox.Visible = false;
            m_oGainOffsetGroupBox.Enabled = true;
            m_oGainOffsetGroupBox.Visible = true;
            m_oExpressionGroupBox.Enabled = false;
            m_oExpressionGroupBox.Visible = false;
        }

        /// <summary>
        /// Opens the help file at the page for this dialog, with this form as owner.
        /// </summary>
        private void HelpButton_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, "Evvedex OPC Server.chm", "ScalingDialog.htm");
        }

        /// <summary>
        /// Shows only the linear fields; it fires on check and uncheck alike, as the other mode
        /// handlers do.
        /// </summary>
        private void LinearScalingRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            m_oLinearGroupBox.Enabled = true;
            m_oLinearGroupBox.Visible = true;
            m_oSquareRootGroupBox.Enabled = false;
            m_oSquareRootGroupBox.Visible = false;
            m_oGainOffsetGroupBox.Enabled = false;
            m_oGainOffsetGroupBox.Visible = false;
            m_oExpressionGroupBox.Enabled = false;
            m_oExpressionGroupBox.Visible = false;
        }

        /// <summary>
        /// Validates the fields of the checked mode and writes the matching call into the node's
        /// Expression attribute. Every validation failure shows a message, selects the bad field
        /// and returns before DialogResult is set, so the dialog stays open and the node is
        /// unchanged. Modes are tested in order off, linear, square root, gain/offset, expression;
        /// only the first checked one is handled.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            String clampHigh;
            String clampLow;
            XmlAttribute oAttribute;
            String expression;
            // The parsed numbers serve only the range checks below; the expression itself is built
            // from the raw field text.
            Single f_rawHigh = 0;
            Single f_rawLow = 0;
            Single f_scaledHigh = 0;
            Single f_scaledLow = 0;

            // Scaling off deletes the attribute instead of storing an empty value. RemoveNamedItem
            // returns null when no such attribute exists, so a node without one is left as it is.
            if (m_oScalingOffRadioButton.Checked)
            {
                m_oTagXmlNode.Attributes.RemoveNamedItem("Expression");
                // Sets the form's caption to "Off" before the dialog closes.
                Text = "Off";
            }
            else if (m_oLinearScalingRadioButton.Checked)
            {
                // Converts the clamp boxes to the "1"/"0" flags that Load later tests with a
                // greater-than-zero check.
                if (m_oLinearClampHighCheckBox.Checked)
                {
                    clampHigh = "1";
                }
                else
                {
                    clampHigh = "0";
                }

                if (m_oLinearClampLowCheckBox.Checked)
                {
                    clampLow = "1";
                }
                else
                {
                    clampLow = "0";
                }

                try
                {
                    if (m_oLinearRawLowTextBox.Text.Length > 2 && m_oLinearRawLowTextBox.Text.ToLower().Substring(0, 2) == "0x")
                    {
                        // Base-16 conversion accepts up to eight hex digits and wraps to a signed
                        // value, so "0xFFFFFFFF" yields -1.
                        f_rawLow = Convert.ToInt32(m_oLinearRawLowTextBox.Text.Substring(2), 16);
                    }
                    else
                    {
                        f_rawLow = (Single)Convert.ToDouble(m_oLinearRawLowTextBox.Text);
                    }
                }
                catch (Exception )
                {
                    // The field name is prefixed to the shared resource message. Selecting and
                    // focusing the field lets the user retype it, and return keeps the dialog
                    // open.
                    MessageBox.Show("Raw low " + Properties.Resources.MessageString_MustBeIntOrFloat, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    m_oLinearRawLowTextBox.SelectAll();
                    m_oLinearRawLowTextBox.Focus();
                    return;
                }

                try
                {
                    if (m_oLinearRawHighTextBox.Text.Length > 2 && m_oLinearRawHighTextBox.Text.ToLower().Substring(0, 2) == "0x")
                    {
                        f_rawHigh = Convert.ToInt32(m_oLinearRawHighTextBox.Text.Substring(2), 16);
                    }
                    else
                    {
                        f_rawHigh = (Single)Convert.ToDouble(m_oLinearRawHighTextBox.Text);
                    }
                }
                catch (Exception )
                {
                    MessageBox.Show("Raw high " + Properties.Resources.MessageString_MustBeIntOrFloat, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    m_oLinearRawHighTextBox.SelectAll();
                    m_oLinearRawHighTextBox.Focus();
                    return;
                }

                try
                {
                    if (m_oLinearScaledLowTextBox.Text.Length > 2 && m_oLinearScaledLowTextBox.Text.ToLower().Substring(0, 2) == "0x")
                    {
                        f_scaledLow = Convert.ToInt32(m_oLinearScaledLowTextBox.Text.Substring(2), 16);
                    }
                    else
                    {
                        f_scaledLow = (Single)Convert.ToDouble(m_oLinearScaledLowTextBox.Text);
                    }
                }
                catch (Exception )
                {
                    MessageBox.Show("Scaled low " + Properties.Resources.MessageString_MustBeIntOrFloat, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    m_oLinearScaledLowTextBox.SelectAll();
                    m_oLinearScaledLowTextBox.Focus();
                    return;
                }

                try
                {
                    if (m_oLinearScaledHighTextBox.Text.Length > 2 && m_oLinearScaledHighTextBox.Text.ToLower().Substring(0, 2) == "0x")
                    {
                        f_scaledHigh = Convert.ToInt32(m_oLinearScaledHighTextBox.Text.Substring(2), 16);
                    }
                    else
                    {
                        f_scaledHigh = (Single)Convert.ToDouble(m_oLinearScaledHighTextBox.Text);
                    }
                }
                catch (Exception )
                {
                    MessageBox.Show("Scaled high " + Properties.Resources.MessageString_MustBeIntOrFloat, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    m_oLinearScaledHighTextBox.SelectAll();
                    m_oLinearScaledHighTextBox.Focus();
                    return;
                }

                // The scaled range is checked before the raw range, so when both are bad the
                // scaled error appears first. Equal ends are rejected too: low 5 and high 5 fail
                // because 5 <= 5.
                if (f_scaledHigh <= f_scaledLow)
                {
                    MessageBox.Show(Properties.Resources.MessageString_ScaledLowMustBeLessThenScaledHigh, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    m_oLinearScaledHighTextBox.SelectAll();
                    m_oLinearScaledHighTextBox.Focus();
                    return;
                }

                if (f_rawHigh <= f_rawLow)
                {
                    MessageBox.Show(Properties.Resources.MessageString_RawLowMustBeLessThenRawHigh, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    m_oLinearRawHighTextBox.SelectAll();
                    m_oLinearRawHighTextBox.Focus();
                    return;
                }

                // Argument order is raw low, scaled low, clamp low, raw high, scaled high, clamp
                // high, which is the order Load reads back. Commas become dots so that a comma
                // decimal separator cannot add arguments: "2,5" is stored as "2.5". With raw
                // 0..4095, scaled 0..100 and only low clamped, the text is
                // ScaleLinear(0,0,1,4095,100,0). Hex input is stored as typed, e.g. 0x1F.
                expression = "ScaleLinear("
                    + m_oLinearRawLowTextBox.Text.Replace(",", ".") + ","
                    + m_oLinearScaledLowTextBox.Text.Replace(",", ".") + ","
                    + clampLow + ","
                    + m_oLinearRawHighTextBox.Text.Replace(",", ".") + ","
                    + m_oLinearScaledHighTextBox.Text.Replace(",", ".") + ","
                    + clampHigh + ")";

                // Overwrites an existing attribute in place, or creates one through the owning
                // document and appends it, so the node never carries two Expression attributes.
                if (m_oTagXmlNode.Attributes.GetNamedItem("Expression") != null)
                {
                    m_oTagXmlNode.Attributes.GetNamedItem("Expression").Value = expression;
                }
                else
                {
                    oAttribute = m_oXmlDoc.CreateAttribute("Expression");
                    oAttribute.Value = expression;
                    m_oTagXmlNode.Attributes.Append(oAttribute);
                }

                // Caption "On" marks that a scaling expression was written.
                Text = "On";
            }
            else if (m_oSquareRootScalingRadioButton.Checked)
            {
                // The square-root branch repeats the linear steps with its own fields: clamp
                // flags, four parses with the same hex rule, the range checks, then the same
                // six-argument format.
                if (m_oSquareRootClampHighCheckBox.Checked)
                {
                    clampHigh = "1";
                }
                else
                {
                    clampHigh = "0";
                }

                if (m_oSquareRootClampLowCheckBox.Checked)
                {
                    clampLow = "1";
                }
                else
                {
                    clampLow = "0";
                }

                // Raw low uses the same hex-or-decimal rule as the linear fields and reports under
                // the same "Raw low" prefix.
                try
                {
                    if (m_oSquareRootRawLowTextBox.Text.Length > 2 && m_oSquareRootRawLowTextBox.Text.ToLower().Substring(0, 2) == "0x")
                    {
                        f_rawLow = Convert.ToInt32(m_oSquareRootRawLowTextBox.Text.Substring(2), 16);
                    }
                    else
                    {
                        f_rawLow = (Single)Convert.ToDouble(m_oSquareRootRawLowTextBox.Text);
                    }
                }
                catch (Exception )
                {
                    MessageBox.Show("Raw low " + Properties.Resources.MessageString_MustBeIntOrFloat, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    m_oSquareRootRawLowTextBox.SelectAll();
                    m_oSquareRootRawLowTextBox.Focus();
                    return;
                }

                try
                {
                    if (m_oSquareRootRawHighTextBox.Text.Length > 2 && m_oSquareRootRawHighTextBox.Text.ToLower().Substring(0, 2) == "0x")
                    {
                        f_rawHigh = Convert.ToInt32(m_oSquareRootRawHighTextBox.Text.Substring(2), 16);
                    }
                    else
                    {
                        f_rawHigh = (Single)Convert.ToDouble(m_oSquareRootRawHighTextBox.Text);
                    }
                }
                catch (Exception )
                {
                    MessageBox.Show("Raw high " + Properties.Resources.MessageString_MustBeIntOrFloat, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    m_oSquareRootRawHighTextBox.SelectAll();
                    m_oSquareRootRawHighTextBox.Focus();
                    return;
                }

                try
                {
                    if (m_oSquareRootScaledLowTextBox.Text.Length > 2 && m_oSquareRootScaledLowTextBox.Text.ToLower().Substring(0, 2) == "0x")
                    {
                        f_scaledLow = Convert.ToInt32(m_oSquareRootScaledLowTextBox.Text.Substring(2), 16);
                    }
                    else
                    {
                        f_scaledLow = (Single)Convert.ToDouble(m_oSquareRootScaledLowTextBox.Text);
                    }
                }
                catch (Exception )
                {
                    MessageBox.Show("Scaled low " + Properties.Resources.MessageString_MustBeIntOrFloat, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    m_oSquareRootScaledLowTextBox.SelectAll();
                    m_oSquareRootScaledLowTextBox.Focus();
                    return;
                }

                try
                {
                    if (m_oSquareRootScaledHighTextBox.Text.Length > 2 && m_oSquareRootScaledHighTextBox.Text.ToLower().Substring(0, 2) == "0x")
                    {
                        f_scaledHigh = Convert.ToInt32(m_oSquareRootScaledHighTextBox.Text.Substring(2), 16);
                    }
                    else
                    {
                        f_scaledHigh = (Single)Convert.ToDouble(m_oSquareRootScaledHighTextBox.Text);
                    }
                }
                catch (Exception )
                {
                    MessageBox.Show("Scaled high " + Properties.Resources.MessageString_MustBeIntOrFloat, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    m_oSquareRootScaledHighTextBox.SelectAll();
                    m_oSquareRootScaledHighTextBox.Focus();
                    return;
                }

                // Same ordering as the linear branch: the scaled range is checked first, and equal
                // ends are rejected.
                if (f_scaledHigh <= f_scaledLow)
                {
                    MessageBox.Show(Properties.Resources.MessageString_ScaledLowMustBeLessThenScaledHigh, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    m_oSquareRootScaledHighTextBox.SelectAll();
                    m_oSquareRootScaledHighTextBox.Focus();
                    return;
                }

                if (f_rawHigh <= f_rawLow)
                {
                    MessageBox.Show(Properties.Resources.MessageString_RawLowMustBeLessThenRawHigh, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    m_oSquareRootRawHighTextBox.SelectAll();
                    m_oSquareRootRawHighTextBox.Focus();
                    return;
                }

                // Produces e.g. ScaleSquareRoot(0,0,0,100,10,1) in the argument order that Load's
                // square-root parser expects.
                expression = "ScaleSquareRoot("
                    + m_oSquareRootRawLowTextBox.Text.Replace(",", ".") + ","
                    + m_oSquareRootScaledLowTextBox.Text.Replace(",", ".") + ","
                    + clampLow + ","
                    + m_oSquareRootRawHighTextBox.Text.Replace(",", ".") + ","
                    + m_oSquareRootScaledHighTextBox.Text.Replace(",", ".") + ","
                    + clampHigh + ")";

                // Replaces or appends the attribute exactly as the linear branch does.
                if (m_oTagXmlNode.Attributes.GetNamedItem("Expression") != null)
                {
                    m_oTagXmlNode.Attributes.GetNamedItem("Expression").Value = expression;
                }
                else
                {
                    oAttribute = m_oXmlDoc.CreateAttribute("Expression");
                    oAttribute.Value = expression;
                    m_oTagXmlNode.Attributes.Append(oAttribute);
                }

                Text = "On";
            }
            else if (m_oGainOffsetScalingRadioButton.Checked)
            {
                // Gain and offset are parsed only to confirm they are numeric. The converted
                // values are discarded, and no range check applies, so a gain of 0 or a negative
                // gain is accepted.
                try
                {
                    if (m_oGainTextBox.Text.Length > 2 && m_oGainTextBox.Text.ToLower().Substring(0, 2) == "0x")
                    {
                        Convert.ToInt32(m_oGainTextBox.Text.Substring(2), 16);
                    }
                    else
                    {
                        Convert.ToDouble(m_oGainTextBox.Text);
                    }
                }
                catch (Exception )
                {
                    MessageBox.Show("Gain " + Properties.Resources.MessageString_MustBeIntOrFloat, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    m_oGainTextBox.SelectAll();
                    m_oGainTextBox.Focus();
                    return;
                }

                try
                {
                    if (m_oOffsetTextBox.Text.Length > 2 && m_oOffsetTextBox.Text.ToLower().Substring(0, 2) == "0x")
                    {
                        Convert.ToInt32(m_oOffsetTextBox.Text.Substring(2), 16);
                    }
                    else
                    {
                        Convert.ToDouble(m_oOffsetTextBox.Text);
                    }
                }
                catch (Exception )
                {
                    MessageBox.Show("Offset " + Properties.Resources.MessageString_MustBeIntOrFloat, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    m_oOffsetTextBox.SelectAll();
                    m_oOffsetTextBox.Focus();
                    return;
                }

                // Two arguments with commas changed to dots, e.g. gain "1,5" and offset "-3" give
                // ScaleGainOffset(1.5,-3).
                expression = "ScaleGainOffset("
                    + m_oGainTextBox.Text.Replace(",", ".") + ","
                    + m_oOffsetTextBox.Text.Replace(",", ".") + ")";

                // Same replace-or-append step as the other modes.
                if (m_oTagXmlNode.Attributes.GetNamedItem("Expression") != null)
                {
                    m_oTagXmlNode.Attributes.GetNamedItem("Expression").Value = expression;
                }
                else
                {
                    oAttribute = m_oXmlDoc.CreateAttribute("Expression");
                    oAttribute.Value = expression;
                    m_oTagXmlNode.Attributes.Append(oAttribute);
                }

                Text = "On";
            }
            else if (m_oExpressionScalingRadioButton.Checked)
            {
                // Expression mode only sets the caption; the attribute keeps whatever text it
                // already had.
                Text = "On";
            }

            // Reached only after the chosen mode succeeded or when no mode branch wrote anything;
            // setting OK closes the modal dialog.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Scaling off hides and disables all four group boxes, leaving just the mode buttons and
        /// the button panel.
        /// </summary>
        private void ScalingOffRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            m_oLinearGroupBox.Enabled = false;
            m_oLinearGroupBox.Visible = false;
            m_oSquareRootGroupBox.Enabled = false;
            m_oSquareRootGroupBox.Visible = false;
            m_oGainOffsetGroupBox.Enabled = false;
            m_oGainOffsetGroupBox.Visible = false;
            m_oExpressionGroupBox.Enabled = false;
            m_oExpressionGroupBox.Visible = false;
        }

        /// <summary>
        /// Runs once before the dialog is shown. It sets the caption, font and a shared position
        /// for every group box, then selects a mode from the Expression attribute and fills that
        /// mode's fields. Setting Checked here also fires the mode handlers, which apply the same
        /// visibility that is set explicitly alongside.
        /// </summary>
        private void ScalingSettingsForm_Load(object sender, EventArgs e)
        {
            String expression;
            Int32 offset;
            Int32 endOffset;

            // The culture's decimal separator is used to turn the stored dots back into what the
            // user types, the reverse of OK's comma-to-dot step.
            System.Globalization.CultureInfo cfCultureInfo = System.Globalization.CultureInfo.CurrentCulture;

            Text = "Tag scaling";

            // Only the top-level controls are assigned the font; their children, which set no font
            // of their own, take the parent's.
            foreach (Control oControl in Controls)
            {
                oControl.Font = System.Drawing.SystemFonts.MessageBoxFont;
            }

            // Stacks all four boxes at the same point so that whichever one is visible sits just
            // below the mode buttons.
            m_oLinearGroupBox.Left = 5;
            m_oLinearGroupBox.Top = 28;
            m_oSquareRootGroupBox.Left = 5;
            m_oSquareRootGroupBox.Top = 28;
            m_oGainOffsetGroupBox.Left = 5;
            m_oGainOffsetGroupBox.Top = 28;
            m_oExpressionGroupBox.Left = 5;
            m_oExpressionGroupBox.Top = 28;
            // Shrinks the form from the designer's 453-pixel client height so that only one box
            // and the bottom-docked button panel fit.
            Height = 200;

            // Any exception while reading or parsing lands in the catch below, which resets every
            // mode to its defaults.
            try
            {
                if (m_oTagXmlNode.Attributes.GetNamedItem("Expression") != null)
                {
                    expression = m_oTagXmlNode.Attributes.GetNamedItem("Expression").Value;

					// An empty attribute selects off but leaves the text fields at their designer
					// defaults.
					if (expression == "")
					{
						m_oScalingOffRadioButton.Checked = true;
						m_oLinearScalingRadioButton.Checked = false;
						m_oSquareRootScalingRadioButton.Checked = false;
						m_oGainOffsetScalingRadioButton.Checked = false;
						m_oExpressionScalingRadioButton.Checked = false;

						m_oLinearGroupBox.Enabled = false;
						m_oLinearGroupBox.Visible = false;
						m_oSquareRootGroupBox.Enabled = false;
						m_oSquareRootGroupBox.Visible = false;
						m_oGainOffsetGroupBox.Enabled = false;
						m_oGainOffsetGroupBox.Visible = false;
						m_oExpressionGroupBox.Enabled = false;
						m_oExpressionGroupBox.Visible = false;
					}
					else
					{

						// Linear?
						offset = expression.IndexOf("ScaleLinear");

						// The name is searched anywhere in the text, not only at its start. The
						// four name checks are separate ifs, so if a text contained more than one
						// name the last match would decide the mode.
						if (offset != -1)
						{
							m_oScalingOffRadioButton.Checked = false;
							m_oLinearScalingRadioButton.Checked = true;
							m_oSquareRootScalingRadioButton.Checked = false;
							m_oGainOffsetScalingRadioButton.Checked = false;
							m_oExpressionScalingRadioButton.Checked = false;

							m_oLinearGroupBox.Enabled = true;
							m_oLinearGroupBox.Visible = true;
							m_oSquareRootGroupBox.Enabled = false;
							m_oSquareRootGroupBox.Visible = false;
							m_oGainOffsetGroupBox.Enabled = false;
							m_oGainOffsetGroupBox.Visible = false;
							m_oExpressionGroupBox.Enabled = false;
							m_oExpressionGroupBox.Visible = false;

							// Walks the arguments by positions. For ScaleLinear(0,0,1,4095,100,0),
							// offset starts after "(", the first comma ends "0" for raw low, and
							// each later field starts one past the previous comma. The sixth field
							// ends at ")". A missing separator makes IndexOf return -1, Substring
							// then throws, and the catch takes over.
							offset = expression.IndexOf("(", offset) + 1;
							endOffset = expression.IndexOf(",", offset);
							m_oLinearRawLowTextBox.Text = expression.Substring(offset, endOffset - offset).Replace(".", cfCultureInfo.NumberFormat.NumberDecimalSeparator);

							offset = endOffset + 1;
							endOffset = expression.IndexOf(",", offset);
							m_oLinearScaledLowTextBox.Text = expression.Substring(offset, endOffset - offset).Replace(".", cfCultureInfo.NumberFormat.NumberDecimalSeparator);

							offset = endOffset + 1;
							endOffset = expression.IndexOf(",", offset);
							// The clamp flag must be an integer: "1" checks the box, "0" or a
							// negative value clears it, and anything else throws into the catch.
							if (Convert.ToInt32(expression.Substring(offset, endOffset - offset)) > 0)
							{
								m_oLinearClampLowCheckBox.Checked = true;
							}
							else
							{
								m_oLinearClampLowCheckBox.Checked = false;
							}

							offset = endOffset + 1;
							endOffset = expression.IndexOf(",", offset);
							m_oLinearRawHighTextBox.Text = expression.Substring(offset, endOffset - offset).Replace(".", cfCultureInfo.NumberFormat.NumberDecimalSeparator);

							offset = endOffset + 1;
							endOffset = expression.IndexOf(",", offset);
							m_oLinearScaledHighTextBox.Text = expression.Substring(offset, endOffset - offset).Replace(".", cfCultureInfo.NumberFormat.NumberDecimalSeparator);

							offset = endOffset + 1;
							// The last argument ends at the closing parenthesis instead of a
							// comma.
							endOffset = expression.IndexOf(")", offset);
							if (Convert.ToInt32(expression.Substring(offset, endOffset - offset)) > 0)
							{
								m_oLinearClampHighCheckBox.Checked = true;
							}
							else
							{
								m_oLinearClampHighCheckBox.Checked = false;
							}
						}

						// Square root?
						offset = expression.IndexOf("ScaleSquareRoot");

						// Same six-field walk as the linear block, applied to the square-root
						// fields.
						if (offset != -1)
						{
							m_oScalingOffRadioButton.Checked = false;
							m_oLinearScalingRadioButton.Checked = false;
							m_oSquareRootScalingRadioButton.Checked = true;
							m_oGainOffsetScalingRadioButton.Checked = false;
							m_oExpressionScalingRadioButton.Checked = false;

							m_oLinearGroupBox.Enabled = false;
							m_oLinearGroupBox.Visible = false;
							m_oSquareRootGroupBox.Enabled = true;
							m_oSquareRootGroupBox.Visible = true;
							m_oGainOffsetGroupBox.Enabled = false;
							m_oGainOffsetGroupBox.Visible = false;
							m_oExpressionGroupBox.Enabled = false;
							m_oExpressionGroupBox.Visible = false;

							offset = expression.IndexOf("(", offset) + 1;
							endOffset = expression.IndexOf(",", offset);
							m_oSquareRootRawLowTextBox.Text = expression.Substring(offset, endOffset - offset).Replace(".", cfCultureInfo.NumberFormat.NumberDecimalSeparator);

							offset = endOffset + 1;
							endOffset = expression.IndexOf(",", offset);
							m_oSquareRootScaledLowTextBox.Text = expression.Substring(offset, endOffset - offset).Replace(".", cfCultureInfo.NumberFormat.NumberDecimalSeparator);

							offset = endOffset + 1;
							endOffset = expression.IndexOf(",", offset);
							if (Convert.ToInt32(expression.Substring(offset, endOffset - offset)) > 0)
							{
								m_oSquareRootClampLowCheckBox.Checked = true;
							}
							else
							{
								m_oSquareRootClampLowCheckBox.Checked = false;
							}

							offset = endOffset + 1;
							endOffset = expression.IndexOf(",", offset);
							m_oSquareRootRawHighTextBox.Text = expression.Substring(offset, endOffset - offset).Replace(".", cfCultureInfo.NumberFormat.NumberDecimalSeparator);

							offset = endOffset + 1;
							endOffset = expression.IndexOf(",", offset);
							m_oSquareRootScaledHighTextBox.Text = expression.Substring(offset, endOffset - offset).Replace(".", cfCultureInfo.NumberFormat.NumberDecimalSeparator);

							offset = endOffset + 1;
							endOffset = expression.IndexOf(")", offset);
							if (Convert.ToInt32(expression.Substring(offset, endOffset - offset)) > 0)
							{
								m_oSquareRootClampHighCheckBox.Checked = true;
							}
							else
							{
								m_oSquareRootClampHighCheckBox.Checked = false;
							}
						}

						// Gain Offset?
						offset = expression.IndexOf("ScaleGainOffset");

						// Gain ends at the first comma after "(" and offset at ")", e.g.
						// ScaleGainOffset(1.5,-3) fills 1.5 and -3.
						if (offset != -1)
						{
							m_oScalingOffRadioButton.Checked = false;
							m_oLinearScalingRadioButton.Checked = false;
							m_oSquareRootScalingRadioButton.Checked = false;
							m_oGainOffsetScalingRadioButton.Checked = true;
							m_oExpressionScalingRadioButton.Checked = false;

							m_oLinearGroupBox.Enabled = false;
							m_oLinearGroupBox.Visible = false;
							m_oSquareRootGroupBox.Enabled = false;
							m_oSquareRootGroupBox.Visible = false;
							m_oGainOffsetGroupBox.Enabled = true;
							m_oGainOffsetGroupBox.Visible = true;
							m_oExpressionGroupBox.Enabled = false;
							m_oExpressionGroupBox.Visible = false;

							offset = expression.IndexOf("(", offset) + 1;
							endOffset = expression.IndexOf(",", offset);
							m_oGainTextBox.Text = expression.Substring(offset, endOffset - offset).Replace(".", cfCultureInfo.NumberFormat.NumberDecimalSeparator);

							offset = endOffset + 1;
							endOffset = expression.IndexOf(")", offset);
							m_oOffsetTextBox.Text = expression.Substring(offset, endOffset - offset).Replace(".", cfCultureInfo.NumberFormat.NumberDecimalSeparator);
						}

						// Expression?
						offset = expression.IndexOf("ScaleExpression");

						// Expression mode only selects the mode and shows its box; no field is
						// filled from the text.
						if (offset != -1)
						{
							m_oScalingOffRadioButton.Checked = false;
							m_oLinearScalingRadioButton.Checked = false;
							m_oSquareRootScalingRadioButton.Checked = false;
							m_oGainOffsetScalingRadioButton.Checked = false;
							m_oExpressionScalingRadioButton.Checked = true;

							m_oLinearGroupBox.Enabled = false;
							m_oLinearGroupBox.Visible = false;
							m_oSquareRootGroupBox.Enabled = false;
							m_oSquareRootGroupBox.Visible = false;
							m_oGainOffsetGroupBox.Enabled = false;
							m_oGainOffsetGroupBox.Visible = false;
							m_oExpressionGroupBox.Enabled = true;
							m_oExpressionGroupBox.Visible = true;
						}
					}
                }
                else
                {
                    // With no attribute, off is selected and every range field is reset to the
                    // same defaults the designer sets.
                    m_oScalingOffRadioButton.Checked = true;
                    m_oLinearScalingRadioButton.Checked = false;
                    m_oSquareRootScalingRadioButton.Checked = false;
                    m_oGainOffsetScalingRadioButton.Checked = false;
                    m_oExpressionScalingRadioButton.Checked = false;

                    m_oLinearGroupBox.Enabled = false;
                    m_oLinearGroupBox.Visible = false;
                    m_oSquareRootGroupBox.Enabled = false;
                    m_oSquareRootGroupBox.Visible = false;
                    m_oGainOffsetGroupBox.Enabled = false;
                    m_oGainOffsetGroupBox.Visible = false;
                    m_oExpressionGroupBox.Enabled = false;
                    m_oExpressionGroupBox.Visible = false;

                    m_oLinearRawLowTextBox.Text = "0";
                    m_oLinearScaledLowTextBox.Text = "0";
                    m_oLinearRawHighTextBox.Text = "1";
                    m_oLinearScaledHighTextBox.Text = "1";

                    m_oSquareRootRawLowTextBox.Text = "0";
                    m_oSquareRootScaledLowTextBox.Text = "0";
                    m_oSquareRootRawHighTextBox.Text = "1";
                    m_oSquareRootScaledHighTextBox.Text = "1";

                    m_oGainTextBox.Text = "1";
                    m_oOffsetTextBox.Text = "0";
                }
            }
            catch (Exception )
            {
                // Reached on a malformed argument list, a non-integer clamp flag or a null node.
                // It discards any fields already filled and applies the same defaults as the
                // no-attribute case.
                MessageBox.Show("Config error, scaling parameters set to default.", "Evvedex OPC Server");

                m_oScalingOffRadioButton.Checked = true;
                m_oLinearScalingRadioButton.Checked = false;
                m_oSquareRootScalingRadioButton.Checked = false;
                m_oGainOffsetScalingRadioButton.Checked = false;
                m_oExpressionScalingRadioButton.Checked = false;

                m_oLinearGroupBox.Enabled = false;
                m_oLinearGroupBox.Visible = false;
                m_oSquareRootGroupBox.Enabled = false;
                m_oSquareRootGroupBox.Visible = false;
                m_oGainOffsetGroupBox.Enabled = false;
                m_oGainOffsetGroupBox.Visible = false;
                m_oExpressionGroupBox.Enabled = false;
                m_oExpressionGroupBox.Visible = false;

                m_oLinearRawLowTextBox.Text = "0";
                m_oLinearScaledLowTextBox.Text = "0";
                m_oLinearRawHighTextBox.Text = "1";
                m_oLinearScaledHighTextBox.Text = "1";

                m_oSquareRootRawLowTextBox.Text = "0";
                m_oSquareRootScaledLowTextBox.Text = "0";
                m_oSquareRootRawHighTextBox.Text = "1";
                m_oSquareRootScaledHighTextBox.Text = "1";

                m_oGainTextBox.Text = "1";
                m_oOffsetTextBox.Text = "0";
            }
        }

        /// <summary>
        /// Shows only the square-root fields; like the other mode handlers, it fires on both check
        /// and uncheck.
        /// </summary>
        private void SquareRootScalingRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            m_oLinearGroupBox.Enabled = false;
            m_oLinearGroupBox.Visible = false;
            m_oSquareRootGroupBox.Enabled = true;
            m_oSquareRootGroupBox.Visible = true;
            m_oGainOffsetGroupBox.Enabled = false;
            m_oGainOffsetGroupBox.Visible = false;
            m_oExpressionGroupBox.Enabled = false;
            m_oExpressionGroupBox.Visible = false;
        }
    }
}
