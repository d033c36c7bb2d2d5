/*
 * Counts people crossing up to three line segments, using tracked positions from either a top view
 * (2-D points) or a side view (X only, treated as lying at Y = 0). For a person not yet marked as
 * counted, each countPeople call intersects that person's step from old to current position with
 * each line. The sign of the intersection determinant picks which of the two counters is
 * incremented. The person is then marked counted and given the opposite direction. While marked,
 * each later call finds the nearest line the person projects onto, and once that squared distance
 * reaches a threshold, the side the person is on can increment the other counter before the mark
 * is cleared. ucNumberOfLines starts at 0, so no line is tested until bAMG_PUB_PC_SetCountlines
 * accepts at least one.
 */
using System.Linq;
using System.Windows.Forms;


namespace GridEyePeopleCount
{   
    /// <summary>
    /// Counts crossings of up to three counting lines by tracked people. counterValues holds two
    /// totals, indexed by direction, and only the first ucNumberOfLines entries of
    /// countingLines are used.
    /// </summary>
    public class GE_People_Counter
    {
        public short[] counterValues = { 0, 0 };
        /// <summary>
        /// bAMG_PUB_PC_SetCountlines fills these entries in place, so entries at or above
        /// ucNumberOfLines can still hold lines from an earlier call; every loop stops at
        /// ucNumberOfLines and ignores them.
        /// </summary>
        public Line[] countingLines = { new Line(), new Line(), new Line() };
        public byte ucNumberOfLines = 0;

        /// <summary>
        /// Both arrays are replaced rather than cleared, so any reference taken earlier to
        /// counterValues or countingLines keeps the old values.
        /// </summary>
        public void reset()
        {
            counterValues = new short[2];
            countingLines = new Line[] { new Line(), new Line(), new Line() };
            ucNumberOfLines = 0;
        }
        /// <summary>
        /// Top-view pass. It reads usActPos and usOldPos, and it writes counted and direction back
        /// into the caller's array elements.
        /// </summary>
        public void countPeople(PeoplePass.PeoplePassTopView[] g_astrPeoplePass)
        {
            long[] parametricLineInfo = new long[3], sideVectorInfo = new long[3], determinant = new long[3];
            long[] intersectionPoint = { 0, 0 };

            short i = 0, j = 0;
            short lineRightPointX;
            short lineUpPointY;
            short lineLeftPointX;
            short lineDownPointY;

            short sideVectorRightPointX;
            short sideVectorUpPointY;
            short sideVectorLeftPointX;
            short sideVectorDownPointY;

            long distancePowerOfTwo;
            long vertexToLineDistanceVectorX = 0;


            // Exactly 16 slots are scanned, so the array needs at least 16 elements or indexing
            // throws IndexOutOfRangeException.
            for (i = 0; i < 16; i++) //index pointing to current tracked person
            {
                // Both values are reset per person, so the nearest line and its side are never
                // carried over from the previous person.
                ulong currentSmallestDistance = ulong.MaxValue;
                vertexToLineDistanceVectorX = 0;

                if (g_astrPeoplePass[i].ucID != 0 && g_astrPeoplePass[i].bValidPerson) //there is a person
                {
                    // A person already counted runs the hysteresis check below and cannot be
                    // counted again until the mark is cleared.
                    if (g_astrPeoplePass[i].counted)
                    {
                        for (j = 0; j < ucNumberOfLines; j++) //index pointing to all posible counting lines.
                        {
                            //compute distance from point to segment line
                            //   P2            P = Pa + u*(Pb - Pa)
                            //   |\            Pa = CounterLine_start  Pb = CounterLine_end  P = PopleLastPos
                            //   | \ P         P2 = PeopleActPos
                            //   |  \
                            //   |   \
                            //  Pa^--_\P3      
                            //    \  | \ Pb
                            //     \  - |
                            //      \   |
                            //       \  V
                            //        _\| 
                            //       P1
                            long ActPositionRelativeToStartPointX = g_astrPeoplePass[i].usActPos.X - countingLines[j].start.X;
                            long ActPositionRelativeToStartPointY = g_astrPeoplePass[i].usActPos.Y - countingLines[j].start.Y;
                            long countingLine_StartEndVectorX = countingLines[j].end.X - countingLines[j].start.X;
                            long countingLine_StartEndVectorY = countingLines[j].end.Y - countingLines[j].start.Y;
                            long vectorProduct = ActPositionRelativeToStartPointX * countingLine_StartEndVectorX + ActPositionRelativeToStartPointY * countingLine_StartEndVectorY;
                            long countingLineLengthPowerOfTwo = countingLine_StartEndVectorX *countingLine_StartEndVectorX + countingLine_StartEndVectorY *countingLine_StartEndVectorY;
                            // u is the projection of the current position onto the line, as a
                            // fraction of its length. Example: line (0,0) to (10,0) and person at
                            // (4,3) give a dot product of 40 and a squared length of 100, so u is
                            // 0.4. Lines stored by bAMG_PUB_PC_SetCountlines have distinct
                            // endpoints, so their squared length is nonzero.
                            float u = (float)vectorProduct / (float)countingLineLengthPowerOfTwo;

                            //check if perpendicular intersect point not on countingLineSegment
                            long P3_x, P3_y, P3_SubstractionX, P3_SubstractionY, crossProduct;
                            
                            // Only lines whose perpendicular foot falls on the segment take part
                            // in the nearest-line search. u equal to 0, which is the start point
                            // itself, is excluded.
                            if (u > 0 && u <= 1)
                            {
                                // The foot is truncated to whole units. In the example, P3 = (4,0)
                                // and the squared distance is 9.
                                P3_x = (long)(countingLines[j].start.X + u * countingLine_StartEndVectorX);
                                P3_y = (long)(countingLines[j].start.Y + u * countingLine_StartEndVectorY);

                                P3_SubstractionX = g_astrPeoplePass[i].usActPos.X - P3_x;
                                P3_SubstractionY = g_astrPeoplePass[i].usActPos.Y - P3_y;

                                distancePowerOfTwo = P3_SubstractionX * P3_SubstractionX + P3_SubstractionY * P3_SubstractionY;

                                // The sign of the cross product tells which side of the line the
                                // person stands on. In the example, 4*0 - 3*10 = -30, which is
                                // negative.
                                crossProduct = ActPositionRelativeToStartPointX * countingLine_StartEndVectorY - ActPositionRelativeToStartPointY * countingLine_StartEndVectorX;

                                // The comparison is strict, so on equal distances the earlier line
                                // keeps its side.
                                if ((ulong)distancePowerOfTwo < currentSmallestDistance)
                                {
                                    currentSmallestDistance = (ulong)distancePowerOfTwo;
                                    vertexToLineDistanceVectorX = crossProduct;
                                }
                            }
                        }
                    
                        // The threshold is on the squared distance. If no line had u in (0,1], the
                        // distance stays at ulong.MaxValue and the side stays 0, so this block
                        // runs and reaches the final else branch, which clears the mark without
                        // counting.
                        if (currentSmallestDistance >=0x186a0)
                        {
                            
                            // direction holds the opposite of the counter bumped at the crossing.
                            // If the person is on the side matching that stored direction, the
                            // other counter is incremented now.
                            if ((vertexToLineDistanceVectorX > 0) && (g_astrPeoplePass[i].direction == direction.exit))
                            {
                                counterValues[direction.exit]++;
                                g_astrPeoplePass[i].counted = false;
                            }
                            else if ((vertexToLineDistanceVectorX < 0) && (g_astrPeoplePass[i].direction == direction.enter))
                            {
                                counterValues[direction.enter]++;
                                g_astrPeoplePass[i].counted = false;
                            }
                            else
                            {
                                // On any other side or direction combination, only the mark is
                                // cleared, so the next step is tested for a fresh crossing.
                                g_astrPeoplePass[i].counted = false;
                            }
                        }
                    }
                    else
                    {
                        // Crossing test for a person not yet counted: intersect the infinite line
                        // through the segment with the line through the person's step.
                        for (j = 0; j < ucNumberOfLines; j++) //index pointing to all posible counting lines.
                        {
                            // Bounding box of the segment. An intersection inside it lies on the
                            // segment, because the point is already on the line.
                            lineRightPointX = (short)((countingLines[j].start.X < countingLines[j].end.X) ? countingLines[j].end.X : countingLines[j].start.X);
                            lineUpPointY = (short)((countingLines[j].start.Y < countingLines[j].end.Y) ? countingLines[j].end.Y : countingLines[j].start.Y);
                            lineLeftPointX = (short)((countingLines[j].start.X < countingLines[j].end.X) ? countingLines[j].start.X : countingLines[j].end.X);
                            lineDownPointY = (short)((countingLines[j].start.Y < countingLines[j].end.Y) ? countingLines[j].start.Y : countingLines[j].end.Y);

                            // Homogeneous line coefficients: the cross product of (X1,Y1,1) and
                            // (X2,Y2,1). Example: the segment (0,0) to (0,10) gives (-10, 0, 0).
                            parametricLineInfo[0] = countingLines[j].start.Y - countingLines[j].end.Y; //Y1-Y2
                            parametricLineInfo[1] = countingLines[j].end.X - countingLines[j].start.X; //X2-X1
                            parametricLineInfo[2] = countingLines[j].start.X * countingLines[j].end.Y - countingLines[j].start.Y * countingLines[j].end.X; //X1 * Y2 - Y1 * X2

                            // The same construction for the line through the current and old
                            // positions. Example: old (-2,5) and current (3,5) give (0, -5, 25).
                            sideVectorInfo[0] = g_astrPeoplePass[i].usActPos.Y - g_astrPeoplePass[i].usOldPos.Y;
                            sideVectorInfo[1] = g_astrPeoplePass[i].usOldPos.X - g_astrPeoplePass[i].usActPos.X;
                            sideVectorInfo[2] = g_astrPeoplePass[i].usActPos.X * g_astrPeoplePass[i].usOldPos.Y - g_astrPeoplePass[i].usActPos.Y * g_astrPeoplePass[i].usOldPos.X;

                            // The cross product of the two lines is their intersection in
                            // homogeneous form. determinant[2] is zero when the lines are
                            // parallel. Example: (0, 250, 50).
                            determinant[0] = parametricLineInfo[1] * sideVectorInfo[2] - parametricLineInfo[2] * sideVectorInfo[1];
                            determinant[1] = parametricLineInfo[2] * sideVectorInfo[0] - parametricLineInfo[0] * sideVectorInfo[2];
                            determinant[2] = parametricLineInfo[0] * sideVectorInfo[1] - parametricLineInfo[1] * sideVectorInfo[0];

                            // Dividing by determinant[2] gives Cartesian coordinates, truncated
                            // toward zero. In the example the result is (0,5).
                            intersectionPoint[0] = (long)((double)determinant[0] / (double)determinant[2]);
                            intersectionPoint[1] = (long)((double)determinant[1] / (double)determinant[2]);

                            // (0,5) lies inside the segment box, x 0..0 and y 0..10, and inside
                            // the step box, x -2..3 and y 5..5, so the step crosses the segment.
                            if (intersectionPoint[0] >= lineLeftPointX && intersectionPoint[0] <= lineRightPointX && intersectionPoint[1] >= lineDownPointY && intersectionPoint[1] <= lineUpPointY)
                            {
                                sideVectorRightPointX = (short)((g_astrPeoplePass[i].usActPos.X < g_astrPeoplePass[i].usOldPos.X) ? g_astrPeoplePass[i].usOldPos.X : g_astrPeoplePass[i].usActPos.X);
                                sideVectorUpPointY = (short)((g_astrPeoplePass[i].usActPos.Y < g_astrPeoplePass[i].usOldPos.Y) ? g_astrPeoplePass[i].usOldPos.Y : g_astrPeoplePass[i].usActPos.Y);
                                sideVectorLeftPointX = (short)((g_astrPeoplePass[i].usActPos.X < g_astrPeoplePass[i].usOldPos.X) ? g_astrPeoplePass[i].usActPos.X : g_astrPeoplePass[i].usOldPos.X);
                                sideVectorDownPointY = (short)((g_astrPeoplePass[i].usActPos.Y < g_astrPeoplePass[i].usOldPos.Y) ? g_astrPeoplePass[i].usActPos.Y : g_astrPeoplePass[i].usOldPos.Y);

                                if (intersectionPoint[0] >= sideVectorLeftPointX && intersectionPoint[0] <= sideVectorRightPointX && intersectionPoint[1] >= sideVectorDownPointY && intersectionPoint[1] <= sideVectorUpPointY)
                                {
                                    // The sign of determinant[2] gives the crossing direction. In
                                    // the example it is 50, so exit is incremented. The reverse
                                    // step, from old (3,5) to current (-2,5), gives -50 and
                                    // increments enter.
                                    if (determinant[2] < 0)
                                    {
                                        counterValues[direction.enter]++;
                                        // Setting counted sends this person through the hysteresis
                                        // branch on later calls. The loop over the remaining lines
                                        // still runs, so a step that crosses several lines is
                                        // counted for each one.
                                        g_astrPeoplePass[i].counted = true;
                                        g_astrPeoplePass[i].direction = direction.exit;
                                    }
                                    else
                                    {
                                        counterValues[direction.exit]++;
                                        g_astrPeoplePass[i].counted = true;
                                        g_astrPeoplePass[i].direction = direction.enter;
                                    }                                  
                                }
                            }   
                        }
                    }
                }
            }     
        }
        
        /// <summary>
        /// Side-view pass. Each valid, non-new person is dispatched to one of the two private
        /// methods below, which use the fields countingLines and ucNumberOfLines.
        /// </summary>
        public void countPeople(PeoplePass.PeoplePassSideView[] g_astrPeoplePass)
        {
            short i = 0;

            for (i = 0; i < 16; i++) //index pointing to current tracked person
            {
                if (g_astrPeoplePass[i].ucID != 0 && !g_astrPeoplePass[i].bNewPerson) //if current tracked person, and when it's not a new one(to prevent hasty false counting)
                {
                    if (g_astrPeoplePass[i].bCounted) //If this person was counted once, for sure he walks hysteresis path
                    {
                        vPCSV_actualizeCounterWithHysteresis(i, g_astrPeoplePass, ucNumberOfLines, countingLines);
                    }
                    else //if this person was not counted before
                    {
                        vPCSV_actualizeCounter(i, g_astrPeoplePass, ucNumberOfLines, countingLines);
                    }
                }
            }
        }

        /// <summary>
        /// Side-view hysteresis. It runs the same nearest-line search and threshold as the top-view
        /// counted branch, with the person placed at (shActPosX, 0). The parameters shadow the
        /// fields of the same name.
        /// </summary>
        private void vPCSV_actualizeCounterWithHysteresis(short personIndex, PeoplePass.PeoplePassSideView[] g_astrPeoplePass, byte ucNumberOfLines, Line[] strCountline)
        {
            short   ucCounter=0;
            ulong currentSmallestDistance = ulong.MaxValue;


            long distancePowerOfTwo;
            long vertexToLineDistanceVectorX = 0;



            for (ucCounter = 0; ucCounter < ucNumberOfLines; ucCounter++) //index pointing to all defined and valid countlines
            {
                //compute distance from point to segment line
                //   P2            P = Pa + u*(Pb - Pa)
                //   |\            Pa = CounterLine_start  Pb = CounterLine_end  P = PopleLastPos
                //   | \ P         P2 = PeopleActPos
                //   |  \
                //   |   \
                //  Pa^--_\P3      
                //    \  | \ Pb
                //     \  - |
                //      \   |
                //       \  V
                //        _\| 
                //       P1
                long ActPositionRelativeToStartPointX = g_astrPeoplePass[personIndex].shActPosX - strCountline[ucCounter].start.X;
                // The person's Y is taken as 0 here, and again when the distance to the
                // perpendicular foot is measured.
                long ActPositionRelativeToStartPointY = 0 - strCountline[ucCounter].start.Y;
                long countingLine_StartEndVectorX = strCountline[ucCounter].end.X - strCountline[ucCounter].start.X;
                long countingLine_StartEndVectorY = strCountline[ucCounter].end.Y - strCountline[ucCounter].start.Y;
                long vectorProduct = ActPositionRelativeToStartPointX * countingLine_StartEndVectorX + ActPositionRelativeToStartPointY * countingLine_StartEndVectorY;
                long countingLineLengthPowerOfTwo = countingLine_StartEndVectorX * countingLine_StartEndVectorX + countingLine_StartEndVectorY * countingLine_StartEndVectorY;
                float u = (float)vectorProduct / (float)countingLineLengthPowerOfTwo;

                //check if perpendicular intersect point not on countingLineSegment
                long P3_x, P3_y, P3_SubstractionX, P3_SubstractionY, crossProduct;

                if (u > 0 && u <= 1)
                {
                    P3_x = (long)(strCountline[ucCounter].start.X + u * countingLine_StartEndVectorX);
                    P3_y = (long)(strCountline[ucCounter].start.Y + u * countingLine_StartEndVectorY);

                    P3_SubstractionX = g_astrPeoplePass[personIndex].shActPosX - P3_x;
                    P3_SubstractionY = 0 - P3_y;

                    distancePowerOfTwo = P3_SubstractionX * P3_SubstractionX + P3_SubstractionY * P3_SubstractionY;

                    crossProduct = ActPositionRelativeToStartPointX * countingLine_StartEndVectorY - ActPositionRelativeToStartPointY * countingLine_StartEndVectorX;

                    if ((ulong)distancePowerOfTwo < currentSmallestDistance)
                    {
                        currentSmallestDistance = (ulong)distancePowerOfTwo;
                        vertexToLineDistanceVectorX = crossProduct;
                    }
                }
            }

            // When no line had its foot on the segment, the distance stays at ulong.MaxValue and
            // the side at 0, so only the mark is cleared.
            if (currentSmallestDistance >= 0x186a0)
            {
                if ((vertexToLineDistanceVectorX > 0) && (g_astrPeoplePass[personIndex].ucDirection == direction.exit))
                {
                    counterValues[direction.exit]++;
                    g_astrPeoplePass[personIndex].bCounted = false;
                }
                else if ((vertexToLineDistanceVectorX < 0) && (g_astrPeoplePass[personIndex].ucDirection == direction.enter))
                {
                    counterValues[direction.enter]++;
                    g_astrPeoplePass[personIndex].bCounted = false;
                }
                else
                {
                    g_astrPeoplePass[personIndex].bCounted = false;
                }
            }


        }
        /// <summary>
        /// Side view crossing test. The movement is horizontal at Y = 0, so sideVectorInfo has only an
        /// X component. The intersection must have Y equal to 0 and X between the old and new
        /// positions.
        /// </summary>
        private void vPCSV_actualizeCounter(short personIndex, PeoplePass.PeoplePassSideView[] g_astrPeoplePass, byte ucNumberOfLines, Line[] strCountline)
        {
            // Step-line coefficients are built from shOldPosX and shActPosX only. Both endpoints
            // have Y = 0.
            long[] parametricLineInfo = new long[3], sideVectorInfo = new long[3], determinant = new long[3];
            long[] intersectionPoint = { 0, 0 };
            short ucCounter =0;
            short lineRightPointX, lineUpPointY, lineLeftPointX, lineDownPointY;
            short sideVectorRightPointX, sideVectorPointY, sideVectorLeftPointX;

            for (ucCounter = 0; ucCounter < ucNumberOfLines; ucCounter++)
            {
                lineRightPointX = (short)((strCountline[ucCounter].start.X < strCountline[ucCounter].end.X) ? strCountline[ucCounter].end.X : strCountline[ucCounter].start.X);
                lineUpPointY = (short)((strCountline[ucCounter].start.Y < strCountline[ucCounter].end.Y) ? strCountline[ucCounter].end.Y : strCountline[ucCounter].start.Y);
                lineLeftPointX = (short)((strCountline[ucCounter].start.X < strCountline[ucCounter].end.X) ? strCountline[ucCounter].start.X : strCountline[ucCounter].end.X);
                lineDownPointY = (short)((strCountline[ucCounter].start.Y < strCountline[ucCounter].end.Y) ? strCountline[ucCounter].start.Y : strCountline[ucCounter].end.Y);

                parametricLineInfo[0] = strCountline[ucCounter].start.Y - strCountline[ucCounter].end.Y; //Y1-Y2
                parametricLineInfo[1] = strCountline[ucCounter].end.X - strCountline[ucCounter].start.X; //X2-X1
                parametricLineInfo[2] = strCountline[ucCounter].start.X * strCountline[ucCounter].end.Y - strCountline[ucCounter].start.Y * strCountline[ucCounter].end.X; //X1 * Y2 - Y1 * X2

                sideVectorInfo[0] = 0 - 0;
                // The step line through (shActPosX,0) and (shOldPosX,0) reduces to (0, dx, 0),
                // where dx = shOldPosX - shActPosX.
                sideVectorInfo[1] = g_astrPeoplePass[personIndex].shOldPosX - g_astrPeoplePass[personIndex].shActPosX;
                sideVectorInfo[2] = 0;

                // With this step line, determinant[1] is always 0 and determinant[2] is line
                // coefficient 0 times dx. It is zero for a horizontal line or when the person did
                // not move.
                determinant[0] = parametricLineInfo[1] * sideVectorInfo[2] - parametricLineInfo[2] * sideVectorInfo[1];
                determinant[1] = parametricLineInfo[2] * sideVectorInfo[0] - parametricLineInfo[0] * sideVectorInfo[2];
                determinant[2] = parametricLineInfo[0] * sideVectorInfo[1] - parametricLineInfo[1] * sideVectorInfo[0];

                // Example: the line (5,-10) to (5,10) has coefficients (-20, 0, 100). Old X 2 and
                // current X 8 give dx = -6, so the determinants are (600, 0, 120) and the
                // intersection is (5,0).
                intersectionPoint[0] = (long)((double)determinant[0] / (double)determinant[2]);
                intersectionPoint[1] = (long)((double)determinant[1] / (double)determinant[2]);

                // The line's bounding box keeps the intersection on the segment.
                if (intersectionPoint[0] >= lineLeftPointX && intersectionPoint[0] <= lineRightPointX && intersectionPoint[1] >= lineDownPointY && intersectionPoint[1] <= lineUpPointY)
                {
                    sideVectorRightPointX = (short)((g_astrPeoplePass[personIndex].shActPosX < g_astrPeoplePass[personIndex].shOldPosX) ? g_astrPeoplePass[personIndex].shOldPosX : g_astrPeoplePass[personIndex].shActPosX);
                    sideVectorPointY = 0;
                    sideVectorLeftPointX = (short)((g_astrPeoplePass[personIndex].shActPosX < g_astrPeoplePass[personIndex].shOldPosX) ? g_astrPeoplePass[personIndex].shActPosX : g_astrPeoplePass[personIndex].shOldPosX);

                    // sideVectorPointY is 0 on both sides, so only intersections exactly at Y = 0 are
                    // accepted.
                    if (intersectionPoint[0] >= sideVectorLeftPointX && intersectionPoint[0] <= sideVectorRightPointX && intersectionPoint[1] >= sideVectorPointY && intersectionPoint[1] <= sideVectorPointY)
                    {
                        // In the example determinant[2] is 120, so exit is incremented. Moving
                        // from X 8 back to X 2 gives -120 and increments enter.
                        if (determinant[2] < 0)
                        {
                            counterValues[direction.enter]++;
                            // The mark sends the person to vPCSV_actualizeCounterWithHysteresis on
                            // later calls. The remaining lines are still tested in this call.
                            g_astrPeoplePass[personIndex].bCounted = true;
                            g_astrPeoplePass[personIndex].ucDirection = direction.exit;
                        }
                        else
                        {
                            counterValues[direction.exit]++;
                            g_astrPeoplePass[personIndex].bCounted = true;
                            g_astrPeoplePass[personIndex].ucDirection = direction.enter;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the non-degenerate lines into the front of countingLines and returns whether at
        /// least one was accepted.
        /// </summary>
        public bool bAMG_PUB_PC_SetCountlines(Line[] astrLines)
        {
            byte ucCounter = 0;

            // Exactly three entries are read, so astrLines needs at least three elements.
            for (int i = 0; i < 3/*Counting_NUMBER_MAX*/; i++)
            {
                // Lines whose start and end coincide are skipped. This also keeps the squared
                // length in the hysteresis projection nonzero.
                if ((astrLines[i].start.X != astrLines[i].end.X) || (astrLines[i].start.Y != astrLines[i].end.Y))
                {
                    // Accepted lines are packed in order. Example: valid, degenerate, valid yields
                    // countingLines[0] = first, countingLines[1] = third, and ucNumberOfLines = 2.
                    countingLines[ucCounter].start = astrLines[i].start;
                    countingLines[ucCounter].end = astrLines[i].end;
                    ucCounter++;
                }
            }
            // The count is stored even when it is 0, which turns off all line tests.
            ucNumberOfLines = ucCounter;

            if (ucCounter == 0)
            {
                return false;
            }

            return true;
        }
    }
}
