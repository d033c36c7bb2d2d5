using System.Collections.Generic;

namespace GridEyePeopleCount
{
    /// <summary>
    /// Center of heat of one detected region: x, y in 1/256 pixel of the 15 x 15 grid.
    /// </summary>
    public class coh_t
    {
        public short[] ashCOH = new short[2];
    }

    /// <summary>
    /// Line of heat of one detected region for the side view: its x and its top and bottom rows,
    /// in 1/256 pixel of the 15 x 15 grid.
    /// </summary>
    public class loh_t
    {
        public short shLohXPos;
        public short shLohStartCoordTop;
        public short shLohStartCoordBottom;
    }

    /// <summary>
    /// Finds the people in a frame: the 8 x 8 mean temperatures are interpolated to 15 x 15 and
    /// compared with a background; each connected region of clearly warmer pixels is one person.
    /// </summary>
    public class GE_People_Detector
    {
        const int imgSz = 15;
        /// <summary>
        /// A pixel at least this much warmer than the background is a person's: 1 degree C.
        /// </summary>
        const int detectThreshold = 256;
        /// <summary>
        /// Where nobody is detected, the background moves this fraction of the way to each frame.
        /// </summary>
        const int backgroundUpdateDivisor = 16;

        public float g_usHumanSpeedPxl = 2;
        public float g_usHumanRadius = 1.5f;

        public byte ucDetectNum = 0;
        public coh_t[] astrCenterOfHeat = new coh_t[0];
        public loh_t[] astrLineOfHeat = new loh_t[0];
        /// <summary>
        /// 15 x 15, index x + y * 15: 0 for the background, else the number of the region.
        /// </summary>
        public byte[] g_aucDetectImg = new byte[imgSz * imgSz];

        private short[] interpolatedImg = new short[imgSz * imgSz];
        private short[] backgroundImg;
        private IR_Image interpolation = new IR_Image();

        public void detectPeople(GE_Image_Data imageData)
        {
            interpolation.bilinearInterpolation(imageData.g_ashSnrAveTemp, 8, 8, interpolatedImg);
            if (backgroundImg == null)
            {
                backgroundImg = (short[])interpolatedImg.Clone();
            }

            labelRegions();

            for (int i = 0; i < imgSz * imgSz; i++)
            {
                if (g_aucDetectImg[i] == 0)
                {
                    backgroundImg[i] += (short)((interpolatedImg[i] - backgroundImg[i]) / backgroundUpdateDivisor);
                }
            }
        }

        private int heat(int i)
        {
            return interpolatedImg[i] - backgroundImg[i];
        }

        /// <summary>
        /// Numbers the 4-connected regions of warm pixels from 1 and gives each its heat-weighted
        /// centre and its top and bottom rows.
        /// </summary>
        private void labelRegions()
        {
            List<coh_t> centers = new List<coh_t>();
            List<loh_t> lines = new List<loh_t>();
            Stack<int> toVisit = new Stack<int>();
            System.Array.Clear(g_aucDetectImg, 0, g_aucDetectImg.Length);

            for (int seed = 0; seed < imgSz * imgSz; seed++)
            {
                if (g_aucDetectImg[seed] != 0 || heat(seed) < detectThreshold)
                    continue;

                byte label = (byte)(centers.Count + 1);
                long sumHeat = 0, sumX = 0, sumY = 0;
                int top = imgSz, bottom = 0;
                g_aucDetectImg[seed] = label;
                toVisit.Push(seed);
                while (toVisit.Count > 0)
                {
                    int i = toVisit.Pop();
                    int x = i % imgSz, y = i / imgSz;
                    sumHeat += heat(i);
                    sumX += (long)heat(i) * x;
                    sumY += (long)heat(i) * y;
                    if (y < top) top = y;
                    if (y > bottom) bottom = y;

                    int[] neighbours = { x > 0 ? i - 1 : -1, x < imgSz - 1 ? i + 1 : -1, i - imgSz, i + imgSz };
                    foreach (int n in neighbours)
                    {
                        if (n >= 0 && n < imgSz * imgSz && g_aucDetectImg[n] == 0 && heat(n) >= detectThreshold)
                        {
                            g_aucDetectImg[n] = label;
                            toVisit.Push(n);
                        }
                    }
                }

                coh_t center = new coh_t();
                center.ashCOH[0] = (short)(sumX * 256 / sumHeat);
                center.ashCOH[1] = (short)(sumY * 256 / sumHeat);
                centers.Add(center);

                loh_t line = new loh_t();
                line.shLohXPos = center.ashCOH[0];
                line.shLohStartCoordTop = (short)(top * 256);
                line.shLohStartCoordBottom = (short)(bottom * 256);
                lines.Add(line);
            }

            astrCenterOfHeat = centers.ToArray();
            astrLineOfHeat = lines.ToArray();
            ucDetectNum = (byte)centers.Count;
        }
    }
}
