/*
 * Renders the two pictures from hand-built data and checks single pixels. The IR picture is 296 by
 * 296 for an 8 by 8 frame, so each sensor pixel becomes a 37-pixel block, and 18 into a block is
 * its centre. The people count picture takes positions and lines in 1/256 pixel of the 15 by 15
 * grid, where the full width is 3840. With 600 pixels across, 1920 maps to 300 and 960 maps to
 * 150.
 */
using System;
using System.Drawing;
using GridEyePeopleCount;
using PeoplePass;
using Xunit;

namespace GridEye.Tests
{
    public class PictureTests
    {
        [Fact]
        public void TheIRPictureDrawsAWarmSpotRedOnABlueBackground()
        {
            GE_Image_Data imageData = new GE_Image_Data();
            imageData.addRecord(Records.Frame((x, y) => x == 2 && y == 3 ? 35.0 : 18.0));

            // With interpolation level None, each block stays one solid colour, so block centres
            // show the exact colours.
            using (Bitmap picture = new IR_Image().createIRImage(imageData, InterpolationMethod.Linear, InterpolationLevel.None, false, false, 296, 296))
            {
                // each of the 8 x 8 pixels is a block of 37 x 37
                Assert.Equal(Color.Red.ToArgb(), picture.GetPixel(2 * 37 + 18, 3 * 37 + 18).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), picture.GetPixel(18, 18).ToArgb());
                // The far corner block is checked as well as (0, 0), so the red shows only at the
                // spot's block.
                Assert.Equal(Color.Blue.ToArgb(), picture.GetPixel(7 * 37 + 18, 7 * 37 + 18).ToArgb());
            }

            // the automatic range of a frame within one whole degree spans that degree
            imageData = new GE_Image_Data();
            imageData.addRecord(Records.Frame((x, y) => x == 2 && y == 3 ? 22.75 : 22.0));
            // Only the fourth argument changes from the first call, switching on the automatic
            // range.
            using (Bitmap picture = new IR_Image().createIRImage(imageData, InterpolationMethod.Linear, InterpolationLevel.None, true, false, 296, 296))
            {
                // With the range spanning 22 to 23 degrees, 22.75 lies three quarters of the way
                // up. The spot is therefore drawn in a mixed colour rather than pure red, and the
                // 22.0 background stays blue.
                Assert.Equal(Color.FromArgb(193, 61, 0).ToArgb(), picture.GetPixel(2 * 37 + 18, 3 * 37 + 18).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), picture.GetPixel(18, 18).ToArgb());
            }
        }

        [Fact]
        public void ThePeopleCountPictureDrawsTheLineAndAPersonsMarker()
        {
            // All sixteen slots are constructed, but only slot 0 is made a valid person.
            PeoplePassTopView[] people = new PeoplePassTopView[16];
            for (int i = 0; i < 16; i++)
                people[i] = new PeoplePassTopView();
            people[0].ucID = 1;
            people[0].bValidPerson = true;
            people[0].setColorForID();
            people[0].usActPos = new Point(960, 1920);
            // The line runs from (1920, 3840) to (1920, 0), the full height at mid-width. The two
            // default Lines make up the three-line array.
            Line[] lines = { new Line { start = new Point(1920, 3840), end = new Point(1920, 0) }, new Line(), new Line() };

            using (Bitmap picture = new PeopleCount_Image().createPeopleCountImage(people, lines, 8, 8, 600, 600))
            {
                // the line runs down x = 300; the marker has a radius of 50 around (150, 300)
                Assert.True(picture.GetPixel(300, 100).GetBrightness() < 0.5f);
                Color marker = picture.GetPixel(150 + 40, 300);
                // The marker colour comes from setColorForID, so the check asks only that this
                // point is not white.
                Assert.True(marker.G < 250 || marker.B < 250);
                // (150, 500) is 200 below the marker's centre, far beyond its radius of 50, and
                // off the line, so it shows the white background.
                Assert.Equal(Color.White.ToArgb(), picture.GetPixel(150, 500).ToArgb());
            }
        }
    }
}
