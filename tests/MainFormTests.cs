/*
 * Drives the form through its buttons and grid. Sh commands append lines to files in a per-test
 * temporary folder. Line counts read after fixed sleeps show whether a process was started,
 * started twice, or ended before its second write.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace iAppStarter
{
    public class MainFormTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own fresh folder and
        /// list file.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        private MainForm NewForm()
        {
            return new MainForm(Path.Combine(this.folder, "list.xml"));
        }

        private static DataGridView Grid(MainForm form)
        {
            return form.Controls.OfType<DataGridView>().Single();
        }

        private static BindingList<ProgramInfo> Programs(MainForm form)
        {
            return (BindingList<ProgramInfo>)Grid(form).DataSource;
        }

        private static void Click(MainForm form, string button)
        {
            form.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
        }

        // Writes a line to the named file, runs for two seconds, then writes another.
        private ProgramInfo Writer(string name, bool doClose)
        {
            // A process ended during the sleep leaves one line, and one that runs to its end
            // leaves two.
            string echo = "echo x >> '" + Path.Combine(this.folder, name) + "'";
            return new ProgramInfo("sh", "-c \"" + echo + "; sleep 2; " + echo + "\"", doClose);
        }

        private int LinesIn(string name)
        {
            string path = Path.Combine(this.folder, name);
            return File.Exists(path) ? File.ReadAllLines(path).Length : 0;
        }

        [Fact]
        public void TitleShowsNameAndBuildDate()
        {
            MainForm form = this.NewForm();
            Assert.Equal("iAppStarter - " + BuildInfo.BuildDate, form.Text);
            Assert.True((DateTime.Now - BuildInfo.BuildDate).Duration() < TimeSpan.FromDays(1));
        }

        [Fact]
        public void StartSkipsBlankEntryAndRunningProgram()
        {
            MainForm form = this.NewForm();
            Programs(form).Add(new ProgramInfo(" "));
            Programs(form).Add(this.Writer("started", false));
            Programs(form)[1].FileName = "missing";
            form.Show();
            // The entry with a missing file makes Start throw Win32Exception, which comes out of
            // the click.
            Assert.Throws<Win32Exception>(() => Click(form, "Start"));
            Programs(form)[1].FileName = "sh";
            Click(form, "Start");
            Click(form, "Start");
            // After one second no second write has happened yet, so two Start clicks that started
            // two copies would give two lines.
            Thread.Sleep(1000);
            Assert.Equal(1, this.LinesIn("started"));
        }

        [Fact]
        public void ClosingEndsOnlyProgramsMarkedDoClose()
        {
            MainForm form = this.NewForm();
            Programs(form).Add(this.Writer("closed", true));
            Programs(form).Add(this.Writer("kept", false));
            form.Show();
            Click(form, "Start");
            Thread.Sleep(500);
            form.Close();
            // Three seconds lets the unclosed process reach its second write.
            Thread.Sleep(3000);
            Assert.Equal(1, this.LinesIn("closed"));
            Assert.Equal(2, this.LinesIn("kept"));
        }

        [Fact]
        public void ListEditedInWindowComesBackInNextWindow()
        {
            MainForm form = this.NewForm();
            form.Show();
            Click(form, "Add");
            Programs(form)[0].DoClose = true;
            Grid(form).CurrentCell = Grid(form)[0, 0];
            Grid(form).BeginEdit(false);
            // The text sits only in the editing control and reaches the entry through EndEdit when
            // the form closes.
            Grid(form).EditingControl.Text = "xterm";
            form.Close();
            // A new form on the same path loads what the closed one saved.
            ProgramInfo program = Programs(this.NewForm()).Single();
            Assert.Equal("xterm", program.FileName);
            Assert.True(program.DoClose);
        }
    }
}
