/*
 * Feeds records to GE_Image_Data and then to GE_People_Detector, and checks the parsed and derived
 * values. Temperatures are kept in units of 1/256 degree, so 25 degrees is 6400 and −0.25 is −64.
 * Frames go into an eight-row history indexed by frame number mod 8. The mean covers only the
 * frames held so far, up to eight. The detector test first fills the history with empty frames and
 * then with frames of a warm person.
 */
using GridEyePeopleCount;
using Xunit;

namespace GridEye.Tests
{
    public class SensorTests
    {
        [Fact]
        public void ARecordIsParsedIntoTemperaturesAndAveraged()
        {
            GE_Image_Data imageData = new GE_Image_Data();

            imageData.addRecord(Records.Frame((x, y) => x == 0 && y == 0 ? -0.25 : 25.0));

            Assert.Equal(1UL, imageData.g_ulFrameNum);
            // The row is chosen as frame number mod 8, which is 1 here. Pixel 0 holds −0.25
            // degrees as −64.
            Assert.Equal(-64, imageData.g_a2shRawTemp[imageData.g_ulFrameNum % 8, 0]);
            Assert.Equal(25 * 256, imageData.g_a2shRawTemp[imageData.g_ulFrameNum % 8, 1]);
            Assert.Equal(0x64, imageData.g_aucRaw[2]);
            Assert.Equal(-64, imageData.minValue);
            Assert.Equal(25 * 256, imageData.maxValue);

            // the mean covers the frames held so far, not 8
            imageData.addRecord(Records.Frame((x, y) => 27.0));
            // Two frames are held, at 25 and 27 degrees, so the mean is 26 × 256 = 6656.
            Assert.Equal(26 * 256, imageData.g_ashSnrAveTemp[1]);

            // and at most the last 8 of them
            for (int i = 0; i < 8; i++)
                imageData.addRecord(Records.Frame((x, y) => 30.0));
            // After eight more frames at 30 degrees, every older frame has been overwritten, so
            // both the mean and the minimum are 7680.
            Assert.Equal(30 * 256, imageData.g_ashSnrAveTemp[1]);
            Assert.Equal(30 * 256, imageData.minValue);
        }

        [Fact]
        public void AWarmSpotIsDetectedAsOnePersonAtItsCentre()
        {
            GE_Image_Data imageData = new GE_Image_Data();
            GE_People_Detector detector = new GE_People_Detector();
            // Eight empty frames fill the whole history, and nothing is detected.
            for (int i = 0; i < 8; i++)
            {
                imageData.addRecord(Records.Empty());
                detector.detectPeople(imageData);
            }
            Assert.Equal(0, detector.ucDetectNum);

            for (int i = 0; i < 8; i++)
            {
                imageData.addRecord(Records.TopViewPerson(2, 5));
                detector.detectPeople(imageData);
            }

            Assert.Equal(1, detector.ucDetectNum);
            // sensor pixel (2, 5) is pixel (4, 10) of the 15 x 15 grid
            Assert.InRange(detector.astrCenterOfHeat[0].ashCOH[0], 4 * 256 - 64, 4 * 256 + 64);
            Assert.InRange(detector.astrCenterOfHeat[0].ashCOH[1], 10 * 256 - 64, 10 * 256 + 64);
            // The detection image is indexed x + y × 15. Cell (12, 2) lies far from the spot and
            // stays 0.
            Assert.NotEqual(0, detector.g_aucDetectImg[4 + 10 * 15]);
            Assert.Equal(0, detector.g_aucDetectImg[12 + 2 * 15]);
            // The heat line's top and bottom must bracket the spot's row at 10 × 256 = 2560.
            Assert.True(detector.astrLineOfHeat[0].shLohStartCoordTop < 10 * 256);
            Assert.True(detector.astrLineOfHeat[0].shLohStartCoordBottom > 10 * 256);
        }
    }
}
