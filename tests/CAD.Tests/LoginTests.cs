/*
 * Tests the login window: the remembered ID filled in on load, the order of the input checks, a
 * refused password, the saving or clearing of the ID, and the opening of the main window. Each
 * test first clears the saved ID. The tests fill the fields through reflection and click the login
 * button with message boxes answered. They then fetch the main window, read its user label and
 * close it through Invoke.
 */
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static CAD.Tests.Helpers;

namespace CAD.Tests
{
    public class LoginTests
    {
        public LoginTests()
        {
            // Clears the remembered ID so that no test sees one saved by an earlier test.
            new util.SqlCommand().updateLoginID("");
        }

        private static frmLogin ShowLogin(string id, string password, bool saveId)
        {
            frmLogin login = new frmLogin();
            login.Show();
            Field<TextBox>(login, "txtInputID").Text = id;
            Field<TextBox>(login, "txtInputPW").Text = password;
            Field<CheckBox>(login, "chkSaveID").Checked = saveId;
            return login;
        }

        private static string CloseMainWindow()
        {
            form.frmMain main = WaitForForm<form.frmMain>();
            // Invoke runs on the thread that owns the window, whichever thread opened it.
            string userInfo = (string)main.Invoke((System.Func<string>)(() => Field<Label>(main, "lblUserInfo").Text));
            main.Invoke((MethodInvoker)main.Close);
            return userInfo;
        }

        [Fact]
        public void StartOpensTheLoginWindow()
        {
            // Runs the program's entry point on its own STA thread, as WinForms requires, so its
            // message loop does not block the test. Invoking with null arguments assumes that Main
            // takes no parameters.
            Thread program = new Thread(() => typeof(frmLogin).Assembly.EntryPoint.Invoke(null, null));
            program.SetApartmentState(ApartmentState.STA);
            program.Start();

            frmLogin login = WaitForForm<frmLogin>();
            login.Invoke((MethodInvoker)login.Close);
            // Closing the login window is expected to end the program's loop, so the thread
            // finishes within 10 seconds.
            Assert.True(program.Join(10000));
        }

        [Fact]
        public void LoginSavesTheIdAndOpensTheMainWindow()
        {
            frmLogin login = ShowLogin("admin", "admin123", true);
            // The stand-in refuses a password that comes other than in a POST over HTTPS.
            Assert.Empty(Answer(DialogResult.OK, () => Click(login, "btnLogin")));

            // The label is the hospital name, two spaces, then the user's name followed by 님.
            Assert.Equal("서울중앙병원  김관리님", CloseMainWindow());
            Assert.Equal("admin", new util.SqlCommand().getLoginID());
            // A successful login disposes the login window.
            Assert.True(login.IsDisposed);
        }

        [Fact]
        public void LoadFillsTheRememberedId()
        {
            new util.SqlCommand().updateLoginID("nurse");
            frmLogin login = new frmLogin();
            login.Show();
            Assert.Equal("nurse", Field<TextBox>(login, "txtInputID").Text);
            Assert.True(Field<CheckBox>(login, "chkSaveID").Checked);
            login.Close();
        }

        [Fact]
        public void EmptyOrRefusedLoginShowsItsMessageAndOpensNothing()
        {
            frmLogin login = ShowLogin("", "", false);
            // Checks run in order: an empty ID first, then an empty password, then a refused
            // password; each shows one message.
            Assert.Equal(new[] { "아이디를 입력하세요" }, Answer(DialogResult.OK, () => Click(login, "btnLogin")));
            Field<TextBox>(login, "txtInputID").Text = "admin";
            Assert.Equal(new[] { "패스워드를 입력하세요" }, Answer(DialogResult.OK, () => Click(login, "btnLogin")));
            Field<TextBox>(login, "txtInputPW").Text = "wrong";
            Assert.Equal(new[] { "로그인에 실패했습니다. 다시 한번 확인해주세요." }, Answer(DialogResult.OK, () => Click(login, "btnLogin")));

            Assert.False(login.IsDisposed);
            Assert.Empty(Application.OpenForms.OfType<form.frmMain>());
            login.Close();
        }

        [Fact]
        public void LoginWithoutSaveIdClearsTheSavedId()
        {
            new util.SqlCommand().updateLoginID("admin");
            frmLogin login = ShowLogin("nurse", "nurse123", false);
            Assert.Empty(Answer(DialogResult.OK, () => Click(login, "btnLogin")));

            Assert.Equal("서울중앙병원  이간호님", CloseMainWindow());
            // Logging in with the box unchecked replaces the previously saved ID with an empty
            // one.
            Assert.Equal("", new util.SqlCommand().getLoginID());
        }
    }
}
