/*
 * Drives the angle dial, ruler, timeline, form container and scroll message filter by calling
 * their protected handlers through Raise.Call, then checks the values, events and layout each
 * control produces. Mouse positions are chosen from each control's size or scale so every expected
 * number can be worked out by hand. The timeline tests use a layer that logs each editing call as
 * text, so a test can assert the exact order of calls the control makes. The form container tests
 * run inside a shown host form; the dial, ruler, timeline and filter controls are never shown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Core.UserControls;
using Xunit;

namespace UserControls.Tests
{
    public class ControlTests
    {
        private static MouseEventArgs Mouse(int x, int y)
        {
            return Raise.Mouse(MouseButtons.Left, x, y);
        }

        [Fact]
        public void AngleControlReportsTheReleaseAngleOnce()
        {
            AngleControl2D dial = new AngleControl2D();
            // Centre of the dial; the press 20 pixels right of it and the release 20 pixels left
            // of it are half a turn apart.
            int cx = dial.Width / 2, cy = dial.Height / 2;
            List<double> changes = new List<double>();
            dial.OnAngleChanged += (control, radians) => changes.Add(radians);

            Raise.Call(dial, "OnMouseDown", Mouse(cx + 20, cy));
            Raise.Call(dial, "OnMouseMove", Mouse(cx, cy - 20));
            Raise.Call(dial, "OnMouseMove", Mouse(cx - 20, cy));
            Assert.Empty(changes);
            // The moves alone reported nothing; only the release reports one change, Math.PI
            // radians, read back as 180 degrees.
            Raise.Call(dial, "OnMouseUp", Mouse(cx - 20, cy));

            Assert.Equal(new[] { Math.PI }, changes);
            Assert.Equal(180.0, dial.Degrees, 6);
        }

        [Fact]
        public void AngleControlClampsToItsRange()
        {
            // The left point would read 180 degrees and the right one 0; with the range 45..90 the
            // test expects 180 to clamp to 90 and 0 to clamp to 45.
            AngleControl2D dial = new AngleControl2D { MinDegrees = 45, MaxDegrees = 90 };
            int cx = dial.Width / 2, cy = dial.Height / 2;

            Raise.Call(dial, "OnMouseDown", Mouse(cx - 20, cy));
            Raise.Call(dial, "OnMouseUp", Mouse(cx - 20, cy));
            Assert.Equal(90.0, dial.Degrees, 6);

            Raise.Call(dial, "OnMouseDown", Mouse(cx + 20, cy));
            Raise.Call(dial, "OnMouseUp", Mouse(cx + 20, cy));
            Assert.Equal(45.0, dial.Degrees, 6);
        }

        [Theory]
        [InlineData(RulerControl.eOrientation.HorizontalTop, 4f)]
        [InlineData(RulerControl.eOrientation.VerticalRight, 6f)]
        public void RulerConvertsAlongItsOrientation(RulerControl.eOrientation orientation, float value)
        {
            // Both expectations fit value = (position along the axis + ScrollPosition) / MinorTick
            // * TickValue: horizontal uses x, (15 + 25) / 10 = 4, vertical uses y, (35 + 25) / 10
            // = 6, and the inverse gives 4 * 10 - 25 = 15 for either orientation.
            RulerControl ruler = new RulerControl { Orientation = orientation, MinorTick = 10, TickValue = 1f, ScrollPosition = 25 };

            Assert.Equal(value, ruler.ConvertToValue(new Point(15, 35)));
            Assert.Equal(15, ruler.ConvertFromValue(4f));
        }

        [Fact]
        public void VerticalRightRulerLabelsStandByItsTicks()
        {
            RulerControl ruler = new RulerControl { Orientation = RulerControl.eOrientation.VerticalRight, DrawStyle = RulerControl.eDrawStyle.Flat, Size = new Size(60, 200) };
            using (Bitmap bitmap = new Bitmap(60, 200))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                    Raise.Call(ruler, "OnPaint", new PaintEventArgs(g, new Rectangle(0, 0, 60, 200)));

                // A new Bitmap starts transparent black, which GetBrightness rates 0, so this
                // count stays zero only if painting covers the left half with a light background
                // and puts no dark tick or label there.
                int darkOnTheLeft = 0;
                for (int x = 0; x < 30; x++)
                    for (int y = 0; y < 200; y++)
                        if (bitmap.GetPixel(x, y).GetBrightness() < 0.3f)
                            darkOnTheLeft++;
                Assert.Equal(0, darkOnTheLeft);
            }
        }

        /// <summary>
        /// Implements the layer by logging each edit as a line in Calls; it spans 0 to 10 seconds
        /// with fixed limits, has no keyframes and reports every frame as empty.
        /// </summary>
        private class RecordingLayer : UserControls.TimelineControl.TimelineLayer
        {
            public readonly List<string> Calls = new List<string>();

            public void InsertKeyFrame(float atTime) { Calls.Add("Insert " + atTime); }
            public void DeleteFrames(float startTime, float endTime) { Calls.Add("Delete " + startTime + " " + endTime); }
            public void MoveKeyFrames(float startTime, float endTime, float toTime) { Calls.Add("Move " + startTime + " " + endTime + " " + toTime); }
            public void CopyKeyFrames(float startTime, float endTime, float toTime) { Calls.Add("Copy " + startTime + " " + endTime + " " + toTime); }
            public float StartTime { get { return 0f; } }
            public float StartTimeMin { get { return 0f; } }
            public float EndTime { get { return 10f; } }
            public float EndTimeMax { get { return 10f; } }
            public IEnumerable<UserControls.TimelineControl.TimelineKeyFrame> KeyFrames { get { return Enumerable.Empty<UserControls.TimelineControl.TimelineKeyFrame>(); } }
            public UserControls.TimelineControl.TimelineKeyFrame.eRenderState GetFrameState(int frameIndex) { return UserControls.TimelineControl.TimelineKeyFrame.eRenderState.EmptyFrame; }
        }

        // At 10 pixels a second and 1 frame a second, frame n spans x 10n..10n+9 of the 24-pixel row.
        [Fact]
        public void TimelineSelectsMovesAndDeletesFrames()
        {
            UserControls.TimelineControl timeline = new UserControls.TimelineControl { RulerScale = 10f, Size = new Size(200, 100) };
            RecordingLayer layer = new RecordingLayer();
            timeline.AddLayer(layer);
            timeline.UpdateControl();
            List<int> selections = new List<int>();
            timeline.OnSelectedFrameChanged += (sender, args) => selections.Add(args.SelectedFrame.m_frameIndex);

            // The press at x 25 falls in frame 2 (20..29) and the drop at x 55 in frame 5;
            // selection is reported once, for the pressed frame, and not again during the drag.
            Raise.Call(timeline, "OnMouseDown", Mouse(25, 10));
            Raise.Call(timeline, "OnMouseMove", Mouse(55, 12));
            Raise.Call(timeline, "OnMouseUp", Mouse(55, 12));
            Assert.Equal(new[] { 2 }, selections);
            Assert.Same(layer, timeline.SelectedFrame.m_layer);

            // The log shows the drop moved the one-frame span 2..3 to time 5, then Delete removed
            // span 2..3 of the frame still selected.
            Raise.Call(timeline, "OnKeyDown", new KeyEventArgs(Keys.Delete));
            Assert.Equal(new[] { "Move 2 3 5", "Delete 2 3" }, layer.Calls);

            // y 60 lies below the single 24-pixel layer row, so the click clears the selection,
            // reported as frame index -1.
            Raise.Call(timeline, "OnMouseDown", Mouse(25, 60));
            Raise.Call(timeline, "OnMouseUp", Mouse(25, 60));
            Assert.Equal(new[] { 2, -1 }, selections);
            Assert.True(timeline.SelectedFrame.IsEmpty);
        }

        [Fact]
        public void TimelineDropOnTheSameFrameOrOutsideTheLayerChangesNothing()
        {
            UserControls.TimelineControl timeline = new UserControls.TimelineControl { RulerScale = 10f, Size = new Size(200, 100) };
            RecordingLayer layer = new RecordingLayer();
            timeline.AddLayer(layer);

            // x 28 drops back into frame 2, x -15 falls before time 0 and x 150 (frame 15) falls
            // past the layer's 10-second end, so no drag may reach the layer.
            foreach (int dropX in new[] { 28, -15, 150 })
            {
                Raise.Call(timeline, "OnMouseDown", Mouse(25, 10));
                Raise.Call(timeline, "OnMouseMove", Mouse(dropX, 10));
                Raise.Call(timeline, "OnMouseUp", Mouse(dropX, 10));
            }

            Assert.Empty(layer.Calls);
        }

        [Fact]
        public void FormContainerHeaderClickCollapsesAndExpandsItsForm()
        {
            using (Form host = new Form())
            {
                FormContainer container = new FormContainer { Dock = DockStyle.Fill };
                host.Controls.Add(container);
                host.Show();
                FormContainerForm first = new FormContainerForm { Text = "First" };
                FormContainerForm second = new FormContainerForm { Text = "Second" };
                container.AddForm(first, false);
                container.AddForm(second, false);

                // The expected positions put each form 3 pixels in and 23 below the top of its
                // header; an expanded entry occupies 26 + form height + 6 pixels and a collapsed
                // one 26.
                Assert.Equal(new Point(3, 23), first.Location);
                Assert.Equal(new Point(3, 26 + first.Height + 6 + 23), second.Location);

                // y 5 hits the first header and collapses that form, so the second header moves up
                // to y 26 and its form to 26 + 23 = 49.
                Raise.Call(container, "OnMouseDown", Mouse(50, 5));
                Assert.False(first.Visible);
                Assert.Equal(new Point(3, 49), second.Location);

                // y 30 now falls inside the moved second header, between 26 and 49.
                Raise.Call(container, "OnMouseDown", Mouse(50, 30));
                Assert.False(second.Visible);

                Raise.Call(container, "OnMouseDown", Mouse(50, 5));
                Assert.True(first.Visible);
                Assert.Equal(new Point(3, 26 + first.Height + 6 + 23), second.Location);
            }
        }

        [Fact]
        public void FormContainerScrollsToHeadersBelowItsClientArea()
        {
            using (Form host = new Form())
            {
                FormContainer container = new FormContainer { Size = new Size(200, 100) };
                host.Controls.Add(container);
                host.Show();
                for (int i = 0; i < 6; i++)
                    container.AddForm(new FormContainerForm { Text = "Form " + i }, true);

                // Six 26-pixel headers need at least 156 pixels, more than the 100-pixel client
                // height, so the scroll area must grow; removing every form shrinks it back to the
                // client area.
                Assert.True(container.DisplayRectangle.Height >= 6 * 26);
                container.RemoveAllForms();
                Assert.Equal(container.ClientSize.Height, container.DisplayRectangle.Height);
            }
        }

        [Fact]
        public void ScrollFilterPassesWhatItDoesNotForward()
        {
            Panel panel = new Panel();
            panel.Controls.Add(new TextBox());
            ScrollControlMessageFilter filter = new ScrollControlMessageFilter(panel);

            // 0x0201 and 0x020A are the Win32 left-button-down and mouse-wheel messages, both
            // addressed to a null window handle.
            Message click = Message.Create(IntPtr.Zero, 0x0201, IntPtr.Zero, IntPtr.Zero);
            Message wheel = Message.Create(IntPtr.Zero, 0x020A, IntPtr.Zero, IntPtr.Zero);

            // Returning false from PreFilterMessage lets a message continue to its target; the
            // test also expects the panel still unable to take focus after the click.
            Assert.False(filter.PreFilterMessage(ref click));
            Assert.False(panel.CanFocus);
            Assert.False(filter.PreFilterMessage(ref wheel));
        }
    }
}
