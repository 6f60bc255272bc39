/*
 * Shows a modal options dialog that reads general and logging settings from an XML file in the
 * common application data folder and writes them back when OK is pressed. Load builds the file
 * path, fills the controls from the file in a fixed forward order, and keeps the XmlDocument in a
 * field. OK removes the old General and Trace elements, rebuilds them from the controls, and saves
 * over the same path. Cancel closes without touching the file. The file-logging check box enables
 * or disables the file name, size, backup and browse controls, both at load time and whenever it
 * changes.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;

namespace MelmeVia
{
    /// <summary>
    /// Meant for ShowDialog. The control box is hidden, so the ways out are the OK and Cancel
    /// buttons, which Enter and Escape also trigger through AcceptButton and CancelButton.
    /// </summary>
    public class OptionsForm : Form
    {
        /// <summary>
        /// Holds the tooltip, so that Dispose releases it together with the form.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button m_oHelpButton;
        private System.Windows.Forms.Button m_oCancelButton;
        private System.Windows.Forms.Button m_oOKButton;
        private System.Windows.Forms.ToolTip m_oAdvanced;
        private System.Windows.Forms.TabControl m_oTabControl;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.GroupBox m_oAdvancedModeGroupBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox m_oShowAdvancedDataSourcesCheckBox;
        private System.Windows.Forms.TabPage m_oLogFileTabPage;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox m_oTraceFile1TextBox;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox m_oTraceDebugCheckBox;
        private System.Windows.Forms.CheckBox m_oTraceInfoCheckBox;
        private System.Windows.Forms.CheckBox m_oTraceWarningCheckBox;
        private System.Windows.Forms.CheckBox m_oTraceErrorCheckBox;
        private System.Windows.Forms.NumericUpDown m_oTraceFileMaxSizeNumericUpDown;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button m_oBrowseTraceFileNameButton;
        private System.Windows.Forms.CheckBox m_oTraceToFileCheckBox;
        private System.Windows.Forms.NumericUpDown m_oTraceMaximumBackupNumericUpDown;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox m_oTimingBox;
        private System.Windows.Forms.Label label8;
        /// <summary>
        /// No Mask is set, so this box takes any text, and OK stores that text unchecked in
        /// MinGroupUpdateRate.
        /// </summary>
        private System.Windows.Forms.MaskedTextBox m_oMinGroupUpdateRate;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label9;
        /// <summary>
        /// Hidden along with its labels, yet Load still fills it and OK still writes its text to
        /// ClientCheckPeriod, so the setting is kept across saves.
        /// </summary>
        private System.Windows.Forms.MaskedTextBox m_oClientCheckPeriod;
        private System.Windows.Forms.Label label10;

        /// <summary>
        /// Null until Load runs. When the options file could not be read, Load starts a new
        /// document, which OK fills and writes.
        /// </summary>
        private XmlDocument m_oOptionsXmlDoc;
        /// <summary>
        /// Built in Load by plain concatenation of the common application data folder and a
        /// resource string, so any path separator must come from the resource text. OK saves to
        /// this path.
        /// </summary>
        private string m_oOptionsXmlFileName;

        public OptionsForm()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; base.Dispose disposes the child
            // controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the two tabs and the button panel. Layout is suspended first and resumed last, so
        /// controls are placed in one pass. The designer defaults here (Error and Warning checked,
        /// backup count 2, rate 1000, period 30000) remain on any control that Load fails before
        /// reaching.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_oHelpButton = new System.Windows.Forms.Button();
            this.m_oCancelButton = new System.Windows.Forms.Button();
            this.m_oOKButton = new System.Windows.Forms.Button();
            this.m_oAdvanced = new System.Windows.Forms.ToolTip(this.components);
            this.m_oShowAdvancedDataSourcesCheckBox = new System.Windows.Forms.CheckBox();
            this.m_oTabControl = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.m_oTimingBox = new System.Windows.Forms.GroupBox();
            this.label9 = new System.Windows.Forms.Label();
            this.m_oClientCheckPeriod = new System.Windows.Forms.MaskedTextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.m_oMinGroupUpdateRate = new System.Windows.Forms.MaskedTextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.m_oAdvancedModeGroupBox = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_oLogFileTabPage = new System.Windows.Forms.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.m_oTraceMaximumBackupNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.m_oTraceToFileCheckBox = new System.Windows.Forms.CheckBox();
            this.m_oTraceFileMaxSizeNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.m_oBrowseTraceFileNameButton = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.m_oTraceFile1TextBox = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_oTraceDebugCheckBox = new System.Windows.Forms.CheckBox();
            this.m_oTraceInfoCheckBox = new System.Windows.Forms.CheckBox();
            this.m_oTraceWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.m_oTraceErrorCheckBox = new System.Windows.Forms.CheckBox();
            this.panel1.SuspendLayout();
            this.m_oTabControl.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.m_oTimingBox.SuspendLayout();
            this.m_oAdvancedModeGroupBox.SuspendLayout();
            this.m_oLogFileTabPage.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_oTraceMaximumBackupNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_oTraceFileMaxSizeNumericUpDown)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            //
            // panel1
            //
            this.panel1.Controls.Add(this.m_oHelpButton);
            this.panel1.Controls.Add(this.m_oCancelButton);
            this.panel1.Controls.Add(this.m_oOKButton);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 324);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(392, 45);
            this.panel1.TabIndex = 1;
            //
            // m_oHelpButton
            //
            this.m_oHelpButton.Location = new System.Drawing.Point(12, 11);
            this.m_oHelpButton.Name = "m_oHelpButton";
            this.m_oHelpButton.Size = new System.Drawing.Size(75, 23);
            this.m_oHelpButton.TabIndex = 3;
            this.m_oHelpButton.Text = "Help";
            this.m_oHelpButton.UseVisualStyleBackColor = true;
            this.m_oHelpButton.Click += new System.EventHandler(this.HelpButton_Click);
            //
            // m_oCancelButton
            //
            this.m_oCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_oCancelButton.Location = new System.Drawing.Point(304, 11);
            this.m_oCancelButton.Name = "m_oCancelButton";
            this.m_oCancelButton.Size = new System.Drawing.Size(75, 23);
            this.m_oCancelButton.TabIndex = 2;
            this.m_oCancelButton.Text = "Cancel";
            this.m_oCancelButton.UseVisualStyleBackColor = true;
            //
            // m_oOKButton
            //
            this.m_oOKButton.Location = new System.Drawing.Point(223, 11);
            this.m_oOKButton.Name = "m_oOKButton";
            this.m_oOKButton.Size = new System.Drawing.Size(75, 23);
            this.m_oOKButton.TabIndex = 1;
            this.m_oOKButton.Text = "OK";
            this.m_oOKButton.UseVisualStyleBackColor = true;
            this.m_oOKButton.Click += new System.EventHandler(this.OKButton_Click);
            //
            // m_oAdvanced
            //
            this.m_oAdvanced.AutoPopDelay = 30000;
            this.m_oAdvanced.InitialDelay = 500;
            this.m_oAdvanced.ReshowDelay = 100;
            //
            // m_oShowAdvancedDataSourcesCheckBox
            //
            this.m_oShowAdvancedDataSourcesCheckBox.AutoSize = true;
            this.m_oShowAdvancedDataSourcesCheckBox.Location = new System.Drawing.Point(10, 16);
            this.m_oShowAdvancedDataSourcesCheckBox.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.m_oShowAdvancedDataSourcesCheckBox.Name = "m_oShowAdvancedDataSourcesCheckBox";
            this.m_oShowAdvancedDataSourcesCheckBox.Size = new System.Drawing.Size(273, 17);
            this.m_oShowAdvancedDataSourcesCheckBox.TabIndex = 0;
            this.m_oShowAdvancedDataSourcesCheckBox.Text = "Enable Evvedex X-gateway - OPC Only Access Mode";
            this.m_oAdvanced.SetToolTip(this.m_oShowAdvancedDataSourcesCheckBox, resources.GetString("m_oShowAdvancedDataSourcesCheckBox.ToolTip"));
            this.m_oShowAdvancedDataSourcesCheckBox.UseVisualStyleBackColor = true;
            //
            // m_oTabControl
            //
            this.m_oTabControl.Controls.Add(this.tabPage1);
            this.m_oTabControl.Controls.Add(this.m_oLogFileTabPage);
            this.m_oTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_oTabControl.Location = new System.Drawing.Point(0, 0);
            this.m_oTabControl.Name = "m_oTabControl";
            this.m_oTabControl.SelectedIndex = 0;
            this.m_oTabControl.Size = new System.Drawing.Size(392, 324);
            this.m_oTabControl.TabIndex = 2;
            //
            // tabPage1
            //
            this.tabPage1.Controls.Add(this.m_oTimingBox);
            this.tabPage1.Controls.Add(this.m_oAdvancedModeGroupBox);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(384, 298);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "General";
            this.tabPage1.UseVisualStyleBackColor = true;
            //
            // m_oTimingBox
            //
            this.m_oTimingBox.Controls.Add(this.label9);
            this.m_oTimingBox.Controls.Add(this.m_oClientCheckPeriod);
            this.m_oTimingBox.Controls.Add(this.label10);
            this.m_oTimingBox.Controls.Add(this.label8);
            this.m_oTimingBox.Controls.Add(this.m_oMinGroupUpdateRate);
            this.m_oTimingBox.Controls.Add(this.label7);
            this.m_oTimingBox.Location = new System.Drawing.Point(8, 130);
            this.m_oTimingBox.Name = "m_oTimingBox";
            this.m_oTimingBox.Size = new System.Drawing.Size(370, 73);
            this.m_oTimingBox.TabIndex = 1;
            this.m_oTimingBox.TabStop = false;
            this.m_oTimingBox.Text = "Timing";
            //
            // label9
            //
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(158, 86);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(38, 13);
            this.label9.TabIndex = 5;
            this.label9.Text = "(msek)";
            this.label9.Visible = false;
            //
            // m_oClientCheckPeriod
            //
            this.m_oClientCheckPeriod.Location = new System.Drawing.Point(8, 83);
            this.m_oClientCheckPeriod.Name = "m_oClientCheckPeriod";
            this.m_oClientCheckPeriod.Size = new System.Drawing.Size(144, 20);
            this.m_oClientCheckPeriod.TabIndex = 4;
            this.m_oClientCheckPeriod.Text = "30000";
            this.m_oClientCheckPeriod.Visible = false;
            //
            // label10
            //
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(5, 67);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(103, 13);
            this.label10.TabIndex = 3;
            this.label10.Text = "Client Check Period:";
            this.label10.Visible = false;
            //
            // label8
            //
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(158, 44);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(38, 13);
            this.label8.TabIndex = 2;
            this.label8.Text = "(msek)";
            //
            // m_oMinGroupUpdateRate
            //
            this.m_oMinGroupUpdateRate.Location = new System.Drawing.Point(8, 41);
            this.m_oMinGroupUpdateRate.Name = "m_oMinGroupUpdateRate";
            this.m_oMinGroupUpdateRate.Size = new System.Drawing.Size(144, 20);
            this.m_oMinGroupUpdateRate.TabIndex = 1;
            this.m_oMinGroupUpdateRate.Text = "1000";
            //
            // label7
            //
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(5, 25);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(147, 13);
            this.label7.TabIndex = 0;
            this.label7.Text = "Minimum Group Update Rate:";
            //
            // m_oAdvancedModeGroupBox
            //
            this.m_oAdvancedModeGroupBox.Controls.Add(this.label3);
            this.m_oAdvancedModeGroupBox.Controls.Add(this.label2);
            this.m_oAdvancedModeGroupBox.Controls.Add(this.label1);
            this.m_oAdvancedModeGroupBox.Controls.Add(this.m_oShowAdvancedDataSourcesCheckBox);
            this.m_oAdvancedModeGroupBox.Location = new System.Drawing.Point(6, 6);
            this.m_oAdvancedModeGroupBox.Name = "m_oAdvancedModeGroupBox";
            this.m_oAdvancedModeGroupBox.Padding = new System.Windows.Forms.Padding(9, 3, 9, 11);
            this.m_oAdvancedModeGroupBox.Size = new System.Drawing.Size(372, 118);
            this.m_oAdvancedModeGroupBox.TabIndex = 0;
            this.m_oAdvancedModeGroupBox.TabStop = false;
            //
            // label3
            //
            this.label3.Image = ((System.Drawing.Image)(resources.GetObject("label3.Image")));
            this.label3.Location = new System.Drawing.Point(7, 39);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(45, 44);
            this.label3.TabIndex = 3;
            this.label3.Text = "  ";
            //
            // label2
            //
            this.label2.Location = new System.Drawing.Point(57, 52);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(306, 59);
            this.label2.TabIndex = 2;
            this.label2.Text = resources.GetString("label2.Text");
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(57, 39);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(58, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Warning!";
            //
            // m_oLogFileTabPage
            //
            this.m_oLogFileTabPage.Controls.Add(this.groupBox2);
            this.m_oLogFileTabPage.Controls.Add(this.groupBox1);
            this.m_oLogFileTabPage.Location = new System.Drawing.Point(4, 22);
            this.m_oLogFileTabPage.Name = "m_oLogFileTabPage";
            this.m_oLogFileTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.m_oLogFileTabPage.Size = new System.Drawing.Size(384, 298);
            this.m_oLogFileTabPage.TabIndex = 1;
            this.m_oLogFileTabPage.Text = "Log file";
            this.m_oLogFileTabPage.UseVisualStyleBackColor = true;
            //
            // groupBox2
            //
            this.groupBox2.Controls.Add(this.m_oTraceMaximumBackupNumericUpDown);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.m_oTraceToFileCheckBox);
            this.groupBox2.Controls.Add(this.m_oTraceFileMaxSizeNumericUpDown);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.m_oBrowseTraceFileNameButton);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.m_oTraceFile1TextBox);
            this.groupBox2.Location = new System.Drawing.Point(8, 114);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(9, 3, 9, 11);
            this.groupBox2.Size = new System.Drawing.Size(367, 172);
            this.groupBox2.TabIndex = 5;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Log file";
            //
            // m_oTraceMaximumBackupNumericUpDown
            //
            this.m_oTraceMaximumBackupNumericUpDown.Location = new System.Drawing.Point(9, 140);
            this.m_oTraceMaximumBackupNumericUpDown.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
            this.m_oTraceMaximumBackupNumericUpDown.Name = "m_oTraceMaximumBackupNumericUpDown";
            this.m_oTraceMaximumBackupNumericUpDown.Size = new System.Drawing.Size(120, 20);
            this.m_oTraceMaximumBackupNumericUpDown.TabIndex = 7;
            this.m_oTraceMaximumBackupNumericUpDown.ThousandsSeparator = true;
            this.m_oTraceMaximumBackupNumericUpDown.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            //
            // label5
            //
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 124);
            this.label5.Margin = new System.Windows.Forms.Padding(3, 4, 3, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(93, 13);
            this.label5.TabIndex = 10;
            this.label5.Text = "Maximum backup:";
            //
            // m_oTraceToFileCheckBox
            //
            this.m_oTraceToFileCheckBox.AutoSize = true;
            this.m_oTraceToFileCheckBox.Location = new System.Drawing.Point(9, 19);
            this.m_oTraceToFileCheckBox.Name = "m_oTraceToFileCheckBox";
            this.m_oTraceToFileCheckBox.Size = new System.Drawing.Size(124, 17);
            this.m_oTraceToFileCheckBox.TabIndex = 4;
            this.m_oTraceToFileCheckBox.Text = "Enable logging to file";
            this.m_oTraceToFileCheckBox.UseVisualStyleBackColor = true;
            this.m_oTraceToFileCheckBox.CheckedChanged += new System.EventHandler(this.TraceToFileCheckBox_CheckedChanged);
            //
            // m_oTraceFileMaxSizeNumericUpDown
            //
            this.m_oTraceFileMaxSizeNumericUpDown.Increment = new decimal(new int[] {
            200000,
            0,
            0,
            0});
            this.m_oTraceFileMaxSizeNumericUpDown.Location = new System.Drawing.Point(9, 97);
            this.m_oTraceFileMaxSizeNumericUpDown.Maximum = new decimal(new int[] {
            1410065408,
            2,
            0,
            0});
            this.m_oTraceFileMaxSizeNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.m_oTraceFileMaxSizeNumericUpDown.Name = "m_oTraceFileMaxSizeNumericUpDown";
            this.m_oTraceFileMaxSizeNumericUpDown.Size = new System.Drawing.Size(120, 20);
            this.m_oTraceFileMaxSizeNumericUpDown.TabIndex = 6;
            this.m_oTraceFileMaxSizeNumericUpDown.ThousandsSeparator = true;
            this.m_oTraceFileMaxSizeNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            //
            // label6
            //
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 81);
            this.label6.Margin = new System.Windows.Forms.Padding(3, 4, 3, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(75, 13);
            this.label6.TabIndex = 7;
            this.label6.Text = "Maximum size:";
            //
            // m_oBrowseTraceFileNameButton
            //
            this.m_oBrowseTraceFileNameButton.Image = global::MelmeVia.Properties.Resources.ellipse;
            this.m_oBrowseTraceFileNameButton.Location = new System.Drawing.Point(335, 55);
            this.m_oBrowseTraceFileNameButton.Name = "m_oBrowseTraceFileNameButton";
            this.m_oBrowseTraceFileNameButton.Size = new System.Drawing.Size(26, 20);
            this.m_oBrowseTraceFileNameButton.TabIndex = 5;
            this.m_oBrowseTraceFileNameButton.UseVisualStyleBackColor = true;
            this.m_oBrowseTraceFileNameButton.Click += new System.EventHandler(this.BrowseTraceFileNameButton_Click);
            //
            // label4
            //
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 39);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(307, 13);
            this.label4.TabIndex = 2;
            this.label4.Text = "Filename (File path must be accessible for OPC Server Service):";
            //
            // m_oTraceFile1TextBox
            //
            this.m_oTraceFile1TextBox.Location = new System.Drawing.Point(9, 55);
            this.m_oTraceFile1TextBox.Name = "m_oTraceFile1TextBox";
            this.m_oTraceFile1TextBox.Size = new System.Drawing.Size(323, 20);
            this.m_oTraceFile1TextBox.TabIndex = 4;
            //
            // groupBox1
            //
            this.groupBox1.Controls.Add(this.m_oTraceDebugCheckBox);
            this.groupBox1.Controls.Add(this.m_oTraceInfoCheckBox);
            this.groupBox1.Controls.Add(this.m_oTraceWarningCheckBox);
            this.groupBox1.Controls.Add(this.m_oTraceErrorCheckBox);
            this.groupBox1.Location = new System.Drawing.Point(8, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(9, 3, 9, 11);
            this.groupBox1.Size = new System.Drawing.Size(367, 102);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Logging";
            //
            // m_oTraceDebugCheckBox
            //
            this.m_oTraceDebugCheckBox.AutoSize = true;
            this.m_oTraceDebugCheckBox.Location = new System.Drawing.Point(9, 76);
            this.m_oTraceDebugCheckBox.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.m_oTraceDebugCheckBox.Name = "m_oTraceDebugCheckBox";
            this.m_oTraceDebugCheckBox.Size = new System.Drawing.Size(58, 17);
            this.m_oTraceDebugCheckBox.TabIndex = 3;
            this.m_oTraceDebugCheckBox.Text = "Debug";
            this.m_oTraceDebugCheckBox.UseVisualStyleBackColor = true;
            //
            // m_oTraceInfoCheckBox
            //
            this.m_oTraceInfoCheckBox.AutoSize = true;
            this.m_oTraceInfoCheckBox.Location = new System.Drawing.Point(9, 56);
            this.m_oTraceInfoCheckBox.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.m_oTraceInfoCheckBox.Name = "m_oTraceInfoCheckBox";
            this.m_oTraceInfoCheckBox.Size = new System.Drawing.Size(44, 17);
            this.m_oTraceInfoCheckBox.TabIndex = 2;
            this.m_oTraceInfoCheckBox.Text = "Info";
            this.m_oTraceInfoCheckBox.UseVisualStyleBackColor = true;
            //
            // m_oTraceWarningCheckBox
            //
            this.m_oTraceWarningCheckBox.AutoSize = true;
            this.m_oTraceWarningCheckBox.Checked = true;
            this.m_oTraceWarningCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_oTraceWarningCheckBox.Location = new System.Drawing.Point(9, 36);
            this.m_oTraceWarningCheckBox.Margin = new System.Windows.Forms.Padding(0, 3, 1, 0);
            this.m_oTraceWarningCheckBox.Name = "m_oTraceWarningCheckBox";
            this.m_oTraceWarningCheckBox.Size = new System.Drawing.Size(66, 17);
            this.m_oTraceWarningCheckBox.TabIndex = 1;
            this.m_oTraceWarningCheckBox.Text = "Warning";
            this.m_oTraceWarningCheckBox.UseVisualStyleBackColor = true;
            //
            // m_oTraceErrorCheckBox
            //
            this.m_oTraceErrorCheckBox.AutoSize = true;
            this.m_oTraceErrorCheckBox.Checked = true;
            this.m_oTraceErrorCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_oTraceErrorCheckBox.Location = new System.Drawing.Point(9, 16);
            this.m_oTraceErrorCheckBox.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.m_oTraceErrorCheckBox.Name = "m_oTraceErrorCheckBox";
            this.m_oTraceErrorCheckBox.Size = new System.Drawing.Size(48, 17);
            this.m_oTraceErrorCheckBox.TabIndex = 0;
            this.m_oTraceErrorCheckBox.Text = "Error";
            this.m_oTraceErrorCheckBox.UseVisualStyleBackColor = true;
            //
            // OptionsForm
            //
            this.AcceptButton = this.m_oOKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_oCancelButton;
            this.ClientSize = new System.Drawing.Size(392, 369);
            this.ControlBox = false;
            this.Controls.Add(this.m_oTabControl);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Options";
            this.Load += new System.EventHandler(this.OptionsForm_Load);
            this.panel1.ResumeLayout(false);
            this.m_oTabControl.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.m_oTimingBox.ResumeLayout(false);
            this.m_oTimingBox.PerformLayout();
            this.m_oAdvancedModeGroupBox.ResumeLayout(false);
            this.m_oAdvancedModeGroupBox.PerformLayout();
            this.m_oLogFileTabPage.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_oTraceMaximumBackupNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_oTraceFileMaxSizeNumericUpDown)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Rebuilds General and Trace inside EvvedexOPCOptions from the control values, saves the
        /// document, then closes the dialog with OK. If Load has not run, the document is null and
        /// only the dialog result is set.
        /// </summary>
        private void OKButton_Click(object sender, EventArgs e)
        {
            if (m_oOptionsXmlDoc != null)
            {
                XmlElement oElem;
                XmlNode oNode;
                XPathNavigator oNav;

                oNav = m_oOptionsXmlDoc.CreateNavigator();

                oNode = ((IHasXmlNode)oNav).GetNode();
                // MoveToFollowing searches forward from the current node, so each lookup here
                // restarts from the root.
                oNav.MoveToRoot();

                // Only the first General and the first Trace in the document are removed. Deleting
                // them first is what lets the later MoveToFollowing calls land on the freshly
                // appended elements instead of the old ones.
                if (oNav.MoveToFollowing("General", "") == true)
                {
                    oNav.DeleteSelf();
                }

                oNav.MoveToRoot();
                if (oNav.MoveToFollowing("Trace", "") == true)
                {
                    oNav.DeleteSelf();
                }

                // Generated if not found
                oNav.MoveToRoot();
                // When the element is missing, the navigator stays on the root, so the next
                // GetNode returns the document node and the new element becomes the document
                // element. For the empty document Load makes after a failure, this is how the root
                // gets created.
                if (oNav.MoveToFollowing("EvvedexOPCOptions", "") == false)
                {
                    oElem = m_oOptionsXmlDoc.CreateElement("EvvedexOPCOptions");
                    oNode = ((IHasXmlNode)oNav).GetNode();
                    oNode.AppendChild(oElem);
                    oNav.MoveToFollowing("EvvedexOPCOptions", "");
                }

                // Appended as the last child of EvvedexOPCOptions, where the navigator now sits.
                oElem = m_oOptionsXmlDoc.CreateElement("General");
                oNode = ((IHasXmlNode)oNav).GetNode();
                oNode.AppendChild(oElem);

                // Searching from EvvedexOPCOptions, the first General below it is the new one,
                // because the old one was deleted.
                oNav.MoveToFollowing("General", "");
                oNode = ((IHasXmlNode)oNav).GetNode();

                oElem = m_oOptionsXmlDoc.CreateElement("AdvancedDataSources");
                oNode.AppendChild(oElem);
                // Every setting follows the same steps: append an empty child to General, move
                // onto it, write the text, and step back to General. Booleans are written as
                // "True" or "False", which Boolean.Parse in Load reads back.
                oNav.MoveToFollowing("AdvancedDataSources", "");
                oNav.SetValue(m_oShowAdvancedDataSourcesCheckBox.Checked.ToString());
                oNav.MoveToParent();

                oElem = m_oOptionsXmlDoc.CreateElement("MinGroupUpdateRate");
                oNode.AppendChild(oElem);
                oNav.MoveToFollowing("MinGroupUpdateRate", "");
                oNav.SetValue(m_oMinGroupUpdateRate.Text.ToString());
                oNav.MoveToParent();

                oElem = m_oOptionsXmlDoc.CreateElement("ClientCheckPeriod");
                oNode.AppendChild(oElem);
                oNav.MoveToFollowing("ClientCheckPeriod", "");
                oNav.SetValue(m_oClientCheckPeriod.Text.ToString());
                oNav.MoveToParent();

                // Trace is appended after General, so the file order matches the order in which
                // Load reads the elements.
                oNav.MoveToRoot();
                oNav.MoveToFollowing("EvvedexOPCOptions", "");
                oElem = m_oOptionsXmlDoc.CreateElement("Trace");
                oNode = ((IHasXmlNode)oNav).GetNode();
                oNode.AppendChild(oElem);

                oNav.MoveToFollowing("Trace", "");
                oNode = ((IHasXmlNode)oNav).GetNode();

                oElem = m_oOptionsXmlDoc.CreateElement("TraceError");
                oNode.AppendChild(oElem);
                oNav.MoveToFollowing("TraceError", "");

                oNav.SetValue(m_oTraceErrorCheckBox.Checked.ToString());
                oNav.MoveToParent();
                oElem = m_oOptionsXmlDoc.CreateElement("TraceWarning");
                oNode.AppendChild(oElem);
                oNav.MoveToFollowing("TraceWarning", "");
                oNav.SetValue(m_oTraceWarningCheckBox.Checked.ToString());
                oNav.MoveToParent();
                oElem = m_oOptionsXmlDoc.CreateElement("TraceInfo");
                oNode.AppendChild(oElem);
                oNav.MoveToFollowing("TraceInfo", "");
                oNav.SetValue(m_oTraceInfoCheckBox.Checked.ToString());
                oNav.MoveToParent();
                oElem = m_oOptionsXmlDoc.CreateElement("TraceDebug");
                oNode.AppendChild(oElem);
                oNav.MoveToFollowing("TraceDebug", "");
                oNav.SetValue(m_oTraceDebugCheckBox.Checked.ToString());
                oNav.MoveToParent();

                oElem = m_oOptionsXmlDoc.CreateElement("TraceToFile");
                oNode.AppendChild(oElem);
                oNav.MoveToFollowing("TraceToFile", "");
                oNav.SetValue(m_oTraceToFileCheckBox.Checked.ToString());
                oNav.MoveToParent();

                oElem = m_oOptionsXmlDoc.CreateElement("TraceFileName");
                oNode.AppendChild(oElem);
                oNav.MoveToFollowing("TraceFileName", "");
                oNav.SetValue(m_oTraceFile1TextBox.Text);
                oNav.MoveToParent();

                oElem = m_oOptionsXmlDoc.CreateElement("TraceFileMaxSize");
                oNode.AppendChild(oElem);
                oNav.MoveToFollowing("TraceFileMaxSize", "");
                // Decimal.ToString and Decimal.Parse in Load both use the current culture, so the
                // value reads back under the same culture settings.
                oNav.SetValue(m_oTraceFileMaxSizeNumericUpDown.Value.ToString());
                oNav.MoveToParent();

                oElem = m_oOptionsXmlDoc.CreateElement("TraceMaximumBackup");
                oNode.AppendChild(oElem);
                oNav.MoveToFollowing("TraceMaximumBackup", "");
                oNav.SetValue(m_oTraceMaximumBackupNumericUpDown.Value.ToString());
                oNav.MoveToParent();

                // Overwrites the file. DialogResult is set only after Save returns.
                m_oOptionsXmlDoc.Save(m_oOptionsXmlFileName);
            }
            DialogResult = DialogResult.OK;
        }

        private void HelpButton_Click(object sender, EventArgs e)
        {
            // Opens the OptionsDialog topic of the named compiled help file.
            Help.ShowHelp(this, "Evvedex OPC Server.chm", "OptionsDialog.htm");
        }

        private void BrowseTraceFileNameButton_Click(object sender, EventArgs e)
        {
            // A save dialog lets the user name a log file that does not exist yet. The chosen path
            // only fills the text box; it reaches the options file when OK is pressed.
            SaveFileDialog oFileOpen = new SaveFileDialog();

            if( oFileOpen.ShowDialog() == DialogResult.OK )
            {
                // The sender test means only this browse button fills the trace file box.
                if( (Button)sender == m_oBrowseTraceFileNameButton ) m_oTraceFile1TextBox.Text = oFileOpen.FileName;
            }
        }

        private void OptionsForm_Load(object sender, EventArgs e)
        {
            int i;
            // Only the form's direct children, the tab control and the button panel, get the font.
            // Their controls inherit it because Font is an ambient property, except label1, which
            // sets its own bold font.
            int iTo = Controls.Count - 1;
            Control oControl;
            XPathNavigator oNav;

            for( i = 0; i <= iTo; i++ )
            {
                oControl = Controls[i];
                oControl.Font = SystemFonts.MessageBoxFont;
            }

            // A fresh document replaces any earlier one, so showing the same form instance again
            // rereads the file.
            m_oOptionsXmlDoc = new XmlDocument();
            m_oOptionsXmlFileName = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + Properties.Resources.OptionsXmlFile;

            try
            {
                m_oOptionsXmlDoc.Load(m_oOptionsXmlFileName);
                oNav = m_oOptionsXmlDoc.CreateNavigator();

                // The single navigator only moves forward. Each MoveToFollowing starts where the
                // previous match left it, and a failed search leaves it in place, so elements must
                // appear in the file in this order. For example, if MinGroupUpdateRate comes
                // before AdvancedDataSources, AdvancedDataSources is found. MinGroupUpdateRate is
                // then behind the navigator, so its box falls back to 1000.
                if (oNav.MoveToFollowing("AdvancedDataSources", "") == true)
                {
                    m_oShowAdvancedDataSourcesCheckBox.Checked = Boolean.Parse(oNav.Value);
                }
                else m_oShowAdvancedDataSourcesCheckBox.Checked = false;

                if (oNav.MoveToFollowing("MinGroupUpdateRate", "") == true)
                {
                    m_oMinGroupUpdateRate.Text = oNav.Value;
                }
                else m_oMinGroupUpdateRate.Text = "1000";

                if (oNav.MoveToFollowing("ClientCheckPeriod", "") == true)
                {
                    m_oClientCheckPeriod.Text = oNav.Value;
                }
                else m_oClientCheckPeriod.Text = "30000";

                if (oNav.MoveToFollowing("TraceError", "") == true)
                {
                    m_oTraceErrorCheckBox.Checked = Boolean.Parse(oNav.Value);
                }
                else m_oTraceErrorCheckBox.Checked = false;

                if (oNav.MoveToFollowing("TraceWarning", "") == true)
                {
                    m_oTraceWarningCheckBox.Checked = Boolean.Parse(oNav.Value);
                }
                else m_oTraceWarningCheckBox.Checked = false;

                if (oNav.MoveToFollowing("TraceInfo", "") == true)
                {
                    m_oTraceInfoCheckBox.Checked = Boolean.Parse(oNav.Value);
                }
                else m_oTraceInfoCheckBox.Checked = false;

                if (oNav.MoveToFollowing("TraceDebug", "") == true)
                {
                    m_oTraceDebugCheckBox.Checked = Boolean.Parse(oNav.Value);
                }
                else m_oTraceDebugCheckBox.Checked = false;

                if (oNav.MoveToFollowing("TraceToFile", "") == true)
                {
                    m_oTraceToFileCheckBox.Checked = Boolean.Parse(oNav.Value);
                }
                else m_oTraceToFileCheckBox.Checked = false;

                if (oNav.MoveToFollowing("TraceFileName", "") == true)
                {
                    m_oTraceFile1TextBox.Text = oNav.Value;
                }
                else m_oTraceFile1TextBox.Text = "";

                if (oNav.MoveToFollowing("TraceFileMaxSize", "") == true)
                {
                    m_oTraceFileMaxSizeNumericUpDown.Value = Decimal.Parse(oNav.Value);
                }
                else m_oTraceFileMaxSizeNumericUpDown.Value = -1;

                if (oNav.MoveToFollowing("TraceMaximumBackup", "") == true)
                {
                    m_oTraceMaximumBackupNumericUpDown.Value = Decimal.Parse(oNav.Value);
                }
                else m_oTraceMaximumBackupNumericUpDown.Value = 2;
            }
            catch (Exception)
            {
                // A missing file, unparsable text, or a number outside a spinner's Minimum/Maximum
                // all land here. OK then writes the settings into a new document, and controls set
                // before the failure keep their file values.
                m_oShowAdvancedDataSourcesCheckBox.Checked = false;
                // Elements read before the failure are dropped, so the saved file holds only
                // EvvedexOPCOptions with General and Trace.
                m_oOptionsXmlDoc = new XmlDocument();
            }

            // Setting Checked raises CheckedChanged only when the value changes. This explicit
            // sync covers a file value that equals the designer default.
            m_oTraceFile1TextBox.Enabled = m_oTraceToFileCheckBox.Checked;
            m_oTraceFileMaxSizeNumericUpDown.Enabled = m_oTraceToFileCheckBox.Checked;
            m_oBrowseTraceFileNameButton.Enabled = m_oTraceToFileCheckBox.Checked;
            m_oTraceMaximumBackupNumericUpDown.Enabled = m_oTraceToFileCheckBox.Checked;

        }

        /// <summary>
        /// Keeps the file-logging inputs usable only while logging to file is checked; the level
        /// check boxes stay enabled either way.
        /// </summary>
        private void TraceToFileCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            m_oTraceFile1TextBox.Enabled = m_oTraceToFileCheckBox.Checked;
            m_oTraceFileMaxSizeNumericUpDown.Enabled = m_oTraceToFileCheckBox.Checked;
            m_oBrowseTraceFileNameButton.Enabled = m_oTraceToFileCheckBox.Checked;
            m_oTraceMaximumBackupNumericUpDown.Enabled = m_oTraceToFileCheckBox.Checked;
        }
    }
}
