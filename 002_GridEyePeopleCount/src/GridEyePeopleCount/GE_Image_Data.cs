namespace GridEyePeopleCount
{
    /// <summary>
    /// The sensor's frames, temperatures in 1/256 degree C. A record is "***", 2 thermistor bytes
    /// and 64 pixels of 2 bytes, low byte first, each 12-bit two's complement in 0.25 degree C
    /// steps.
    /// </summary>
    public class GE_Image_Data
    {
        /// <summary>
        /// The 128 pixel bytes of the newest record, as they came from the sensor.
        /// </summary>
        public byte[] g_aucRaw = new byte[128];
        /// <summary>
        /// The last 8 frames; row g_ulFrameNum % 8 holds the newest.
        /// </summary>
        public short[,] g_a2shRawTemp = new short[8, 64];
        public ulong g_ulFrameNum = 0;
        /// <summary>
        /// Mean of the frames held so far, at most the last 8.
        /// </summary>
        public short[] g_ashSnrAveTemp = new short[64];
        public short minValue;
        public short maxValue;

        public void addRecord(byte[] record)
        {
            g_ulFrameNum++;
            int row = (int)(g_ulFrameNum % 8);
            for (int i = 0; i < 64; i++)
            {
                g_aucRaw[i * 2] = record[5 + i * 2];
                g_aucRaw[i * 2 + 1] = record[6 + i * 2];
                int value = (g_aucRaw[i * 2 + 1] << 8 | g_aucRaw[i * 2]) & 0xFFF;
                // bit 11 is the sign; a quarter degree is 64/256
                if ((value & 0x800) != 0)
                {
                    value -= 0x1000;
                }
                g_a2shRawTemp[row, i] = (short)(value * 64);
            }

            // rows not written yet are 0, so the sum over all 8 rows holds only the frames received
            ulong framesHeld = g_ulFrameNum < 8 ? g_ulFrameNum : 8;
            for (int i = 0; i < 64; i++)
            {
                int sum = 0;
                for (int n = 0; n < 8; n++)
                {
                    sum += g_a2shRawTemp[n, i];
                }
                g_ashSnrAveTemp[i] = (short)(sum / (int)framesHeld);
                if (i == 0 || g_ashSnrAveTemp[i] < minValue) minValue = g_ashSnrAveTemp[i];
                if (i == 0 || g_ashSnrAveTemp[i] > maxValue) maxValue = g_ashSnrAveTemp[i];
            }
        }
    }
}
