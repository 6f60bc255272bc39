/*
 * Runs a modal dialog that edits one tag's IO address inside an XML configuration. The caller
 * passes the whole configuration document and the tag's node. On Load the form reads the tag's
 * name, data source and path, and looks up the matching DataSource element for the two area
 * lengths. It then sets the direction, type and bit-offset combos while m_fUpdatingForm keeps most
 * of their handlers idle. RefreshForm rebuilds the list with one row per unit of the chosen area's
 * length and marks rows used by other tags of the same data source, after which
 * AddCurrentTagToDataMappingListView marks the edited tag. Clicks and combo changes move or retype
 * the tag in m_oTagAddress, and OK is enabled only while the tag fits; the caller reads the result
 * through GetPathString.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using MelmeVia.Properties;


namespace MelmeVia
{
    /// <summary>
    /// Nothing here writes back to the XML node; the edited address lives only in m_oTagAddress
    /// until the caller asks for it.
    /// </summary>
    public class ABSIOSelectionForm : System.Windows.Forms.Form
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Panel m_oTopPanel;
        private Label oTagSizeLabel;
        private ComboBox m_oDataTypeCombo;
        private Label label2;
        private Label label1;
        private ComboBox m_oAreaCombo;
        private Panel m_oMiddleLeftPanel;
        private Panel m_oMiddleRightPanel;
        private ListView m_oDataMappingListView;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private Panel m_oBitOffsetPanel;
        private ComboBox m_oBitOffsetCombo;
        private Label label3;
        private Label oOutOfRangeText;
        private Panel m_oBottomRightPanel;
        private Button oOKButton;
        private Button oCancelButton;
        private Button m_oHelpButton;
        private Panel m_oBottomPanel;

        #endregion
        /// <summary>
        /// The whole configuration, scanned both for the tag's DataSource element and for every
        /// other Tag element.
        /// </summary>
        private XmlDocument m_oXmlDoc;
        /// <summary>
        /// Node of the tag being edited; only its Name, DataSource and Path attributes are read.
        /// </summary>
        private XmlNode m_oTagXmlNode;
        private string m_oDataSource;
        /// <summary>
        /// Row count for any area other than AREA_IN, read from the data source's InIOLength
        /// attribute.
        /// </summary>
        private int m_lDataToNetworkSize;
        /// <summary>
        /// Row count for AREA_IN, read from the data source's OutIOLength attribute.
        /// </summary>
        private int m_lDataFromNetworkSize;
        private string m_oTagName;
        /// <summary>
        /// Created in Load, so it is null until the form has loaded.
        /// </summary>
        private ABSIOAddress m_oTagAddress;
        // Flag that indicates whether this window is being updated. Used to dis-en/able event handlers
        // for controls when we are updating them.
        private bool m_fUpdatingForm;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new string[] {
            "1",
            "[Byte 0]"}, -1);
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem("2");
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem("3");
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem("4");
            System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem("5");
            System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem("6");
            System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem("7");
            System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem("8");
            System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem("9");
            System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem("10");
            System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem("11");
            System.Windows.Forms.ListViewItem listViewItem12 = new System.Windows.Forms.ListViewItem("12");
            System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem("13");
            System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem("14");
            System.Windows.Forms.ListViewItem listViewItem15 = new System.Windows.Forms.ListViewItem("15");
            System.Windows.Forms.ListViewItem listViewItem16 = new System.Windows.Forms.ListViewItem("16");
            System.Windows.Forms.ListViewItem listViewItem17 = new System.Windows.Forms.ListViewItem("17");
            System.Windows.Forms.ListViewItem listViewItem18 = new System.Windows.Forms.ListViewItem("18");
            System.Windows.Forms.ListViewItem listViewItem19 = new System.Windows.Forms.ListViewItem("19");
            System.Windows.Forms.ListViewItem listViewItem20 = new System.Windows.Forms.ListViewItem("20");
            System.Windows.Forms.ListViewItem listViewItem21 = new System.Windows.Forms.ListViewItem("21");
            System.Windows.Forms.ListViewItem listViewItem22 = new System.Windows.Forms.ListViewItem("22");
            this.m_oTopPanel = new System.Windows.Forms.Panel();
            this.oOutOfRangeText = new System.Windows.Forms.Label();
            this.oTagSizeLabel = new System.Windows.Forms.Label();
            this.m_oDataTypeCombo = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_oAreaCombo = new System.Windows.Forms.ComboBox();
            this.m_oMiddleLeftPanel = new System.Windows.Forms.Panel();
            this.m_oMiddleRightPanel = new System.Windows.Forms.Panel();
            this.m_oDataMappingListView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.m_oBitOffsetPanel = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.m_oBitOffsetCombo = new System.Windows.Forms.ComboBox();
            this.m_oBottomRightPanel = new System.Windows.Forms.Panel();
            this.oOKButton = new System.Windows.Forms.Button();
            this.oCancelButton = new System.Windows.Forms.Button();
            this.m_oHelpButton = new System.Windows.Forms.Button();
            this.m_oBottomPanel = new System.Windows.Forms.Panel();
            this.m_oTopPanel.SuspendLayout();
            this.m_oBitOffsetPanel.SuspendLayout();
            this.m_oBottomRightPanel.SuspendLayout();
            this.m_oBottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_oTopPanel
            // 
            this.m_oTopPanel.Controls.Add(this.oOutOfRangeText);
            this.m_oTopPanel.Controls.Add(this.oTagSizeLabel);
            this.m_oTopPanel.Controls.Add(this.m_oDataTypeCombo);
            this.m_oTopPanel.Controls.Add(this.label2);
            this.m_oTopPanel.Controls.Add(this.label1);
            this.m_oTopPanel.Controls.Add(this.m_oAreaCombo);
            this.m_oTopPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_oTopPanel.Location = new System.Drawing.Point(0, 0);
            this.m_oTopPanel.Name = "m_oTopPanel";
            this.m_oTopPanel.Size = new System.Drawing.Size(280, 106);
            this.m_oTopPanel.TabIndex = 0;
            // 
            // oOutOfRangeText
            // 
            this.oOutOfRangeText.AutoSize = true;
            this.oOutOfRangeText.ForeColor = System.Drawing.Color.Red;
            this.oOutOfRangeText.Location = new System.Drawing.Point(46, 89);
            this.oOutOfRangeText.Name = "oOutOfRangeText";
            this.oOutOfRangeText.Size = new System.Drawing.Size(125, 13);
            this.oOutOfRangeText.TabIndex = 14;
            this.oOutOfRangeText.Text = "Tag offset is out of range";
            this.oOutOfRangeText.Visible = false;
            // 
            // oTagSizeLabel
            // 
            this.oTagSizeLabel.AutoSize = true;
            this.oTagSizeLabel.Location = new System.Drawing.Point(9, 49);
            this.oTagSizeLabel.Name = "oTagSizeLabel";
            this.oTagSizeLabel.Size = new System.Drawing.Size(56, 13);
            this.oTagSizeLabel.TabIndex = 13;
            this.oTagSizeLabel.Text = "Data type:";
            // 
            // m_oDataTypeCombo
            // 
            this.m_oDataTypeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_oDataTypeCombo.FormattingEnabled = true;
            this.m_oDataTypeCombo.Items.AddRange(new object[] {
            "Bool",
            "Byte",
            "16-bit Word",
            "32-bit Word",
            "Real"});
            this.m_oDataTypeCombo.Location = new System.Drawing.Point(12, 65);
            this.m_oDataTypeCombo.Name = "m_oDataTypeCombo";
            this.m_oDataTypeCombo.Size = new System.Drawing.Size(156, 21);
            this.m_oDataTypeCombo.TabIndex = 1;
            this.m_oDataTypeCombo.SelectedIndexChanged += new System.EventHandler(this.SizeCombo_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 89);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(38, 13);
            this.label2.TabIndex = 11;
            this.label2.Text = "Offset:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(76, 13);
            this.label1.TabIndex = 10;
            this.label1.Text = "Data direction:";
            // 
            // m_oAreaCombo
            // 
            this.m_oAreaCombo.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.m_oAreaCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_oAreaCombo.FormattingEnabled = true;
            this.m_oAreaCombo.Items.AddRange(new object[] {
            Resources.DataAreaFromNetwork,
            Resources.DataAreaToNetwork});
            this.m_oAreaCombo.Location = new System.Drawing.Point(12, 25);
            this.m_oAreaCombo.Name = "m_oAreaCombo";
            this.m_oAreaCombo.Size = new System.Drawing.Size(156, 21);
            this.m_oAreaCombo.TabIndex = 0;
            this.m_oAreaCombo.SelectedIndexChanged += new System.EventHandler(this.AreaCombo_SelectedIndexChanged);
            // 
            // m_oMiddleLeftPanel
            // 
            this.m_oMiddleLeftPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_oMiddleLeftPanel.Location = new System.Drawing.Point(0, 106);
            this.m_oMiddleLeftPanel.Name = "m_oMiddleLeftPanel";
            this.m_oMiddleLeftPanel.Size = new System.Drawing.Size(10, 274);
            this.m_oMiddleLeftPanel.TabIndex = 14;
            // 
            // m_oMiddleRightPanel
            // 
            this.m_oMiddleRightPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.m_oMiddleRightPanel.Location = new System.Drawing.Point(270, 106);
            this.m_oMiddleRightPanel.Name = "m_oMiddleRightPanel";
            this.m_oMiddleRightPanel.Size = new System.Drawing.Size(10, 274);
            this.m_oMiddleRightPanel.TabIndex = 16;
            // 
            // m_oDataMappingListView
            // 
            this.m_oDataMappingListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.m_oDataMappingListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_oDataMappingListView.FullRowSelect = true;
            this.m_oDataMappingListView.GridLines = true;
            this.m_oDataMappingListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.m_oDataMappingListView.HideSelection = false;
            listViewItem1.StateImageIndex = 0;
            listViewItem2.StateImageIndex = 0;
            listViewItem3.StateImageIndex = 0;
            listViewItem4.StateImageIndex = 0;
            listViewItem5.StateImageIndex = 0;
            listViewItem6.StateImageIndex = 0;
            listViewItem7.StateImageIndex = 0;
            listViewItem8.StateImageIndex = 0;
            listViewItem9.StateImageIndex = 0;
            listViewItem10.StateImageIndex = 0;
            listViewItem11.StateImageIndex = 0;
            listViewItem12.StateImageIndex = 0;
            listViewItem13.StateImageIndex = 0;
            listViewItem14.StateImageIndex = 0;
            listViewItem15.StateImageIndex = 0;
            listViewItem16.StateImageIndex = 0;
            listViewItem17.StateImageIndex = 0;
            listViewItem18.StateImageIndex = 0;
            listViewItem19.StateImageIndex = 0;
            listViewItem20.StateImageIndex = 0;
            listViewItem21.StateImageIndex = 0;
            listViewItem22.StateImageIndex = 0;
            this.m_oDataMappingListView.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3,
            listViewItem4,
            listViewItem5,
            listViewItem6,
            listViewItem7,
            listViewItem8,
            listViewItem9,
            listViewItem10,
            listViewItem11,
            listViewItem12,
            listViewItem13,
            listViewItem14,
            listViewItem15,
            listViewItem16,
            listViewItem17,
            listViewItem18,
            listViewItem19,
            listViewItem20,
            listViewItem21,
            listViewItem22});
            this.m_oDataMappingListView.Location = new System.Drawing.Point(10, 106);
            this.m_oDataMappingListView.Name = "m_oDataMappingListView";
            this.m_oDataMappingListView.Size = new System.Drawing.Size(260, 229);
            this.m_oDataMappingListView.TabIndex = 1;
            this.m_oDataMappingListView.UseCompatibleStateImageBehavior = false;
            this.m_oDataMappingListView.View = System.Windows.Forms.View.Details;
            this.m_oDataMappingListView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.DataMappingListView_MouseClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "";
            this.columnHeader1.Width = 30;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Tag";
            this.columnHeader2.Width = 207;
            // 
            // m_oBitOffsetPanel
            // 
            this.m_oBitOffsetPanel.Controls.Add(this.label3);
            this.m_oBitOffsetPanel.Controls.Add(this.m_oBitOffsetCombo);
            this.m_oBitOffsetPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_oBitOffsetPanel.Location = new System.Drawing.Point(10, 335);
            this.m_oBitOffsetPanel.Name = "m_oBitOffsetPanel";
            this.m_oBitOffsetPanel.Size = new System.Drawing.Size(260, 45);
            this.m_oBitOffsetPanel.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(-1, 5);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(51, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Bit offset:";
            // 
            // m_oBitOffsetCombo
            // 
            this.m_oBitOffsetCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_oBitOffsetCombo.FormattingEnabled = true;
            this.m_oBitOffsetCombo.Items.AddRange(new object[] {
            "0",
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7"});
            this.m_oBitOffsetCombo.Location = new System.Drawing.Point(0, 21);
            this.m_oBitOffsetCombo.Name = "m_oBitOffsetCombo";
            this.m_oBitOffsetCombo.Size = new System.Drawing.Size(156, 21);
            this.m_oBitOffsetCombo.TabIndex = 3;
            this.m_oBitOffsetCombo.SelectedIndexChanged += new System.EventHandler(this.BitOffsetCombo_SelectedIndexChanged);
            // 
            // m_oBottomRightPanel
            // 
            this.m_oBottomRightPanel.Controls.Add(this.oOKButton);
            this.m_oBottomRightPanel.Controls.Add(this.oCancelButton);
            this.m_oBottomRightPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.m_oBottomRightPanel.Location = new System.Drawing.Point(93, 0);
            this.m_oBottomRightPanel.Name = "m_oBottomRightPanel";
            this.m_oBottomRightPanel.Size = new System.Drawing.Size(187, 49);
            this.m_oBottomRightPanel.TabIndex = 3;
            // 
            // oOKButton
            // 
            this.oOKButton.Location = new System.Drawing.Point(19, 14);
            this.oOKButton.Name = "oOKButton";
            this.oOKButton.Size = new System.Drawing.Size(75, 23);
            this.oOKButton.TabIndex = 0;
            this.oOKButton.Text = "OK";
            this.oOKButton.UseVisualStyleBackColor = true;
            this.oOKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // oCancelButton
            // 
            this.oCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.oCancelButton.Location = new System.Drawing.Point(100, 14);
            this.oCancelButton.Name = "oCancelButton";
            this.oCancelButton.Size = new System.Drawing.Size(75, 23);
            this.oCancelButton.TabIndex = 1;
            this.oCancelButton.Text = "Cancel";
            this.oCancelButton.UseVisualStyleBackColor = true;
            this.oCancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // m_oHelpButton
            // 
            this.m_oHelpButton.Location = new System.Drawing.Point(12, 14);
            this.m_oHelpButton.Name = "m_oHelpButton";
            this.m_oHelpButton.Size = new System.Drawing.Size(75, 23);
            this.m_oHelpButton.TabIndex = 7;
            this.m_oHelpButton.Text = "Help";
            this.m_oHelpButton.UseVisualStyleBackColor = true;
            this.m_oHelpButton.Click += new System.EventHandler(this.HelpButton_Click);
            // 
            // m_oBottomPanel
            // 
            this.m_oBottomPanel.Controls.Add(this.m_oHelpButton);
            this.m_oBottomPanel.Controls.Add(this.m_oBottomRightPanel);
            this.m_oBottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_oBottomPanel.Location = new System.Drawing.Point(0, 380);
            this.m_oBottomPanel.Name = "m_oBottomPanel";
            this.m_oBottomPanel.Size = new System.Drawing.Size(280, 49);
            this.m_oBottomPanel.TabIndex = 4;
            // 
            // ABSIOSelectionForm
            // 
            this.AcceptButton = this.oOKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.oCancelButton;
            this.ClientSize = new System.Drawing.Size(280, 429);
            this.ControlBox = false;
            this.Controls.Add(this.m_oDataMappingListView);
            this.Controls.Add(this.m_oBitOffsetPanel);
            this.Controls.Add(this.m_oMiddleRightPanel);
            this.Controls.Add(this.m_oMiddleLeftPanel);
            this.Controls.Add(this.m_oTopPanel);
            this.Controls.Add(this.m_oBottomPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ABSIOSelectionForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Evvedex IO Selection";
            this.Load += new System.EventHandler(this.ABSIOSelectionForm_Load);
            this.Shown += new System.EventHandler(this.ABSIOSelectionForm_Shown);
            this.m_oTopPanel.ResumeLayout(false);
            this.m_oTopPanel.PerformLayout();
            this.m_oBitOffsetPanel.ResumeLayout(false);
            this.m_oBitOffsetPanel.PerformLayout();
            this.m_oBottomRightPanel.ResumeLayout(false);
            this.m_oBottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Leaves the XML fields null, and Load reads them, so a form that will be shown needs the
        /// two-argument constructor.
        /// </summary>
        public ABSIOSelectionForm() {
            InitializeComponent();
        }

        /// <summary>
        /// Open the window with selection controls initialized according to the XmlNode
        /// representing the tag
        /// </summary>
        public ABSIOSelectionForm(XmlDocument oConfigXmlDoc, XmlNode oTagXmlNode)
        {
            InitializeComponent();
            
            // save pointers to what we "interact" with
            this.m_oXmlDoc = oConfigXmlDoc;
            this.m_oTagXmlNode = oTagXmlNode;

            // ready to roll
            this.m_fUpdatingForm = false;
        }

        /// <summary>
        /// Return tag address in OPC "path" string format
        /// </summary>
        public string GetPathString() {
            // m_oTagAddress is still null before Load has run, so this must be called only after
            // the form has loaded.
            return this.m_oTagAddress.ToString();
        }

        private void ABSIOSelectionForm_Load(object sender, EventArgs e) {
            foreach (Control oControl in this.Controls) {
                oControl.Font = SystemFonts.MessageBoxFont;
            }

            // See if the tag already has an address
            // Tell the event handlers not to do anything (since we are updating)
            this.m_fUpdatingForm = true;

            // grab the name and the datasource
            if (this.m_oTagXmlNode.Attributes.GetNamedItem("Name") != null) {
                this.m_oTagName = this.m_oTagXmlNode.Attributes.GetNamedItem("Name").Value;
            }

            if (this.m_oTagXmlNode.Attributes.GetNamedItem("DataSource") != null) {
                this.m_oDataSource = this.m_oTagXmlNode.Attributes.GetNamedItem("DataSource").Value;
            }

            if (this.m_oTagXmlNode.Attributes.GetNamedItem("Path") != null) {
                // ABSIOAddress parses the Path text; the form then works only with its Area,
                // DataType, BitOffset, Offset and Size.
                this.m_oTagAddress = new ABSIOAddress(this.m_oTagXmlNode.Attributes.GetNamedItem("Path").Value);
            }
            else {
                // A tag without an address yet starts at the default one, bit 0 of output byte 0.
                this.m_oTagAddress = new ABSIOAddress("");
            }

            // grab data source information
            this.Text = this.m_oTagName;
            XPathNavigator oNavigator = this.m_oXmlDoc.CreateNavigator();
            oNavigator.MoveToRoot();

            // Stops on the first DataSource element whose Name equals the tag's DataSource. When
            // none matches, the loop simply runs out, which is why the comparison is repeated
            // after it.
            while (oNavigator.MoveToFollowing("DataSource", "")) {
                if (oNavigator.GetAttribute("Name", "") == this.m_oDataSource) {
                    break;
                }
            }

            if (oNavigator.GetAttribute("Name", "") == this.m_oDataSource) {
                try {
                    // A missing or non-numeric length makes Convert.ToInt32 throw, which lands in
                    // the catch below and closes the form.
                    this.m_lDataToNetworkSize = Convert.ToInt32(oNavigator.GetAttribute("InIOLength", ""));
                    this.m_lDataFromNetworkSize = Convert.ToInt32(oNavigator.GetAttribute("OutIOLength", ""));
                }
                catch (Exception) {
                    MessageBox.Show("Invalid area sizes, please check the Data Source configuration.", "Data Source configuration Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.Close();
                    return;
                }
            }
            else
            {
                MessageBox.Show("Please select Data source before editing address.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Close();
                return;
            }

            // refresh the combos
            if (this.m_oTagAddress.Area == ABSIOAddress.AREA_IN) {
                // The flag set above keeps AreaCombo_SelectedIndexChanged and
                // SizeCombo_SelectedIndexChanged from acting on these assignments, so nothing is
                // drawn before RefreshForm.
                this.m_oAreaCombo.Text = Resources.DataAreaFromNetwork;
            } 
            else {
                this.m_oAreaCombo.Text = Resources.DataAreaToNetwork;
            }

            // A DataType matching none of the five cases leaves the type combo without a
            // selection.
            switch (m_oTagAddress.DataType) {
                case ABSIOAddress.DATA_TYPE_BOOL:
                    this.m_oDataTypeCombo.Text = Resources.DataType_BOOL;
                    break;
                case ABSIOAddress.DATA_TYPE_UI1:
                    this.m_oDataTypeCombo.Text = Resources.DataType_UI1;
                    break;
                case ABSIOAddress.DATA_TYPE_UI2:
                    this.m_oDataTypeCombo.Text = Resources.DataType_UI2;
                    break;
                case ABSIOAddress.DATA_TYPE_UI4:
                    this.m_oDataTypeCombo.Text = Resources.DataType_UI4;
                    break;
                case ABSIOAddress.DATA_TYPE_R4:
                    this.m_oDataTypeCombo.Text = Resources.DataType_R4;
                    break;
            }

            // only enable bit offset on bool type
            if (m_oTagAddress.BitOffset != -1) {
                this.m_oBitOffsetCombo.Enabled = true;
                this.m_oBitOffsetCombo.Text = this.m_oTagAddress.BitOffset.ToString();
            }
            else {
                this.m_oBitOffsetCombo.Enabled = false;
                this.m_oBitOffsetCombo.Text = "0";
            }

            // Done updating
            this.m_fUpdatingForm = false;

            // refresh rest of the form & add current tag
            this.RefreshForm();
            // RefreshForm rebuilds the rows without the edited tag, so its markers must be added
            // afterwards.
            this.AddCurrentTagToDataMappingListView();
        }

        private void ABSIOSelectionForm_Shown(object sender, EventArgs e)
        {
            // refresh the datamapping listview (needs to do this when form is drawn to
            // make sure the tag is visible
            // first call here is after it has been resized no matter the parameters
            // if the tag is in some bad state like to many offset it returns the size to the same again needs
            // to be run again to update
            EnsureSelectedAddressVisible();
        }

        
        /// <summary>
        /// Prefixes "[name.i]" to column 1 of each row the tag covers, so the edited tag's marker
        /// comes before other tags' text; RemoveCurrentTagFromDataListView relies on that. The
        /// limit clips a tag that runs past the list: with 16 rows, Offset 14 and Size 4, 16 &lt;
        /// 18 but 16 &gt;= 14, so only rows 14 and 15 are marked. An Offset above 16 marks nothing.
        /// </summary>
        private void AddCurrentTagToDataMappingListView() {
            int limit = 0;
            
            // Update the window to show the current tag's mapping
            // If the tag is larger than the list indicate
            if (this.m_oDataMappingListView.Items.Count >= ((this.m_oTagAddress.Offset + this.m_oTagAddress.Size)))
                limit = this.m_oTagAddress.Size;
            // Show as much as we can
            else if (this.m_oDataMappingListView.Items.Count >= (this.m_oTagAddress.Offset))
                limit = this.m_oDataMappingListView.Items.Count - this.m_oTagAddress.Offset;
            else
                limit = 0;

            // Add current tag to the list
            for (int index = 0; index < limit; index++) {
                // A row without a second subitem gets one; otherwise the marker is put in front of
                // the text already there.
                if (this.m_oDataMappingListView.Items[index + m_oTagAddress.Offset].SubItems.Count > 1)
                    this.m_oDataMappingListView.Items[index + this.m_oTagAddress.Offset].SubItems[1].Text = "[" + this.m_oTagName + "." + index + "]" + m_oDataMappingListView.Items[index + m_oTagAddress.Offset].SubItems[1].Text;
                else
                    this.m_oDataMappingListView.Items[index + this.m_oTagAddress.Offset].SubItems.Add("[" + this.m_oTagName + "." + index + "]");
            }
        }

        /// <summary>
        /// Switching direction changes the row count, so the list is rebuilt rather than edited in
        /// place. The Offset is kept as it is and may now lie out of range, which RefreshForm
        /// reports.
        /// </summary>
        private void AreaCombo_SelectedIndexChanged(object sender, EventArgs e) {
            if (this.m_fUpdatingForm == false) {
                // Area
                if (this.m_oAreaCombo.Text == Resources.DataAreaFromNetwork) {
                    this.m_oTagAddress.Area = ABSIOAddress.AREA_IN;
                }
                else {
                    this.m_oTagAddress.Area = ABSIOAddress.AREA_OUT;
                }

                // RefreshForm clears every row, so the old markers need no separate removal first.
                RefreshForm();
                this.AddCurrentTagToDataMappingListView();

                this.EnsureSelectedAddressVisible();
            }
        }

        /// <summary>
        /// Not guarded by m_fUpdatingForm, so it also runs when code assigns the combo's Text, such
        /// as the "0" set for non-bool types, copying that value into BitOffset.
        /// </summary>
        private void BitOffsetCombo_SelectedIndexChanged(object sender, EventArgs e) {
            this.m_oTagAddress.BitOffset = Convert.ToInt16(this.m_oBitOffsetCombo.Text);
        }

        private void CancelButton_Click(object sender, EventArgs e) {
            this.DialogResult = DialogResult.Cancel;
        }

        
        /// <summary>
        /// Moves the tag so it starts at the clicked row. The old markers are stripped while Offset
        /// still holds the old value, because removal works from the current Offset and Size.
        /// </summary>
        private void DataMappingListView_MouseClick(object sender, MouseEventArgs e) {
            ListViewItem oClickedItem = this.m_oDataMappingListView.GetItemAt(e.X, e.Y);
            if (oClickedItem == null)
                return;
            int index = oClickedItem.Index;

            this.RemoveCurrentTagFromDataListView();

            this.m_oTagAddress.Offset = index;

            this.AddCurrentTagToDataMappingListView();

            // Clear selection, and re-add it
            this.m_oDataMappingListView.SelectedItems.Clear();
            // Both branches select the same rows: from Offset up to Offset + Size or to the list's
            // end, whichever comes first.
            if (m_oDataMappingListView.Items.Count > (m_oTagAddress.Offset + m_oTagAddress.Size)) {
                for (int position = this.m_oTagAddress.Offset; position < (this.m_oTagAddress.Offset + this.m_oTagAddress.Size); position++) {
                    this.m_oDataMappingListView.Items[position].Selected = true;
                }
            } else {
                // Select as much of the tag as we can
                for (int position = this.m_oTagAddress.Offset; position < this.m_oDataMappingListView.Items.Count; position++) {
                    this.m_oDataMappingListView.Items[position].Selected = true;
                }
            }


            // If there's not enough room to allow the tag, present an error message and disable the OK button
            if (this.m_oDataMappingListView.Items.Count >= ((this.m_oTagAddress.Offset + this.m_oTagAddress.Size)))
            {
                // OK stays enabled only while Offset + Size is within the row count; for example,
                // 16 rows with Offset 12 and Size 4 fit exactly, because 16 >= 16.
                this.oOKButton.Enabled = true;
                this.oOutOfRangeText.Visible = false;
            }
            else
            {
                this.oOKButton.Enabled = false;
                this.oOutOfRangeText.Visible = true;
            }
        }

        /// <summary>
        /// Scrolling to the last row first makes the later EnsureVisible call scroll upward, which
        /// leaves the tag's first row at the top of the view when the list is long enough.
        /// </summary>
        private void EnsureSelectedAddressVisible() {
            if (m_oDataMappingListView.Items.Count > 0)
                this.m_oDataMappingListView.EnsureVisible(m_oDataMappingListView.Items.Count - 1);
             
            // An Offset past the end, which an area change can leave behind, is not scrolled to.
            if (m_oTagAddress.Offset < m_oDataMappingListView.Items.Count)
                this.m_oDataMappingListView.EnsureVisible(m_oTagAddress.Offset);
        }

        private void HelpButton_Click(object sender, EventArgs e) {
            Help.ShowHelp(this, "Evvedex OPC Server.chm", "TagAddressMapping.htm");
        }

        
        /// <summary>
        /// Setting DialogResult closes a form shown with ShowDialog; the caller then reads
        /// GetPathString.
        /// </summary>
        private void OKButton_Click(object sender, EventArgs e) {
            this.Text = this.GetPathString();
            this.DialogResult = DialogResult.OK;
        }

        
        /// <summary>
        /// Rebuilds the rows for the current area and shows where other tags of the same data
        /// source sit. The edited tag itself is left unmarked for
        /// AddCurrentTagToDataMappingListView. The body runs under m_fUpdatingForm so that handlers
        /// triggered by the rebuild stay idle.
        /// </summary>
        private void RefreshForm() {
            this.m_fUpdatingForm = true;

            int lTotalSize = 0;
            // Clear the mapping list and re-fill it
            if (this.m_oTagAddress.Area == ABSIOAddress.AREA_IN) {
                lTotalSize = this.m_lDataFromNetworkSize;
            }
            else {
                lTotalSize = this.m_lDataToNetworkSize;
            }

            // Clearing drops every marker, including the edited tag's, along with any selection.
            this.m_oDataMappingListView.Items.Clear();

            string oTagName;
            ABSIOAddress oTagAddress;
            for (int index = 0; index < lTotalSize; index++) {
                this.m_oDataMappingListView.Items.Add(index.ToString());
            }

            // Now let's fill the list with other tags' positions
            XPathNavigator oNavigator = this.m_oXmlDoc.CreateNavigator();
            oNavigator.MoveToRoot();

            // Visits every Tag element in document order, wherever it sits in the document.
            while (oNavigator.MoveToFollowing("Tag", "")) {
                if (oNavigator.GetAttribute("DataSource", "") == this.m_oDataSource) {
                    oTagAddress = new ABSIOAddress(oNavigator.GetAttribute("Path", ""));
                    oTagName = oNavigator.GetAttribute("Name", "");

                    // Skips the entry with the edited tag's name, since its stored Path may differ
                    // from the address being edited.
                    if (this.m_oTagName != oTagName) {
                        // Another tag is drawn only when it lies wholly inside the list. For
                        // example, a tag named Speed of Size 2 at Offset 3 appends "[Speed.0]" to
                        // row 3 and "[Speed.1]" to row 4.
                        if (oTagAddress.Area == this.m_oTagAddress.Area && (oTagAddress.Offset + oTagAddress.Size) <= this.m_oDataMappingListView.Items.Count) {
                            for (int index = 0; index < oTagAddress.Size; index++) {
                                if (this.m_oDataMappingListView.Items.Count > (oTagAddress.Offset + index)) {
                                    // Add each one to the appropriate positions
                                    if (this.m_oDataMappingListView.Items[oTagAddress.Offset + index].SubItems.Count > 1)
                                        this.m_oDataMappingListView.Items[oTagAddress.Offset + index].SubItems[1].Text = this.m_oDataMappingListView.Items[oTagAddress.Offset + index].SubItems[1].Text + "[" + oTagName + "." + index + "]";
                                    else
                                        this.m_oDataMappingListView.Items[oTagAddress.Offset + index].SubItems.Add("[" + oTagName + "." + index + "]");
                                }
                            }
                        }
                    }
                }
            }

            // According to the data source selection, display various array sizes
            if (oNavigator.GetAttribute("Name", "") == this.m_oDataSource) {
                this.m_lDataToNetworkSize = Convert.ToInt32(oNavigator.GetAttribute("InIOLength", ""));
                this.m_lDataFromNetworkSize = Convert.ToInt32(oNavigator.GetAttribute("OutIOLength", ""));
            }

            // Select current tag positions
            if (m_oDataMappingListView.Items.Count >= (m_oTagAddress.Offset + m_oTagAddress.Size)) {
                // Rows are selected only when the whole tag fits; a tag that runs past the end is
                // left unselected here.
                for (int position = this.m_oTagAddress.Offset; position < (this.m_oTagAddress.Offset + this.m_oTagAddress.Size); position++) {
                    this.m_oDataMappingListView.Items[position].Selected = true;
                }
            }

            if (this.m_oDataMappingListView.Items.Count >= (this.m_oTagAddress.Offset + this.m_oTagAddress.Size)) {
                this.oOKButton.Enabled = true;
                this.oOutOfRangeText.Visible = false;
            }
            else
            {
                this.oOKButton.Enabled = false;
                this.oOutOfRangeText.Visible = true;
            }

            this.m_fUpdatingForm = false;
        }


        /// <summary>
        /// Strips the edited tag's marker from each row it covers, clipped to the list's end in the
        /// same way as AddCurrentTagToDataMappingListView.
        /// </summary>
        private void RemoveCurrentTagFromDataListView() {
            int limit;
            // Update the view
            if (this.m_oDataMappingListView.Items.Count >= (m_oTagAddress.Offset + m_oTagAddress.Size))
                limit = m_oTagAddress.Offset + m_oTagAddress.Size;
            else
                limit = this.m_oDataMappingListView.Items.Count;
            
            
            // Build the "reset" string for this tag
            for (int index = this.m_oTagAddress.Offset; index < limit; index++) {
                // Cuts the first Name.Length + 4 characters, the width of a marker such as
                // "[Speed.3]", when more text follows it. When only the marker is there, the whole
                // subitem is removed.
                if (this.m_oDataMappingListView.Items[index].SubItems.Count > 1)
                    if (this.m_oDataMappingListView.Items[index].SubItems[1].Text.Length > (this.m_oTagName.Length + 4))  // 4 is for the special characters in the string "[%s.%i]"
                        this.m_oDataMappingListView.Items[index].SubItems[1].Text = this.m_oDataMappingListView.Items[index].SubItems[1].Text.Substring(this.m_oTagName.Length + 4);
                    else
                        this.m_oDataMappingListView.Items[index].SubItems.RemoveAt(1);
            }
        }

        /// <summary>
        /// Removal runs before DataType changes, so it uses the address exactly as it was when the
        /// markers were added.
        /// </summary>
        private void SizeCombo_SelectedIndexChanged(object sender, EventArgs e) {
            if (this.m_fUpdatingForm == false) {
                RemoveCurrentTagFromDataListView();

                // The final else treats any text other than the first four types as Real.
                if (m_oDataTypeCombo.Text == Resources.DataType_BOOL) {
                    this.m_oTagAddress.DataType = ABSIOAddress.DATA_TYPE_BOOL;
                    this.m_oBitOffsetCombo.Enabled = true;
                    this.m_oBitOffsetCombo.Text = this.m_oTagAddress.BitOffset.ToString();
                } else if (m_oDataTypeCombo.Text == Resources.DataType_UI1) {
                    this.m_oTagAddress.DataType = ABSIOAddress.DATA_TYPE_UI1;
                    this.m_oBitOffsetCombo.Enabled = false;
                    this.m_oBitOffsetCombo.Text = "0";
                } else if (m_oDataTypeCombo.Text == Resources.DataType_UI2) {
                    this.m_oTagAddress.DataType = ABSIOAddress.DATA_TYPE_UI2;
                    this.m_oBitOffsetCombo.Enabled = false;
                    this.m_oBitOffsetCombo.Text = "0";
                } else if (m_oDataTypeCombo.Text == Resources.DataType_UI4) {
                    this.m_oTagAddress.DataType = ABSIOAddress.DATA_TYPE_UI4;
                    this.m_oBitOffsetCombo.Enabled = false;
                    this.m_oBitOffsetCombo.Text = "0";
                } else {
                    this.m_oTagAddress.DataType = ABSIOAddress.DATA_TYPE_R4;
                    this.m_oBitOffsetCombo.Enabled = false;
                    this.m_oBitOffsetCombo.Text = "0";
                }

                this.AddCurrentTagToDataMappingListView();
                
                // The rows are not rebuilt on this path, so the old selection has to be cleared
                // before the new span is selected.
                this.m_oDataMappingListView.SelectedItems.Clear();
                if (m_oDataMappingListView.Items.Count >= (m_oTagAddress.Offset + m_oTagAddress.Size)) {
                    for (int position = this.m_oTagAddress.Offset; position < (this.m_oTagAddress.Offset + this.m_oTagAddress.Size); position++) {
                        this.m_oDataMappingListView.Items[position].Selected = true;
                    }
                }

                if (this.m_oDataMappingListView.Items.Count >= (this.m_oTagAddress.Offset + this.m_oTagAddress.Size))
                {
                    this.oOKButton.Enabled = true;
                    this.oOutOfRangeText.Visible = false;
                }
                else
                {
                    this.oOKButton.Enabled = false;
                    this.oOutOfRangeText.Visible = true;
                }
            }
        }
    }
}
