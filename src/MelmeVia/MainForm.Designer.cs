using System.Windows.Forms;

namespace MelmeVia
{
    partial class MainForm : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.Windows.Forms.StatusStrip statusStripMain;
        private System.Windows.Forms.MenuStrip MenuStripMain;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_oNewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_oOpenMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_oSaveMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_oSaveAsMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem m_oExitMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_oAboutMenuItem;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TreeView m_oConfigTree;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.ContextMenuStrip m_oTagConfigContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem m_oAddNewTagMenuItem;
        private System.Windows.Forms.ToolStripMenuItem oWriteValueMenuItem;
        private System.Windows.Forms.Panel m_oDataSourcePanel;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox m_oSourceNameTextBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox m_oSourceTypeComboBox;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Button m_oApplyDataSourceButton;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ContextMenuStrip m_oServerConfigContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem AddNewDataSourceMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_oDeleteDataSourceMenuItem;
        private System.Windows.Forms.Panel panel5;
        private CustomListView.ListViewEx oSourceParameterList;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.CheckBox m_oDataSourceEnabledCheckBox;
        private System.Windows.Forms.Button m_oCancelDataSourceButton;
        private System.Windows.Forms.ImageList m_oListViewHightHack;
        private System.Windows.Forms.ContextMenuStrip m_oTagGroupContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem m_oAddNewTagGroupMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_oDeleteTagGroupMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_oOptionsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_oHelpMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem m_oImportMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_oExportTagsMenuItem;
        private System.Windows.Forms.Timer m_oStatusUpdateTimer;
        private System.Windows.Forms.ToolStripMenuItem m_oDeleteTagMenuItem;
        private System.Windows.Forms.ToolStripButton m_oNewToolStripButton;
        private System.Windows.Forms.ToolStripButton m_oOpenToolStripButton;
        private System.Windows.Forms.ToolStripButton m_oSaveToolStripButton;
        private System.Windows.Forms.ToolStripButton m_oSaveAsToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton m_oImportToolStripButton;
        private System.Windows.Forms.ToolStripButton m_oExportToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton m_oMonitorToolStripButton;
        private System.Windows.Forms.ToolStrip toolStripMain;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem m_oHexadecimalDisplayMenuItem;
        private System.Windows.Forms.ToolStripMenuItem onlineToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_oMonitorMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem m_oCutTagMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_oCopyTagMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem m_oPasteTagMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_oAddMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_oCutMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_oCopyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_oPasteMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_oDeleteMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem8;
        private System.Windows.Forms.ToolStripButton m_oCutToolStripButton;
        private System.Windows.Forms.ToolStripButton m_oCopyToolStripButton;
        private System.Windows.Forms.ToolStripButton m_oPasteToolStripButton;
        private System.Windows.Forms.ToolStripButton m_oDeleteToolStripButton;
        private System.Windows.Forms.ToolStripMenuItem m_oPasteTagGrouptMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_oCopyTagGroupMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_oCutTagGroupMenuItem;
        private System.Windows.Forms.ToolStripStatusLabel m_oServerTimeStatusLabel;
        private System.Windows.Forms.ToolStripStatusLabel m_oServerCPUUsageStatusLabel;
        private System.Windows.Forms.ToolStripSplitButton m_oConnectToolStripSplitButton;
        private System.Windows.Forms.ToolStripMenuItem m_oConnectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_oDisconnectToolStripMenuItem;
        private System.Windows.Forms.ToolStripStatusLabel m_oServerStateStatusLabel;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem m_oRecentFilesMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem emptyToolStripMenuItem;
        private Panel m_oLogPanel;
        private Splitter splitter1;
        private Splitter splitter2;
        private ColumnHeader m_oNameColumn;
        private ColumnHeader m_oDataSourceColumn;
        private ColumnHeader m_oPathColumn;
        private ColumnHeader m_oDataTypeColumn;
        private ColumnHeader m_oAccessRightsColumn;
        private ColumnHeader m_oSwapColumn;
        private ColumnHeader m_oScalingColumn;
        private ColumnHeader m_oOfflineAction;
        private ColumnHeader m_oValueColumn;
        private ColumnHeader m_oQualityColumn;
        private CustomListView.ListViewEx m_oTagList;
        private ListBox m_oLogList;
        private TextBox m_oDescriptionTextBox;
    }
}
