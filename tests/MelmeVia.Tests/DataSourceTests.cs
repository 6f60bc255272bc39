/*
 * NUnit tests that drive MainForm's data source page and OptionsForm through their private
 * handlers and fields, reached by name through Program.Get, Program.Call and Program.Click. Each
 * test works on m_oMainForm from MainFormFixture, whose data sources sit under Tree.Nodes[0]. The
 * assertions check the listed parameter rows, the copy held in m_oDataSourceXMLNode, the XML that
 * WorkingFile() returns, and whether Apply is enabled, which turns on with an edit and off after
 * Apply or Cancel. Two tests write EvvedexOPCOptions.xml into Program.DataFolder, and that file
 * decides which source types LoadDataSourceTypeFile lists.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using CustomListView;
using NUnit.Framework;

namespace MelmeVia.Tests
{
    [TestFixture]
    public class DataSourceTests : MainFormFixture
    {
        public DataSourceTests() : base(true)
        {
        }

        private ListViewEx Parameters
        {
            get { return Program.Get<ListViewEx>(m_oMainForm, "oSourceParameterList"); }
        }

        private Button Apply
        {
            get { return Program.Get<Button>(m_oMainForm, "m_oApplyDataSourceButton"); }
        }

        /// <summary>
        /// Joins each row as key=value; for example, the Press source gives
        /// "TransportPathID=1;InIOLength=16;OutIOLength=8;". The key comes from the row's Tag, not
        /// its Text, which holds a display name such as "Transport path".
        /// </summary>
        private string ParameterRows()
        {
            string oRows = "";
            foreach (ListViewItem oItem in Parameters.Items)
                oRows += oItem.Tag + "=" + oItem.SubItems[1].Text + ";";
            return oRows;
        }

        /// <summary>
        /// With the advanced types listed, Oven is selected and given the advanced type.
        /// </summary>
        private void ChooseTheAdvancedTypeForOven()
        {
            // Turning AdvancedDataSources on and reloading the type file is what puts "ABS IO
            // (advanced)" into the combo box; this overwrites the options file in
            // Program.DataFolder.
            File.WriteAllText(Path.Combine(Program.DataFolder, "EvvedexOPCOptions.xml"),
                "<EvvedexOPCOptions><General><AdvancedDataSources>True</AdvancedDataSources></General></EvvedexOPCOptions>");
            Program.Call(m_oMainForm, "LoadDataSourceTypeFile");
            Select(Tree.Nodes[0].Nodes["Oven"]);
            Program.Get<ComboBox>(m_oMainForm, "m_oSourceTypeComboBox").SelectedItem = "ABS IO (advanced)";
            // Lets pending window messages be handled before the caller asserts on the relisted
            // parameters.
            Application.DoEvents();
        }

        [Test]
        public void AddDataSourceTakesTheLowestFreeNumber()
        {
            // Names 1 and 3 leave 2 free, so the first add fills that gap and the second takes 4,
            // the lowest number then unused.
            Program.Call(m_oMainForm, "OpenConfigFile", Program.WriteFile("sources.xml",
                "<EvvedexOPC><SourceConfig><DataSource Name=\"Data source 1\" Description=\"\" />" +
                "<DataSource Name=\"Data source 3\" Description=\"\" /></SourceConfig><TagConfig /></EvvedexOPC>"));

            Program.Click(m_oMainForm, "AddNewDataSourceMenuItem_Click");
            Program.Click(m_oMainForm, "AddNewDataSourceMenuItem_Click");

            // The new sources are appended after the existing two in document order, so index 2 is
            // the first one added and index 3 the second. In the tree, the fourth node under
            // Tree.Nodes[0] is Data source 4.
            XmlNodeList oSources = WorkingFile().SelectNodes("//DataSource/@Name");
            Assert.AreEqual("Data source 2", oSources[2].Value);
            Assert.AreEqual("Data source 4", oSources[3].Value);
            Assert.AreEqual("Data source 4", Tree.Nodes[0].Nodes[3].Text);
        }

        [Test]
        public void SelectingASourceShowsItsSettingsAndTheParametersOfItsType()
        {
            Select(Tree.Nodes[0].Nodes["Press"]);

            Assert.IsTrue(Program.Get<Panel>(m_oMainForm, "m_oDataSourcePanel").Visible);
            Assert.AreEqual("Press", Program.Get<TextBox>(m_oMainForm, "m_oSourceNameTextBox").Text);
            Assert.AreEqual("Press line", Program.Get<TextBox>(m_oMainForm, "m_oDescriptionTextBox").Text);
            Assert.IsTrue(Program.Get<CheckBox>(m_oMainForm, "m_oDataSourceEnabledCheckBox").Checked);
            Assert.AreEqual("ABS IO", Program.Get<ComboBox>(m_oMainForm, "m_oSourceTypeComboBox").Text);
            Assert.AreEqual("TransportPathID=1;InIOLength=16;OutIOLength=8;", ParameterRows());
            Assert.AreEqual("Transport path", Parameters.Items[0].Text);
            // Apply is still off right after selection, because showing a source is not an edit.
            Assert.IsFalse(Apply.Enabled);
        }

        [Test]
        public void ChangingTheTypeListsItsParametersWithDefaultsAndHiddenValues()
        {
            ChooseTheAdvancedTypeForOven();

            // These are the advanced type's defaults: Watchdog starts empty and has no dependent
            // rows yet.
            Assert.AreEqual("TransportPathID=0;InIOLength=32;OutIOLength=32;ByteOrder=Little endian;Watchdog=;", ParameterRows());
            XmlNode oCopy = Program.Get<XmlNode>(m_oMainForm, "m_oDataSourceXMLNode");
            // SourceType and ProtocolVersion are set on the copy although no row lists them; the
            // type change alone enables Apply.
            Assert.AreEqual("ABSIOAdvanced", oCopy.Attributes["SourceType"].Value);
            Assert.AreEqual("2", oCopy.Attributes["ProtocolVersion"].Value);
            Assert.IsTrue(Apply.Enabled);
        }

        [Test]
        public void EditingAParameterInPlaceKeepsItForApply()
        {
            Select(Tree.Nodes[0].Nodes["Press"]);
            Parameters.Items[1].Selected = true;
            Application.DoEvents();
            // Selecting row 1 opens an editor as the grid's first child control, placed on column
            // 1, the value column.
            ListViewEx.ListViewTextBox oEditor = (ListViewEx.ListViewTextBox)Parameters.Controls[0];
            Assert.AreEqual(1, oEditor.col);

            oEditor.Text = "24";
            // Leaving the editor is the commit step: the typed text reaches both the row and the
            // copy's InIOLength attribute.
            Program.Call(Parameters, "TextBox_Leave", oEditor, EventArgs.Empty);

            Assert.AreEqual("24", Program.Get<XmlNode>(m_oMainForm, "m_oDataSourceXMLNode").Attributes["InIOLength"].Value);
            Assert.AreEqual("TransportPathID=1;InIOLength=24;OutIOLength=8;", ParameterRows());
            Assert.IsTrue(Apply.Enabled);
        }

        [Test]
        public void AChoiceRelistsTheParametersOfTheChosenOption()
        {
            ChooseTheAdvancedTypeForOven();

            // Row 4 is the Watchdog row and column 1 is its value, following the row order that
            // ParameterRows shows.
            ItemChangedArgs oChoice = new ItemChangedArgs(4, 1);
            oChoice.Text = "On";
            Program.Call(m_oMainForm, "SourceParameterList_ItemChanged", Parameters, oChoice);
            // Choosing On appends the option's own rows, WatchdogTimeout=1000 and
            // WatchdogAction=Clear, after Watchdog.
            Assert.AreEqual("TransportPathID=0;InIOLength=32;OutIOLength=32;ByteOrder=Little endian;Watchdog=On;" +
                "WatchdogTimeout=1000;WatchdogAction=Clear;", ParameterRows());

            oChoice.Text = "Off";
            Program.Call(m_oMainForm, "SourceParameterList_ItemChanged", Parameters, oChoice);
            Assert.AreEqual("TransportPathID=0;InIOLength=32;OutIOLength=32;ByteOrder=Little endian;Watchdog=Off;", ParameterRows());
            // Choosing Off drops those rows again, but the copy keeps a WatchdogAction attribute,
            // which is reset to None rather than removed.
            Assert.AreEqual("None", Program.Get<XmlNode>(m_oMainForm, "m_oDataSourceXMLNode").Attributes["WatchdogAction"].Value);
        }

        [Test]
        public void TransportPathButtonTakesTheChosenPathAndKeepsTheCellWhenAborted()
        {
            MainForm.TPSelectionAction oAction = new MainForm.TPSelectionAction();
            // OnButtonClick takes the path from HMSABS_PATH_ID; with the variable set to 3, it
            // returns "3" and reports success.
            Environment.SetEnvironmentVariable("HMSABS_PATH_ID", "3");
            Assert.AreEqual("3", oAction.OnButtonClick());
            Assert.IsTrue(oAction.ActionSucceeded);

            // Setting the variable to null deletes it, so the action returns an empty string and
            // ActionSucceeded is false, which marks the selection as aborted.
            Environment.SetEnvironmentVariable("HMSABS_PATH_ID", null);
            Assert.AreEqual("", oAction.OnButtonClick());
            Assert.IsFalse(oAction.ActionSucceeded);
        }

        [Test]
        public void ApplyWritesTheSourceRenamesItsNodeAndRetargetsItsTags()
        {
            Select(Tree.Nodes[0].Nodes["Press"]);
            Program.Get<TextBox>(m_oMainForm, "m_oSourceNameTextBox").Text = "Stamp";
            Program.Get<CheckBox>(m_oMainForm, "m_oDataSourceEnabledCheckBox").Checked = false;
            // The value is set on the row directly, bypassing the editor, and the assert below
            // shows Apply still picks it up from the listed rows.
            Parameters.Items[2].SubItems[1].Text = "4";
            Assert.IsTrue(Apply.Enabled);

            Program.Click(m_oMainForm, "ApplyDataSourceButton_Click");

            XmlDocument oWorkingFile = WorkingFile();
            XmlNode oSource = oWorkingFile.SelectSingleNode("//DataSource[@Name='Stamp']");
            // The unchecked box is written as "0", and the untouched description keeps its old
            // value.
            Assert.AreEqual("0", oSource.Attributes["Enabled"].Value);
            Assert.AreEqual("Press line", oSource.Attributes["Description"].Value);
            Assert.AreEqual("4", oSource.Attributes["OutIOLength"].Value);
            // Both tags of the old source now name Stamp, and none still name Press.
            Assert.AreEqual(2, oWorkingFile.SelectNodes("//Tag[@DataSource='Stamp']").Count);
            Assert.AreEqual(0, oWorkingFile.SelectNodes("//Tag[@DataSource='Press']").Count);
            Assert.AreEqual("Stamp", Tree.Nodes[0].Nodes[0].Text);
            Assert.IsFalse(Apply.Enabled);

            // Renamed again while still not connected, the tags and the tree follow once more.
            Program.Get<TextBox>(m_oMainForm, "m_oSourceNameTextBox").Text = "Forge";
            Program.Click(m_oMainForm, "ApplyDataSourceButton_Click");
            Assert.AreEqual(2, WorkingFile().SelectNodes("//Tag[@DataSource='Forge']").Count);
            Assert.AreEqual("Forge", Tree.Nodes[0].Nodes[0].Text);
        }

        [Test]
        public void CancelDropsThePendingEditsWithoutAskingToApplyThem()
        {
            Select(Tree.Nodes[0].Nodes["Press"]);
            Program.Get<TextBox>(m_oMainForm, "m_oDescriptionTextBox").Text = "changed";
            Assert.IsTrue(Apply.Enabled);

            Program.Click(m_oMainForm, "CancelDataSourceButton_Click");

            Assert.IsFalse(Apply.Enabled);
            // Cancel leaves the description in the working file as it was and turns Apply off
            // without a prompt to apply.
            Assert.AreEqual("Press line", WorkingFile().SelectSingleNode("//DataSource[@Name='Press']/@Description").Value);
        }

        [Test]
        public void OptionsOkWritesWhatLoadReadsBackAndSwitchesTheTypeList()
        {
            OptionsForm oOptions = new OptionsForm();
            // The form is never shown, so its Load handler is called directly to fill the
            // controls.
            Program.Click(oOptions, "OptionsForm_Load");
            CheckBox oTraceToFile = Program.Get<CheckBox>(oOptions, "m_oTraceToFileCheckBox");
            Assert.IsFalse(oTraceToFile.Checked);
            Assert.IsFalse(Program.Get<TextBox>(oOptions, "m_oTraceFile1TextBox").Enabled);

            Program.Get<CheckBox>(oOptions, "m_oShowAdvancedDataSourcesCheckBox").Checked = true;
            Program.Get<MaskedTextBox>(oOptions, "m_oMinGroupUpdateRate").Text = "250";
            Program.Get<CheckBox>(oOptions, "m_oTraceDebugCheckBox").Checked = true;
            oTraceToFile.Checked = true;
            // Checking trace-to-file enables the file name box at once.
            Assert.IsTrue(Program.Get<TextBox>(oOptions, "m_oTraceFile1TextBox").Enabled);
            Program.Get<TextBox>(oOptions, "m_oTraceFile1TextBox").Text = "/tmp/opc.log";
            Program.Get<NumericUpDown>(oOptions, "m_oTraceFileMaxSizeNumericUpDown").Value = 400000;
            Program.Click(oOptions, "OKButton_Click");
            Assert.AreEqual(DialogResult.OK, oOptions.DialogResult);
            oOptions.Dispose();

            XmlDocument oFile = new XmlDocument();
            oFile.Load(Path.Combine(Program.DataFolder, "EvvedexOPCOptions.xml"));
            Assert.AreEqual("True", oFile.SelectSingleNode("/EvvedexOPCOptions/General/AdvancedDataSources").InnerText);
            Assert.AreEqual("/tmp/opc.log", oFile.SelectSingleNode("/EvvedexOPCOptions/Trace/TraceFileName").InnerText);

            oOptions = new OptionsForm();
            Program.Click(oOptions, "OptionsForm_Load");
            // A second form reads back what OK wrote: the values set above come back, and
            // TraceInfo, which was left unchecked, stays off.
            Assert.IsTrue(Program.Get<CheckBox>(oOptions, "m_oShowAdvancedDataSourcesCheckBox").Checked);
            Assert.AreEqual("250", Program.Get<MaskedTextBox>(oOptions, "m_oMinGroupUpdateRate").Text);
            Assert.IsTrue(Program.Get<CheckBox>(oOptions, "m_oTraceDebugCheckBox").Checked);
            Assert.IsFalse(Program.Get<CheckBox>(oOptions, "m_oTraceInfoCheckBox").Checked);
            Assert.IsTrue(Program.Get<TextBox>(oOptions, "m_oTraceFile1TextBox").Enabled);
            Assert.AreEqual(400000, Program.Get<NumericUpDown>(oOptions, "m_oTraceFileMaxSizeNumericUpDown").Value);
            oOptions.Dispose();

            // As OptionsMenuItem_Click does after the dialog.
            Program.Call(m_oMainForm, "LoadDataSourceTypeFile");
            // With AdvancedDataSources now true, the type list holds the basic type and then the
            // advanced type.
            CollectionAssert.AreEqual(new object[] { "ABS IO", "ABS IO (advanced)" },
                Program.Get<ComboBox>(m_oMainForm, "m_oSourceTypeComboBox").Items);

            // Without an options file, OK writes a new one.
            File.Delete(Path.Combine(Program.DataFolder, "EvvedexOPCOptions.xml"));
            oOptions = new OptionsForm();
            Program.Click(oOptions, "OptionsForm_Load");
            // TraceInfo is the only change made here, and the assert below finds it in the newly
            // written file.
            Program.Get<CheckBox>(oOptions, "m_oTraceInfoCheckBox").Checked = true;
            Program.Click(oOptions, "OKButton_Click");
            oOptions.Dispose();
            oFile.Load(Path.Combine(Program.DataFolder, "EvvedexOPCOptions.xml"));
            Assert.AreEqual("True", oFile.SelectSingleNode("/EvvedexOPCOptions/Trace/TraceInfo").InnerText);
        }
    }
}
