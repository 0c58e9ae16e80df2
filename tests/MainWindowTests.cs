/*
 * Checks that the main window opens with the ILF list showing, and enables the business process,
 * EO and EQ buttons only while the ILF table has rows.
 */
using System.Linq;
using System.Windows.Forms;
using FPAnalysisTool;
using Xunit;

public class MainWindowTests
{
    [Fact]
    public void StartShowsTheILFListAndTheILFButtonsFollowTheILFCount()
    {
        Fresh.Database();
        Gui.Run(() =>
        {
            var main = new Form1();
            main.Show();
            // Lets pending window messages run, so the list shown at start-up is visible before
            // the checks.
            Application.DoEvents();

            var list = main.MdiChildren.OfType<ILFList>().Single();
            Assert.True(list.Visible);
            Assert.True(Gui.Enabled(main, "buttonILFs"));
            Assert.False(Gui.Enabled(main, "buttonBusinessProcesses"));
            Assert.False(Gui.Enabled(main, "buttonEOs"));
            Assert.False(Gui.Enabled(main, "buttonEQs"));

            Db.Execute("INSERT INTO ILF (Name, Description, FPCount) VALUES ('Customer', '', 7)");
            // The row was inserted behind the window's back, so the count is rechecked by hand.
            main.CheckILFCount();
            Assert.True(Gui.Enabled(main, "buttonBusinessProcesses"));
            Assert.True(Gui.Enabled(main, "buttonEOs"));
            Assert.True(Gui.Enabled(main, "buttonEQs"));

            Db.Execute("DELETE FROM ILF");
            main.CheckILFCount();
            Assert.False(Gui.Enabled(main, "buttonBusinessProcesses"));
        });
    }
}
