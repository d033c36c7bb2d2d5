/*
 * Draws the people-counting view onto a fresh copy of the background image PCPictureRaw.png,
 * loaded from the current directory on every call, and returns it resized to width x height. Each
 * of the three methods first draws the three count lines, then markers for the 15 slots whose ucID
 * is non-zero. The two top-view methods draw faded dots for remembered positions and a shaded disc
 * at the current one; the first also requires bValidPerson for the disc and the second does not.
 * The side-view method draws an upright ellipse from a top and a bottom coordinate. Positions
 * arrive in 1/256 units of a grid with 2n-1 samples per axis for n sensor pixels.
 */
using System.Drawing;

namespace GridEyePeopleCount
{
    class PeopleCount_Image
    {
        /// <summary>
        /// Reloaded on every call and disposed once the scaled copy is made, which also releases
        /// the file.
        /// </summary>
        private Image PCPicture;
        /// <summary>
        /// astrPeoplePass needs at least 15 entries and countLine at least 3, since both are
        /// indexed without a length check. The loaded image is drawn on, copied at the new size and
        /// disposed, so the caller receives only the copy.
        /// </summary>
        public Bitmap createPeopleCountImage(PeoplePass.PeoplePassTopView[] astrPeoplePass,
                                            Line[] countLine,
                                            int numberOfSensorPixelsX,
                                            int numberOfSensorPixelsY,
                                            int width,
                                            int height
                                            )
        {
            PCPicture = Image.FromFile(@"PCPictureRaw.png");

            Graphics g = Graphics.FromImage(PCPicture);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            Pen p = new Pen(Color.FromArgb(255, Color.Black), 2);

            // Count lines are scaled to 75 pixels per sensor pixel rather than to the loaded
            // image's size. Example with 8 sensor pixels: the grid spans 15*256 = 3840 raw units,
            // so X = 1920 lands at 1920*600/3840 = 300. Products are formed in int before
            // dividing, so the result truncates.
            int actPictureWidth = numberOfSensorPixelsX*75;
            int actPictureHeigth = numberOfSensorPixelsY * 75;

            int numberSensorPixelsXDblMin1 = numberOfSensorPixelsX * 2 - 1;
            int numberSensorPixelsYDblMin1 = numberOfSensorPixelsY * 2 - 1;

            int rawResolutionX = numberSensorPixelsXDblMin1 * 256;
            int rawResolutionY = numberSensorPixelsYDblMin1 * 256;
            
            //draw count lines
            g.DrawLine(p,
                          new Point(countLine[0].start.X * actPictureWidth / rawResolutionX,
                                    countLine[0].start.Y * actPictureHeigth / rawResolutionY),
                          new Point(countLine[0].end.X * actPictureWidth / rawResolutionX,
                                    countLine[0].end.Y * actPictureHeigth / rawResolutionY));
            g.DrawLine(p,
                          new Point(countLine[1].start.X * actPictureWidth / rawResolutionX,
                                    countLine[1].start.Y * actPictureHeigth / rawResolutionY),
                          new Point(countLine[1].end.X * actPictureWidth / rawResolutionX,
                                    countLine[1].end.Y * actPictureHeigth / rawResolutionY));
            g.DrawLine(p,
                          new Point(countLine[2].start.X * actPictureWidth / rawResolutionX,
                                    countLine[2].start.Y * actPictureHeigth / rawResolutionY),
                          new Point(countLine[2].end.X * actPictureWidth / rawResolutionX,
                                    countLine[2].end.Y * actPictureHeigth / rawResolutionY));

            SolidBrush myBrush = new SolidBrush(Color.White);
            
            //Draw People Pass
            //draw last position areas
            int areaTransparency = 100;
            for (int i = 0; i < 15; i++)
            {
                // ucID 0 marks an unused slot.
                if (astrPeoplePass[i].ucID != 0)
                {
                    myBrush.Color = Color.FromArgb(areaTransparency, astrPeoplePass[i].color);
                    for (int j = 0; j < astrPeoplePass[i].memory.Length; j++)
                    {
                        // A stored point with X or Y equal to 0 is treated as empty and skipped,
                        // so a point lying on either axis is not drawn.
                        if (astrPeoplePass[i].memory[j].X != 0 && astrPeoplePass[i].memory[j].Y != 0)
                        {
                            // Converts raw units to a fraction of the grid, then to image pixels,
                            // rounding with +0.5. With 8 sensor pixels, X = 1920 is 7.5/15 = 0.5
                            // of the image width. Each trail point is a 10-pixel dot at alpha 100,
                            // centred there.
                            int xPos = (int)(astrPeoplePass[i].memory[j].X / 256f / numberSensorPixelsXDblMin1 * PCPicture.Width + 0.5f);
                            int yPos = (int)(astrPeoplePass[i].memory[j].Y / 256f / numberSensorPixelsYDblMin1 * PCPicture.Height + 0.5f);
                            g.FillEllipse(myBrush, xPos - 5, yPos - 5, 10, 10);
                        }
                    }
                }
            }

            //draw actual positions
            for (int i = 0; i < 15; i++)
            {
                if (astrPeoplePass[i].ucID != 0 && astrPeoplePass[i].bValidPerson)
                {
                    int xPos = (int)(astrPeoplePass[i].usActPos.X / 256f / numberSensorPixelsXDblMin1 * PCPicture.Width + 0.5f);
                    int yPos = (int)(astrPeoplePass[i].usActPos.Y / 256f / numberSensorPixelsYDblMin1 * PCPicture.Height + 0.5f);
                    // xRad and yRad run from 0 at the left or top edge to 40 at the far edge and
                    // move the gradient's bright centre. Its offset from the disc centre is 20 -
                    // xRad: +20 at the left edge, 0 in the middle and -20 at the right.
                    int xRad = (int)(astrPeoplePass[i].usActPos.X / 256f / numberSensorPixelsXDblMin1 * 40f + 0.5f);
                    int yRad = (int)(astrPeoplePass[i].usActPos.Y / 256f / numberSensorPixelsYDblMin1 * 40f + 0.5f);
                    
                    System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
                    // The path and the filled ellipse use the same 100-pixel square, so the
                    // gradient covers the whole disc, shading from white at the centre point to
                    // the slot's colour at the rim.
                    gp.AddEllipse(xPos-50, yPos-50, 100, 100);
                    System.Drawing.Drawing2D.PathGradientBrush pgb = new System.Drawing.Drawing2D.PathGradientBrush(gp);
                    pgb.CenterPoint = new PointF(xPos-50+70-xRad, yPos-50+70-yRad);
                    pgb.CenterColor = Color.White;
                    pgb.SurroundColors = new Color[] {astrPeoplePass[i].color};
                    g.FillEllipse(pgb, xPos-50, yPos-50, 100, 100);
                    pgb.Dispose();
                    gp.Dispose();
                }
            }
            // The Graphics object, pen and brush are released before the image is copied at the
            // output size, and the source image is disposed after the copy.
            g.Dispose();
            p.Dispose();
            myBrush.Dispose();
            Bitmap output = new Bitmap(PCPicture,width,height);
            PCPicture.Dispose();
            return output;
        }
        /// <summary>
        /// Draws the same picture as createPeopleCountImage, except that the shaded disc is drawn
        /// for every active slot whether or not bValidPerson is set.
        /// </summary>
        public Bitmap createPeopleCountImageForKompakt(PeoplePass.PeoplePassTopView[] astrPeoplePass,
                                            Line[] countLine,
                                            int numberOfSensorPixelsX,
                                            int numberOfSensorPixelsY,
                                            int width,
                                            int height
                                            )
        {
            PCPicture = Image.FromFile(@"PCPictureRaw.png");

            Graphics g = Graphics.FromImage(PCPicture);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            Pen p = new Pen(Color.FromArgb(255, Color.Black), 2);

            int actPictureWidth = numberOfSensorPixelsX*75;
            int actPictureHeigth  = numberOfSensorPixelsY*75;

            int numberSensorPixelsXDblMin1 = numberOfSensorPixelsX * 2 - 1;
            int numberSensorPixelsYDblMin1 = numberOfSensorPixelsY * 2 - 1;

            int rawResolutionX = numberSensorPixelsXDblMin1 * 256;
            int rawResolutionY = numberSensorPixelsYDblMin1 * 256;
            
            //draw count lines
            g.DrawLine(p,
                          new Point(countLine[0].start.X * actPictureWidth / rawResolutionX,
                                    countLine[0].start.Y * actPictureHeigth / rawResolutionY),
                          new Point(countLine[0].end.X * actPictureWidth / rawResolutionX,
                                    countLine[0].end.Y * actPictureHeigth / rawResolutionY));
            g.DrawLine(p,
                          new Point(countLine[1].start.X * actPictureWidth / rawResolutionX,
                                    countLine[1].start.Y * actPictureHeigth / rawResolutionY),
                          new Point(countLine[1].end.X * actPictureWidth / rawResolutionX,
                                    countLine[1].end.Y * actPictureHeigth / rawResolutionY));
            g.DrawLine(p,
                          new Point(countLine[2].start.X * actPictureWidth / rawResolutionX,
                                    countLine[2].start.Y * actPictureHeigth / rawResolutionY),
                          new Point(countLine[2].end.X * actPictureWidth / rawResolutionX,
                                    countLine[2].end.Y * actPictureHeigth / rawResolutionY));

            SolidBrush myBrush = new SolidBrush(Color.White);
            
            //Draw People Pass
            //draw last position areas
            int areaTransparency = 100;
            for (int i = 0; i < 15; i++)
            {
                if (astrPeoplePass[i].ucID != 0)
                {
                    myBrush.Color = Color.FromArgb(areaTransparency, astrPeoplePass[i].color);
                    for (int j = 0; j < astrPeoplePass[i].memory.Length; j++)
                    {
                        if (astrPeoplePass[i].memory[j].X != 0 && astrPeoplePass[i].memory[j].Y != 0)
                        {
                            int xPos = (int)(astrPeoplePass[i].memory[j].X / 256f / numberSensorPixelsXDblMin1 * PCPicture.Width + 0.5f);
                            int yPos = (int)(astrPeoplePass[i].memory[j].Y / 256f / numberSensorPixelsYDblMin1 * PCPicture.Height + 0.5f);
                            g.FillEllipse(myBrush, xPos - 5, yPos - 5, 10, 10);
                        }
                    }
                }
            }

            //draw actual positions
            for (int i = 0; i < 15; i++)
            {
                if (astrPeoplePass[i].ucID != 0)
                {
                    // Position and highlight offset use the same formulas as the first top view;
                    // the highlight sits 20 minus the 0..40 radius value from the disc centre on
                    // each axis.
                    int actXDblPixelPos = (int)(astrPeoplePass[i].usActPos.X/256f/numberSensorPixelsXDblMin1 * PCPicture.Width + 0.5f);
                    int actYDblPixelPos = (int)(astrPeoplePass[i].usActPos.Y/256f/numberSensorPixelsYDblMin1 * PCPicture.Height + 0.5f);
                    int actDblPixelXRadius = (int)(astrPeoplePass[i].usActPos.X / 256f / numberSensorPixelsXDblMin1 * 40f + 0.5f);
                    int actDblPixelYRadius = (int)(astrPeoplePass[i].usActPos.Y / 256f / numberSensorPixelsYDblMin1 * 40f + 0.5f);
                    
                    System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
                    gp.AddEllipse(actXDblPixelPos - 50, actYDblPixelPos - 50, 100, 100);
                    System.Drawing.Drawing2D.PathGradientBrush pgb = new System.Drawing.Drawing2D.PathGradientBrush(gp);
                    pgb.CenterPoint = new PointF(actXDblPixelPos - 50 + 70 - actDblPixelXRadius, actYDblPixelPos - 50 + 70 - actDblPixelYRadius);
                    pgb.CenterColor = Color.White;
                    pgb.SurroundColors = new Color[] {astrPeoplePass[i].color};
                    g.FillEllipse(pgb, actXDblPixelPos-50, actYDblPixelPos-50, 100, 100);
                    pgb.Dispose();
                    gp.Dispose();
                }
            }
            g.Dispose();
            p.Dispose();
            myBrush.Dispose();
            Bitmap output = new Bitmap(PCPicture, width, height);
            PCPicture.Dispose();
            return output;
        }




        /// <summary>
        /// Side view: count lines as in the top views, then one upright ellipse per active slot
        /// spanning its top-to-bottom extent. No trail dots are drawn here.
        /// </summary>
        public Bitmap createPeopleCountImageSideView(PeoplePass.PeoplePassSideView[] astrPeoplePass,
                                            Line[] countLine,
                                            int numberOfSensorPixelsX,
                                            int numberOfSensorPixelsY,
                                            int width,
                                            int height
                                            )
        {
            PCPicture = Image.FromFile(@"PCPictureRaw.png");

            Graphics g = Graphics.FromImage(PCPicture);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            Pen p = new Pen(Color.FromArgb(255, Color.Black), 2);

            int actPictureWidth = numberOfSensorPixelsX*75;
            int actPictureHeigth  = numberOfSensorPixelsY*75;

            int numberSensorPixelsXDblMin1 = numberOfSensorPixelsX * 2 - 1;
            int numberSensorPixelsYDblMin1 = numberOfSensorPixelsY * 2 - 1;

            int rawResolutionX = numberSensorPixelsXDblMin1 * 256;
            int rawResolutionY = numberSensorPixelsYDblMin1 * 256;
            
            //draw count lines
            g.DrawLine(p,
                          new Point(countLine[0].start.X * actPictureWidth / rawResolutionX,
                                    countLine[0].start.Y * actPictureHeigth / rawResolutionY),
                          new Point(countLine[0].end.X * actPictureWidth / rawResolutionX,
                                    countLine[0].end.Y * actPictureHeigth / rawResolutionY));
            g.DrawLine(p,
                          new Point(countLine[1].start.X * actPictureWidth / rawResolutionX,
                                    countLine[1].start.Y * actPictureHeigth / rawResolutionY),
                          new Point(countLine[1].end.X * actPictureWidth / rawResolutionX,
                                    countLine[1].end.Y * actPictureHeigth / rawResolutionY));
            g.DrawLine(p,
                          new Point(countLine[2].start.X * actPictureWidth / rawResolutionX,
                                    countLine[2].start.Y * actPictureHeigth / rawResolutionY),
                          new Point(countLine[2].end.X * actPictureWidth / rawResolutionX,
                                    countLine[2].end.Y * actPictureHeigth / rawResolutionY));

            //draw actual positions
            for (int i = 0; i < 15; i++)
            {
                if (astrPeoplePass[i].ucID != 0)
                {
                    //calculate corner positions
                    int actPosX = (int)(astrPeoplePass[i].shActPosX / 256f / numberSensorPixelsXDblMin1 * PCPicture.Width + 0.5f);
                    // Marker height is the raw span from top to bottom converted to image pixels,
                    // while shActPosX alone places the marker horizontally.
                    int positionHeight = astrPeoplePass[i].shActCoordBottom - astrPeoplePass[i].shActCoordTop;
                    int actPosHeight = (int)(positionHeight / 256f / numberSensorPixelsYDblMin1 * PCPicture.Height + 0.5f);
                    
                    //calculate marker size
                    int actMarkerHeight = actPosHeight;
                    // Width is the height divided by 4.65, truncated: a 93-pixel height gives 20,
                    // and any height under 5 pixels gives 0, which skips drawing below.
                    int actMarkerWidth = (int)(actMarkerHeight / 4.65);
                     
                    //calculate center position
                    int actPosTop = (int)(astrPeoplePass[i].shActCoordTop / 256f / numberSensorPixelsYDblMin1 * PCPicture.Height + 0.5f);
                    // In the drawing step, actCenterY minus actPosHeight/2 gives back actPosTop
                    // exactly, so the ellipse's top edge is the tracked top coordinate.
                    int actCenterY = actPosTop + actPosHeight / 2;

                    if (actPosHeight != 0 && actMarkerWidth != 0)
                    {
                        System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
                        int posY = actCenterY - actPosHeight / 2;
                        // actMarkerWidth / 2 is integer division, so odd widths shift the marker
                        // by half a pixel.
                        int posX = actPosX - actMarkerWidth / 2;
                        gp.AddEllipse(posX, posY, actMarkerWidth, actMarkerHeight);
                        System.Drawing.Drawing2D.PathGradientBrush pgb = new System.Drawing.Drawing2D.PathGradientBrush(gp);
                        // The gradient centre is the ellipse centre, so the marker is white in the
                        // middle and the slot's colour at the rim.
                        pgb.CenterPoint = new PointF(actPosX, actCenterY);
                        pgb.CenterColor = Color.White;
                        pgb.SurroundColors = new Color[] { astrPeoplePass[i].color };
                        g.FillEllipse(pgb, posX, posY, actMarkerWidth, actMarkerHeight);
                        pgb.Dispose();
                        gp.Dispose();
                    }
                }
            }
            g.Dispose();
            p.Dispose();
            Bitmap output = new Bitmap(PCPicture, width, height);
            PCPicture.Dispose();
            return output;
        }
    }
}
