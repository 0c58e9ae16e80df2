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
            Gui.Click(list, "buttonRefresh");
            Assert.Equal(new[] { "Data communications", "Distributed processing" }, Gui.Column(list, "dataGridGSCs", "Name"));
        });
    }
}
