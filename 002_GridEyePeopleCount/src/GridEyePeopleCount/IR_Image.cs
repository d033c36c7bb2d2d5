/*
 * Turns one frame of 8x8 sensor temperatures, held in 1/256 °C steps, into a false-colour bitmap.
 * createIRImage asks multipleInterpolation to grow the grid by repeated doubling passes, each
 * taking n samples per axis to 2n-1. Each pass goes through interpolate, which does either plain
 * two-point averaging or a gradient-corrected variant. Each grid value is placed on a 0..50 scale
 * between minTemp and maxTemp, coloured by percentToColor, painted as a solid block, and the
 * result is resized to the requested size, with the raw 8x8 readings optionally written over it as
 * text. minTemp and maxTemp are instance state that automatic range mode overwrites.
 */
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;


namespace GridEyePeopleCount
{
    class IR_Image
    {        
        
        /// <summary>
        /// Grid size for each InterpolationLevel index 0..5. Each entry is 2n-1 of the one before
        /// (8, 15, 29, ...), so (size+1)&gt;&gt;1 gives back the input size of the pass that
        /// produces it. The level cast to int must stay within these six rows.
        /// </summary>
        int[,] interpolationLevelPicSize = new int[6, 2] { { 8, 8 }, { 15, 15 }, { 29, 29 }, { 57, 57 }, { 113, 113 }, { 225, 225 } };

        //class defined tempMin and Max
        public int minTemp = 20;
        /// <summary>
        /// Colour scale bounds in whole °C. With automaticRange these fields are overwritten from
        /// the frame, and a later call without automaticRange keeps using whatever the last
        /// automatic call left here.
        /// </summary>
        public int maxTemp = 32;

        /// <summary>
        /// Returns a new width x height bitmap. The unscaled working bitmap is disposed before
        /// returning and the returned one is not. imageData.g_ashSnrAveTemp must hold at least 64
        /// values in row-major 8x8 order.
        /// </summary>
        public Bitmap createIRImage(GE_Image_Data imageData, InterpolationMethod intMethod, InterpolationLevel intLvl, bool automaticRange, bool showTemperatures, int width, int height)
        {
            int interPicSizeWidth = interpolationLevelPicSize[(int)intLvl, 0];
            int interPicSizeHeight = interpolationLevelPicSize[(int)intLvl, 1];

            
            //bitmap of 296x296 pixel size -> needs to be scalable by (n*8-1) * (n*8-1)  
            int sizeOfOrignalBitmapX = 8 * 37;
            // Each grid value is painted as a block pixelNumberX wide, and the bitmap is trimmed
            // to a whole number of blocks. For 15 samples, 296/15 = 19 and the width becomes 285;
            // for 225 samples each block is one pixel and the width is 225.
            int pixelNumberX = sizeOfOrignalBitmapX / interPicSizeWidth;
            sizeOfOrignalBitmapX = pixelNumberX * interPicSizeWidth;

            int sizeOfOrignalBitmapY = 8 * 37;
            int pixelNumberY = sizeOfOrignalBitmapY / interPicSizeHeight;
            sizeOfOrignalBitmapY = pixelNumberY * interPicSizeHeight;

            //orginal size bitmap
            Bitmap outputInterpolatedbmp = new Bitmap(sizeOfOrignalBitmapX, sizeOfOrignalBitmapY);
            // Sized for the final level; multipleInterpolation writes the whole grid into
            // it.
            short[] interpolatedPixelMatrix = new short[interPicSizeWidth * interPicSizeHeight];

            //filling the orignal size bitmap
            multipleInterpolation(imageData.g_ashSnrAveTemp, intMethod, intLvl, interpolatedPixelMatrix);

            
            
            // Pixels are written between LockBits and UnlockBits, and UnlockBits runs before the
            // bitmap is copied and scaled below.
            lockBitmap.LockBitmap lockbmp = new lockBitmap.LockBitmap(outputInterpolatedbmp);            
            lockbmp.LockBits();
            
            //filling the bitmap pixel by pixel
            for (int i = 0; i < interPicSizeHeight; i++)
            {
                for (int j = 0; j < interPicSizeWidth; j++)
                {
                    Color pixelColor;
                    //calculate temperature in degrees Celsius
                    float temp = interpolatedPixelMatrix[j + i * interPicSizeWidth] / 256f;
                    // This is tested for every pixel but reads only frame-wide values, so each
                    // pass sets the same bounds. maxValue/256 is integer division, which drops the
                    // fraction.
                    if (automaticRange)
                    {
                        maxTemp = imageData.maxValue / 256;
                        minTemp = imageData.minValue / 256;
                        // Both within one whole degree: the scale spans that degree, so the step
                        // below is not 0.
                        if (maxTemp == minTemp)
                            maxTemp++;
                    }                    
                    // The range is split into 50 steps, so percentColorTemp is 0 at minTemp and 50
                    // at maxTemp, rounded by the +0.5. Example with 20 and 32: the step is 12/50 =
                    // 0.24, and a pixel at 26 °C gives 6/0.24 + 0.5 = 25.5, truncated to 25.
                    // Temperatures outside the range give values below 0 or above 50, which
                    // percentToColor turns into pure blue or pure red.
                    int tempDiff = (maxTemp - minTemp);
                    float percentStepTemp = tempDiff /(100f / 2f);
                    float colorTempdif = temp - minTemp;
                    int percentColorTemp = (int)((colorTempdif / percentStepTemp) + 0.5f);

                    //get pixel color
                    pixelColor = percentToColor(percentColorTemp);
                    
                    //fill the bitmap block belonging to this pixel
                    for (int k = pixelNumberY - 1; k >= 0; k--)
			        {
				        // The block for grid cell (j, i) spans x from j*pixelNumberX to
				        // j*pixelNumberX + pixelNumberX - 1, and likewise in y. Blocks do not
				        // overlap, so the loop direction does not matter.
				        for (int l = pixelNumberX - 1; l >= 0; l--)
				        {
					        lockbmp.SetPixel(j * pixelNumberX + l, i * pixelNumberY + k, pixelColor);
				        }
			        }
                }
            }
            

            lockbmp.UnlockBits();

            //scaling the output bitmap
            Bitmap ScaledOutputInterpolatedbmp = new Bitmap(outputInterpolatedbmp, width, height);
            // The resized copy holds its own pixels, so the working bitmap can be released here.
            outputInterpolatedbmp.Dispose();

            
            // Text goes onto the scaled bitmap after resizing, so it is not stretched along with
            // the colour blocks. g is disposed at the end whether or not text is drawn.
            Graphics g = Graphics.FromImage(ScaledOutputInterpolatedbmp);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;

            //print temperature values on picture
            if (showTemperatures) 
            {
                // One text cell per raw sensor pixel. Both column and row spacing are derived from
                // width/8, and height is not used here.
                int sizeOfElement = width / 8;

                // The font em-size is a fixed fraction of the cell size, and the same value shifts
                // the text up from the cell's vertical middle. Example: width 400 gives 50-pixel
                // cells and a font size near 9.33.
                float stepSizeY = 0.18666667f * sizeOfElement;
                Font font = new Font("Tahoma", stepSizeY);

                for (int i = 0; i < 8; i++)
                {
                    for (int j = 0; j < 8; j++)
                    {
                        //calculate temperature in degrees Celsius
                        float temp = imageData.g_ashSnrAveTemp[j + i * 8] / 256f;
                        // Labels show the raw 8x8 readings, not interpolated values, formatted
                        // with two decimals. The y offset sizeOfElement/2 uses integer division.
                        g.DrawString(temp.ToString("N2"), font, System.Drawing.Brushes.Black, j*sizeOfElement, i*sizeOfElement + (sizeOfElement/2 - stepSizeY));
                    }
                }
                font.Dispose();
            }
            
            g.Dispose();
            return ScaledOutputInterpolatedbmp;
        }

        /// <summary>
        /// Averages two samples with an arithmetic right shift, which rounds toward negative
        /// infinity: (3+4)&gt;&gt;1 = 3 but (-3-4)&gt;&gt;1 = -4. The sum is formed as int, so
        /// adding two shorts cannot overflow before the shift.
        /// </summary>
        private short twoPointInterpolation(int val1, int val2)
        {
            //shift right = +val1+val2/2
            return (short)((val1 + val2) >> 1);
        }
        
        /// <summary>
        /// Doubles an inArraySizeX x inArraySizeY grid into a (2X-1) x (2Y-1) grid in outArray,
        /// stored row-major with row width 2X-1. The first pass fills only the even output rows.
        /// The second pass reads those even rows and fills each odd row between them, so it must
        /// run after the first. outArray needs at least (2X-1)*(2Y-1) entries.
        /// </summary>
        internal void bilinearInterpolation(short[] inArray, int inArraySizeX, int inArraySizeY, short[] outArray)
        {            
            int x = 0;
            int y = 0;
            // 1. x-Richtung
            for(y=0;y<inArraySizeY;y++)
	        {
		        // Even columns copy source samples and odd columns average their two neighbours.
		        // The loop stops one short, leaving x = inArraySizeX-1 for the final copy after
		        // it. Example: the row 10, 20, 30 becomes 10, 15, 20, 25, 30.
		        for(x=0;x<inArraySizeX-1;x++)
		        {
			        // original pixel kopieren
			        outArray[y * 2 * (inArraySizeX*2-1) + x*2] = inArray[y * inArraySizeX+x];
			        // 2-Punkt-Interpolation der fehlenden Pixel
			        outArray[y * 2 * (inArraySizeX*2-1) + x * 2 + 1] = twoPointInterpolation(inArray[y * inArraySizeX + x], inArray[y * inArraySizeX + x+1]);
		        }
		        // original pixel kopieren (x-1)
		        outArray[y * 2 * (inArraySizeX*2-1) + x * 2] = inArray[y * inArraySizeX+x];
	        }
	
	        // 2. y-Richtung
	        for(y=0;y<inArraySizeY-1;y++)
	        {
		        // Runs over all 2X-1 columns, including the odd ones the first pass interpolated,
		        // so every odd-row value is the average of the filled values directly above and
		        // below it.
		        for(x=0;x<inArraySizeX*2-1;x++)
		        {
			        // 2-Punkt-Interpolation der fehlenden Pixel
			        outArray[y * 2 * (inArraySizeX*2-1) + (inArraySizeX*2-1) + x] = twoPointInterpolation(outArray[y * 2 * (inArraySizeX*2-1) +x], outArray[y * 2 * (inArraySizeX*2-1) + 2 * (inArraySizeX*2-1) + x]);
		        }
	        }
	        
        }

        /// <summary>
        /// Uses the same layout and two-pass order as bilinearInterpolation, but each new midpoint
        /// is the floor average of its two neighbours after each is nudged by SmoothCoeff times
        /// half a sum or difference of nearby gradients. The first and last segment of a line drop
        /// the correction on their outer end. The first segment reads the sample two ahead, so each
        /// line needs at least three samples; the sizes passed here are 8 and up. Float products
        /// are cast back to short, truncating toward zero.
        /// </summary>
        private void bAMG_PUB_IMG_SpecialInterpolationSQ15(short[] inArray, int inArraySizeX, int inArraySizeY, short[] outArray)
        {
            int x = 0;
            int y = 0;
            
            short midGradXCurr = 0;
            short midGradXNext = 0;

            short midGradYCurr = 0;
            short midGradYNext = 0;

            short midValX = 0;
            short midValY = 0;

            short gradPerpCurr2 = 0;
            short gradPerpNext2 = 0;

            
            // Weight of the gradient correction. At 0, every midpoint would reduce to the plain
            // floor average of its two neighbours.
            float SmoothCoeff = 0.35f;
	


            // x-direction
	        for (y=0; y < inArraySizeY; y++)
	        {
		        // Trace on the row 0, 256, 512, 768 at x = 1. The left term is 256 +
		        // (short)(0.35*256) = 345. The right term is 512 + 0, since both gradients are
		        // 256. The midpoint is (345+512)>>1 = 428, where bilinearInterpolation gives 384.
		        for (x=0; x<inArraySizeX-1; x++)
		        {
			        outArray[y * 2 * (inArraySizeX * 2-1) + x * 2] = inArray[y * inArraySizeX + x]; 
			
                    //begin of line
			        if (x == 0)
			        {
				        // Start of a line: there is no sample to the left, so the left endpoint is
				        // used uncorrected.
				        gradPerpCurr2 = 0; 
				        midValX = (short)(inArray[y * inArraySizeX + x] + gradPerpCurr2);
                        midGradXCurr = (short)(inArray[y * inArraySizeX + x + 1] - inArray[y * inArraySizeX + x]);
				        midGradXNext = (short)(inArray[y * inArraySizeX + x + 2] - inArray[y * inArraySizeX + x + 1]);
				        gradPerpCurr2 = (short)(SmoothCoeff * ((midGradXCurr - midGradXNext)>>1));
				        gradPerpNext2 = (short)(inArray[y * inArraySizeX + x + 1] + gradPerpCurr2);
				        outArray[y * 2 * (inArraySizeX*2-1) + x * 2 + 1] = (short)((midValX + gradPerpNext2)>>1);
			        }
			        //end of line
			        else if (x == (inArraySizeX-2))
			        {
				
                        // End of a line: the left term uses both gradients around x, and the right
                        // endpoint stays uncorrected because there is no sample at x+2.
                        midGradXCurr = (short)(inArray[y * inArraySizeX + x] - inArray[y * inArraySizeX + x - 1]);
                        midGradXNext = (short)(inArray[y * inArraySizeX + x + 1] - inArray[y * inArraySizeX + x]);
				        gradPerpCurr2 = (short)(SmoothCoeff * ((midGradXCurr + midGradXNext)>>1));
                        midValX = (short)(inArray[y * inArraySizeX + x] + gradPerpCurr2);
				        gradPerpNext2 = 0;
				        gradPerpNext2 = (short)(inArray[y * inArraySizeX + x + 1] + gradPerpNext2);
				        outArray[y * 2 * (inArraySizeX*2-1) + x * 2 + 1] = (short)((midValX + gradPerpNext2)>>1);
			        }
			        //middle of line
			        else
			        {
                        midGradXCurr = (short)(inArray[y * inArraySizeX + x] - inArray[y * inArraySizeX + x - 1]);
                        midGradXNext = (short)(inArray[y * inArraySizeX + x + 1] - inArray[y * inArraySizeX + x]);
				        gradPerpCurr2 = (short)(SmoothCoeff * ((midGradXCurr + midGradXNext)>>1));
                        midValX = (short)(inArray[y * inArraySizeX + x] + gradPerpCurr2);
				        // The gradient from x to x+1 is reused as the current one for the right
				        // endpoint's correction, which compares it with the gradient from x+1 to
				        // x+2.
				        midGradXCurr = midGradXNext;
                        midGradXNext = (short)(inArray[y * inArraySizeX + x + 2] - inArray[y * inArraySizeX + x + 1]);
				        gradPerpCurr2 = (short)(SmoothCoeff * ((midGradXCurr - midGradXNext)>>1));
                        gradPerpNext2 = (short)(inArray[y * inArraySizeX + x + 1] + gradPerpCurr2);
                        outArray[y * 2 * (inArraySizeX * 2 - 1) + x * 2 + 1] = (short)((midValX + gradPerpNext2)>>1);
			        }
		        }
                // After the loop, x equals inArraySizeX-1, so this copies the last source sample
                // of the row.
                outArray[y * 2 * (inArraySizeX * 2 - 1) + x * 2] = inArray[y * inArraySizeX + x];
	        }
	
            // y-direction
	        for (y=0; y < inArraySizeY - 1; y++)
	        {    
                // With W = 2*inArraySizeX-1, y*2*W is even output row 2y, adding W gives the odd
                // row 2y+1 being written, and (y+1)*2*W is row 2y+2. Only even rows are read, so
                // writing odd rows in place does not disturb later reads.
                for (x = 0; x < inArraySizeX * 2 - 1; x++)
		        {	
			        //begin of line
			        if (y == 0)
			        {	
				        // First odd row: there is no even row above, so the upper value gets no
				        // correction.
				        gradPerpCurr2 = 0; 
				        midValY = (short)(outArray[y * 2 * (inArraySizeX * 2 - 1) + x] + gradPerpCurr2);
				        // The gradients of the first two row pairs, as at the start of the x pass.
				        midGradYCurr =  (short)(outArray[(y + 1) * 2 * (inArraySizeX * 2 - 1) + x] - outArray[y * 2 * (inArraySizeX * 2 - 1) + x]);
				        midGradYNext =  (short)(outArray[(y + 2) * 2 * (inArraySizeX * 2 - 1) + x] - outArray[(y + 1) * 2 * (inArraySizeX * 2 - 1) + x]);
				        gradPerpCurr2 = (short)(SmoothCoeff * ((midGradYCurr - midGradYNext)>>1));
				        gradPerpNext2 = (short)(outArray[(y + 1) * 2 * (inArraySizeX * 2 - 1) + x] + gradPerpCurr2);
                        outArray[y * 2 * (inArraySizeX * 2 - 1) + (inArraySizeX * 2 - 1) + x] = (short)((midValY + gradPerpNext2) >> 1);
			        }
			        //end of line
			        else if (y == (inArraySizeY - 2))
			        {	
				        // Last odd row: the upper value is corrected from the gradients on both
				        // sides of row 2y, and the lower row, the grid's last, stays uncorrected.
				        midGradYCurr = (short)(outArray[y * 2 * (inArraySizeX * 2 - 1) + x] - outArray[(y - 1) * 2 * (inArraySizeX * 2 - 1) + x]);
				        midGradYNext =  (short)(outArray[(y + 1) * 2 * (inArraySizeX * 2 - 1) + x] - outArray[y * 2 * (inArraySizeX * 2 - 1) + x]);
				        gradPerpCurr2 = (short)(SmoothCoeff * ((midGradYCurr + midGradYNext)>>1));
				        midValY = (short)(outArray[y * 2 * (inArraySizeX * 2 - 1) + x] + gradPerpCurr2);
				        gradPerpNext2 = 0;
				        gradPerpNext2 = (short)(outArray[(y + 1) * 2 * (inArraySizeX * 2 - 1) + x] + gradPerpNext2);
                        outArray[y * 2 * (inArraySizeX * 2 - 1) + (inArraySizeX * 2 - 1) + x] = (short)((midValY + gradPerpNext2) >> 1);
			        }
			        //middle of line
			        else
			        {
				        midGradYCurr = (short)(outArray[y * 2 * (inArraySizeX * 2 - 1) + x] - outArray[(y - 1) * 2 * (inArraySizeX * 2 - 1) + x]);
				        midGradYNext =  (short)(outArray[(y + 1) * 2 * (inArraySizeX * 2 - 1) + x] - outArray[y * 2 * (inArraySizeX * 2 - 1) + x]);
				        gradPerpCurr2 = (short)(SmoothCoeff * ((midGradYCurr + midGradYNext)>>1));
				        midValY = (short)(outArray[y * 2 * (inArraySizeX * 2 - 1) + x] + gradPerpCurr2);
				        // The next gradient of this pair becomes the current one for the lower
				        // endpoint's correction, as in the x pass.
				        midGradYCurr = midGradYNext;
				        midGradYNext =  (short)(outArray[(y + 2) * 2 * (inArraySizeX * 2 - 1) + x] - outArray[(y + 1) * 2 * (inArraySizeX * 2 - 1) + x]);
				        gradPerpCurr2 = (short)(SmoothCoeff * ((midGradYCurr - midGradYNext)>>1));
				        gradPerpNext2 = (short)(outArray[(y + 1) * 2 * (inArraySizeX * 2 - 1) + x] + gradPerpCurr2);
                        outArray[y * 2 * (inArraySizeX * 2 - 1) + (inArraySizeX * 2 - 1) + x] = (short)((midValY + gradPerpNext2) >> 1);
			        }
                }
            }    
        }

        /// <summary>
        /// Runs one doubling pass with the chosen method. A method value matching neither case
        /// leaves outArray as it was.
        /// </summary>
        private void interpolate(short[] inArray, int inArraySizeX, int inArraySizeY, InterpolationMethod intMethod , short[] outArray)
        {
            switch (intMethod)
            {
                case InterpolationMethod.Linear:
                    bilinearInterpolation(inArray, inArraySizeX, inArraySizeY, outArray);
                    break;
                case InterpolationMethod.Tangetial:
                    bAMG_PUB_IMG_SpecialInterpolationSQ15(inArray, inArraySizeX, inArraySizeY, outArray);
                    break;
            }

        }

        /// <summary>
        /// Builds the final grid by chaining doubling passes from the 8x8 input: level k runs k
        /// passes, 8→15→29→57→113→225. Each intermediate result goes into a fresh array sized from
        /// the table, and the last pass writes into outArray, which must already be sized for the
        /// chosen level. Example lvl2: 8x8 becomes a 15x15 array, which then becomes 29x29 in
        /// outArray.
        /// </summary>
        private void multipleInterpolation(short[] inArray, InterpolationMethod intMethod , InterpolationLevel interpolationLevel, short[] outArray)
        {
            //assuming, that input is 8x8
            int inputPixelAmountX = 8;
            int inputPixelAmountY = 8;

            switch (interpolationLevel)
            {
                // No interpolation: the 64 input values are copied unchanged, so outArray holds
                // the 8x8 grid.
                case InterpolationLevel.None:
                    for (int i = 0; i < 64; i++)
                    {
                        outArray[i] = inArray[i];
                    }
                    break;
                // One pass: the table gives 15, and (15+1)>>1 = 8 is the input size handed to
                // interpolate.
                case InterpolationLevel.lvl1:
                    //get resolution
                    inputPixelAmountX = interpolationLevelPicSize[(int)interpolationLevel,0];
                    inputPixelAmountY = interpolationLevelPicSize[(int)interpolationLevel,1];
                    //calculate interpolated picture
                    interpolate(inArray, (inputPixelAmountX + 1) >> 1, (inputPixelAmountY + 1) >> 1, intMethod, outArray);
                break;

                // Each higher level repeats this pattern with one more intermediate array, reading
                // successive table rows and halving each back to its input size.
                case InterpolationLevel.lvl2:
                    //get resolution
                    inputPixelAmountX = interpolationLevelPicSize[1, 0];
                    inputPixelAmountY = interpolationLevelPicSize[1, 1];
                    // init()
                    short[] interpolatedPixelMatrixLvl2 = new short[inputPixelAmountX * inputPixelAmountY];
                    //calculate intermediate level
                    interpolate(inArray, (inputPixelAmountX + 1) >> 1, (inputPixelAmountY + 1) >> 1,intMethod, interpolatedPixelMatrixLvl2);
                    //get next resolution
                    inputPixelAmountX = interpolationLevelPicSize[2, 0];
                    inputPixelAmountY = interpolationLevelPicSize[2, 1];
                    //calculate final interpolated picture
                    interpolate(interpolatedPixelMatrixLvl2, (inputPixelAmountX + 1) >> 1, (inputPixelAmountY + 1) >> 1,intMethod, outArray);
                break;

                case InterpolationLevel.lvl3:
                    //get resolution
                    inputPixelAmountX = interpolationLevelPicSize[1, 0];
                    inputPixelAmountY = interpolationLevelPicSize[1, 1];
                    // init()
                    short[] interpolatedPixelMatrixLvl3_1 = new short[inputPixelAmountX * inputPixelAmountY];
                    //calculate intermediate level
                    interpolate(inArray, (inputPixelAmountX + 1) >> 1, (inputPixelAmountY + 1) >> 1, intMethod, interpolatedPixelMatrixLvl3_1);
                    //get next resolution
                    inputPixelAmountX = interpolationLevelPicSize[2, 0];
                    inputPixelAmountY = interpolationLevelPicSize[2, 1];
                    // init()
                    short[] interpolatedPixelMatrixLvl3_2 = new short[inputPixelAmountX * inputPixelAmountY];
                    //calculate bigger intermediate level
                    interpolate(interpolatedPixelMatrixLvl3_1, (inputPixelAmountX + 1) >> 1, (inputPixelAmountY + 1) >> 1, intMethod, interpolatedPixelMatrixLvl3_2);
                    //get next resolution
                    inputPixelAmountX = interpolationLevelPicSize[3, 0];
                    inputPixelAmountY = interpolationLevelPicSize[3, 1];
                    //calculate final interpolated picture
                    interpolate(interpolatedPixelMatrixLvl3_2, (inputPixelAmountX + 1) >> 1, (inputPixelAmountY + 1) >> 1, intMethod, outArray);
                break;

                case InterpolationLevel.lvl4:
                    //get resolution
                    inputPixelAmountX = interpolationLevelPicSize[1, 0];
                    inputPixelAmountY = interpolationLevelPicSize[1, 1];
                    // init()
                    short[] interpolatedPixelMatrixLvl4_1 = new short[inputPixelAmountX * inputPixelAmountY];
                    //calculate intermediate level
                    interpolate(inArray, (inputPixelAmountX + 1) >> 1, (inputPixelAmountY + 1) >> 1, intMethod, interpolatedPixelMatrixLvl4_1);
                    //get next resolution
                    inputPixelAmountX = interpolationLevelPicSize[2, 0];
                    inputPixelAmountY = interpolationLevelPicSize[2, 1];
                    // init()
                    short[] interpolatedPixelMatrixLvl4_2 = new short[inputPixelAmountX * inputPixelAmountY];
                    //calculate bigger intermediate level
                    interpolate(interpolatedPixelMatrixLvl4_1, (inputPixelAmountX + 1) >> 1, (inputPixelAmountY + 1) >> 1, intMethod, interpolatedPixelMatrixLvl4_2);
                    //get next resolution
                    inputPixelAmountX = interpolationLevelPicSize[3, 0];
                    inputPixelAmountY = interpolationLevelPicSize[3, 1];
                    // init()
                    short[] interpolatedPixelMatrixLvl4_3 = new short[inputPixelAmountX * inputPixelAmountY];
                    //calculate bigger intermediate level
                    interpolate(interpolatedPixelMatrixLvl4_2, (inputPixelAmountX + 1) >> 1, (inputPixelAmountY + 1) >> 1, intMethod, interpolatedPixelMatrixLvl4_3);
                    //get next resolution
                    inputPixelAmountX = interpolationLevelPicSize[4, 0];
                    inputPixelAmountY = interpolationLevelPicSize[4, 1];
                    //calculate final interpolated picture
                    interpolate(interpolatedPixelMatrixLvl4_3, (inputPixelAmountX + 1) >> 1, (inputPixelAmountY + 1) >> 1, intMethod, outArray);
                break;

                case InterpolationLevel.lvl5:
                    //get resolution
                    inputPixelAmountX = interpolationLevelPicSize[1, 0];
                    inputPixelAmountY = interpolationLevelPicSize[1, 1];
                    // init()
                    short[] interpolatedPixelMatrixLvl5_1 = new short[inputPixelAmountX * inputPixelAmountY];
                    //calculate intermediate level
                    interpolate(inArray, (inputPixelAmountX + 1) >> 1, (inputPixelAmountY + 1) >> 1, intMethod, interpolatedPixelMatrixLvl5_1);
                    //get next resolution
                    inputPixelAmountX = interpolationLevelPicSize[2, 0];
                    inputPixelAmountY = interpolationLevelPicSize[2, 1];
                    // init()
                    short[] interpolatedPixelMatrixLvl5_2 = new short[inputPixelAmountX * inputPixelAmountY];
                    //calculate bigger intermediate level
                    interpolate(interpolatedPixelMatrixLvl5_1, (inputPixelAmountX + 1) >> 1, (inputPixelAmountY + 1) >> 1, intMethod, interpolatedPixelMatrixLvl5_2);
                    //get next resolution
                    inputPixelAmountX = interpolationLevelPicSize[3, 0];
                    inputPixelAmountY = interpolationLevelPicSize[3, 1];
                    // init()
                    short[] interpolatedPixelMatrixLvl5_3 = new short[inputPixelAmountX * inputPixelAmountY];
                    //calculate bigger intermediate level
                    interpolate(interpolatedPixelMatrixLvl5_2, (inputPixelAmountX + 1) >> 1, (inputPixelAmountY + 1) >> 1, intMethod, interpolatedPixelMatrixLvl5_3);
                    //get next resolution
                    inputPixelAmountX = interpolationLevelPicSize[4, 0];
                    inputPixelAmountY = interpolationLevelPicSize[4, 1];
                    // init()
                    short[] interpolatedPixelMatrixLvl5_4 = new short[inputPixelAmountX * inputPixelAmountY];
                    //calculate bigger intermediate level
                    interpolate(interpolatedPixelMatrixLvl5_3, (inputPixelAmountX + 1) >> 1, (inputPixelAmountY + 1) >> 1, intMethod, interpolatedPixelMatrixLvl5_4);
                    //get next resolution
                    inputPixelAmountX = interpolationLevelPicSize[5, 0];
                    inputPixelAmountY = interpolationLevelPicSize[5, 1];
                    //calculate final interpolated picture
                    interpolate(interpolatedPixelMatrixLvl5_4, (inputPixelAmountX + 1) >> 1, (inputPixelAmountY + 1) >> 1, intMethod, outArray);
                break;
            }
        }

        /// <summary>
        /// Maps 0..50 onto a blue-green-red ramp; below 0 gives pure blue and above 50 pure red.
        /// Under 25, green rises while blue falls, from (0,0,255) at 0 to (0,122,132) at 24. From
        /// 25, red rises while green falls, from (127,127,0) at 25 to (255,0,0) at 50.
        /// </summary>
        private Color percentToColor(int Value)
        {
            if (Value < 0) { return Color.Blue; }
            if (Value > 50) { return Color.Red; }

            int r=0,g=0,b=0;
            if (Value < 25)
            {
                r = 0;
                g = (255 * Value) / 50;
                b = (255 * (50 - Value)) / 50;
            }
            else
            {
                r = (255 * Value) / 50;
                g = (255 * (50 - Value)) / 50;
                b = 0;
            }

            return Color.FromArgb(r, g, b);
        }

    }
}
