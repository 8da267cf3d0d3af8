/*
 * Checks that the backup writes the patients shown in frmExcel to a file and marks them as backed
 * up. It also checks the address-correction dialog, the last-backup label and database reset on
 * frmMain, and the backup-date queries of util.SqlCommand. Each test starts from an emptied
 * database holding exactly two patients, P1 and P2, and writes to its own temporary file. Helpers
 * reach the windows' private controls and methods by reflection. Backup is called by name with the
 * target path, so no file needs to be picked.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static CAD.Tests.Helpers;

namespace CAD.Tests
{
    public class BackupTests : IDisposable
    {
        private readonly util.SqlCommand sql = new util.SqlCommand();
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own empty temp file,
        /// and Dispose deletes it.
        /// </summary>
        private readonly string file = Path.GetTempFileName();

        public BackupTests()
        {
            // The tests share one database, so it is cleared here; the counts checked later (2
            // patients, 3 file lines) depend only on the two rows added below.
            sql.DeleteAlldata();
            AddPatient("홍길동", "P1", "H1", "900101", "2026-01-01");
            AddPatient("김철수", "P2", "H2", "910101", "2026-01-02");
        }

        public void Dispose()
        {
            File.Delete(file);
        }

        [Fact]
        public void BackupWritesTheRowsShownAndMarksThem()
        {
            form.frmExcel excel = new form.frmExcel(0, "");
            excel.Show();
            Call(excel, "Backup", file);

            byte[] bytes = File.ReadAllBytes(file);
            // The file must start with the UTF-8 byte order mark.
            Assert.Equal(new byte[] { 0xEF, 0xBB, 0xBF }, bytes.Take(3));
            string[] lines = File.ReadAllLines(file, Encoding.UTF8);
            // One header line plus one line per patient: 1 + 2 = 3.
            Assert.Equal(3, lines.Length);
            Assert.StartsWith("\"등록번호\",\"성명\"", lines[0]);
            Assert.Contains(lines, line => line.StartsWith("\"P2\",\"김철수\",\"내국인\",\"N\",\"910101\""));
            // After the backup, the grid is expected to be empty, and selectAllLatestdata, which
            // is expected to list rows not yet backed up, returns nothing.
            Assert.Equal(0, Field<DataGridView>(excel, "gridNS").Rows.Count);
            Assert.Equal(0, sql.selectAllLatestdata().Rows.Count);
            excel.Close();
        }

        [Fact]
        public void CorrectedAddressGoesIntoTheGridRowAndTheBackup()
        {
            form.frmExcel excel = new form.frmExcel(0, "");
            excel.Show();
            DataGridView gridNS = Field<DataGridView>(excel, "gridNS");
            DataGridViewRow row = gridNS.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["등록번호"].Value == "P1");
            // Makes the P1 row current, as a real double-click would, before the protected
            // OnCellDoubleClick raises the grid's CellDoubleClick event.
            gridNS.CurrentCell = row.Cells[0];
            Call(gridNS, "OnCellDoubleClick", new DataGridViewCellEventArgs(0, row.Index));
            // Single fails if the address dialog did not open, or opened more than once.
            dialog.dlgPostAddress2 dlg = Application.OpenForms.OfType<dialog.dlgPostAddress2>().Single();

            Field<TextBox>(dlg, "txtAddressName").Text = "삼성";
            Call(dlg, "pbSearchAddr_Click", null, EventArgs.Empty);
            DataGridView gridAddress = Field<DataGridView>(dlg, "gridAddress");
            gridAddress.CurrentCell = gridAddress.Rows[0].Cells[0];
            Call(gridAddress, "OnCellDoubleClick", new DataGridViewCellEventArgs(0, 0));
            Field<TextBox>(dlg, "txtAddress2").Text = "101호";
            Click(dlg, "btnConfirm");

            Assert.True(dlg.IsDisposed);
            // The expected zip code and base address are those of the first search hit for the
            // search word; the detail "101호" is appended after a space.
            Assert.Equal("135-090", row.Cells["우편번호"].Value);
            Assert.Equal("서울특별시 강남구 삼성동 101호", row.Cells["주소"].Value);
            Call(excel, "Backup", file);
            string line = File.ReadAllLines(file).Single(l => l.StartsWith("\"P1\""));
            Assert.Contains("\"135-090\",\"서울특별시 강남구 삼성동 101호\"", line);
            excel.Close();
        }

        [Fact]
        public void AddressDialogAsksForEachEmptyField()
        {
            DataGridView grid = new DataGridView();
            dialog.dlgPostAddress2 dlg = new dialog.dlgPostAddress2(grid, 0, 0);
            dlg.Show();
            // Each press of confirm with a missing field shows exactly one message, in the order
            // zip code, address, detail.
            Assert.Equal(new[] { "우편번호를 검색 후 선택하세요" }, Answer(DialogResult.OK, () => Click(dlg, "btnConfirm")));
            Click(dlg, "btnDirectInput");
            Field<TextBox>(dlg, "txtZipcode").Text = "135-080";
            Assert.Equal(new[] { "주소를 검색 후 선택하세요" }, Answer(DialogResult.OK, () => Click(dlg, "btnConfirm")));
            Field<TextBox>(dlg, "txtAddress1").Text = "서울특별시 강남구 역삼동";
            Assert.Equal(new[] { "상세주소를 입력하세요" }, Answer(DialogResult.OK, () => Click(dlg, "btnConfirm")));
            // After btnDirectInput, the address box is expected to stay editable so the address
            // can be typed.
            Assert.False(Field<TextBox>(dlg, "txtAddress1").ReadOnly);
            dlg.Close();
        }

        [Fact]
        public void MainWindowShowsTheLastBackupDateOnceThereIsOne()
        {
            form.frmMain main = new form.frmMain("admin", "김관리", "서울중앙병원", "Y");
            main.Show();
            Assert.Equal("최종 백업일 : 없음", Field<Label>(main, "lblBackupDate").Text);
            Assert.Null(sql.selectMaxBackupDate());

            // The window that btnExcel opens is handed to this callback, which backs up and closes
            // it; the label is checked after the click returns.
            Answer(DialogResult.OK, () => Click(main, "btnExcel"), f =>
            {
                Call(f, "Backup", file);
                f.Close();
            });
            // Only the date is compared, since the label may go on past it.
            Assert.StartsWith("최종 백업일 : " + DateTime.Now.ToString("yyyy-MM-dd"), Field<Label>(main, "lblBackupDate").Text);
            main.Close();
        }

        [Fact]
        public void InitialiseNeedsPermissionAndEmptiesTheTable()
        {
            form.frmMain main = new form.frmMain("nurse", "이간호", "서울중앙병원", "N");
            main.Show();
            // A user whose last constructor argument is "N" gets only the permission message, and
            // both rows remain.
            Assert.Equal(new[] { "삭제 권한이 없습니다." }, Answer(DialogResult.Yes, () => Click(main, "btnDBinit")));
            Assert.Equal(2, sql.getCountAllPatient());
            main.Close();

            main = new form.frmMain("admin", "김관리", "서울중앙병원", "Y");
            main.Show();
            // For the user with "Y", exactly one box appears and is answered Yes; afterwards the
            // table and the total label are both at zero.
            Assert.Single(Answer(DialogResult.Yes, () => Click(main, "btnDBinit")));
            Assert.Equal(0, sql.getCountAllPatient());
            Assert.Equal("전체 환자수 : 0명", Field<Label>(main, "lblTotal").Text);
            main.Close();
        }

        [Fact]
        public void FilteredBackupMarksOnlyTheRowsItWrote()
        {
            form.frmExcel excel = new form.frmExcel(0, "홍");
            excel.Show();
            Call(excel, "Backup", file);
            // Only the rows the filter left in the grid were written and marked, so P2 is still
            // listed as not backed up.
            Assert.Equal(new[] { "P2" }, sql.selectAllLatestdata().Rows.Cast<DataRow>().Select(r => r["등록번호"]));
            excel.Close();
        }

        [Fact]
        public void MarkingTheLatestKeepsTheOlderDates()
        {
            sql.updateBackupdateForOne("P1");
            DateTime? first = sql.selectMaxBackupDate();
            // The pause makes the second timestamp strictly later than the first.
            Thread.Sleep(20);
            sql.updateBackupdateForLatest();
            Assert.True(sql.selectMaxBackupDate() > first);

            // With P2, the only row marked by the second call, deleted, the maximum falls back to
            // P1's first date. This proves updateBackupdateForLatest did not overwrite P1's date.
            sql.DeleteDataByCode("P2");
            Assert.Equal(first, sql.selectMaxBackupDate());
        }
    }
}
