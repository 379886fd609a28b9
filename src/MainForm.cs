/*
 * Shows an editable grid bound to a list of program entries loaded from an XML file, with buttons
 * that append a blank entry or start every entry in order. The constructor reads the file if it
 * exists. Closing commits any open cell edit, closes the entries flagged DoClose, and writes the
 * list back to the same path for the next window.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace iAppStarter
{
    public class MainForm : Form
    {
        /// <summary>
        /// Built once and shared by loading and saving, since an XmlSerializer is costly to
        /// construct.
        /// </summary>
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(BindingList<ProgramInfo>));

        private readonly string listPath;
        private readonly BindingList<ProgramInfo> programs = new BindingList<ProgramInfo>();
        private readonly DataGridView grid = new DataGridView();

        public MainForm(string listPath)
        {
            this.listPath = listPath;
            // With no file the list stays empty, while malformed XML makes Deserialize throw out
            // of the constructor.
            if (File.Exists(listPath))
            {
                using (FileStream stream = File.OpenRead(listPath))
                {
                    this.programs = (BindingList<ProgramInfo>)serializer.Deserialize(stream);
                }
            }

            this.Text = BuildInfo.ProgramName + " - " + BuildInfo.BuildDate;
            this.grid.Dock = DockStyle.Fill;
            this.grid.DataSource = this.programs;
            this.grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            // Rows come from the Add button: Mono's DataGridView fails when the new row of a bound list is edited.
            this.grid.AllowUserToAddRows = false;
            Button addButton = new Button();
            addButton.Text = "Add";
            addButton.Dock = DockStyle.Bottom;
            addButton.Click += this.AddButton_Click;
            Button startButton = new Button();
            startButton.Text = "Start";
            startButton.Dock = DockStyle.Bottom;
            startButton.Click += this.StartButton_Click;
            // The grid is added first so it fills only the space left after the two bottom-docked
            // buttons.
            this.Controls.Add(this.grid);
            this.Controls.Add(startButton);
            this.Controls.Add(addButton);
        }

        private void AddButton_Click(object sender, EventArgs e)
        {
            this.programs.Add(new ProgramInfo());
        }

        private void StartButton_Click(object sender, EventArgs e)
        {
            foreach (ProgramInfo program in this.programs)
            {
                // An exception from StartProgram leaves the loop, so the entries after it are not
                // started.
                program.StartProgram();
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Commits a cell still being edited into its bound entry so that the edit is saved.
            this.grid.EndEdit();
            foreach (ProgramInfo program in this.programs)
            {
                if (program.DoClose)
                {
                    program.CloseProgram();
                }
            }
            // Creates the folder on first run; File.Create then overwrites any earlier list.
            Directory.CreateDirectory(Path.GetDirectoryName(this.listPath));
            using (FileStream stream = File.Create(this.listPath))
            {
                serializer.Serialize(stream, this.programs);
            }
            // Entries are closed and the list is saved before any FormClosing handler runs.
            base.OnFormClosing(e);
        }
    }
}
