/*
 * Drives Main_Window with no serial port by passing records straight to processRecord. The In and
 * Out totals are then read back by control name. The tests cover counting in top and side view,
 * reopening a closed debug window, and disposal of each frame's previous statistics picture.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace GridEye.Tests
{
    public class MainWindowTests
    {
        static string Total(Main_Window window, string textBox)
        {
            // Find also searches nested controls. The [0] throws if no control has that name, so
            // renaming a designer control breaks the tests here.
            return window.Controls.Find(textBox, true)[0].Text;
        }

        static void Feed(Main_Window window, IEnumerable<byte[]> records)
        {
            foreach (byte[] record in records)
                window.processRecord(record, 0);
        }

        /// <summary>
        /// A person walks across the middle line from left to right, counted in once, then back,
        /// counted out once.
        /// </summary>
        static void WalkAcrossAndBack(Main_Window window, Func<double, double, byte[]> person)
        {
            // The same window is kept for both walks, so the totals carry over. After the walk
            // back, In stays 1 and Out reaches 1.
            Feed(window, Records.Walk(person, -0.5, 7.5));
            Assert.Equal("1", Total(window, "textBoxIn"));
            Assert.Equal("0", Total(window, "textBoxOut"));

            Feed(window, Records.Walk(person, 7.5, -0.5));
            Assert.Equal("1", Total(window, "textBoxIn"));
            Assert.Equal("1", Total(window, "textBoxOut"));
        }

        [Fact]
        public void TopViewCountsAWalkAcrossTheLineOnceAndTheWalkBackTheOtherWay()
        {
            using (Main_Window window = new Main_Window())
            {
                WalkAcrossAndBack(window, Records.TopViewPerson);
            }
        }

        [Fact]
        public void SideViewCountsAWalkAcrossTheLineOnceAndTheWalkBackTheOtherWay()
        {
            using (Main_Window window = new Main_Window())
            {
                ((ComboBox)window.Controls.Find("comboBoxView", true)[0]).SelectedIndex = 2;
                // Index 2, selected above, is "Side view" in comboBoxView's item list, so this
                // walk is counted with side-view records.
                WalkAcrossAndBack(window, Records.SideViewPerson);
            }
        }

        [Fact]
        public void TheDebugWindowShowsAgainAfterTheUserClosedIt()
        {
            using (Main_Window window = new Main_Window())
            {
                window.Show();
                Button showDebugWindow = (Button)window.Controls.Find("buttonDebugWindow", true)[0];
                showDebugWindow.PerformClick();
                // Single throws unless exactly one Debug_Window is open.
                Debug_Window debugWindow = Application.OpenForms.OfType<Debug_Window>().Single();
                try
                {
                    debugWindow.Close();
                    Assert.False(debugWindow.Visible);
                    // A frame is processed while the debug window is closed, so reopening it
                    // follows a processed record.
                    window.processRecord(Records.Empty(), 0);

                    showDebugWindow.PerformClick();
                    Assert.True(debugWindow.Visible);
                }
                finally
                {
                    // Disposed in finally so that a failed assertion leaves no Debug_Window open.
                    // Later tests rely on finding exactly one with Single.
                    debugWindow.Dispose();
                }
            }
        }

        [Fact]
        public void TheStatisticsPictureOfEachFrameReleasesThePictureBefore()
        {
            using (Main_Window window = new Main_Window())
            {
                window.Show();
                ((Button)window.Controls.Find("buttonDebugWindow", true)[0]).PerformClick();
                Debug_Window debugWindow = Application.OpenForms.OfType<Debug_Window>().Single();
                try
                {
                    ((Button)debugWindow.Controls.Find("buttonShowAvg_StdDev", true)[0]).PerformClick();
                    PictureBox statistics = (PictureBox)debugWindow.Controls.Find("pictureBoxAvg_StdDev", true)[0];
                    window.processRecord(Records.Empty(), 0);
                    Image first = statistics.Image;
                    window.processRecord(Records.Empty(), 0);

                    Assert.NotSame(first, statistics.Image);
                    // In System.Drawing, reading Width of a disposed image throws
                    // ArgumentException. So this proves the earlier picture was disposed, not just
                    // replaced.
                    Assert.Throws<ArgumentException>(() => first.Width);
                }
                finally
                {
                    debugWindow.Dispose();
                }
            }
        }
    }
}
