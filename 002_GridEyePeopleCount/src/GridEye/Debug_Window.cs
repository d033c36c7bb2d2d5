/*
 * Collects per-frame debug data from the caller. Each frame passed to actualizeData updates a
 * 50-frame ring of per-pixel values. It also refreshes the per-pixel average and standard
 * deviation, can append the frame's raw bytes to a log file, and counts frames for a
 * once-per-second frame-rate display averaged over the last ten seconds. getNewReplayData returns
 * 133-byte frames read back from a loaded log file. The button handlers only flip the logging and
 * replay flags and keep the buttons' Enabled states consistent with them.
 */
using System;
using System.Drawing;

using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;

using System.IO;

namespace GridEye
{
    public partial class Debug_Window : Form
    {
        /// <summary>
        /// When true, actualizeData writes every incoming frame to logFile; set only after the file
        /// has been opened.
        /// </summary>
        public bool logFileIsActiv = false;
        /// <summary>
        /// When true, getNewReplayData reads from replayLogFile instead of returning a zero-filled
        /// frame.
        /// </summary>
        public bool replayLogEnabled = false;

        private FileStream logFile;
        private FileStream replayLogFile;

        // variables for framerate calculation
        private int FrameCounter = 0;
        /// <summary>
        /// Ring of the last ten per-second frame counts; framerateMemoryIsFilled records whether
        /// all ten slots hold real counts yet.
        /// </summary>
        private int[] framerateMemory = new int[10];
        private int framerateMemoryIdx = 0;
        private bool framerateMemoryIsFilled = false;
        private double frameRate = 0;

        // variables for average and standard deviation calculation
        private const int numberOfImagesForStatistics = 50;
        /// <summary>
        /// Ring of the last 50 frames, one row per frame and one column per each of the 64 pixels;
        /// rawDataArrayIndex is the row the next frame overwrites.
        /// </summary>
        private int[,] rawDataArray = new int[numberOfImagesForStatistics, 64];
        private int rawDataArrayIndex = 0;
        private double[] averagedPixelTemperatureValues = new double[64];
        private double[] stdDeviationValues = new double[64];
        private bool avg_stdDev_isOpen = false;

        public Debug_Window()
        {
            InitializeComponent();
            // The timer is created inside InitializeComponent, so it can only be started after
            // that call.
            timerFramerateCalculation.Start();
        }

        /// <summary>
        /// Called once per received frame: statistics are updated first, so the drawing below shows
        /// values that already include this frame, then the optional log write, the byte-count
        /// display and the frame counter for the timer.
        /// </summary>
        public void actualizeData(GridEyePeopleCount.GE_Image_Data imageData, int bytesOnSerialPort)
        {
            updateRawDataArray(imageData);
            calculateAverageForEachPixel();
            calculateStdDeviationForEachPixel();
            if(avg_stdDev_isOpen)
            {
                drawAvgStdDevResults();
            }

            // Each logged record is five header bytes followed by the 128 bytes of g_aucRaw, 133
            // bytes in all, which matches the frame size that getNewReplayData reads back.
            if(logFileIsActiv)
            {
                // commands
                logFile.WriteByte(42);
                logFile.WriteByte(42);
                logFile.WriteByte(42);
                logFile.WriteByte(48);
                logFile.WriteByte(48);
                for (int i = 0; i < 128; i++)
                {
                    logFile.WriteByte(imageData.g_aucRaw[i]);
                }
            }

            textBoxBytesOnCOMPort.Clear();
            textBoxBytesOnCOMPort.AppendText(bytesOnSerialPort.ToString());

            FrameCounter++;
        }

        /// <summary>
        /// Reads one 133-byte record byte by byte; as soon as the stream position reaches the file
        /// length, stopReplay clears the flag and rewinds the stream to position 0.
        /// </summary>
        public byte[] getNewReplayData()
        {
            if (replayLogEnabled)
            {
                byte[] replayData = new byte[133];
                for (int i = 0; i < 133; i++)
                {
                    replayData[i] = (byte)replayLogFile.ReadByte();
                    if (replayLogFile.Position >= replayLogFile.Length)
                    {
                        stopReplay();
                    }
                }
                return replayData;
            }
            else return new byte[133];
        }

        /// <summary>
        /// FileMode.Create replaces any existing file with the chosen name, so an earlier log with
        /// that name is lost.
        /// </summary>
        private void buttonLogFileStart_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "log files (*.log)|*.log";
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                logFile = new System.IO.FileStream(saveFileDialog.FileName, FileMode.Create);
                logFileIsActiv = true;

                buttonLogFileStop.Enabled = true;
                buttonLogFileStart.Enabled = false;
            }
        }

        private void buttonLogFileStop_Click(object sender, EventArgs e)
        {
            logFileIsActiv = false;
            logFile.Close();

            buttonLogFileStop.Enabled = false;
            buttonLogFileStart.Enabled = true;
        }

        /// <summary>
        /// Runs every 1000 ms: stores the frames counted since the last tick in the ring, then
        /// averages the stored counts. Example: after three ticks with counts 8, 9 and 10 the index
        /// is 3, so the rate is 27 / 3 = 9.00; once all ten slots are filled it always divides by
        /// 10. Before filling, the index is at least 1 after the increment, so the division never
        /// has a zero denominator.
        /// </summary>
        private void timerFramerateCalculation_Tick(object sender, EventArgs e)
        {
            framerateMemory[framerateMemoryIdx] = FrameCounter;
            framerateMemoryIdx++;
            if (framerateMemoryIdx >= framerateMemory.Length)
            {
                framerateMemoryIsFilled = true;
                framerateMemoryIdx = 0;
            }

            int framesInGivenTime = 0;
            for (int i = 0; i < framerateMemory.Length; i++)
            {
                framesInGivenTime = framesInGivenTime + framerateMemory[i];
            }
            if (framerateMemoryIsFilled)
            {
                frameRate = (double)framesInGivenTime / framerateMemory.Length;
            }
            else
            {
                frameRate = (double)framesInGivenTime / framerateMemoryIdx;
            }

            textBoxActualFramerate.Clear();
            textBoxActualFramerate.AppendText(frameRate.ToString("F"));

            // Resetting here makes each stored value the count for one timer interval.
            FrameCounter = 0;
        }

        private void buttonLoadReplay_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "log files (*.log)|*.log";
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Any previously loaded replay stream is closed before its reference is replaced.
                // FileMode.Open throws if the file does not exist.
                replayLogFile?.Close();
                replayLogFile = new System.IO.FileStream(openFileDialog.FileName, FileMode.Open);
                buttonStartReplay.Enabled = true;
            }
        }

        private void buttonStartReplay_Click(object sender, EventArgs e)
        {
            replayLogEnabled = true;

            buttonReplayLogFileStop.Enabled = true;
            buttonLoadReplay.Enabled = false;
            buttonStartReplay.Enabled = false;
        }

        /// <summary>
        /// Shared by the Stop button and the end-of-file case in getNewReplayData; rewinding to 0
        /// lets Start replay the same file again without reloading it.
        /// </summary>
        void stopReplay()
        {
            replayLogEnabled = false;

            buttonReplayLogFileStop.Enabled = false;
            buttonLoadReplay.Enabled = true;
            buttonStartReplay.Enabled = true;

            replayLogFile.Position = 0;
        }
        private void buttonReplayLogFileStop_Click(object sender, EventArgs e)
        {
            stopReplay();
        }

        private void updateRawDataArray(GridEyePeopleCount.GE_Image_Data imageData)
        {
            for(int i = 0; i < 64; i++)
            {
                // The frame's g_ulFrameNum modulo 8 selects which of the eight rows of
                // g_a2shRawTemp is copied.
                rawDataArray[rawDataArrayIndex, i] = imageData.g_a2shRawTemp[imageData.g_ulFrameNum % 8, i];
            }

            rawDataArrayIndex++;
            if (rawDataArrayIndex == numberOfImagesForStatistics)
            {
                rawDataArrayIndex = 0;
            }
        }

        private void calculateAverageForEachPixel()
        {
            // Sums all 50 rows even before 50 frames have arrived, so rows not yet written still
            // count as zero. The division by 256 scales the stored integers; for example 50 values
            // of 6400 average to 6400, shown as 25.00.
            for (int i = 0; i < 64; i++)
            {
                double sumValues = 0;
                for (int n = 0; n < numberOfImagesForStatistics; n++)
                {
                    sumValues = sumValues + rawDataArray[n, i];
                }
                averagedPixelTemperatureValues[i] = (sumValues/numberOfImagesForStatistics)/256;
            }
        }

        /// <summary>
        /// Population standard deviation, dividing by 50 rather than 49, computed on the same /256
        /// scale as the averages. It must run after calculateAverageForEachPixel, because it reads
        /// the averages that call has just produced.
        /// </summary>
        private void calculateStdDeviationForEachPixel()
        {
            double sumValues = 0;
            for (int i = 0; i < 64; i++)
            {
                sumValues = 0;
                // calculate s
                for (int n = 0; n < numberOfImagesForStatistics; n++)
                {
                    sumValues = sumValues + ((rawDataArray[n, i] / 256.0) - averagedPixelTemperatureValues[i])*((rawDataArray[n, i] / 256.0) - averagedPixelTemperatureValues[i]);
                }
                sumValues = sumValues / numberOfImagesForStatistics;

                // calculate sqrt(s), i.e. the standard deviation of the pixel value
                // standard deviation is calculated from the last numberOfImagesForStatistics measurements
                stdDeviationValues[i] = Math.Sqrt(sumValues);
            }
        }
    
        /// <summary>
        /// Renders at a fixed 600x600 size, eight cells of 75 pixels per side. Each cell shows the
        /// average at y offset 12 and the standard deviation at y offset 34, with pixel index
        /// columns + rows * 8. The image is then scaled to the picture box, which is 700x700 while
        /// the panel is shown.
        /// </summary>
        private void drawAvgStdDevResults()
        {
            // create bitmap and get a graphics object from it
            Bitmap bmpTemp = new Bitmap(600, 600);
            
            Graphics g = Graphics.FromImage(bmpTemp);         

            g.SmoothingMode = SmoothingMode.HighQuality;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

            Pen greypen = new Pen(Color.FromArgb(255, Color.LightGray), 1.0f);

            // draw the grid
            for (int i = 0; i < 8; i++)
            {
                g.DrawLine(greypen, new Point(0, i * 75), new Point(600, i * 75));
                g.DrawLine(greypen, new Point(i * 75, 0), new Point(i * 75, 600));
            }

            // write the text
            Font font = new Font("Tahoma", 12);
            for(int rows = 0; rows < 8; rows++)
            {
                // write the column
                for (int columns = 0; columns < 8; columns++)
                {
                    // average is in the >upper< row
                    g.DrawString(averagedPixelTemperatureValues[columns + rows * 8].ToString("N2"), font, Brushes.Black, 8 + columns * 75, 12 + rows * 75);
                    // stdDeviation is in the >lower< row
                    g.DrawString(stdDeviationValues[columns + rows * 8].ToString("N2"), font, Brushes.Black, 8 + columns * 75, 34 + rows * 75);
                }
            }

            // The scaled copy is created before bmpTemp is disposed, because the scaling reads
            // from it.
            Bitmap bmp = new Bitmap(bmpTemp, new Size(pictureBoxAvg_StdDev.Width,pictureBoxAvg_StdDev.Height));

            bmpTemp.Dispose();
            g.Dispose();
            greypen.Dispose();
            font.Dispose();

            Main_Window.showPicture(pictureBoxAvg_StdDev, bmp);
        }

        /// <summary>
        /// Toggles between the compact form and the enlarged form with a 700x700 picture box. Only
        /// the flag set here decides whether actualizeData redraws the statistics image, so nothing
        /// is drawn while the panel is hidden.
        /// </summary>
        private void buttonShowAvg_StdDev_Click(object sender, EventArgs e)
        {
            if (avg_stdDev_isOpen == false)
            {
                this.Width = 1010;
                this.Height = 770;
                pictureBoxAvg_StdDev.Location = new System.Drawing.Point(280, 10);
                pictureBoxAvg_StdDev.Width = 700;
                pictureBoxAvg_StdDev.Height = 700;
                pictureBoxAvg_StdDev.Visible = true;

                avg_stdDev_isOpen = true;
                buttonShowAvg_StdDev.Text = "Hide average and standard deviation";
            }
            else
            {
                this.Width = 285;
                this.Height = 407;
                pictureBoxAvg_StdDev.Location = new System.Drawing.Point(0, 0);
                pictureBoxAvg_StdDev.Width = 0;
                pictureBoxAvg_StdDev.Height = 0;
                pictureBoxAvg_StdDev.Visible = false;

                avg_stdDev_isOpen = false;
                buttonShowAvg_StdDev.Text = "Show average and standard deviation";
            }
        }
    }
}
