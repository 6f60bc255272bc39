/*
 * Exercises the namespace side of the main form on a fixture that opens the sample project: tag
 * groups and tags are added, renamed, cut, copied, pasted and deleted through the form's handlers,
 * and the working file is read back after each step. The address rules are tested both through the
 * form's private GetNextFreeAddress and ABSDataAddressValid and through ABSIOAddress directly.
 * ListViewEx supplies the inline editors on the tag list, which the tests drive by calling their
 * Leave and mouse handlers. The last two tests open ABSIOSelectionForm and ScalingSettingsForm on
 * tags of Document and check what they write back into the tag's attributes.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using CustomListView;
using NUnit.Framework;

namespace MelmeVia.Tests
{
    [TestFixture]
    public class TagNamespaceTests : MainFormFixture
    {
        public TagNamespaceTests() : base(true)
        {
        }

        private ListViewEx TagList
        {
            // The tag list is fetched by field name on each use, so it always reflects the current
            // form.
            get { return Program.Get<ListViewEx>(m_oMainForm, "m_oTagList"); }
        }

        [Test]
        public void AddTagGroupNumbersAcrossTheDocumentUnderTheSelectedNode()
        {
            // Group numbers run across the whole document: the second group is "Tag group 2"
            // although it is the first one under Line1.
            Select(Tree.Nodes[1]);
            Program.Click(m_oMainForm, "AddNewTagGroupMenuItem_Click");
            Select(Tree.Nodes[1].Nodes["Line1"]);
            Program.Click(m_oMainForm, "AddNewTagGroupMenuItem_Click");

            XmlDocument oWorkingFile = WorkingFile();
            Assert.IsNotNull(oWorkingFile.SelectSingleNode("/EvvedexOPC/TagConfig/TagGroup[@Name='Tag group 1']"));
            Assert.IsNotNull(oWorkingFile.SelectSingleNode("/EvvedexOPC/TagConfig/TagGroup[@Name='Line1']/TagGroup[@Name='Tag group 2']"));
            // The new group becomes the selected tree node, ready for renaming.
            Assert.AreEqual("Tag group 2", Tree.SelectedNode.Text);
            Assert.IsTrue(Program.Get<ToolStripMenuItem>(m_oMainForm, "m_oSaveMenuItem").Enabled);
        }

        [Test]
        public void RenameByLabelEditWritesTheNewName()
        {
            TreeNode oLine1 = Tree.Nodes[1].Nodes["Line1"];
            Select(oLine1);

            // Calling the handler directly with the new label stands in for a finished in-place
            // edit of the tree node.
            Program.Call(m_oMainForm, "ConfigTree_AfterLabelEdit", Tree, new NodeLabelEditEventArgs(oLine1, "Press line"));

            Assert.IsNotNull(WorkingFile().SelectSingleNode("/EvvedexOPC/TagConfig/TagGroup[@Name='Press line']"));
        }

        [Test]
        public void IsNameUniqueTellsATagFromAGroupAmongTheChildren()
        {
            System.Xml.XPath.XPathNavigator oTagConfig = Document.SelectSingleNode("/EvvedexOPC/TagConfig").CreateNavigator();
            // The result names the element kind that holds the name among TagConfig's direct
            // children, or is empty when none does.
            Assert.AreEqual("TagGroup", Program.Call(m_oMainForm, "IsNameUnique", "Line1", oTagConfig));
            Assert.AreEqual("Tag", Program.Call(m_oMainForm, "IsNameUnique", "Alarm", oTagConfig));
            // Matching is case-sensitive: "alarm" does not match the tag Alarm.
            Assert.AreEqual("", Program.Call(m_oMainForm, "IsNameUnique", "alarm", oTagConfig));
            // Only the children count, not deeper tags.
            Assert.AreEqual("", Program.Call(m_oMainForm, "IsNameUnique", "Pump", oTagConfig));
            // The call leaves the navigator where it was, still on TagConfig.
            Assert.AreEqual("TagConfig", oTagConfig.Name);
        }

        [Test]
        public void CutOfAGroupRemovesItAndCutOfTheNamespaceEmptiesIt()
        {
            Select(Tree.Nodes[1].Nodes["Line1"]);
            Program.Click(m_oMainForm, "CutTagGroupMenuItem_Click");
            Assert.IsNull(WorkingFile().SelectSingleNode("//TagGroup[@Name='Line1']"));
            // Cut puts the group's tags on the clipboard as tab-separated rows, starting with the
            // group name, tag name, source and address.
            StringAssert.StartsWith("Line1\tPump\tPress\tQB005", Clipboard.GetText());

            Select(Tree.Nodes[1]);
            // Cutting the namespace root removes every child of TagConfig.
            Program.Click(m_oMainForm, "CutTagGroupMenuItem_Click");
            Assert.IsFalse(WorkingFile().DocumentElement.SelectSingleNode("TagConfig").HasChildNodes);
            Assert.AreEqual(0, Tree.Nodes[1].Nodes.Count);
        }

        [Test]
        public void AddTagGivesTheFirstTheDefaultsAndCopiesTheLastWithTheNextFreeAddress()
        {
            Select(Tree.Nodes[1].Nodes["Line1"]);
            Program.Click(m_oMainForm, "AddNewTagMenuItem_Click");
            XmlNode oCopied = WorkingFile().SelectSingleNode("//TagGroup[@Name='Line1']/Tag[@Name='Tag 1']");
            // The new tag copies Line1's last tag, Pump (Press, QB005, UI1), and moves the address
            // on to QB006.
            Assert.AreEqual("Press|QB006|UI1|RW|Off||Continue", Attributes(oCopied));

            Select(Tree.Nodes[1]);
            Program.Click(m_oMainForm, "AddNewTagGroupMenuItem_Click");
            Program.Click(m_oMainForm, "AddNewTagMenuItem_Click");
            XmlNode oFirst = WorkingFile().SelectSingleNode("//TagGroup[@Name='Tag group 1']/Tag[@Name='Tag 1']");
            // In an empty group there is nothing to copy, so the tag gets the defaults: no source,
            // QB000, Default type, RW, Off and Continue.
            Assert.AreEqual("|QB000|Default|RW|Off||Continue", Attributes(oFirst));
            // The new tag is selected in the list so it can be edited straight away.
            Assert.IsTrue(TagList.Items[0].Selected);
        }

        /// <summary>
        /// Joins the tag's seven settings with '|' in a fixed order so one string comparison checks
        /// them all; each attribute must be present.
        /// </summary>
        private static string Attributes(XmlNode oTag)
        {
            return string.Join("|", new string[] { oTag.Attributes["DataSource"].Value, oTag.Attributes["Path"].Value,
                oTag.Attributes["DataType"].Value, oTag.Attributes["AccessRights"].Value, oTag.Attributes["Swap"].Value,
                oTag.Attributes["Expression"].Value, oTag.Attributes["OfflineAction"].Value });
        }

        [Test]
        public void DeleteSelectedTagsRemovesThemAndKeepsTheSelectionInPlace()
        {
            Select(Tree.Nodes[1].Nodes["Line1"].Nodes["Motors"]);
            // DoEvents lets the list process the selection before the delete reads it.
            TagList.Items[0].Selected = true;
            Application.DoEvents();

            Program.Call(m_oMainForm, "DeleteSelectedTags");

            Assert.IsNull(WorkingFile().SelectSingleNode("//Tag[@Name='Speed']"));
            // Motors held Speed and Temp; with Speed gone, Temp moves up to row 0 and takes over
            // the selection.
            Assert.AreEqual(1, TagList.Items.Count);
            Assert.IsTrue(TagList.Items[0].Selected);
        }

        [Test]
        public void NextFreeAddressMovesPastTheGroupsTagsOfThatSourceWithinItsArea()
        {
            XmlNode oLine1 = Document.SelectSingleNode("//TagGroup[@Name='Line1']");
            XmlNode oMotors = Document.SelectSingleNode("//TagGroup[@Name='Motors']");
            // Pump is QB005 of Press, whose output area (InIOLength) is 16 bytes.
            Assert.AreEqual("QB006", Program.Call(m_oMainForm, "GetNextFreeAddress", "QB000", "Press", oLine1));
            // A start already past the source's last tag in the group is kept as it is.
            Assert.AreEqual("QB006", Program.Call(m_oMainForm, "GetNextFreeAddress", "QB006", "Press", oLine1));
            // A word at QW015 would need bytes 15 and 16, past the 16-byte area, so the search
            // wraps to QW000.
            Assert.AreEqual("QW000", Program.Call(m_oMainForm, "GetNextFreeAddress", "QW015", "Press", oLine1));
            // Line1 has no Oven tags, so the requested address comes back unchanged.
            Assert.AreEqual("QB000", Program.Call(m_oMainForm, "GetNextFreeAddress", "QB000", "Oven", oLine1));
            // Temp is IW002 of Oven: the input area is sized by OutIOLength (32).
            Assert.AreEqual("IW004", Program.Call(m_oMainForm, "GetNextFreeAddress", "IW000", "Oven", oMotors));
            // For a source that does not exist, the address passes through unchanged.
            Assert.AreEqual("I000_0", Program.Call(m_oMainForm, "GetNextFreeAddress", "I000_0", "Unknown", oMotors));
        }

        [Test]
        public void AddressValidationAcceptsEachKindWithinTheAreaAndRefusesTheRest()
        {
            // With no source given, the bound works out at 2048 bytes: QB2047 fits, QW2046 ends at
            // byte 2047, ID2044 and QF2044 at 2047; arrays count elements, so QW2040_4 is 8 bytes
            // ending at 2047; an empty address also passes.
            string[] aoValid = { "", "QB2047", "qb10", "QB2040_8", "QW2046", "QW2040_4", "ID2044", "ID2000_12",
                                 "QF2044", "QBSTR100_20", "QX100_7", "IW10" };
            string[] aoInvalid = { "QB2048", "QB2040_9", "QW2047", "QW2040_5", "ID2045", "QF2045", "QBSTR2040_9",
                                   "QBSTR100", "QX100_8", "QX100", "XB1", "QBx" };
            foreach (string oAddress in aoValid)
                Assert.IsTrue((bool)Program.Call(m_oMainForm, "ABSDataAddressValid", oAddress), oAddress);
            foreach (string oAddress in aoInvalid)
                Assert.IsFalse((bool)Program.Call(m_oMainForm, "ABSDataAddressValid", oAddress), oAddress);
        }

        [Test]
        public void AddressParsingAndTextRoundTrip()
        {
            // Parsing is case-insensitive, and ToString pads the offset to three digits: "ib5"
            // gives IB005.
            ABSIOAddress oByte = new ABSIOAddress("ib5");
            Assert.AreEqual('I', oByte.Area);
            Assert.AreEqual(1, oByte.Size);
            Assert.AreEqual("IB005", oByte.ToString());
            Assert.AreEqual("QW012", new ABSIOAddress("QW12").ToString());
            Assert.AreEqual(4, new ABSIOAddress("QF8").Size);
            // Offsets of four digits are written in full.
            Assert.AreEqual("QD1024", new ABSIOAddress("QD1024").ToString());

            ABSIOAddress oBit = new ABSIOAddress("I005_3");
            Assert.AreEqual(5, oBit.Offset);
            Assert.AreEqual(3, oBit.BitOffset);
            Assert.AreEqual("I005_3", oBit.ToString());
            // An empty or unparsable address falls back to offset 0: "" gives the bit address
            // Q000_0, and "QBx" keeps its type but gets QB000.
            Assert.AreEqual("Q000_0", new ABSIOAddress("").ToString());
            Assert.AreEqual("QB000", new ABSIOAddress("QBx").ToString());
        }

        [Test]
        public void InlineEditOfTheSelectedRowRaisesItemChangedAndSavesIt()
        {
            Select(Tree.Nodes[1].Nodes["Line1"]);
            TagList.Items[0].Selected = true;
            Application.DoEvents();
            // Selecting a row lays one editor text box per column over it; there are eight.
            Assert.AreEqual(8, TagList.Controls.Count);
            ListViewEx.ListViewTextBox oAddressEditor = Editor(2);
            // Each editor is placed on its own row's cell, so the address editor's top matches the
            // cell's top.
            Assert.AreEqual(TagList.Items[0].SubItems[2].Bounds.Top, oAddressEditor.Top);

            oAddressEditor.Text = "IW10";
            // Leaving the editor is what commits its text to the working file.
            Program.Call(TagList, "TextBox_Leave", oAddressEditor, EventArgs.Empty);

            XmlNode oPump = WorkingFile().SelectSingleNode("//Tag[@Name='Pump']");
            Assert.AreEqual("IW10", oPump.Attributes["Path"].Value);
            // Moving Pump into the input area turned its rights from RW to R, both in the file and
            // in column 4 of the list.
            Assert.AreEqual("R", oPump.Attributes["AccessRights"].Value);
            Assert.AreEqual("R", TagList.Items[0].SubItems[4].Text);

            Editor(0).Text = "Valve";
            Program.Call(TagList, "TextBox_Leave", Editor(0), EventArgs.Empty);
            Assert.IsNotNull(WorkingFile().SelectSingleNode("//TagGroup[@Name='Line1']/Tag[@Name='Valve']"));
        }

        [Test]
        public void ARightClickTakesFocusFromAnEditorAndTurnsTheContextMenuBackOn()
        {
            Select(Tree.Nodes[1].Nodes["Line1"]);
            TagList.Items[0].Selected = true;
            Application.DoEvents();
            // While an editor has focus the list's context menu is disabled.
            Editor(0).Focus();
            Application.DoEvents();
            Assert.IsFalse(TagList.ContextMenuStrip.Enabled);

            // The right click lands away from the editor and must both take focus from it and turn
            // the menu back on.
            Program.Call(TagList, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 700, 30, 0));
            Application.DoEvents();

            Assert.IsFalse(Editor(0).ContainsFocus);
            Assert.IsTrue(TagList.ContextMenuStrip.Enabled);
        }

        private ListViewEx.ListViewTextBox Editor(int iColumn)
        {
            // Editors are found among the list's child controls by their col field; null comes
            // back when no editor covers that column.
            foreach (Control oControl in TagList.Controls)
            {
                ListViewEx.ListViewTextBox oEditor = oControl as ListViewEx.ListViewTextBox;
                if (oEditor != null && oEditor.col == iColumn)
                    return oEditor;
            }
            return null;
        }

        [Test]
        public void PastedTagsAndGroupsGetCopyNames()
        {
            Select(Tree.Nodes[1].Nodes["Line1"]);
            TagList.Items[0].Selected = true;
            Application.DoEvents();
            Program.Click(m_oMainForm, "CopyTagMenuItem_Click");
            // Each paste into the same group needs a new name: "Pump - Copy", then "Pump - Copy
            // (2)".
            Program.Click(m_oMainForm, "PasteTagMenuItem_Click");
            Program.Click(m_oMainForm, "PasteTagMenuItem_Click");
            CollectionAssert.AreEqual(new string[] { "Pump", "Pump - Copy", "Pump - Copy (2)" },
                Names(WorkingFile().SelectNodes("//TagGroup[@Name='Line1']/Tag")));

            Select(Tree.Nodes[1].Nodes["Line1"]);
            Program.Click(m_oMainForm, "CopyTagGroupMenuItem_Click");
            Select(Tree.Nodes[1]);
            Program.Click(m_oMainForm, "PasteTagMenuItem_Click");
            XmlNode oCopy = WorkingFile().SelectSingleNode("/EvvedexOPC/TagConfig/TagGroup[@Name='Line1 - Copy']");
            // The pasted group brings its three Pump tags and its Motors subgroup, with Speed
            // still at QW010.
            Assert.AreEqual(3, oCopy.SelectNodes("Tag").Count);
            Assert.AreEqual("QW010", oCopy.SelectSingleNode("TagGroup[@Name='Motors']/Tag[@Name='Speed']/@Path").Value);
            Assert.IsNotNull(Tree.Nodes[1].Nodes["Line1 - Copy"].Nodes["Motors"]);
        }

        [Test]
        public void AddressDialogShowsTheAreaAndReturnsTheNewAddress()
        {
            XmlNode oTemp = Document.SelectSingleNode("//Tag[@Name='Temp']");
            ABSIOSelectionForm oForm = new ABSIOSelectionForm(Document, oTemp);
            oForm.Show();
            Application.DoEvents();
            try
            {
                ListView oMap = Program.Get<ListView>(oForm, "m_oDataMappingListView");
                Button oOK = Program.Get<Button>(oForm, "oOKButton");
                // Oven's input area is 32 bytes; Temp (IW002) takes bytes 2 and 3.
                Assert.AreEqual(32, oMap.Items.Count);
                Assert.AreEqual("[Temp.1]", oMap.Items[3].SubItems[1].Text);
                Assert.IsTrue(oOK.Enabled);

                oMap.EnsureVisible(31);
                Application.DoEvents();
                System.Drawing.Rectangle oBounds = oMap.Items[31].Bounds;
                Program.Call(oForm, "DataMappingListView_MouseClick", oMap,
                    new MouseEventArgs(MouseButtons.Left, 1, oBounds.X + 5, oBounds.Y + 2, 0));
                Assert.IsFalse(oOK.Enabled);

                Program.Get<ComboBox>(oForm, "m_oDataTypeCombo").Text = "Byte";
                // As a single byte the chosen row fits again, and OK comes back on.
                Assert.IsTrue(oOK.Enabled);
                Program.Click(oForm, "OKButton_Click");
                // On OK the form reports the chosen address in its Text, here IB031.
                Assert.AreEqual("IB031", oForm.Text);
                Assert.AreEqual(DialogResult.OK, oForm.DialogResult);
            }
            finally
            {
                oForm.Dispose();
            }

            // A tag without an address yet opens at the default one.
            XmlElement oNew = (XmlElement)oTemp.Clone();
            oNew.RemoveAttribute("Path");
            oNew.SetAttribute("Name", "New");
            oTemp.ParentNode.AppendChild(oNew);
            oForm = new ABSIOSelectionForm(Document, oNew);
            oForm.Show();
            Application.DoEvents();
            Assert.AreEqual("Q000_0", oForm.GetPathString());
            oForm.Dispose();
        }

        [Test]
        public void ScalingDialogWritesTheExpressionAndReadsItBack()
        {
            XmlNode oPump = Document.SelectSingleNode("//Tag[@Name='Pump']");
            ScalingSettingsForm oForm = new ScalingSettingsForm(Document, oPump);
            // The Load handler is called by hand because the form is never shown; it reads the
            // tag's current expression into the controls.
            Program.Click(oForm, "ScalingSettingsForm_Load");
            Program.Get<RadioButton>(oForm, "m_oLinearScalingRadioButton").Checked = true;
            Program.Get<TextBox>(oForm, "m_oLinearRawHighTextBox").Text = "0x0FFF";
            Program.Get<TextBox>(oForm, "m_oLinearScaledHighTextBox").Text = "100";
            Program.Get<CheckBox>(oForm, "m_oLinearClampHighCheckBox").Checked = true;
            Program.Click(oForm, "OkButton_Click");
            // The raw high value is written as typed, 0x0FFF, and the checked high clamp adds the
            // trailing 1; the form's Text reports scaling as On.
            Assert.AreEqual("ScaleLinear(0,0,0,0x0FFF,100,1)", oPump.Attributes["Expression"].Value);
            Assert.AreEqual("On", oForm.Text);
            oForm.Dispose();

            oForm = new ScalingSettingsForm(Document, oPump);
            Program.Click(oForm, "ScalingSettingsForm_Load");
            Assert.IsTrue(Program.Get<RadioButton>(oForm, "m_oLinearScalingRadioButton").Checked);
            Assert.AreEqual("0x0FFF", Program.Get<TextBox>(oForm, "m_oLinearRawHighTextBox").Text);
            Assert.AreEqual("100", Program.Get<TextBox>(oForm, "m_oLinearScaledHighTextBox").Text);
            Assert.IsTrue(Program.Get<CheckBox>(oForm, "m_oLinearClampHighCheckBox").Checked);
            Assert.IsFalse(Program.Get<CheckBox>(oForm, "m_oLinearClampLowCheckBox").Checked);

            Program.Get<RadioButton>(oForm, "m_oGainOffsetScalingRadioButton").Checked = true;
            // A comma decimal is accepted and written with a point: "2,5" becomes 2.5.
            Program.Get<TextBox>(oForm, "m_oGainTextBox").Text = "2,5";
            Program.Get<TextBox>(oForm, "m_oOffsetTextBox").Text = "-10";
            Program.Click(oForm, "OkButton_Click");
            Assert.AreEqual("ScaleGainOffset(2.5,-10)", oPump.Attributes["Expression"].Value);

            Program.Get<RadioButton>(oForm, "m_oScalingOffRadioButton").Checked = true;
            Program.Click(oForm, "OkButton_Click");
            // Turning scaling off removes the Expression attribute altogether rather than leaving
            // it empty.
            Assert.IsNull(oPump.Attributes["Expression"]);
            Assert.AreEqual("Off", oForm.Text);
            oForm.Dispose();
        }
    }
}
