using System.Linq;
using System.Windows.Forms;
using FPAnalysisTool;
using Xunit;

public class EQTests
{
    static void AddEQ(EQList list, string name, string[] ilfs, string[] eifs, int dets)
    {
        Gui.When<EQForm>(form => ReferencingDialogs.Fill<EQDETForm>(form, name, ilfs, eifs, dets));
        Gui.Click(list, "buttonAddEQ");
    }

    [Fact]
    public void EQsAreWeighedByTheirDETsAndTheFilesTheyRead()
    {
        Fresh.Database();
        Db.Execute("INSERT INTO ILF (Name, Description, FPCount) VALUES ('Customer', '', 7), ('Order', '', 7)");
        Db.Execute("INSERT INTO EIF (Name, Description, FPCount) VALUES ('Rates', '', 5)");
        Gui.Run(() =>
        {
            var main = new Form1();
            main.Show();
            Gui.Click(main, "buttonEQs");
            var list = main.MdiChildren.OfType<EQList>().Single();

            // One ILF and no EIF is one file reference: 7 DETs and 0-1 references give 3.
            AddEQ(list, "Balance", new[] { "Customer" }, new string[0], 7);
            // Two ILFs and one EIF are three references: 6 DETs and 2-3 references give 4.
            AddEQ(list, "History", new[] { "Customer", "Order" }, new[] { "Rates" }, 6);
            Assert.Equal(new[] { "Balance", "History" }, Gui.Column(list, "dataGridEQs", "Name"));
            Assert.Equal(new[] { "3", "4" }, Gui.Column(list, "dataGridEQs", "FPCount"));

            string edited = null;
            Gui.Select(list, "dataGridEQs", 1);
            Gui.When<EQForm>(form => { edited = Gui.Find<TextBox>(form, "textBoxName").Text; Gui.Click(form, "buttonOK"); });
            Gui.Click(list, "buttonEditEQ");
            Assert.Equal("History", edited);

            Gui.Click(list, "buttonDeleteEQ");
            Gui.Click(list, "buttonRefresh");
            Assert.Equal(new[] { "Balance" }, Gui.Column(list, "dataGridEQs", "Name"));
        });
    }
}
