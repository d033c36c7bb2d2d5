using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;

using GridEyePeopleCount;
using PeoplePass;

namespace GridEye
{
    public partial class Main_Window : Form
    {
        /// <summary>
        /// One record: "***", 2 thermistor bytes and 128 pixel bytes; on the serial line CR LF
        /// follows.
        /// </summary>
        private const int recordLength = 133;
        /// <summary>
        /// Positions are in 1/256 pixel of the 15 x 15 grid that the 8 x 8 frame is interpolated
        /// to, so a whole picture is (2 * 8 - 1) * 256 units wide and high.
        /// </summary>
        private const int sensorUnits = (2 * 8 - 1) * 256;

        private Debug_Window debugWindow = new Debug_Window();
        private GE_Image_Data imageData = new GE_Image_Data();
        private GE_People_Detector detector = new GE_People_Detector();
        private GE_People_Tracker tracker = new GE_People_Tracker();
        private GE_People_Counter counter = new GE_People_Counter();
        private IR_Image irImage = new IR_Image();
        private PeopleCount_Image peopleCountImage = new PeopleCount_Image();
        private PeoplePassTopView[] peopleTopView = new PeoplePassTopView[16];
        private PeoplePassSideView[] peopleSideView = new PeoplePassSideView[16];

        /// <summary>
        /// The default line runs down the middle of the picture to y = 0, where the side view
        /// counts; a mouse drag draws into the next slot.
        /// </summary>
        private Line[] countLines = { new Line { start = new Point(sensorUnits / 2, sensorUnits), end = new Point(sensorUnits / 2, 0) }, new Line(), new Line() };
        private int nextCountLine = 1;
        private Point countLineStart;

        private List<byte> receivedBytes = new List<byte>();

        public Main_Window()
        {
            InitializeComponent();

            comboBoxPort.Items.AddRange(SerialPort.GetPortNames());
            comboBoxInterpolationMethod.Items.AddRange(Enum.GetValues(typeof(InterpolationMethod)).Cast<object>().ToArray());
            comboBoxInterpolationMethod.SelectedIndex = (int)InterpolationMethod.Linear;
            comboBoxInterpolationLevel.Items.AddRange(Enum.GetValues(typeof(InterpolationLevel)).Cast<object>().ToArray());
            comboBoxInterpolationLevel.SelectedIndex = (int)InterpolationLevel.lvl2;
            counter.bAMG_PUB_PC_SetCountlines(countLines);
            // resets the tracking, which draws the count lines
            comboBoxView.SelectedIndex = 0;

            debugWindow.FormClosing += debugWindow_FormClosing;
            timerReadData.Start();
        }

        /// <summary>
        /// Starts tracking anew with empty person slots; the tracker follows one view's people at
        /// a time.
        /// </summary>
        private void resetTracking()
        {
            tracker.reset();
            for (int i = 0; i < 16; i++)
            {
                peopleTopView[i] = new PeoplePassTopView();
                peopleSideView[i] = new PeoplePassSideView();
            }
            showPeopleCountPicture();
        }

        private void buttonConnect_Click(object sender, EventArgs e)
        {
            if (serialPort.IsOpen)
            {
                serialPort.Close();
                buttonConnect.Text = "Connect";
                return;
            }
            try
            {
                serialPort.PortName = comboBoxPort.Text;
                serialPort.Open();
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException)
            {
                MessageBox.Show(ex.Message, "Connect");
                return;
            }
            receivedBytes.Clear();
            buttonConnect.Text = "Disconnect";
        }

        private void timerReadData_Tick(object sender, EventArgs e)
        {
            byte[] record = null;
            if (debugWindow.replayLogEnabled)
            {
                record = debugWindow.getNewReplayData();
            }
            else if (serialPort.IsOpen)
            {
                record = readRecordFromSerialPort();
            }

            if (record != null)
            {
                processRecord(record, serialPort.IsOpen ? serialPort.BytesToRead : 0);
            }
        }

        /// <summary>
        /// Returns the oldest whole record on the port, or null until one is buffered. Mono's
        /// SerialPort raises no DataReceived event, so the port is polled.
        /// </summary>
        private byte[] readRecordFromSerialPort()
        {
            // Read waits for data even when asked for none, so it runs only when bytes are there.
            byte[] buffer = new byte[serialPort.BytesToRead];
            if (buffer.Length > 0)
            {
                int read = serialPort.Read(buffer, 0, buffer.Length);
                receivedBytes.AddRange(buffer.Take(read));
            }

            int start = 0;
            while (start + 2 < receivedBytes.Count && !(receivedBytes[start] == '*' && receivedBytes[start + 1] == '*' && receivedBytes[start + 2] == '*'))
            {
                start++;
            }
            receivedBytes.RemoveRange(0, start);
            if (receivedBytes.Count < recordLength)
            {
                return null;
            }
            byte[] record = receivedBytes.GetRange(0, recordLength).ToArray();
            receivedBytes.RemoveRange(0, recordLength);
            return record;
        }

        /// <summary>
        /// Takes one record through the debug window, detector, tracker and counter of the chosen
        /// view, and shows the pictures and totals.
        /// </summary>
        internal void processRecord(byte[] record, int bytesOnSerialPort)
        {
            imageData.addRecord(record);
            debugWindow.actualizeData(imageData, bytesOnSerialPort);
            detector.detectPeople(imageData);

            if (comboBoxView.SelectedIndex == 2)
            {
                tracker.trackPeople(detector, peopleSideView);
                counter.countPeople(peopleSideView);
            }
            else
            {
                tracker.trackPeople(detector, peopleTopView);
                counter.countPeople(peopleTopView);
            }

            Bitmap irPicture = irImage.createIRImage(imageData,
                (InterpolationMethod)comboBoxInterpolationMethod.SelectedItem,
                (InterpolationLevel)comboBoxInterpolationLevel.SelectedItem,
                checkBoxAutomaticRange.Checked,
                checkBoxShowTemperatures.Checked,
                pictureBoxIRImage.Width, pictureBoxIRImage.Height);

            showPicture(pictureBoxIRImage, irPicture);
            showPeopleCountPicture();
            showTotals();
        }

        private void showPeopleCountPicture()
        {
            Bitmap picture;
            int width = pictureBoxPeopleCount.Width, height = pictureBoxPeopleCount.Height;
            switch (comboBoxView.SelectedIndex)
            {
                case 1:
                    picture = peopleCountImage.createPeopleCountImageForKompakt(peopleTopView, countLines, 8, 8, width, height);
                    break;
                case 2:
                    picture = peopleCountImage.createPeopleCountImageSideView(peopleSideView, countLines, 8, 8, width, height);
                    break;
                default:
                    picture = peopleCountImage.createPeopleCountImage(peopleTopView, countLines, 8, 8, width, height);
                    break;
            }
            showPicture(pictureBoxPeopleCount, picture);
        }

        /// <summary>
        /// Shows the picture and disposes the one shown before.
        /// </summary>
        internal static void showPicture(PictureBox pictureBox, Bitmap picture)
        {
            Image previous = pictureBox.Image;
            pictureBox.Image = picture;
            if (previous != null)
            {
                previous.Dispose();
            }
        }

        private void showTotals()
        {
            textBoxIn.Text = counter.counterValues[direction.enter].ToString();
            textBoxOut.Text = counter.counterValues[direction.exit].ToString();
        }

        private void comboBoxView_SelectedIndexChanged(object sender, EventArgs e)
        {
            resetTracking();
        }

        private void pictureBoxPeopleCount_MouseDown(object sender, MouseEventArgs e)
        {
            countLineStart = toSensorUnits(e.Location);
        }

        private void pictureBoxPeopleCount_MouseUp(object sender, MouseEventArgs e)
        {
            countLines[nextCountLine] = new Line { start = countLineStart, end = toSensorUnits(e.Location) };
            nextCountLine = (nextCountLine + 1) % countLines.Length;
            counter.bAMG_PUB_PC_SetCountlines(countLines);
            showPeopleCountPicture();
        }

        private Point toSensorUnits(Point pictureLocation)
        {
            return new Point(pictureLocation.X * sensorUnits / pictureBoxPeopleCount.Width,
                             pictureLocation.Y * sensorUnits / pictureBoxPeopleCount.Height);
        }

        private void buttonReset_Click(object sender, EventArgs e)
        {
            counter.reset();
            counter.bAMG_PUB_PC_SetCountlines(countLines);
            resetTracking();
            showTotals();
        }

        private void buttonDebugWindow_Click(object sender, EventArgs e)
        {
            debugWindow.Show();
            debugWindow.BringToFront();
        }

        private void debugWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Every frame goes through the debug window, so closing it only hides it.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                debugWindow.Hide();
            }
        }
    }
}
