/*
 * Checks that the spinner's text box commits typed text on Enter or on leaving the box, clamping
 * it to the range and reporting a real change once, and that parsing follows the thread's culture.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Core.UserControls;
using Xunit;

namespace UserControls.Tests
{
    public class SpinnerTests
    {
        [Fact]
        public void TypedValueIsCommittedClampedAndReportedOnce()
        {
            using (Form form = new Form())
            {
                Spinner spinner = new Spinner { MinValue = -5f, MaxValue = 10f };
                form.Controls.Add(spinner);
                form.Show();
                TextBox box = (TextBox)spinner.Controls["textBoxValue"];
                List<float> changes = new List<float>();
                spinner.valueChangedEvent += (oldValue, newValue) => changes.Add(newValue);

                box.Focus();
                box.Text = "25";
                // 25 exceeds MaxValue 10, so Enter commits 10, shows it in N2 format and raises
                // one change carrying the new value.
                Raise.Call(box, "OnKeyPress", new KeyPressEventArgs('\r'));
                // Runs any window messages queued by the focus and key handling before the
                // asserts.
                Application.DoEvents();

                Assert.Equal(10f, spinner.Value);
                Assert.Equal(10f.ToString("N2"), box.Text);
                Assert.Equal(new[] { 10f }, changes);

                box.Focus();
                box.Text = "abc";
                // Unparseable text on leave restores the last value and its text without raising
                // another change.
                Raise.Call(box, "OnLeave", System.EventArgs.Empty);
                Assert.Equal(10f, spinner.Value);
                Assert.Equal(10f.ToString("N2"), box.Text);
                Assert.Single(changes);
            }
        }

        [Fact]
        public void ALeadingDecimalCommaKeepsTheFraction()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // The culture is thread-wide, so it is restored in finally; de-DE uses a comma as
            // decimal separator, so ",5" must read as 0.5.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Spinner spinner = new Spinner { MinValue = 0f, MaxValue = 10f };
                TextBox box = (TextBox)spinner.Controls["textBoxValue"];
                box.Text = ",5";
                Raise.Call(box, "OnLeave", System.EventArgs.Empty);
                Assert.Equal(0.5f, spinner.Value);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
