/*
 * Exercises the envelope editor, the colour time line and the keyframed envelope types. The
 * control tests click and drag at pixel positions worked out from the mapping comments and check
 * the envelope points and change events; the remaining tests call Evaluate, AddPoint, MovePoint
 * and the disk helpers directly. The editor edits a separate copy of the envelope passed to
 * SetEnvelope, which GetEnvelope returns and the change event carries, leaving the reference
 * envelope untouched.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Core.Sys.Utils;
using Core.UserControls;
using Microsoft.DirectX;
using Xunit;

namespace UserControls.Tests
{
    public class EnvelopeTests
    {
        /// <summary>
        /// Sends a press then a release at one point with the given button.
        /// </summary>
        private static void Click(Control control, MouseButtons button, int x, int y)
        {
            Raise.Call(control, "OnMouseDown", Raise.Mouse(button, x, y));
            Raise.Call(control, "OnMouseUp", Raise.Mouse(button, x, y));
        }

        // Sizes are set again: Mono scales the designer's sizes to its own font.

        // The 418x200 editor shows time and value 0..1 at x = 5 + 408 t, y = 195 - 190 v.
        [Fact]
        public void EnvelopeEditInsertsOnTheCurveAndDeletesOnRightClick()
        {
            EnvelopeEdit edit = new EnvelopeEdit { Size = new Size(418, 200) };
            KeyframedEnvelopeFloat reference = new KeyframedEnvelopeFloat(0f, 1f);
            edit.SetEnvelope(reference);
            List<KeyframedEnvelopeFloat> changes = new List<KeyframedEnvelopeFloat>();
            edit.envelopeChangedEvent += (sender, envelope) => changes.Add(envelope);

            // (209, 100) maps to t = 204 / 408 = 0.5 and v = 95 / 190 = 0.5, a point on the
            // straight 0..1 line, so a point is inserted there.
            Click(edit, MouseButtons.Left, 209, 100);

            KeyframedEnvelopeFloat working = edit.GetEnvelope();
            // The event carries the working copy, a different object from the reference, which
            // keeps its two points.
            Assert.Equal(new[] { working }, changes);
            Assert.Equal(3, working.Points.Count);
            Assert.Equal(0.5f, working.Points[1].m_time, 2);
            Assert.Equal(0.5f, working.Points[1].m_value, 2);
            Assert.Same(reference, edit.GetReferenceEnvelope());
            Assert.Equal(2, reference.Points.Count);

            // A right-click on the inserted point removes it and raises a second change.
            Click(edit, MouseButtons.Right, 209, 100);
            Assert.Equal(2, working.Points.Count);
            Assert.Equal(2, changes.Count);
        }

        [Fact]
        public void EnvelopeEditDragFarBelowTheGraphTakesTheLowestValue()
        {
            EnvelopeEdit edit = new EnvelopeEdit { Size = new Size(418, 200) };
            edit.SetEnvelope(new KeyframedEnvelopeFloat(0f, 1f));

            Raise.Call(edit, "OnMouseDown", Raise.Mouse(MouseButtons.Left, 209, 100));
            // y 575 maps to v = (195 - 575) / 190 = -2, which the editor clamps to 0.
            Raise.Call(edit, "OnMouseMove", Raise.Mouse(MouseButtons.Left, 209, 575));
            Raise.Call(edit, "OnMouseUp", Raise.Mouse(MouseButtons.Left, 209, 575));

            Assert.Equal(0f, edit.GetEnvelope().Points[1].m_value);
        }

        [Fact]
        public void EnvelopeEditIgnoresAClickOffTheCurveAndZeroesAnEndPoint()
        {
            EnvelopeEdit edit = new EnvelopeEdit { Size = new Size(418, 200) };
            // A flat envelope at value 1 runs along y 5; y 150 is far from it, so the left click
            // adds nothing.
            edit.SetEnvelope(new KeyframedEnvelopeFloat(1f, 1f));
            KeyframedEnvelopeFloat working = edit.GetEnvelope();

            Click(edit, MouseButtons.Left, 209, 150);
            Assert.Equal(2, working.Points.Count);

            // (413, 5) is the end point at t 1, v 1: the right-click keeps it, so the count stays
            // 2, but sets its value to 0.
            Click(edit, MouseButtons.Right, 413, 5);
            Assert.Equal(2, working.Points.Count);
            Assert.Equal(0f, working.Points[1].m_value);
        }

        [Fact]
        public void EnvelopeEditSetsTheSelectedPointFromTypedText()
        {
            EnvelopeEdit edit = new EnvelopeEdit { Size = new Size(418, 200) };
            edit.SetEnvelope(new KeyframedEnvelopeFloat(0f, 1f));
            // Pressing at (5, 195), t 0 and v 0, selects the first point for the typed value.
            Raise.Call(edit, "OnMouseDown", Raise.Mouse(MouseButtons.Left, 5, 195));
            Raise.Call(edit, "OnMouseUp", Raise.Mouse(MouseButtons.Left, 5, 195));

            // The text is formatted in the current culture, so its decimal separator follows the
            // test run's culture; the carriage return ends the entry.
            foreach (char c in 0.25f.ToString() + "\r")
                Raise.Call(edit, "OnKeyPress", new KeyPressEventArgs(c));

            Assert.Equal(0.25f, edit.GetEnvelope().Points[0].m_value);
        }

        // The 363x84 colour line maps time t to x = 5 + 353 t; its strip spans y 5..35.
        [Fact]
        public void ColorTimeLineAddsAKeyframeOfTheColourAtTheClick()
        {
            ColorTimeLine line = new ColorTimeLine { Size = new Size(363, 84) };
            KeyframedEnvelopeVector4 envelope = line.GetEnvelope();
            int changes = 0;
            line.colorTimeLineChangedEvent += e => changes++;

            // x 181 maps to t = 176 / 353; the expected colour is read before the click, since the
            // new keyframe must take the colour the line already shows there.
            float time = 176f / 353f;
            Vector4 expected = envelope.Evaluate(time);
            Click(line, MouseButtons.Left, 181, 20);

            Assert.Equal(3, envelope.Points.Count);
            Assert.Equal(time, envelope.Points[1].m_time);
            Assert.Equal(expected, envelope.Points[1].m_value);
            Assert.Equal(1, changes);

            Raise.Call(line, "OnMouseDown", Raise.Mouse(MouseButtons.Left, 181, 20));
            // Dragging the new point to x 358, t 1, keeps it as a separate point at the end time
            // rather than merging it, hence times 0, 1, 1.
            Raise.Call(line, "OnMouseMove", Raise.Mouse(MouseButtons.Left, 358, 20));
            Raise.Call(line, "OnMouseUp", Raise.Mouse(MouseButtons.Left, 358, 20));
            Assert.Equal(new[] { 0f, 1f, 1f }, envelope.Points.ConvertAll(p => p.m_time));
            Assert.Equal(2, changes);
        }

        [Fact]
        public void ColorTimeLineCopiesAndPastesTheEnvelope()
        {
            ColorTimeLine line = new ColorTimeLine { Size = new Size(363, 84) };
            line.GetEnvelope().AddPoint(0.5f, new Vector4(0.2f, 0.4f, 0.6f, 0.8f));
            // A copy taken before the menu actions, compared by value after the paste.
            KeyframedEnvelopeVector4 copied = new KeyframedEnvelopeVector4(line.GetEnvelope());
            ToolStripItemCollection items = line.ContextMenuStrip.Items;

            items["copyToolStripMenuItem"].PerformClick();
            // Clear leaves two points, so only the paste can bring back the middle one.
            items["clearToolStripMenuItem"].PerformClick();
            Assert.Equal(2, line.GetEnvelope().Points.Count);

            items["pasteToolStripMenuItem"].PerformClick();
            Assert.Equal(copied, line.GetEnvelope());
        }

        [Fact]
        public void EnvelopeSavedToDiskLoadsBackEqual()
        {
            KeyframedEnvelopeVector4 envelope = new KeyframedEnvelopeVector4(new Vector4(1, 0, 0, 1), new Vector4(0, 0, 1, 0.5f));
            envelope.AddPoint(0.25f, new Vector4(0, 1, 0, 1));
            string path = Path.GetTempFileName();
            try
            {
                Util.SaveToDisk<KeyframedEnvelopeVector4>(envelope, path);
                Assert.Equal(envelope, Util.LoadFromDisk<KeyframedEnvelopeVector4>(path));

                // Text that does not deserialize makes LoadFromDisk return null rather than throw.
                File.WriteAllText(path, "not an envelope");
                Assert.Null(Util.LoadFromDisk<KeyframedEnvelopeVector4>(path));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void EvaluateInterpolatesBetweenPointsAndHoldsOutsideThem()
        {
            KeyframedEnvelopeFloat envelope = new KeyframedEnvelopeFloat(2f, 4f);
            envelope.AddPoint(0.5f, 10f);

            // With 2 at t 0, 10 at t 0.5 and 4 at t 1, t 0.25 is halfway between 2 and 10, giving
            // 6, and t 0.75 halfway between 10 and 4, giving 7; times outside 0..1 hold the end
            // values.
            Assert.Equal(6f, envelope.Evaluate(0.25f));
            Assert.Equal(7f, envelope.Evaluate(0.75f));
            Assert.Equal(2f, envelope.Evaluate(-1f));
            Assert.Equal(4f, envelope.Evaluate(2f));
        }

        [Fact]
        public void AddPointReplacesAtAnExistingTimeAndInsertsOtherwise()
        {
            KeyframedEnvelopeFloat envelope = new KeyframedEnvelopeFloat(0f, 1f);

            // AddPoint returns the point's index: 0.5 goes between the ends at 1, a second add at
            // 0.5 replaces that value in place, and 0.75 then lands at 2.
            Assert.Equal(1, envelope.AddPoint(0.5f, 3f));
            Assert.Equal(1, envelope.AddPoint(0.5f, 5f));
            Assert.Equal(2, envelope.AddPoint(0.75f, 6f));

            Assert.Equal(new[] { 0f, 0.5f, 0.75f, 1f }, envelope.Points.ConvertAll(p => p.m_time));
            Assert.Equal(5f, envelope.Points[1].m_value);
        }

        [Fact]
        public void MovePointPastANeighbourKeepsTimeOrder()
        {
            KeyframedEnvelopeVector4 envelope = new KeyframedEnvelopeVector4(new Vector4(), new Vector4());
            envelope.AddPoint(0.25f, new Vector4(1, 0, 0, 0));
            envelope.AddPoint(0.5f, new Vector4(0, 1, 0, 0));

            int index = 1;
            // Moving index 1 from 0.25 to 0.75 passes the point at 0.5, so the list is reordered
            // and index becomes 2; the point keeps its value, X 1.
            envelope.MovePoint(ref index, 0.75f);

            Assert.Equal(2, index);
            Assert.Equal(new[] { 0f, 0.5f, 0.75f, 1f }, envelope.Points.ConvertAll(p => p.m_time));
            Assert.Equal(1f, envelope.Points[2].m_value.X);
        }
    }
}
