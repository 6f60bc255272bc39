/*
 * Builds a fixed-size About dialog and fills it in the constructor from the executing assembly's
 * metadata. InitializeComponent has to run first, because it creates the labels that the
 * constructor then writes into. The OK button is both the accept and the cancel button, so Enter
 * and Escape each close the dialog with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace MelmeVia
{
    /// <summary>
    /// Help > About: product name, version, copyright, company and description, all read from the
    /// assembly attributes in AssemblyInfo.cs.
    /// </summary>
    public class AboutBoxClass : Form
    {
        private Label m_oProductNameLabel;
        private Label m_oVersionLabel;
        private Label m_oCopyrightLabel;
        private Label m_oCompanyNameLabel;
        private TextBox m_oDescriptionTextBox;
        private Button m_oOKButton;

        public AboutBoxClass()
        {
            InitializeComponent();

            Assembly oAssembly = Assembly.GetExecutingAssembly();
            this.m_oProductNameLabel.Text = ((AssemblyProductAttribute)Attribute.GetCustomAttribute(oAssembly, typeof(AssemblyProductAttribute))).Product;
            // The window title reuses the product label's text, so this line has to come after the
            // line that fills that label.
            this.Text = "About " + this.m_oProductNameLabel.Text;
            this.m_oVersionLabel.Text = "Version " + oAssembly.GetName().Version.ToString();
            this.m_oCopyrightLabel.Text = ((AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(oAssembly, typeof(AssemblyCopyrightAttribute))).Copyright;
            this.m_oCompanyNameLabel.Text = ((AssemblyCompanyAttribute)Attribute.GetCustomAttribute(oAssembly, typeof(AssemblyCompanyAttribute))).Company;
            this.m_oDescriptionTextBox.Text = ((AssemblyDescriptionAttribute)Attribute.GetCustomAttribute(oAssembly, typeof(AssemblyDescriptionAttribute))).Description;
        }

        private void InitializeComponent()
        {
            this.m_oProductNameLabel = new Label();
            this.m_oVersionLabel = new Label();
            this.m_oCopyrightLabel = new Label();
            this.m_oCompanyNameLabel = new Label();
            this.m_oDescriptionTextBox = new TextBox();
            this.m_oOKButton = new Button();
            this.SuspendLayout();
            // 
            // labels, one line each
            // 
            this.m_oProductNameLabel.Location = new Point(12, 12);
            this.m_oProductNameLabel.Size = new Size(336, 17);
            this.m_oVersionLabel.Location = new Point(12, 35);
            this.m_oVersionLabel.Size = new Size(336, 17);
            this.m_oCopyrightLabel.Location = new Point(12, 58);
            this.m_oCopyrightLabel.Size = new Size(336, 17);
            this.m_oCompanyNameLabel.Location = new Point(12, 81);
            this.m_oCompanyNameLabel.Size = new Size(336, 17);
            // 
            // m_oDescriptionTextBox
            // 
            this.m_oDescriptionTextBox.Location = new Point(12, 104);
            this.m_oDescriptionTextBox.Multiline = true;
            this.m_oDescriptionTextBox.ReadOnly = true;
            this.m_oDescriptionTextBox.ScrollBars = ScrollBars.Vertical;
            this.m_oDescriptionTextBox.Size = new Size(336, 80);
            this.m_oDescriptionTextBox.TabStop = false;
            // 
            // m_oOKButton
            // 
            this.m_oOKButton.DialogResult = DialogResult.OK;
            this.m_oOKButton.Location = new Point(273, 194);
            this.m_oOKButton.Size = new Size(75, 23);
            this.m_oOKButton.Text = "OK";
            // 
            // AboutBoxClass
            // 
            this.AcceptButton = this.m_oOKButton;
            this.CancelButton = this.m_oOKButton;
            this.ClientSize = new Size(360, 229);
            this.Controls.Add(this.m_oProductNameLabel);
            this.Controls.Add(this.m_oVersionLabel);
            this.Controls.Add(this.m_oCopyrightLabel);
            this.Controls.Add(this.m_oCompanyNameLabel);
            this.Controls.Add(this.m_oDescriptionTextBox);
            this.Controls.Add(this.m_oOKButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
