/*
 * A numeric entry control that clamps a float to a range, with two ways to change it. Typed text
 * is filtered key by key and parsed only when the text box loses focus. Pressing the left or right
 * button on the icon starts a drag: the cursor is hidden, captured and pinned to the icon's
 * middle, and each vertical move changes the value by a step or a fast step. A press and release
 * with no vertical movement counts as a click and steps once. Value changes from the drag, the
 * click and the range properties go through Value, which clamps, raises valueChangedEvent only on
 * a real change and rewrites the text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Core.UserControls
{
    /// <summary>
    /// Names the event the forms designer opens when the control is double-clicked.
    /// </summary>
    [DefaultEvent("valueChangedEvent")]
    public class Spinner : UserControl
    {
        /// <summary>
        /// Receives the value before and after a change; it is raised only when the clamped value
        /// actually differs.
        /// </summary>
        public delegate void ValueChangedEvent(float oldValue, float newValue);

        public event ValueChangedEvent valueChangedEvent;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox textBoxValue;
        private System.Windows.Forms.PictureBox pictureBoxUpDownIcon;

        /// <summary>
        /// True from a press on the icon until release or loss of capture; a second press during a
        /// drag is ignored.
        /// </summary>
        private bool m_spinning;
        private bool m_fastSpinning;
        /// <summary>
        /// Icon centre in icon coordinates; the cursor is moved back here after every move, so each
        /// MouseMove offset is the distance travelled since the last one.
        /// </summary>
        private Point m_mouseMiddle;
        /// <summary>
        /// Press point, used to put the cursor back on release and to pick the upper or lower half
        /// for a click.
        /// </summary>
        private Point m_mousePrevious;
        private bool m_decimalDisplay;
        private int m_nrOfDecimals;
        private float m_value;
        private float m_min;
        private float m_max;
        private float m_step;
        private float m_faststep;
        /// <summary>
        /// Sum of absolute vertical offsets during one drag; zero at release means the press was a
        /// click.
        /// </summary>
        private int m_totalSpun;

        public Spinner()
        {
            m_value = 0f;
            m_min = -1000000f;
            m_max = 1000000f;
            m_step = 0.1f;
            m_faststep = 1f;
            m_decimalDisplay = true;
            m_nrOfDecimals = 2;
            InitializeComponent();
            // Must follow InitializeComponent, because the text box is created there; it shows 0
            // with two decimals.
            textBoxValueSetValue(this.Value);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Spinner));
            this.textBoxValue = new System.Windows.Forms.TextBox();
            this.pictureBoxUpDownIcon = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxUpDownIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // textBoxValue
            // 
            this.textBoxValue.AcceptsReturn = true;
            this.textBoxValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxValue.Location = new System.Drawing.Point(0, 0);
            this.textBoxValue.Margin = new System.Windows.Forms.Padding(0);
            this.textBoxValue.Name = "textBoxValue";
            this.textBoxValue.Size = new System.Drawing.Size(86, 20);
            this.textBoxValue.TabIndex = 0;
            this.textBoxValue.Leave += new System.EventHandler(this.textBoxValue_Leave);
            this.textBoxValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxValue_KeyPress);
            // 
            // pictureBoxUpDownIcon
            // 
            this.pictureBoxUpDownIcon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxUpDownIcon.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBoxUpDownIcon.BackgroundImage")));
            this.pictureBoxUpDownIcon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBoxUpDownIcon.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxUpDownIcon.Location = new System.Drawing.Point(86, 0);
            this.pictureBoxUpDownIcon.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBoxUpDownIcon.Name = "pictureBoxUpDownIcon";
            this.pictureBoxUpDownIcon.Size = new System.Drawing.Size(19, 20);
            this.pictureBoxUpDownIcon.TabIndex = 1;
            this.pictureBoxUpDownIcon.TabStop = false;
            this.pictureBoxUpDownIcon.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxUpDownIcon_MouseDown);
            this.pictureBoxUpDownIcon.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBoxUpDownIcon_MouseMove);
            this.pictureBoxUpDownIcon.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBoxUpDownIcon_MouseUp);
            this.pictureBoxUpDownIcon.MouseCaptureChanged += new System.EventHandler(this.pictureBoxUpDownIcon_MouseCaptureChanged);
            // 
            // Spinner
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBoxUpDownIcon);
            this.Controls.Add(this.textBoxValue);
            this.Name = "Spinner";
            this.Size = new System.Drawing.Size(106, 21);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxUpDownIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion


        private void textBoxValue_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter moves focus to the icon, which fires Leave on the text box and so commits the
            // typed text; Handled keeps the character out of the box.
            if (e.KeyChar == '\r')
            {
                pictureBoxUpDownIcon.Focus();
                e.Handled = true;
                return;
            }

            String decimalSeperator = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            // Only the first character of the culture's decimal separator is accepted.
            Char decimalSeperatorChar = decimalSeperator[0];
            // Digits and control keys such as Backspace pass. A minus is accepted at any position,
            // and a decimal separator only while the text has none yet.
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
            {
                if (e.KeyChar == '-')     // Allow - as sign for negative numbers
                {
                    return;
                }
                if (e.KeyChar == decimalSeperatorChar && textBoxValue.Text.IndexOf(decimalSeperatorChar) == -1)	// Only one decimalseparator allowed
                {
                    return;
                }

                e.Handled = true;
                return;
            }

        }

        private void textBoxValue_Leave(object sender, EventArgs e)
        {
            try
            {
                // Empty text skips parsing, and the text is then refilled with the current value
                // below.
                if (this.textBoxValue.Text.Length > 0)
                {
                    String valueString = textBoxValue.Text;

                    // A leading comma is dropped only where it is not the decimal separator.
                    while (valueString.StartsWith(",") && System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator != ",")
                        valueString = valueString.Remove(0, 1);
                    // Parses with the current culture and accepts the group separators that N
                    // formatting writes. A parse failure lands in the empty catch, so m_value
                    // stays as it was.
                    float val = float.Parse(valueString);
                    if (val != this.Value)
                    {
                        float old = m_value;
                        // Clamped as in the Value setter; with the default range, typing 2000000
                        // gives 1000000.
                        m_value = Math.Max(Math.Min(val, m_max), m_min);
                        if (old != m_value)
                            if (valueChangedEvent != null)
                                valueChangedEvent(old, m_value);
                    }
                }
            }
            catch
            {
            }
            // Runs on success and failure alike, so the box always shows the stored, clamped and
            // formatted value.
            textBoxValueSetValue(m_value);
        }

        private void textBoxValueSetValue(float val)
        {
            if (m_decimalDisplay)
            {
                // For example, 3 decimals gives "{0:N3}", and 1234.5 shows as 1,234.500 in a
                // culture with comma groups and point decimals.
                String valueFormat = "{0:N" + m_nrOfDecimals.ToString() + "}";
                textBoxValue.Text = String.Format(valueFormat, val);
            }
            else
                textBoxValue.Text = String.Format("{0:N0}", val);
        }

        private void pictureBoxUpDownIcon_MouseDown(object sender, MouseEventArgs e)
        {
            if (m_spinning == false)
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Left || e.Button == System.Windows.Forms.MouseButtons.Right)
                {


                    m_spinning = true;
                    m_fastSpinning = (e.Button == System.Windows.Forms.MouseButtons.Right);
                    // Capture keeps MouseMove and MouseUp coming to the icon even when the cursor
                    // leaves it.
                    pictureBoxUpDownIcon.Capture = true;

                    Cursor.Hide();

                    m_mousePrevious = new Point(e.X, e.Y);
                    m_mouseMiddle = new Point(pictureBoxUpDownIcon.Width / 2, pictureBoxUpDownIcon.Height / 2);
                    m_totalSpun = 0;
                    // Starts the cursor at the centre so that the first move is measured from
                    // there.
                    Cursor.Position = pictureBoxUpDownIcon.PointToScreen(m_mouseMiddle);

                }
            }
        }

        private void pictureBoxUpDownIcon_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_spinning == true)
            {
                // Moving the cursor to the centre itself produces a MouseMove at the centre;
                // skipping it keeps that jump from counting as movement.
                if (e.X != m_mouseMiddle.X || e.Y != m_mouseMiddle.Y)
                {

                    // Screen Y grows downward, so subtracting makes upward movement raise the
                    // value. Moving 3 pixels up adds 0.3 with the default step of 0.1, or 3 with
                    // the fast step of 1.
                    int mouseY = e.Y - m_mouseMiddle.Y;

                    m_totalSpun = m_totalSpun + Math.Abs(mouseY);

                    if (m_fastSpinning == true)
                        this.Value = this.Value - mouseY * m_faststep;
                    else
                        this.Value = this.Value - mouseY * m_step;

                    Cursor.Position = pictureBoxUpDownIcon.PointToScreen(m_mouseMiddle);

                }
            }

        }

        private void pictureBoxUpDownIcon_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left || e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                if (m_spinning == true)
                {
                    m_spinning = false;


                    pictureBoxUpDownIcon.Capture = false;

                    Cursor.Position = pictureBoxUpDownIcon.PointToScreen(m_mousePrevious);
                    Cursor.Show();

                    // With no vertical movement, a press in the upper half adds one step and a
                    // press in the lower half subtracts one. For an icon 20 pixels high, a press
                    // at y=5 adds 0.1.
                    if (m_totalSpun == 0)
                    {
                        if (m_mousePrevious.Y < pictureBoxUpDownIcon.Height / 2)
                            this.Value = this.Value + m_step;
                        else
                            this.Value = this.Value - m_step;
                    }
                }
            }
        }
        private void pictureBoxUpDownIcon_MouseCaptureChanged(object sender, EventArgs e)
        {
            // Capture lost during a drag, for example to another window, ends the spin, so the
            // cursor is shown again although MouseUp never comes.
            if (m_spinning == true && pictureBoxUpDownIcon.Capture == false)
            {
                m_spinning = false;
                Cursor.Show();
            }
        }
        public float Value
        {
            set
            {
                // Clamps first; with a range of 0..10, setting 12 stores 10. The text is rewritten
                // even when the value did not change.
                float old = m_value;
                m_value = Math.Max(Math.Min(value, m_max), m_min);
                if (old != m_value)
                    if (valueChangedEvent != null)
                        valueChangedEvent(old, m_value);
                textBoxValueSetValue(m_value);
            }
            get { return m_value; }
        }
        public float MinValue
        {
            get { return m_min; }
            // Raises the maximum if needed, so setting a minimum of 50 while the maximum is 10
            // makes both 50. Reassigning Value then re-clamps and may raise the change event.
            set { m_min = value; m_max = Math.Max(m_min, m_max); this.Value = m_value; }
        }
        public float MaxValue
        {
            get { return m_max; }
            // Mirrors MinValue: the minimum is lowered to the new maximum if it lies above it.
            set { m_max = value; m_min = Math.Min(m_min, m_max); this.Value = m_value; }
        }
        public float FastStepValue
        {
            get { return m_faststep; }
            set { m_faststep = value; }
        }
        public float StepValue
        {
            get { return m_step; }
            set { m_step = value; }
        }
        public bool ShowDecimal
        {
            get { return m_decimalDisplay; }
            // Neither this setting nor NumberOfDecimals rewrites the text; they show from the next
            // value update on.
            set { m_decimalDisplay = value; }
        }
        public int NumberOfDecimals
        {
            get { return m_nrOfDecimals; }
            set { m_nrOfDecimals = value; }
        }

    }
}
