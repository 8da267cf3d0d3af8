/*
 * Drives the main patient window through its real controls to check paged search and column
 * sorting. Each test seeds rows into an emptied store, opens the form, presses buttons by field
 * name and reads the grid and labels back. Results come back newest registration first unless a
 * header is clicked.
 */
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static CAD.Tests.Helpers;

namespace CAD.Tests
{
    public class MainWindowTests
    {
        /// <summary>
        /// xUnit makes a new instance for every test, so this wipe runs before each one and the
        /// seeded counts start from zero.
        /// </summary>
        public MainWindowTests()
        {
            new util.SqlCommand().DeleteAlldata();
        }

        /// <summary>
        /// Reads one named column top to bottom as text; a cell with a null value would throw here.
        /// </summary>
        private static string[] Column(DataGridView grid, string name)
        {
            return grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[name].Value.ToString()).ToArray();
        }

        [Fact]
        public void SearchShowsOnePageOfMatchesAtATime()
        {
            for (int i = 1; i <= 25; i++)
            {
                AddPatient("환자" + i.ToString("00"), "C" + i.ToString("000"), "H" + i, "900101", "2026-01-" + i.ToString("00"));
            }
            // The 26th patient's name lacks the search word, so the total counts 26 but the name
            // search finds 25.
            AddPatient("방문객", "X001", "H99", "900101", "2026-02-01");

            form.frmMain main = new form.frmMain("admin", "김관리", "서울중앙병원", "Y");
            main.Show();
            DataGridView grid = Field<DataGridView>(main, "gridPatient");
            // The grid stays empty until a search runs, while the total label already counts every
            // patient.
            Assert.Equal(0, grid.Rows.Count);
            Assert.Equal("전체 환자수 : 26명", Field<Label>(main, "lblTotal").Text);

            Field<TextBox>(main, "txtSearch").Text = "환자";
            Click(main, "btnSearch");
            // A page holds 20 rows, so 25 matches make two pages, and the latest registered
            // patient comes first.
            Assert.Equal(20, grid.Rows.Count);
            Assert.Equal("환자25", Column(grid, "성명")[0]);
            Assert.Equal("1 / 2 (25건)", Field<Label>(main, "lblPage").Text);

            Click(main, "btnNext");
            // Page 2 holds the remaining 25 - 20 = 5 rows, still newest first.
            Assert.Equal(new[] { "환자05", "환자04", "환자03", "환자02", "환자01" }, Column(grid, "성명"));
            Click(main, "btnNext");
            // Pressing Next on the last page leaves the page at 2 of 2.
            Assert.Equal("2 / 2 (25건)", Field<Label>(main, "lblPage").Text);
            Click(main, "btnFirst");
            Assert.Equal(20, grid.Rows.Count);

            // Index 1 switches the search to the registration code, matched as a substring, so
            // "C02" finds C020 through C025.
            Field<ComboBox>(main, "cbSearchType").SelectedIndex = 1;
            Field<TextBox>(main, "txtSearch").Text = "C02";
            Click(main, "btnSearch");
            Assert.Equal(new[] { "C025", "C024", "C023", "C022", "C021", "C020" }, Column(grid, "등록번호"));
            main.Close();
        }

        [Fact]
        public void HeaderClickSortsByThatColumnAndClickingAgainTurnsItOver()
        {
            AddPatient("나", "C1", "H1", "900101", "2026-01-03");
            AddPatient("가", "C2", "H2", "900101", "2026-01-01");
            AddPatient("다", "C3", "H3", "900101", "2026-01-02");
            form.frmMain main = new form.frmMain("admin", "김관리", "서울중앙병원", "Y");
            main.Show();
            Click(main, "btnSearch");
            DataGridView grid = Field<DataGridView>(main, "gridPatient");
            Assert.Equal(new[] { "나", "다", "가" }, Column(grid, "성명"));

            // A row index of -1 makes this a header click on the name column.
            DataGridViewCellMouseEventArgs header = new DataGridViewCellMouseEventArgs(grid.Columns["성명"].Index, -1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            Call(grid, "OnColumnHeaderMouseClick", header);
            Assert.Equal(new[] { "가", "나", "다" }, Column(grid, "성명"));
            Call(grid, "OnColumnHeaderMouseClick", header);
            Assert.Equal(new[] { "다", "나", "가" }, Column(grid, "성명"));
            main.Close();
        }
    }
}
