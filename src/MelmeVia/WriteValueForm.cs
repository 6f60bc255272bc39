/*
 * A fixed-size value prompt whose buttons set DialogResult to OK or Cancel, with Enter and Escape
 * mapped to them; oValueEdit is public so the caller can read it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MelmeVia
{
    /// <summary>
    /// Asks for the value to write to the selected tag. The caller reads oValueEdit after OK; a
    /// "0x" prefix there means a hexadecimal value.
    /// </summary>
    public class WriteValueForm : Form
    {
        public TextBox oValueEdit;
        private Label m_oValueLabel;
        private Button m_oOKButton;
        private Button m_oCancelButton;

        public WriteValueForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.m_oValueLabel = new Label();
            this.oValueEdit = new TextBox();
            this.m_oOKButton = new Button();
            this.m_oCancelButton = new Button();
            this.SuspendLayout();
            // 
            // m_oValueLabel
            // 
            this.m_oValueLabel.AutoSize = true;
            this.m_oValueLabel.Location = new Point(12, 15);
            this.m_oValueLabel.Text = "Value:";
            // 
            // oValueEdit
            // 
            this.oValueEdit.Location = new Point(60, 12);
            this.oValueEdit.Size = new Size(182, 20);
            // 
            // m_oOKButton
            // 
            this.m_oOKButton.DialogResult = DialogResult.OK;
            this.m_oOKButton.Location = new Point(86, 44);
            this.m_oOKButton.Size = new Size(75, 23);
            this.m_oOKButton.Text = "OK";
            // 
            // m_oCancelButton
            // 
            this.m_oCancelButton.DialogResult = DialogResult.Cancel;
            this.m_oCancelButton.Location = new Point(167, 44);
            this.m_oCancelButton.Size = new Size(75, 23);
            this.m_oCancelButton.Text = "Cancel";
            // 
            // WriteValueForm
            // 
            this.AcceptButton = this.m_oOKButton;
            this.CancelButton = this.m_oCancelButton;
            this.ClientSize = new Size(254, 79);
            this.Controls.Add(this.m_oValueLabel);
            this.Controls.Add(this.oValueEdit);
            this.Controls.Add(this.m_oOKButton);
            this.Controls.Add(this.m_oCancelButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Write value";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
