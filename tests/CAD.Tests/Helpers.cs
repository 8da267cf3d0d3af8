/*
 * Helpers that let the tests drive WinForms windows from outside. They read private fields and
 * call private methods by reflection, click buttons, and answer message boxes through a timer so
 * that modal calls return. They also wait for a window opened on another thread and insert patient
 * rows with fixed details through util.SqlCommand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The tests share one database and drive real windows, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CAD.Tests
{
    internal static class Helpers
    {
        /// <summary>
        /// Includes non-public members so that private controls and event handlers can be reached;
        /// without Static, only instance members are found.
        /// </summary>
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        public static T Field<T>(object owner, string name)
        {
            // A missing field makes GetField return null, so this throws NullReferenceException.
            // Private fields declared only on a base class are not found.
            return (T)owner.GetType().GetField(name, Members).GetValue(owner);
        }

        public static object Call(object owner, string name, params object[] args)
        {
            // Arguments go through as given; GetMethod throws AmbiguousMatchException if the name
            // is overloaded.
            return owner.GetType().GetMethod(name, Members).Invoke(owner, args);
        }

        public static void Click(Form form, string button)
        {
            Field<Button>(form, button).PerformClick();
        }

        // Runs the action and answers every message box it raises with the given result, so that
        // no test waits on one; any other window that opens meanwhile is handed once to handle.
        // Returns the texts of the boxes in the order they came.
        public static List<string> Answer(DialogResult result, Action action, Action<Form> handle = null)
        {
            List<string> texts = new List<string>();
            ExceptionDispatchInfo failure = null;
            // Seeded with the windows already open, so only windows the action opens are answered
            // or handled.
            HashSet<Form> seen = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            // A WinForms timer ticks on this thread's message loop, which a modal box keeps
            // pumping, so ticks run while the action blocks inside it.
            timer.Interval = 50;
            timer.Tick += (s, e) =>
            {
                // seen.Add returns false for windows handled before, so each window is handled
                // once. The list is copied because closing a window changes OpenForms.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(seen.Add).ToArray())
                {
                    if (form.GetType().Name == "MessageBoxForm")
                    {
                        texts.Add((string)form.GetType().GetField("msgbox_text", Members).GetValue(form));
                        // Setting DialogResult on the modal box closes it, and the call that
                        // showed it returns this result.
                        form.DialogResult = result;
                    }
                    else if (handle != null)
                    {
                        try
                        {
                            handle(form);
                        }
                        catch (Exception ex)
                        {
                            failure = ExceptionDispatchInfo.Capture(ex);
                            // Closing the window ends its modal loop so the action can return
                            // instead of hanging; the captured error is rethrown afterwards.
                            form.Close();
                        }
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                // Stops the ticks even when the action throws, so no later test has its windows
                // answered.
                timer.Dispose();
            }
            if (failure != null)
            {
                // Rethrows with the original stack, so a failed assertion inside handle fails the
                // test.
                failure.Throw();
            }
            return texts;
        }

        // Waits for a window of the given type that another thread opens.
        public static T WaitForForm<T>() where T : Form
        {
            // Up to 200 tries 50 ms apart, about 10 seconds. A handle is required so that the
            // caller can use Invoke on the window.
            for (int i = 0; i < 200; i++)
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault();
                if (form != null && form.IsHandleCreated)
                {
                    return form;
                }
                Thread.Sleep(50);
            }
            throw new TimeoutException(typeof(T).Name + " did not open");
        }

        public static void Fill(form.frmNewPatient form, string name, string code, string regnum, bool resident)
        {
            Field<TextBox>(form, "txtFullname").Text = name;
            Field<TextBox>(form, "txtCode").Text = code;
            // The hospital number is derived from the code: code "P1" gives "HP1".
            Field<TextBox>(form, "txtHospital").Text = "H" + code;
            Field<CheckBox>(form, "chkRegNumYn").Checked = resident;
            Field<TextBox>(form, "txtRegNum").Text = regnum;
        }

        public static void AddPatient(string name, string code, string hospital, string regnum, string visit)
        {
            new util.SqlCommand().InsertNewpatient(name, code, hospital, "2026-01-01", regnum, "남", "40", visit, "135-080",
                "서울특별시 강남구 역삼동", "내국인", "010-1111-2222", "", "", "", "본인", "", "", "", "N");
        }
    }
}
