/*
 * Covers adding, editing and deleting patients from the main window and the checks the new-patient
 * form makes before saving. Tests read results back through the form's fields and through the
 * query class directly. The address dialog is tested both as opened from the form and on its own.
 * The message-box helper hands back the texts of the boxes each action raised, so an empty result
 * means no message appeared.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static CAD.Tests.Helpers;

namespace CAD.Tests
{
    public class PatientTests
    {
        /// <summary>
        /// Queries the store directly so tests can check what was saved apart from what the grid
        /// shows.
        /// </summary>
        private readonly util.SqlCommand sql = new util.SqlCommand();

        public PatientTests()
        {
            sql.DeleteAlldata();
        }

        /// <summary>
        /// The fourth constructor argument is the delete permission flag. Searching right away
        /// fills the grid, so a row is current for modify and delete.
        /// </summary>
        private static form.frmMain ShowMain(string deletePermission)
        {
            form.frmMain main = new form.frmMain("admin", "김관리", "서울중앙병원", deletePermission);
            main.Show();
            Click(main, "btnSearch");
            return main;
        }

        [Fact]
        public void NewPatientIsSavedAndListed()
        {
            form.frmMain main = ShowMain("Y");
            Assert.Empty(Answer(DialogResult.OK, () => Click(main, "btnNewPatient"), f =>
            {
                // The last argument picks a full resident number over a birth date alone, which is
                // saved as "Y" in the resident-number flag checked below.
                Fill((form.frmNewPatient)f, "홍길동", "P0001", "900101-1234568", true);
                // The two postal parts are saved joined by a hyphen, as "135-080".
                Field<TextBox>(f, "txtPost1").Text = "135";
                Field<TextBox>(f, "txtPost2").Text = "080";
                Click(f, "btnSave");
            }));

            Assert.Equal("전체 환자수 : 1명", Field<Label>(main, "lblTotal").Text);
            Assert.Equal("홍길동", Field<DataGridView>(main, "gridPatient").Rows[0].Cells["성명"].Value);
            DataRow row = sql.getDataByCodeAll("P0001").Rows[0];
            // The registration date is not typed in; the save stamps today's date in yyyy-MM-dd
            // form.
            Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd"), row["등록일"]);
            Assert.Equal("135-080", row["우편번호"]);
            Assert.Equal("Y", row["주민등록번호유무"]);
            main.Close();
        }

        [Fact]
        public void ModifyChangesOnlyThePatientWithThatExactCode()
        {
            AddPatient("홍길동", "P1", "H1", "900101", "2026-01-01");
            // P10 contains P1, so a substring match on the code would also catch this patient.
            AddPatient("김철수", "P10", "H2", "910101", "2026-02-01");
            form.frmMain main = ShowMain("Y");
            DataGridView grid = Field<DataGridView>(main, "gridPatient");
            grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["등록번호"].Value == "P1").Cells[0];

            Answer(DialogResult.OK, () => Click(main, "btnModify"), f =>
            {
                // In modify mode the code cannot be edited, because it identifies the row to
                // update.
                Assert.True(Field<TextBox>(f, "txtCode").ReadOnly);
                Assert.Equal("홍길동", Field<TextBox>(f, "txtFullname").Text);
                Field<TextBox>(f, "txtFullname").Text = "홍길순";
                Click(f, "btnSave");
            });

            // The code lookup matches both rows as substrings. Only P1's name changed, which shows
            // the update matched the code exactly.
            Assert.Equal(new[] { "김철수", "홍길순" }, sql.getDataByCodeAll("P1").Rows.Cast<DataRow>().Select(r => (string)r["성명"]));
            main.Close();
        }

        [Fact]
        public void DeleteNeedsPermissionAndConfirmation()
        {
            AddPatient("홍길동", "P1", "H1", "900101", "2026-01-01");
            form.frmMain main = ShowMain("N");
            // With permission "N" the only message is the refusal, so answering Yes cannot delete
            // anything.
            Assert.Equal(new[] { "삭제 권한이 없습니다." }, Answer(DialogResult.Yes, () => Click(main, "btnDelete")));
            Assert.Equal(1, sql.getCountAllPatient());
            main.Close();

            main = ShowMain("Y");
            // With permission, one confirmation box appears. No keeps the row and Yes removes it
            // and refreshes the total.
            Assert.Single(Answer(DialogResult.No, () => Click(main, "btnDelete")));
            Assert.Equal(1, sql.getCountAllPatient());
            Assert.Single(Answer(DialogResult.Yes, () => Click(main, "btnDelete")));
            Assert.Equal(0, sql.getCountAllPatient());
            Assert.Equal("전체 환자수 : 0명", Field<Label>(main, "lblTotal").Text);
            main.Close();
        }

        [Fact]
        public void AddressPickFillsTheZipcodeAndAddress()
        {
            form.frmNewPatient patient = new form.frmNewPatient();
            patient.Show();
            Click(patient, "btnPost");
            // The dialog is opened by the button, so it is found among the open forms, not held by
            // reference.
            dialog.dlgPostAddress dlg = Application.OpenForms.OfType<dialog.dlgPostAddress>().Single();

            Field<TextBox>(dlg, "txtAddressName").Text = "역삼";
            Call(dlg, "pbSearchAddr_Click", null, EventArgs.Empty);
            // Double-clicking row 1 picks the second result. The dialog then writes both postal
            // parts and the address into the form's boxes and closes itself.
            Call(Field<DataGridView>(dlg, "gridAddress"), "OnCellDoubleClick", new DataGridViewCellEventArgs(0, 1));

            Assert.True(dlg.IsDisposed);
            Assert.Equal("135", Field<TextBox>(patient, "txtPost1").Text);
            Assert.Equal("081", Field<TextBox>(patient, "txtPost2").Text);
            Assert.Equal("서울특별시 강남구 역삼1동", Field<TextBox>(patient, "txtAddress").Text);
            patient.Close();
        }

        [Fact]
        public void AddressSearchTellsWhenTheNameIsEmptyOrNothingMatches()
        {
            TextBox post1 = new TextBox(), post2 = new TextBox(), address = new TextBox();
            // The dialog is handed the three text boxes it fills, so it can be tested without the
            // patient form.
            dialog.dlgPostAddress dlg = new dialog.dlgPostAddress(post1, post2, address);
            dlg.Show();
            Assert.Equal(new[] { "동 이름을 입력하세요." }, Answer(DialogResult.OK, () => Call(dlg, "pbSearchAddr_Click", null, EventArgs.Empty)));
            Field<TextBox>(dlg, "txtAddressName").Text = "없는동";
            Assert.Equal(new[] { "해당되는 동명에 대한 검색 검색결과가 없습니다." }, Answer(DialogResult.OK, () => Call(dlg, "pbSearchAddr_Click", null, EventArgs.Empty)));
            // A search with no matches leaves the result grid empty.
            Assert.Equal(0, Field<DataGridView>(dlg, "gridAddress").Rows.Count);
            dlg.Close();
        }

        [Fact]
        public void ResidentNumberNeedsLengthDigitsAndTheCheckDigit()
        {
            // Thirteen digits pass with or without the hyphen.
            Assert.True(util.ValidationCheck.IsAvailableRRN("9001011234568"));
            Assert.True(util.ValidationCheck.IsAvailableRRN("900101-1234568"));
            // Only the final digit differs from the accepted number, so the check digit is
            // verified. The next cases fail on length, a letter and full-width digits.
            Assert.False(util.ValidationCheck.IsAvailableRRN("900101-1234567"));
            Assert.False(util.ValidationCheck.IsAvailableRRN("900101-123456"));
            Assert.False(util.ValidationCheck.IsAvailableRRN("90010A-1234568"));
            Assert.False(util.ValidationCheck.IsAvailableRRN("９００１０１-1234568"));
        }

        [Fact]
        public void FailedChecksShowTheirMessageAndSaveNothing()
        {
            AddPatient("홍길동", "P1", "H1", "900101-1234568", "2026-01-01");
            form.frmNewPatient patient = new form.frmNewPatient();
            patient.Show();

            // The seeded patient already holds this full resident number, so each later attempt
            // also meets the duplicate check.
            Fill(patient, "", "P2", "900101-1234568", true);
            Assert.Equal(new[] { "성명을 입력하세요." }, Answer(DialogResult.OK, () => Click(patient, "btnSave")));
            Fill(patient, "김철수", "P2", "900101-1234567", true);
            Assert.Equal(new[] { "주민등록번호가 올바르지 않습니다." }, Answer(DialogResult.OK, () => Click(patient, "btnSave")));
            Fill(patient, "김철수", "P2", "900101-1234568", true);
            Assert.Equal(new[] { "이미 등록된 생년월일/주민번호입니다." }, Answer(DialogResult.OK, () => Click(patient, "btnRegCheck")));
            // Saving repeats the duplicate check that the separate check button makes, so skipping
            // the button saves nothing either.
            Assert.Equal(new[] { "이미 등록된 생년월일/주민번호입니다." }, Answer(DialogResult.OK, () => Click(patient, "btnSave")));

            Assert.Equal(1, sql.getCountAllPatient());
            // A failed check keeps the form open for correction.
            Assert.False(patient.IsDisposed);
            patient.Close();
        }

        [Fact]
        public void SharedBirthDateIsToldButStillSaved()
        {
            AddPatient("홍길동", "P1", "H1", "800112", "2026-01-01");
            form.frmNewPatient patient = new form.frmNewPatient();
            patient.Show();

            // False means only a birth date is entered, and a shared birth date is allowed.
            Fill(patient, "김철수", "P2", "800112", false);
            Assert.Equal(new[] { "이미 등록된 생년월일/주민번호입니다." }, Answer(DialogResult.OK, () => Click(patient, "btnRegCheck")));
            // The save shows no message, stores the second patient and closes the form, so it is
            // not closed again.
            Assert.Empty(Answer(DialogResult.OK, () => Click(patient, "btnSave")));

            Assert.Equal(2, sql.getCountAllPatient());
            Assert.True(patient.IsDisposed);
        }
    }
}
