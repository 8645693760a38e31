using System.Collections.Generic;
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
                Raise.Call(box, "OnKeyPress", new KeyPressEventArgs('\r'));
                Application.DoEvents();

                Assert.Equal(10f, spinner.Value);
                Assert.Equal(10f.ToString("N2"), box.Text);
                Assert.Equal(new[] { 10f }, changes);

                box.Focus();
                box.Text = "abc";
                Raise.Call(box, "OnLeave", System.EventArgs.Empty);
                Assert.Equal(10f, spinner.Value);
                Assert.Equal(10f.ToString("N2"), box.Text);
                Assert.Single(changes);
            }
        }
    }
}
