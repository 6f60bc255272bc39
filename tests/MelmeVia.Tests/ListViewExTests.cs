/*
 * Tests the in-place cell editors of ListViewEx on a three-column list in a shown form. Row 0 gets
 * a text editor and row 1 a combo editor, both in column 1. Each test selects a row, which makes
 * the list host that row's editor as its only child control. The test then edits the editor's text
 * and calls the list's private commit handler by reflection to check what reaches the subitem. The
 * combo's drop-down list is reached through the combo's private "ListBox" member.
 */
using System;
using System.Windows.Forms;
using CustomListView;
using NUnit.Framework;

namespace MelmeVia.Tests
{
    /// <summary>
    /// A list of its own with no ItemChanged handler: column 0 has no editor, row 0 has a text cell
    /// and row 1 a combo cell in column 1.
    /// </summary>
    [TestFixture]
    public class ListViewExTests
    {
        /// <summary>
        /// A new form and list are built before each test and disposed after it, so no test
        /// inherits another's editors.
        /// </summary>
        private Form m_oForm;
        private ListViewEx m_oList;

        [SetUp]
        public void SetUp()
        {
            m_oForm = new Form();
            m_oList = new ListViewEx();
            m_oList.View = View.Details;
            m_oList.FullRowSelect = true;
            m_oList.Dock = DockStyle.Fill;
            m_oList.Columns.Add("Parameter", 100);
            m_oList.Columns.Add("Value", 100);
            m_oList.Columns.Add("Unit", 100);
            m_oList.Items.Add(new ListViewItem(new string[] { "Rate", "1", "ms" }));
            m_oList.Items.Add(new ListViewItem(new string[] { "Order", "Little", "-" }));
            m_oList.AddEditableCell(0, 1);
            m_oList.AddComboBoxCell(1, 1, new string[] { "Little", "Big" });
            m_oForm.Controls.Add(m_oList);
            // Showing the form and pumping messages once gives the list a live window before any
            // row is selected.
            m_oForm.Show();
            Application.DoEvents();
        }

        [TearDown]
        public void TearDown()
        {
            m_oForm.Dispose();
        }

        /// <summary>
        /// Selects only row iRow and processes the resulting messages. It then requires exactly one
        /// child control, the editor of that row, and returns it; a row without an editor fails the
        /// count assert.
        /// </summary>
        private ListViewEx.ListViewTextBox Select(int iRow)
        {
            foreach (ListViewItem oItem in m_oList.Items)
                oItem.Selected = (oItem.Index == iRow);
            Application.DoEvents();
            Assert.AreEqual(1, m_oList.Controls.Count);
            return (ListViewEx.ListViewTextBox)m_oList.Controls[0];
        }

        private static ListBox DropDownList(ListViewEx.ListViewTextBox oCombo)
        {
            // The list is read from the form held in the combo's non-public "ListBox" member, so
            // it is the drop-down the user would see.
            return Program.Get<ListViewEx.ListViewCombo.ListBoxForm>(oCombo, "ListBox").List;
        }

        [Test]
        public void AnEditAndAChoiceAreCommittedWithoutAnItemChangedHandler()
        {
            ListViewEx.ListViewTextBox oEditor = Select(0);
            oEditor.Text = "5";
            // The leave handler is called directly instead of moving focus, so the commit runs
            // without depending on focus behaviour in a test window.
            Program.Call(m_oList, "TextBox_Leave", oEditor, EventArgs.Empty);
            Assert.AreEqual("5", m_oList.Items[0].SubItems[1].Text);

            ListViewEx.ListViewTextBox oCombo = Select(1);
            oCombo.Text = "Big";
            Program.Call(m_oList, "comboBox_TextChanged", oCombo, EventArgs.Empty);
            Assert.AreEqual("Big", m_oList.Items[1].SubItems[1].Text);
        }

        [Test]
        public void ACommittedChoiceRefreshesTheComboOfItsColumnWhenColumnZeroHasNone()
        {
            ListViewEx.ListViewTextBox oCombo = Select(1);
            // Registering the cell again while its combo is open gives column 1 three choices,
            // while the open combo was built with two.
            m_oList.AddComboBoxCell(1, 1, new string[] { "Little", "Big", "Mixed" });

            oCombo.Text = "Big";
            Program.Call(m_oList, "comboBox_TextChanged", oCombo, EventArgs.Empty);

            // Three items show the open combo was rebuilt from the new registration when the
            // choice was committed.
            Assert.AreEqual(3, DropDownList(oCombo).Items.Count);
        }

        [Test]
        public void ClearCellEmptiesThatCellAndKeepsTheLaterColumns()
        {
            m_oList.ClearCell(0, 1);

            // Column 2 still reads "ms", which shows that clearing column 1 did not shift or drop
            // later subitems.
            Assert.AreEqual(new string[] { "Rate", "", "ms" }, new string[] {
                m_oList.Items[0].SubItems[0].Text, m_oList.Items[0].SubItems[1].Text, m_oList.Items[0].SubItems[2].Text });
        }

        [Test]
        public void ASelectionChangeDisposesTheEditorsAndTheirDropDownLists()
        {
            ListViewEx.ListViewTextBox oCombo = Select(1);
            // The drop-down is held as a form so its disposal can be checked after the combo is
            // gone.
            Form oDropDown = DropDownList(oCombo).FindForm();

            // Moving the selection to row 0 must dispose the row 1 combo together with its
            // drop-down form.
            Select(0);

            Assert.IsTrue(oCombo.IsDisposed);
            Assert.IsTrue(oDropDown.IsDisposed);
        }
    }
}
