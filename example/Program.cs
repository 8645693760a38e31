using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Core.Sys.Utils;
using Core.UserControls;
using Microsoft.Data.Sqlite;
using Stubs;
using UserControls;
using MultiSelectTreeView = TaldeDor.Windows.Controls.TreeView;

namespace Example
{
    /// <summary>
    /// The library's one short example: a tab for each control, doing the caller's part.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            // This must run before the first control is created, or the controls built below keep
            // the classic unstyled look.
            Application.EnableVisualStyles();
            TabControl tabs = new TabControl { Dock = DockStyle.Fill };
            AddTab(tabs, "Spinner", new Spinner { MinValue = 0, MaxValue = 100 });
            AddTab(tabs, "Angle", new AngleControl2D());
            AddTab(tabs, "Ruler", new RulerControl { Dock = DockStyle.Top });
            AddTab(tabs, "Timeline", Timeline());
            AddTab(tabs, "Forms", Forms());
            EnvelopeEdit envelope = new EnvelopeEdit { Dock = DockStyle.Fill };
            // The two-value constructor places keyframes at time 0 and time 1, so this envelope
            // rises linearly from 0.2 to 0.8. At 0.5 it gives 0.2 + 0.6 × 0.5 = 0.5, and it holds
            // 0.2 before time 0 and 0.8 after time 1.
            envelope.SetEnvelope(new KeyframedEnvelopeFloat(0.2f, 0.8f));
            AddTab(tabs, "Envelope", envelope);
            AddTab(tabs, "Colours", new ColorTimeLine { Dock = DockStyle.Top });
            AddTab(tabs, "Tree", Tree());
            AddTab(tabs, "Scroll", ScrollPanel());
            AddTab(tabs, "Entities", Entities());

            using (Form form = new Form { Text = "UserControls example", Size = new Size(640, 480) })
            {
                form.Controls.Add(tabs);
                Application.Run(form);
            }
        }

        /// <summary>
        /// params lets a helper pass either a single control or an array. The order in the array
        /// matters for docking: WinForms docks controls from the end of the collection backwards.
        /// So each helper puts its Fill control first, and that control takes only the room that
        /// the Top and Bottom controls leave.
        /// </summary>
        private static void AddTab(TabControl tabs, string title, params Control[] controls)
        {
            TabPage page = new TabPage(title);
            page.Controls.AddRange(controls);
            tabs.TabPages.Add(page);
        }

        private static Control Timeline()
        {
            // The two layers end at 8 and 6, one past their last keyframes 7 and 5. Neither may
            // end later than 20.
            TimelineControl timeline = new TimelineControl { Dock = DockStyle.Fill, RulerScale = 20f };
            timeline.AddLayer(new KeyFrameLayer(0f, 3f, 7f));
            timeline.AddLayer(new KeyFrameLayer(2f, 5f));
            timeline.KeyDown += (sender, e) => timeline.UpdateControl();
            timeline.UpdateControl();
            return timeline;
        }

        private static Control Forms()
        {
            FormContainer container = new FormContainer { Dock = DockStyle.Fill };
            FormContainerForm first = new FormContainerForm { Text = "Value", Height = 60 };
            first.Controls.Add(new Spinner());
            FormContainerForm second = new FormContainerForm { Text = "Angle", Height = 110 };
            second.Controls.Add(new AngleControl2D());
            container.AddForm(first, false);
            container.AddForm(second, true);
            return container;
        }

        private static Control[] Tree()
        {
            MultiSelectTreeView tree = new MultiSelectTreeView { Dock = DockStyle.Fill };
            Action build = () =>
            {
                // The selection is emptied before the nodes. That way the collection resets each
                // node's highlight while the node is still in the tree, and it never holds a node
                // that has been removed.
                tree.SelectedNodes.Clear();
                tree.Nodes.Clear();
                foreach (string branch in new[] { "Fruit", "Vegetables" })
                {
                    TreeNode node = tree.Nodes.Add(branch);
                    node.Tag = branch;
                    foreach (string leaf in new[] { "one", "two", "three" })
                        node.Nodes.Add(branch + " " + leaf).Tag = branch + " " + leaf;
                }
            };
            build();
            Button rebuild = new Button { Text = "Save, rebuild, restore", Dock = DockStyle.Bottom, Height = 30 };
            rebuild.Click += (sender, e) =>
            {
                TreeViewState state = new TreeViewState();
                state.Save(new TreeViewITree(tree));
                // build replaces every node with a new TreeNode. So the state saved from the old
                // nodes is restored onto different objects that have the same texts and tags.
                build();
                state.Restore(new TreeViewITree(tree));
            };
            return new Control[] { tree, rebuild };
        }

        private static Control ScrollPanel()
        {
            Panel panel = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
            // Thirty text boxes 25 pixels apart reach down to 725 pixels, which is past the
            // panel's height in a 480-pixel window, so AutoScroll shows a scroll bar.
            for (int i = 0; i < 30; i++)
                panel.Controls.Add(new TextBox { Text = "Line " + i, Top = i * 25 });
            ScrollControlMessageFilter filter = new ScrollControlMessageFilter(panel);
            // The filter calls user32, which only Windows has; elsewhere the panel scrolls by itself.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                Application.AddMessageFilter(filter);
            return panel;
        }

        private static Control[] Entities()
        {
            SqlServerStandIn server = new SqlServerStandIn();
            server.EjecutaString("create table dbo.SOL_SEGURO_ENTIDAD (codigo int, num_Id varchar(13), razonSocial varchar(100), " +
                "apellidoPaterno varchar(50), apellidoMaterno varchar(50), nombres varchar(50), status char(1))");
            object[][] rows =
            {
                new object[] { 1, "0990001", "Comercial Andina S.A.", "", "", "", "A" },
                new object[] { 2, "0912345", "", "Perez", "Gomez", "Ana", "A" },
                new object[] { 3, "0923456", DBNull.Value, "Lopez", "Diaz", "Luis", "A" },
                new object[] { 4, "0990002", "Importadora del Pacifico", "", "", "", "A" },
                new object[] { 5, "0934567", "Cerrada Cia. Ltda.", "", "", "", "I" },
            };
            foreach (object[] row in rows)
            {
                // Rows go in through the raw Connection because EjecutaString takes only a SQL
                // string. The Connection allows $-parameters in SQLite's own dialect, and
                // DBNull.Value stores SQL NULL.
                using (SqliteCommand command = server.Connection.CreateCommand())
                {
                    command.CommandText = "insert into dbo.SOL_SEGURO_ENTIDAD values ($p0, $p1, $p2, $p3, $p4, $p5, $p6)";
                    for (int i = 0; i < row.Length; i++)
                        command.Parameters.AddWithValue("$p" + i, row[i]);
                    command.ExecuteNonQuery();
                }
            }

            // The method group becomes the delegate that Consultas calls with each query.
            UserControls.Consultas.Consultas consultas = new UserControls.Consultas.Consultas(server.EjecutaString);
            TextBox filter = new TextBox { Dock = DockStyle.Top };
            Label total = new Label { Dock = DockStyle.Bottom };
            DataGridView grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };
            // refresh reloads both the grid and the total using the filter box's text. It runs on
            // every text change, and once at the start so the grid is filled before any typing.
            EventHandler refresh = (sender, e) =>
            {
                grid.DataSource = consultas.ConsultaEntidades(1, 10, filter.Text);
                total.Text = "Total: " + consultas.TotalEntidades(filter.Text);
            };
            filter.TextChanged += refresh;
            refresh(null, EventArgs.Empty);
            return new Control[] { grid, filter, total };
        }

        /// <summary>
        /// A timeline layer whose keyframes are a list of times.
        /// </summary>
        private class KeyFrameLayer : TimelineControl.TimelineLayer
        {
            /// <summary>
            /// Times are kept in insertion order, not sorted, and duplicates are kept. Nothing here
            /// depends on the order, since EndTime takes the maximum.
            /// </summary>
            private readonly List<float> m_times;

            public KeyFrameLayer(params float[] times)
            {
                m_times = times.ToList();
            }

            public void InsertKeyFrame(float atTime)
            {
                m_times.Add(atTime);
            }

            public void DeleteFrames(float startTime, float endTime)
            {
                // The range is half-open: a frame at startTime is removed, while one at endTime
                // stays.
                m_times.RemoveAll(t => t >= startTime && t < endTime);
            }

            public void MoveKeyFrames(float startTime, float endTime, float toTime)
            {
                // Shifted must read the frames before DeleteFrames removes them. With times 0, 3,
                // 7, MoveKeyFrames(2, 4, 10) shifts 3 to 11, deletes 3, and leaves 0, 7, 11.
                List<float> moved = Shifted(startTime, endTime, toTime);
                DeleteFrames(startTime, endTime);
                m_times.AddRange(moved);
            }

            public void CopyKeyFrames(float startTime, float endTime, float toTime)
            {
                // Unlike a move, this keeps the originals, so copying onto the same range doubles
                // the frames.
                m_times.AddRange(Shifted(startTime, endTime, toTime));
            }

            // The times in startTime..endTime, shifted so that startTime lands on toTime.
            private List<float> Shifted(float startTime, float endTime, float toTime)
            {
                return m_times.Where(t => t >= startTime && t < endTime).Select(t => t - startTime + toTime).ToList();
            }

            public float StartTime { get { return 0f; } }
            public float StartTimeMin { get { return 0f; } }
            /// <summary>
            /// One past the last keyframe, or 1 when there are none; for 0, 3, 7 that is 8.
            /// </summary>
            public float EndTime { get { return m_times.Count == 0 ? 1f : m_times.Max() + 1f; } }
            public float EndTimeMax { get { return 20f; } }

            public IEnumerable<TimelineControl.TimelineKeyFrame> KeyFrames
            {
                get { return m_times.Select(t => new TimelineControl.TimelineKeyFrame(t)); }
            }

            public TimelineControl.TimelineKeyFrame.eRenderState GetFrameState(int frameIndex)
            {
                return TimelineControl.TimelineKeyFrame.eRenderState.PropertyFrame;
            }
        }
    }
}
