/*
 * Drives the GSC list window against a fresh database: it adds three GSCs, edits one rating,
 * deletes one GSC, and checks that a save the database refuses is reported. Each dialog script is
 * armed with Gui.When before the click that opens the dialog. That click blocks until the modal
 * dialog closes, and the polling timer runs the script while the dialog is open.
 */
using System.Linq;
using System.Windows.Forms;
using FPAnalysisTool;
using Xunit;

public class GSCTests
{
    static void AddGSC(GSCListForm list, string name, string rating)
    {
        Gui.When<NewGSCForm>(form =>
        {
            Gui.Type(form, "textBoxName", name);
            // A null rating leaves every radio button unchecked, and the grid then shows that GSC
            // as -1.
            if (rating != null)
                Gui.Find<RadioButton>(form, rating).PerformClick();
            Gui.Click(form, "buttonOK");
        });
        Gui.Click(list, "buttonAddGSC");
    }

    [Fact]
    public void GSCsAreAddedRatedAndDeleted()
    {
        Fresh.Database();
        Gui.Run(() =>
        {
            var main = new Form1();
            main.Show();
            Gui.Click(main, "buttonGSCs");
            var list = main.MdiChildren.OfType<GSCListForm>().Single();

            AddGSC(list, "Data communications", "radioThree");
            AddGSC(list, "Distributed processing", "radioFive");
            AddGSC(list, "Performance", null);
            Assert.Equal(new[] { "3", "5", "-1" }, Gui.Column(list, "dataGridGSCs", "Influence"));

            bool openedWithRating = false;
            Gui.Select(list, "dataGridGSCs", 0);
            // The script records whether the edit dialog opened with the stored rating,
            // radioThree, already checked.
            Gui.When<NewGSCForm>(form =>
            {
                openedWithRating = Gui.Find<RadioButton>(form, "radioThree").Checked;
                Gui.Find<RadioButton>(form, "radioOne").PerformClick();
                Gui.Click(form, "buttonOK");
            });
            Gui.Click(list, "buttonEditGSC");
            Assert.True(openedWithRating);
            Assert.Equal(new[] { "1", "5", "-1" }, Gui.Column(list, "dataGridGSCs", "Influence"));

            Gui.Select(list, "dataGridGSCs", 2);
            Gui.Click(list, "buttonDeleteGSC");
            Assert.Equal(new[] { "Data communications", "Distributed processing" }, Gui.Column(list, "dataGridGSCs", "Name"));
            // The grid drops the deleted row at once; the refresh reloads from the database and
            // shows the row is gone there too.
            Gui.Click(list, "buttonRefresh");
            Assert.Equal(new[] { "Data communications", "Distributed processing" }, Gui.Column(list, "dataGridGSCs", "Name"));

            // A GSC the database refuses is reported, not dropped in silence.
            int shown = Gui.MessageBoxesAnswered;
            Gui.When<NewGSCForm>(form =>
            {
                Gui.Type(form, "textBoxName", "Performance");
                // Renaming the table away makes the save fail. It is renamed back inside the
                // script, after the message box is answered, so the count below can query GSC
                // again.
                Db.Execute("ALTER TABLE GSC RENAME TO GSCAside");
                Gui.WhenMessageBox("OK");
                Gui.Click(form, "buttonOK");
                Db.Execute("ALTER TABLE GSCAside RENAME TO GSC");
            });
            Gui.Click(list, "buttonAddGSC");
            Assert.Equal(shown + 1, Gui.MessageBoxesAnswered);
            Assert.Equal(2L, Db.Value("SELECT COUNT(*) FROM GSC"));
        });
    }
}
