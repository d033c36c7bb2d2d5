/*
 * Tracks people from frame to frame by pairing each slot of a caller-owned people array with one
 * of the detector's heat spots: centers of heat for the top-view overload of trackPeople, and
 * lines of heat for the side-view overload. A slot is active while its ucID is nonzero, and both
 * overloads scan 16 slots. Each call resets per-frame state, collects up to three nearby candidate
 * spots per person, and assigns spots greedily, letting a closer person take a spot over. It then
 * creates people for unclaimed spots at the image border, moves matched people, coasts or drops
 * unmatched ones, clears dropped slots and recounts. The steps share ausMatchedPeople,
 * ausMatchedCOH and each person's fitting list, so they must run in this order, and
 * g_ucPeopleInMemory carries the count from one call to the next to bound the loops. Positions use
 * fixed point with 256 units per pixel, as produced by shAMG_PUB_CMN_ConvFtoS.
 */
using PeoplePass;
using System;

namespace GridEyePeopleCount
{
    /// <summary>
    /// Keeps the matching state between frames; ausMatchedPeople and g_ucPeopleInMemory describe
    /// the slots of whichever people array was passed last, so one instance is paired with one
    /// array.
    /// </summary>
    public class GE_People_Tracker
    {
        /// <summary>
        /// One entry per detection of the current frame, holding the slot index of the person that
        /// claimed it, or 32767 while unclaimed; reallocated with ucDetectNum entries at the start
        /// of each trackPeople call.
        /// </summary>
        private ushort[] ausMatchedCOH;

        /// <summary>
        /// Multiplies the squared per-frame speed to give the top-view matching threshold; with the
        /// default 5, a spot may lie up to about 2.24 times the speed away, since the threshold is
        /// compared with squared distances.
        /// </summary>
        short _shDistThresholdFactor = 5;
        public short shDistThresholdFactor { get => _shDistThresholdFactor;
            set => _shDistThresholdFactor = value; }
        /// <summary>
        /// Multiplies the squared human radius; the product, times 3 in the coasting step, is the
        /// squared distance under which a coasting top-view person is marked as hidden by another.
        /// </summary>
        short _shMinPersonDistFactor = 1;
        public short shMinPersonDistFactor { get => _shMinPersonDistFactor; 
            set => _shMinPersonDistFactor = value; }
        /// <summary>
        /// Top-view limit on counted coasting frames before a person is deleted; the side view uses
        /// its own fixed limit of 3 instead.
        /// </summary>
        ushort _usMaxEstimatedFrames = 5;
        public ushort usMaxEstimatedFrames { get => _usMaxEstimatedFrames;
            set => _usMaxEstimatedFrames = value; }     

        /// <summary>
        /// Per-slot states value for the current frame, reset to unproved by initializeArrays; 16
        /// entries to match the 16 slots both overloads scan.
        /// </summary>
        ushort[] ausMatchedPeople = new ushort[16];        
        /// <summary>
        /// Per-slot squared distance of a claim, read and written only by
        /// vPTSV_matchLastPositionsWithLOH; reset to ulong.MaxValue each frame.
        /// </summary>
        ulong[] aulShortestDistances = new ulong[16];
        /// <summary>
        /// Active slots counted at the end of the previous call; the per-person loops of the next
        /// call stop after visiting this many. Each check runs after its counter is incremented, so
        /// a value of 0 still lets one active slot through.
        /// </summary>
        public uint g_ucPeopleInMemory = 0;
        /// <summary>
        /// Active slots whose bValidPerson is set; only the top-view overload updates it.
        /// </summary>
        public uint g_ucValidPeopleInMemory = 0;

        /// <summary>
        /// Counts top-view calls; positions go to a person's trail through writePoint only on even
        /// counts, so every second frame.
        /// </summary>
        private int frameCounter = 0;

        /// <summary>
        /// Restarts the call counter and forgets the remembered person count; the people array, its
        /// IDs and the per-slot states are left as they are.
        /// </summary>
        public void reset()
        {
            frameCounter = 0;
            g_ucPeopleInMemory = 0;
        }

        /// <summary>
        /// Per-slot, per-frame state: unproved means not yet matched, perhapsLeaved means the slot
        /// is cleared at the end of the frame, matched means it owns a detection, and finished
        /// means its positions were already updated this frame, so later steps skip it.
        /// </summary>
        enum states { unproved = 0, perhapsLeaved, matched, finished };

        /// <summary>
        /// Runs one top-view frame on the centers of heat in peopleDetector and updates
        /// astrPeoplePass in place.
        /// </summary>
        public void trackPeople(GE_People_Detector peopleDetector, PeoplePassTopView[] astrPeoplePass)
        {
            // The detector image is 15 by 15; these sizes give the border band for new people and
            // the row stride of g_aucDetectImg.
            byte ucImgSzX = 15;
            byte ucImgSzY = 15;
            // Must match the slot count of astrPeoplePass and the 16-entry per-slot arrays, as
            // every slot loop below runs to it.
            byte ucMaxPossiblePeople = 16;
            ushort usPeopleIdx = 0;
            ushort i = 0, j = 0, usCntMaxPeople = 0;
            byte ucCntPersonNow = 0, ucValidPersonCounter = 0;
            ulong ulDistance = 0L, ulDistThreshold = 0L;
            ulong ulShortestDistance = ulong.MaxValue;

            // Squared because every comparison uses squared distances. Example: a speed of 1.5
            // pixels converts to 384, so the threshold is 384 * 384 * 5 = 737280, about 2.24 * 384
            // units.
            ulDistThreshold = (ulong)(shAMG_PUB_CMN_ConvFtoS(peopleDetector.g_usHumanSpeedPxl) * shAMG_PUB_CMN_ConvFtoS(peopleDetector.g_usHumanSpeedPxl)) * (ulong)this.shDistThresholdFactor;
            // Squared human radius in fixed point times shMinPersonDistFactor; used, tripled, to
            // decide whether a coasting person overlaps another.
            ulong ulMinDistThreshold = (ulong)(shAMG_PUB_CMN_ConvFtoS(peopleDetector.g_usHumanRadius) * shAMG_PUB_CMN_ConvFtoS(peopleDetector.g_usHumanRadius)) * (ulong)this.shMinPersonDistFactor;
            
            // Not reset for each unclaimed spot; when no person is active it keeps its old value,
            // but the distance stays ulong.MaxValue, so both reclaim branches fail and only the
            // new-person branch can apply.
            ushort usShortestIndex = 0; 
            // Sized to this frame's detections, because the stored values index detections, not
            // slots.
            ausMatchedCOH = new ushort[peopleDetector.ucDetectNum];            
            ushort usDetectImgIdx = 0;
            ushort usVisitedPeople = 0;

            // initialize ausMatchedPeople, aulShortestDistances for persons and ausMatchedCOH for COH
            initializeArrays(ucMaxPossiblePeople, peopleDetector.ucDetectNum, astrPeoplePass);

            // find maximum ID of person
            usCntMaxPeople = usPTSV_findHighestPeopleID(ucMaxPossiblePeople, astrPeoplePass);

            // calculate distances between all persons and all COH
            calculateDistances(ucMaxPossiblePeople, (byte)g_ucPeopleInMemory, peopleDetector.ucDetectNum, ulDistThreshold, peopleDetector.astrCenterOfHeat, astrPeoplePass);

            // match estimated positions with COH's
            vPTTV_matchEstimatedPositionsWithCOH(ucMaxPossiblePeople, (byte)g_ucPeopleInMemory, peopleDetector.ucDetectNum, ulDistThreshold, peopleDetector.astrCenterOfHeat, astrPeoplePass);

            // match missing persons with rest of COH
            for (i = 0; i < peopleDetector.ucDetectNum; i++)
            {
                // Only spots left unclaimed by the greedy matching reach this step.
                if (ausMatchedCOH[i] == 32767)
                {
                    // Restarted for each spot so the nearest active person is found afresh.
                    ulShortestDistance = ulong.MaxValue;
                    for (j = 0; j < ucMaxPossiblePeople; j++)
                    {
                        // Every active slot is scanned here, with no stop at g_ucPeopleInMemory.
                        if (astrPeoplePass[j].ucID != 0)
                        {
                            // Measured from the spot to each person's estimated position, the same
                            // reference the greedy matching used.
                            ulDistance = calculateDistance(
                                peopleDetector.astrCenterOfHeat[i].ashCOH[0],
                                peopleDetector.astrCenterOfHeat[i].ashCOH[1],
                                (short)astrPeoplePass[j].usEstPos.X,
                                (short)astrPeoplePass[j].usEstPos.Y
                                );

                            if (ulShortestDistance > ulDistance)
                            {
                                ulShortestDistance = ulDistance;
                                usShortestIndex = j;
                            }
                        }
                    }

                    // some person is leaved, but that person is back
                    if (ausMatchedPeople[usShortestIndex] == (ushort)states.perhapsLeaved && ulShortestDistance <= ulDistThreshold)
                    {
                        // Reclaims a person marked for deletion when this spot lies within the
                        // full threshold; recording the claim in ausMatchedCOH lets the move loop
                        // below update that person.
                        ausMatchedCOH[i] = usShortestIndex;
                        ausMatchedPeople[usShortestIndex] = (ushort)states.matched;
                    }
                    // there is already a match
                    else if (ausMatchedPeople[usShortestIndex] == (ushort)states.matched && ulShortestDistance <= ulDistThreshold / 2)
                    {
                        // Keeps the state as it is: a second spot within half the threshold of an
                        // already matched person is taken as part of that person, so it neither
                        // moves anyone nor creates a new person.
                        ausMatchedPeople[usShortestIndex] = (ushort)states.matched;
                    }
                    // here we hadle new person who will enter the scene
                    else if (!(peopleDetector.astrCenterOfHeat[i].ashCOH[0] > 5 * 256 && peopleDetector.astrCenterOfHeat[i].ashCOH[0] < shAMG_PUB_CMN_ConvFtoS((byte)(ucImgSzX - 5)) &&
                        peopleDetector.astrCenterOfHeat[i].ashCOH[1] > 5 * 256) || !(peopleDetector.astrCenterOfHeat[i].ashCOH[1] < shAMG_PUB_CMN_ConvFtoS((byte)(ucImgSzY - 5))))
                    {
                        // IDs continue from the highest one in use, so a freed slot never reuses a
                        // live ID. The ID is stored as a byte, so past 255 it starts again at 1 and
                        // skips the IDs still in use.
                        usCntMaxPeople++;
                        // Example: if the highest live ID is 255, the increment gives 256, which
                        // wraps to 256 % 256 + 1 = 1, and to 2 if ID 1 is live.
                        while (usCntMaxPeople > 255 || Array.Exists(astrPeoplePass, p => p.ucID == usCntMaxPeople))
                            usCntMaxPeople = (ushort)(usCntMaxPeople % 256 + 1);

                        // Takes the first free slot; when all 16 are active the spot is dropped,
                        // while the advanced ID stays in the local counter.
                        for (j = 0; j < ucMaxPossiblePeople; j++)
                        {
                            if (astrPeoplePass[j].ucID == 0)
                            {
                                // The wrap loop keeps the value at 255 or below, so the byte cast
                                // keeps it whole.
                                astrPeoplePass[j].ucID = (byte)usCntMaxPeople;

                                // Actual, old and estimated positions all start at the spot, so
                                // the first move has no history to predict from.
                                astrPeoplePass[j].usActPos.X = peopleDetector.astrCenterOfHeat[i].ashCOH[0];
                                astrPeoplePass[j].usActPos.Y = peopleDetector.astrCenterOfHeat[i].ashCOH[1];

                                astrPeoplePass[j].usOldPos.X = peopleDetector.astrCenterOfHeat[i].ashCOH[0];
                                astrPeoplePass[j].usOldPos.Y = peopleDetector.astrCenterOfHeat[i].ashCOH[1];

                                astrPeoplePass[j].usEstPos.X = peopleDetector.astrCenterOfHeat[i].ashCOH[0];
                                astrPeoplePass[j].usEstPos.Y = peopleDetector.astrCenterOfHeat[i].ashCOH[1];

                                ausMatchedPeople[j] = (ushort)states.finished;        // make sure the new person won't be deleted in the next loop

                                // Gives the slot a color based on its new ID.
                                astrPeoplePass[j].setColorForID();

                                break;
                            }
                        }
                    }
                }
            }

            // move tracked people to the actual positions
            for (i = 0; i < peopleDetector.ucDetectNum; i++)
            {
                // Skips unclaimed spots and people already finished, including those just created;
                // a person reclaimed by the perhapsLeaved branch above is moved here as well.
                if (ausMatchedCOH[i] != 32767 && ausMatchedPeople[ausMatchedCOH[i]] != (ushort)states.finished)
                {
                    // The previous actual position becomes the old one before it is overwritten.
                    astrPeoplePass[ausMatchedCOH[i]].usOldPos.X = astrPeoplePass[ausMatchedCOH[i]].usActPos.X;
                    astrPeoplePass[ausMatchedCOH[i]].usOldPos.Y = astrPeoplePass[ausMatchedCOH[i]].usActPos.Y;

                    astrPeoplePass[ausMatchedCOH[i]].usActPos.X = peopleDetector.astrCenterOfHeat[i].ashCOH[0];
                    astrPeoplePass[ausMatchedCOH[i]].usActPos.Y = peopleDetector.astrCenterOfHeat[i].ashCOH[1];


                    // The top view predicts no motion: the next estimate is just the new actual
                    // position.
                    astrPeoplePass[ausMatchedCOH[i]].usEstPos.X = astrPeoplePass[ausMatchedCOH[i]].usActPos.X;
                    astrPeoplePass[ausMatchedCOH[i]].usEstPos.Y = astrPeoplePass[ausMatchedCOH[i]].usActPos.Y;

                    // Marks the person as done so the coasting and deletion loops leave it alone.
                    ausMatchedPeople[ausMatchedCOH[i]] = (ushort)states.finished;
                    // A match ends any coasting run, so the count of coasting frames starts over.
                    astrPeoplePass[ausMatchedCOH[i]].shEstFrames = 0;
                    astrPeoplePass[ausMatchedCOH[i]].bHided = false;

                    // Example: starting from 0, the first three matched frames raise the counter
                    // to 1, 2 and 3, and the fourth sets bValidPerson.
                    if (astrPeoplePass[ausMatchedCOH[i]].shTrackCounter >= 3)
                    {
                        astrPeoplePass[ausMatchedCOH[i]].bValidPerson = true;
                    }
                    else
                    {
                        astrPeoplePass[ausMatchedCOH[i]].shTrackCounter++;
                    }
                    // Only every second frame adds a trail point.
                    if (frameCounter % 2 == 0)
                        astrPeoplePass[ausMatchedCOH[i]].writePoint(astrPeoplePass[ausMatchedCOH[i]].usActPos);
                }
            }

            // write previous status into matrix for all persons
            ucCntPersonNow = 0;

            // handle every person
            for (usPeopleIdx = 0; usPeopleIdx < ucMaxPossiblePeople; usPeopleIdx++)
            {
                // Visits active slots until as many have been handled as were counted at the end
                // of the previous frame.
                if (astrPeoplePass[usPeopleIdx].ucID != 0)
                {
                    // draw his position
                    if (ausMatchedPeople[usPeopleIdx] != (ushort)states.finished)
                    {
                        // A person tracked for fewer than 3 frames is not coasted: its first miss
                        // marks it for deletion.
                        if (astrPeoplePass[usPeopleIdx].shTrackCounter < 3)
                        {
                            ausMatchedPeople[usPeopleIdx] = (ushort)states.perhapsLeaved;
                        }
                        else
                        {
                            // Coasting: the person moves to its own estimate, which in the top
                            // view equals its last actual position.
                            astrPeoplePass[usPeopleIdx].usOldPos.X = astrPeoplePass[usPeopleIdx].usActPos.X;
                            astrPeoplePass[usPeopleIdx].usOldPos.Y = astrPeoplePass[usPeopleIdx].usActPos.Y;

                            astrPeoplePass[usPeopleIdx].usActPos.X = astrPeoplePass[usPeopleIdx].usEstPos.X;
                            astrPeoplePass[usPeopleIdx].usActPos.Y = astrPeoplePass[usPeopleIdx].usEstPos.Y;

                            if (astrPeoplePass[usPeopleIdx].shEstFrames == 0)
                            {
                                astrPeoplePass[usPeopleIdx].usEstPos.X = astrPeoplePass[usPeopleIdx].usActPos.X;
                                astrPeoplePass[usPeopleIdx].usEstPos.Y = astrPeoplePass[usPeopleIdx].usActPos.Y;
                            }
                            else
                            {
                                astrPeoplePass[usPeopleIdx].usEstPos.X = astrPeoplePass[usPeopleIdx].usActPos.X;
                                astrPeoplePass[usPeopleIdx].usEstPos.Y = astrPeoplePass[usPeopleIdx].usActPos.Y;
                            }

                            // handle relations within himself and all persons - if maybe it is only one instance in reality, make him estimated
                            usVisitedPeople = 0;
                            // Cleared first, so hidden is decided afresh from this frame's
                            // neighbours.
                            astrPeoplePass[usPeopleIdx].bHided = false;
                            // Looks for another active person whose actual position lies close to
                            // this person's estimate.
                            for (int j1 = 0; j1 < ucMaxPossiblePeople; j1++)
                            {
                                if (astrPeoplePass[j1].ucID != 0)
                                {
                                    // Counts active slots so the scan can stop after
                                    // g_ucPeopleInMemory of them.
                                    usVisitedPeople++;

                                    if (usPeopleIdx != j1)
                                    {
                                        ulDistance = calculateDistance(
                                            (short)astrPeoplePass[j1].usActPos.X,
                                            (short)astrPeoplePass[j1].usActPos.Y,
                                            (short)astrPeoplePass[usPeopleIdx].usEstPos.X,
                                            (short)astrPeoplePass[usPeopleIdx].usEstPos.Y
                                            );

                                        // The squared distance is compared with three times the
                                        // squared minimum distance. Example: a radius that
                                        // converts to 256 with factor 1 gives 65536 * 3 = 196608,
                                        // roughly 1.73 pixels.
                                        if (ulDistance < ulMinDistThreshold * 3)
                                        {
                                            // Only a neighbour that is not itself hidden can hide
                                            // this person; the first such neighbour ends the scan.
                                            if (!astrPeoplePass[j1].bHided)
                                            {
                                                astrPeoplePass[usPeopleIdx].bHided = true;
                                                break;
                                            }
                                        }
                                    }

                                    // Stops once as many active slots have been seen as were in
                                    // memory last frame.
                                    if (usVisitedPeople >= g_ucPeopleInMemory)
                                        break;
                                }
                            }

                            // if he is estimated but in fact he isnt, mark him to others as hided
                            usDetectImgIdx = (ushort)((astrPeoplePass[usPeopleIdx].usActPos.X >> 8) + (astrPeoplePass[usPeopleIdx].usActPos.Y >> 8) * ucImgSzX);
                            // The shift by 8 turns fixed point into whole pixels. Example: X =
                            // 2688 and Y = 768 give 10 + 3 * 15 = 55. A coasting person ages only
                            // where that pixel is not detected and while it is not hidden.
                            if (peopleDetector.g_aucDetectImg[usDetectImgIdx] == 0 && !astrPeoplePass[usPeopleIdx].bHided)
                                astrPeoplePass[usPeopleIdx].shEstFrames++;

                            // if we estimate too much, delete him from future analysis
                            if (astrPeoplePass[usPeopleIdx].shEstFrames >= usMaxEstimatedFrames)
                            {
                                // Too many coasting frames: the person is marked and cleared in
                                // the next loop.
                                ausMatchedPeople[usPeopleIdx] = (ushort)states.perhapsLeaved;

                            }
                            else
                            {
                                // Still within the limit, so the person survives this frame as
                                // finished.
                                ausMatchedPeople[usPeopleIdx] = (ushort)states.finished;
                            }

                            // Coasting people add trail points on the same even frames as matched
                            // ones.
                            if (frameCounter % 2 == 0)
                                astrPeoplePass[usPeopleIdx].writePoint(astrPeoplePass[usPeopleIdx].usActPos);
                        }
                    }
                    else
                    {
                        if (ausMatchedPeople[usPeopleIdx] != (ushort)states.finished)
                        {
                            astrPeoplePass[usPeopleIdx].shEstFrames++;

                            if (astrPeoplePass[usPeopleIdx].shEstFrames >= usMaxEstimatedFrames)
                            {
                                ausMatchedPeople[usPeopleIdx] = (ushort)states.perhapsLeaved;

                            }
                        }
                    }

                    // Counts every active slot visited, matched or not, for the early stop.
                    ucCntPersonNow++;
                    if (ucCntPersonNow >= g_ucPeopleInMemory)
                        break;
                }
            }

            // handle every person again
            for (usPeopleIdx = 0; usPeopleIdx < ucMaxPossiblePeople; usPeopleIdx++)
            {
                // Clears every active slot marked perhapsLeaved, from this frame's coasting or
                // from young tracks that were missed.
                if (astrPeoplePass[usPeopleIdx].ucID != 0 && ausMatchedPeople[usPeopleIdx] == (ushort)states.perhapsLeaved)
                {
                    // A zero ID frees the slot for new people and hides it from all later slot
                    // loops.
                    astrPeoplePass[usPeopleIdx].ucID = 0;

                    astrPeoplePass[usPeopleIdx].usActPos.X = 0;
                    astrPeoplePass[usPeopleIdx].usActPos.Y = 0;
                    astrPeoplePass[usPeopleIdx].usOldPos.X = 0;
                    astrPeoplePass[usPeopleIdx].usOldPos.Y = 0;
                    astrPeoplePass[usPeopleIdx].usEstPos.X = 0;
                    astrPeoplePass[usPeopleIdx].usEstPos.Y = 0;
                    // Leaves the slot's counted flag false for whoever takes the slot next.
                    astrPeoplePass[usPeopleIdx].counted = false;
                    astrPeoplePass[usPeopleIdx].shEstFrames = 0;

                    // Lets the person object clear its own stored data.
                    astrPeoplePass[usPeopleIdx].deleteMemory();
                }
            }

            // count present persons
            ucCntPersonNow = 0;
            // Both counts are rebuilt from scratch, because deletions can free any slot.
            ucValidPersonCounter = 0;

            // make new memory counter (can not be incremental because of death of some people)
            for (usPeopleIdx = 0; usPeopleIdx < ucMaxPossiblePeople; usPeopleIdx++)
            {
                // Every slot is scanned here, with no early stop, so the new count is exact.
                if (astrPeoplePass[usPeopleIdx].ucID != 0)
                    ucCntPersonNow++;

                // Valid people are those that reached the tracking count of the move loop.
                if (astrPeoplePass[usPeopleIdx].ucID != 0 && astrPeoplePass[usPeopleIdx].bValidPerson == true)
                    ucValidPersonCounter++;
            }

            if (0 == ucCntPersonNow)
            {
                // clear memory for individual people
                for (usPeopleIdx = 0; usPeopleIdx < 15; usPeopleIdx++)
                {

                    if (astrPeoplePass[usPeopleIdx].ucID != 0)
                        astrPeoplePass[usPeopleIdx].deleteMemory();
                }
            }

            // Published for callers; the next call uses g_ucPeopleInMemory to bound its loops.
            g_ucValidPeopleInMemory = ucValidPersonCounter;
            g_ucPeopleInMemory = ucCntPersonNow;

            // Advances the frame count that selects trail-writing frames.
            frameCounter++;

        }

        /// <summary>
        /// For each active person, collects up to three heat spots whose squared distance to the
        /// estimated position is within ulDistThreshold, kept sorted nearest first. Slots that
        /// were not filled keep distance ulong.MaxValue and id 255.
        /// </summary>
        private void calculateDistances(byte ucMaxPossiblePeople, byte ucPeopleInMemory, byte ucDetectNum, ulong ulDistThreshold, coh_t[] astrCenterOfHeat, PeoplePassTopView[] astrPeoplePass)
        {
            // Reads each person's estimated position and writes only that person's
            // strFittingHeatSpots, which initializeArrays must have reset this frame.
            ushort i = 0, counter = 0;
            byte j = 0, k = 0;
            ulong ulThatSpotDistance = ulong.MaxValue;
            byte spotToEdit = 255;

            // for persons
            for (i = 0; i < ucMaxPossiblePeople; i++)
            {
                if (astrPeoplePass[i].ucID != 0)
                {
                    // for center of heats
                    for (j = 0; j < ucDetectNum; j++)
                    {
                        ulThatSpotDistance = calculateDistance(
                            astrCenterOfHeat[j].ashCOH[0],
                            astrCenterOfHeat[j].ashCOH[1],
                            (short)astrPeoplePass[i].usEstPos.X,
                            (short)astrPeoplePass[i].usEstPos.Y
                            );


                        if (ulThatSpotDistance <= ulDistThreshold)
                        {
                            spotToEdit = 255;

                            // match heat spot
                            for (k = 0; k < 3; k++)
                            {
                                // Example: for a full list [10, 20, 30] and a new distance 15, k =
                                // 1 and k = 2 both pass, so slot 2 is replaced, giving [10, 20,
                                // 15], which sorts to [10, 15, 20]. For [100, empty, empty] and
                                // 50, the loop stops at the first empty slot.
                                if (ulThatSpotDistance < astrPeoplePass[i].strFittingHeatSpots[k].distance)
                                {
                                    spotToEdit = k;
                                    if (astrPeoplePass[i].strFittingHeatSpots[k].distance == ulong.MaxValue)
                                        break;
                                }
                            }

                            // 255 here means the spot is not closer than any of the three kept, so
                            // it is ignored.
                            if (spotToEdit != 255)
                            {
                                astrPeoplePass[i].strFittingHeatSpots[spotToEdit].distance = ulThatSpotDistance;
                                // Detection index j is a byte, so the list can name at most 255
                                // detections, and 255 itself is reserved for empty.
                                astrPeoplePass[i].strFittingHeatSpots[spotToEdit].ucHeatSpotId = j;
                                // sorted after each placement, so the next closer spot replaces the farthest
                                sortSpots(astrPeoplePass[i].strFittingHeatSpots);
                            }

                        }
                    }

                    // stop cycle if we come to the persons number
                    counter++;
                    // Stops after as many active persons as the caller's count; counter is reset
                    // only on this break.
                    if (counter >= ucPeopleInMemory)
                    {
                        counter = 0;
                        break;
                    }
                }
            }

        }

        /// <summary>
        /// Bubble sort of exactly the first three entries, carrying each id with its distance;
        /// passes repeat until one makes no swap, and equal distances never swap, so they keep
        /// their order. Example: [10, 20, 15] swaps once to [10, 15, 20], then a clean pass ends
        /// it.
        /// </summary>
        private void sortSpots(strFittingHeatSpot[] strFittingHeatSpots)
        {
            ulong ultemp = 0L;
            byte uctemp = 0;
            byte i = 0;

            // Starts true so at least one pass runs.
            bool invalid = true;
            while (invalid)
            {
                invalid = false;
                for (i = 0; i < 2; i++)
                {
                    if (strFittingHeatSpots[i].distance > strFittingHeatSpots[i + 1].distance)
                    {
                        ultemp = strFittingHeatSpots[i].distance;
                        strFittingHeatSpots[i].distance = strFittingHeatSpots[i + 1].distance;
                        strFittingHeatSpots[i + 1].distance = ultemp;

                        uctemp = strFittingHeatSpots[i].ucHeatSpotId;
                        strFittingHeatSpots[i].ucHeatSpotId = strFittingHeatSpots[i + 1].ucHeatSpotId;
                        strFittingHeatSpots[i + 1].ucHeatSpotId = uctemp;

                        invalid = true;
                    }
                }

            }

        }

        /// <summary>
        /// Greedy matching of people to their candidate spots; a claim is taken over only when
        /// another person is strictly closer, and the displaced owner goes back to unproved to try
        /// its other candidates.
        /// </summary>
        private void vPTTV_matchEstimatedPositionsWithCOH(byte ucMaxPossiblePeople, byte ucPeopleInMemory, byte ucDetectNum, ulong ulDistThreshold, coh_t[] astrCenterOfHeat, PeoplePassTopView[] astrPeoplePass)
        {
            ushort i = 0;
            int counter = 0;
            ushort j = 0;
            byte k = 0;
            byte ucOwnerIdx = 0;
            bool check = true;
            // Repeats whole passes while any takeover happened. Each takeover lowers the distance
            // of a spot's claim, which can happen only finitely often, so the loop ends.
            while (check)
            {
                check = false;
                for (i = 0; i < ucMaxPossiblePeople; i++)
                {
                    if (astrPeoplePass[i].ucID != 0)
                    {
                        // Only people still without a spot try; matched ones keep their spot
                        // unless someone takes it.
                        if (ausMatchedPeople[i] == (ushort)states.unproved)
                        {
                            // for center of heats
                            for (j = 0; j < 3; j++)
                            {
                                // Candidates are tried nearest first, as calculateDistances keeps
                                // each list sorted.
                                if (astrPeoplePass[i].strFittingHeatSpots[j].ucHeatSpotId != 255)
                                {
                                    // try to fit matrix position to center of heat
                                    if (ausMatchedCOH[astrPeoplePass[i].strFittingHeatSpots[j].ucHeatSpotId] == 32767) // is not estimated by any position
                                    {
                                        ausMatchedPeople[i] = (ushort)states.matched;
                                        // The claim stores the person's slot index, which the
                                        // later steps use to move that person.
                                        ausMatchedCOH[astrPeoplePass[i].strFittingHeatSpots[j].ucHeatSpotId] = i;       // connect matches
                                        break;
                                    }
                                    else
                                    {
                                        // The stored owner is a slot index below 16, so the byte
                                        // cast keeps it whole.
                                        ucOwnerIdx = (byte)ausMatchedCOH[astrPeoplePass[i].strFittingHeatSpots[j].ucHeatSpotId];     // else save the slot of the person who holds the spot

                                        // The owner claimed this spot from its own fitting list,
                                        // and the lists do not change here, so the search stops on
                                        // it.
                                        for (k = 0; k < 3; k++)
                                        {
                                            if (astrPeoplePass[ucOwnerIdx].strFittingHeatSpots[k].ucHeatSpotId == astrPeoplePass[i].strFittingHeatSpots[j].ucHeatSpotId)                                                
                                                break;                                            
                                            
                                        }

                                        // Strictly closer wins; on equal distance the current
                                        // owner keeps the spot and this person moves on to its
                                        // next candidate.
                                        if (astrPeoplePass[i].strFittingHeatSpots[j].distance < astrPeoplePass[ucOwnerIdx].strFittingHeatSpots[k].distance)  // and check if estimated person has bigger distance than theme checked person - if yes, change them
                                        {
                                            ausMatchedPeople[i] = (ushort)states.matched;
                                            ausMatchedCOH[astrPeoplePass[i].strFittingHeatSpots[j].ucHeatSpotId] = i;       // connect matches
                                            // The displaced owner becomes unproved and will look
                                            // at its other candidates on the next pass.
                                            ausMatchedPeople[ucOwnerIdx] = (ushort)states.unproved;

                                            check = true;   // handle changed people again for case that some other person can fit to theirposition
                                            break;
                                        }
                                    }
                                }

                            }
                        }

                        // stop cycle if we come to the persons number
                        counter++;
                        // Stops after as many active persons as the caller's count.
                        if (counter >= ucPeopleInMemory)
                        {
                            counter = 0;
                            break;
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Runs one side-view frame on the lines of heat in peopleDetector; each step is a separate
        /// helper, called in the same order as the top view.
        /// </summary>
        public void trackPeople(GE_People_Detector peopleDetector, PeoplePassSideView[] astrPeoplePass)
        {
            byte ucImgSzX = 15;
            byte ucImgSzY = 15;
            byte ucMaxPossiblePeople = 16;
            ushort usNextID = 0;
            byte ucCntPersonNow = 0;
            ulong ulDistThreshold = 0L;
            ulong ulDistRadiusThresh = 0L;

            // Fixed factor 8 instead of shDistThresholdFactor. Example: a speed that converts to
            // 256 gives 65536 * 8 = 524288, so up to about 2.83 pixels horizontally.
            ulDistThreshold = (ulong)(shAMG_PUB_CMN_ConvFtoS(peopleDetector.g_usHumanSpeedPxl) * shAMG_PUB_CMN_ConvFtoS(peopleDetector.g_usHumanSpeedPxl)) * 4 * 2;
            ulDistRadiusThresh = (ulong)(shAMG_PUB_CMN_ConvFtoS(peopleDetector.g_usHumanRadius) * shAMG_PUB_CMN_ConvFtoS(peopleDetector.g_usHumanRadius) * 0.3);

            // Holds this frame's line claims by slot index, 32767 while unclaimed.
            ausMatchedCOH = new ushort[peopleDetector.ucDetectNum];


            // initialize ausMatchedPeople, aulShortestDistances for persons and ausMatchedCOH for COH
            initializeArrays(ucMaxPossiblePeople, peopleDetector.ucDetectNum, astrPeoplePass);

            // find maximum ID of person
            usNextID = usPTSV_findHighestPeopleID(ucMaxPossiblePeople, astrPeoplePass);

            // calculate distances between all persons and all LOH
            calculateDistances(ucMaxPossiblePeople, (byte)g_ucPeopleInMemory, peopleDetector.ucDetectNum, ulDistThreshold, peopleDetector.astrLineOfHeat, astrPeoplePass);

            // match estimated positions with LOH's
            vPTSV_matchEstimatedPositionsWithLOH(ucMaxPossiblePeople, (byte)g_ucPeopleInMemory, peopleDetector.ucDetectNum, ulDistThreshold, peopleDetector.astrLineOfHeat, astrPeoplePass);

            // match missing persons with rest of LOH's
            vPTSV_matchMissingLOH(ucImgSzX, ucImgSzY, ucMaxPossiblePeople, peopleDetector.ucDetectNum, ulDistThreshold, usNextID, peopleDetector.astrLineOfHeat, astrPeoplePass);

            // move tracked people to the actual positions
            vPTSV_actualizePeopleData(peopleDetector.ucDetectNum, astrPeoplePass, peopleDetector.astrLineOfHeat);

            // set the estimated position for the rest of persons
            vPTSV_setEstimatedPositionForTheRestOfPersons((byte)g_ucPeopleInMemory, ucMaxPossiblePeople, astrPeoplePass);

            // delete persons to whom we equalized more than allowed 
            vPTSV_deletePersons(ucMaxPossiblePeople, astrPeoplePass);

            // count present persons
            ucCntPersonNow = ucPTSV_getTrackedPersonNumber(ucMaxPossiblePeople, astrPeoplePass);

            // Only the total count is stored here; the side view leaves frameCounter and
            // g_ucValidPeopleInMemory as they are.
            g_ucPeopleInMemory = ucCntPersonNow;
        }



        /// <summary>
        /// Resets the per-slot states, the claim distances and the detection claims, but leaves
        /// every fitting list unchanged.
        /// </summary>
        private void vPTTV_initializeArrays(byte ucMaxPossiblePeople, byte ucDetectNum)
        {
            ushort i = 0;

            for (i = 0; i < ucMaxPossiblePeople; i++)
            {
                ausMatchedPeople[i] = (ushort)states.unproved;
                aulShortestDistances[i] = ulong.MaxValue;


            }

            for (i = 0; i < ucDetectNum; i++)
            {
                ausMatchedCOH[i] = 32767;    // 32767 means not matched person
            }
        }

        /// <summary>
        /// Resets the per-frame state for the side view, including each person's fitting list,
        /// which must happen before calculateDistances fills the lists.
        /// </summary>
        private void initializeArrays(byte ucMaxPossiblePeople, byte ucDetectNum, PeoplePassSideView[] astrPeoplePass)
        {
            ushort i = 0;
            ushort j = 0;

            for (i = 0; i < ucMaxPossiblePeople; i++)
            {
                ausMatchedPeople[i] = (ushort)states.unproved;
                aulShortestDistances[i] = ulong.MaxValue;

                for (j = 0; j < astrPeoplePass[i].strFittingHeatSpots.Length; j++)
                {
                    // ulong.MaxValue makes any real distance smaller, and id 255 marks the entry
                    // as empty for the matching step.
                    astrPeoplePass[i].strFittingHeatSpots[j].distance = ulong.MaxValue;
                    astrPeoplePass[i].strFittingHeatSpots[j].ucHeatSpotId = 255;
                }

            }

            for (i = 0; i < ucDetectNum; i++)
            {
                // 32767 marks a detection that no person has claimed yet.
                ausMatchedCOH[i] = 32767;    // 32767 means not matched person
            }
        }

        /// <summary>
        /// Same reset as the side-view overload, for the top-view people type.
        /// </summary>
        private void initializeArrays(byte ucMaxPossiblePeople, byte ucDetectNum, PeoplePassTopView[] astrPeoplePass)
        {
            ushort i = 0;
            ushort j = 0;

            for (i = 0; i < ucMaxPossiblePeople; i++)
            {
                ausMatchedPeople[i] = (ushort)states.unproved;
                aulShortestDistances[i] = ulong.MaxValue;

                for (j = 0; j < astrPeoplePass[i].strFittingHeatSpots.Length; j++)
                {
                    astrPeoplePass[i].strFittingHeatSpots[j].distance = ulong.MaxValue;
                    astrPeoplePass[i].strFittingHeatSpots[j].ucHeatSpotId = 255;
                }

            }

            for (i = 0; i < ucDetectNum; i++)
            {
                ausMatchedCOH[i] = 32767;    // 32767 means not matched person
            }
        }

        /// <summary>
        /// Returns the largest ID over the scanned slots, or 0 when none is active, so the first
        /// new person gets ID 1.
        /// </summary>
        private static ushort usPTSV_findHighestPeopleID(byte ucMaxPossiblePeople, PeoplePassSideView[] astrPeoplePass)
        {
            ushort i = 0;
            ushort usHighest = 0;

            for (i = 0; i < ucMaxPossiblePeople; i++)
            {
                if (astrPeoplePass[i].ucID > usHighest)
                    usHighest = astrPeoplePass[i].ucID;
            }
            return usHighest;


        }


        /// <summary>
        /// Same search for the top-view people type.
        /// </summary>
        private static ushort usPTSV_findHighestPeopleID(byte ucMaxPossiblePeople, PeoplePassTopView[] astrPeoplePass)
        {
            ushort i = 0;
            ushort usHighest = 0;

            for (i = 0; i < ucMaxPossiblePeople; i++)
            {
                if (astrPeoplePass[i].ucID > usHighest)
                    usHighest = astrPeoplePass[i].ucID;
            }
            return usHighest;
        }


        /// <summary>
        /// Builds each side-view person's three nearest candidate lines, using only horizontal
        /// distance plus a size window, kept nearest first.
        /// </summary>
        private void calculateDistances(byte ucMaxPossiblePeople, byte ucPeopleInMemory, byte ucDetectNum, ulong ulDistThreshold, loh_t[] astrLineOfHeat, PeoplePassSideView[] astrPeoplePass)
        {
            ushort i = 0, counter = 0;
            byte j = 0, k = 0;
            ulong ulThatSpotDistance = ulong.MaxValue;
            byte spotToEdit = 255;
            ushort heatsize = 0;

            // for persons
            for (i = 0; i < ucMaxPossiblePeople; i++)
            {
                if (astrPeoplePass[i].ucID != 0)
                {
                    // for line of heats
                    for (j = 0; j < ucDetectNum; j++)
                    {
                        // Only the horizontal offset counts; the square keeps it comparable with
                        // the squared threshold.
                        ulThatSpotDistance = (ulong)Math.Abs(astrLineOfHeat[j].shLohXPos - astrPeoplePass[i].shEstPosX);
                        ulThatSpotDistance *= ulThatSpotDistance;

                        // Line height from its top to bottom coordinate, compared with the
                        // person's stored size.
                        heatsize = (ushort)(astrLineOfHeat[j].shLohStartCoordBottom - astrLineOfHeat[j].shLohStartCoordTop);
                        // The height must lie strictly within 1024 of the person's size. Example:
                        // size 2048 accepts heights from 1025 to 3071.
                        if (ulThatSpotDistance <= ulDistThreshold &&
                            (heatsize > astrPeoplePass[i].shSize - 1024 &&
                             heatsize < astrPeoplePass[i].shSize + 1024))
                        {
                            spotToEdit = 255;
                            // match heat spot
                            for (k = 0; k < 3; k++)
                            {
                                // Same choice of entry as in the top view: the farthest entry
                                // beaten, or the first empty one.
                                if (ulThatSpotDistance < astrPeoplePass[i].strFittingHeatSpots[k].distance)
                                {
                                    spotToEdit = k;
                                    if (astrPeoplePass[i].strFittingHeatSpots[k].distance == ulong.MaxValue)
                                        break;
                                }
                            }

                            if (spotToEdit != 255)
                            {
                                astrPeoplePass[i].strFittingHeatSpots[spotToEdit].distance = ulThatSpotDistance;
                                astrPeoplePass[i].strFittingHeatSpots[spotToEdit].ucHeatSpotId = j;
                                // sorted after each placement, so the next closer spot replaces the farthest
                                sortSpots(astrPeoplePass[i].strFittingHeatSpots);
                            }

                        }
                    }

                    // stop cycle if we come to the persons number
                    counter++;
                    // Stops after as many active persons as the caller's count.
                    if (counter >= ucPeopleInMemory)
                    {
                        counter = 0;
                        break;
                    }
                }
            }
        }




        /// <summary>
        /// Greedy side-view matching with takeovers, as in the top view, except that only lines
        /// crossing the value 1920 can be claimed.
        /// </summary>
        private void vPTSV_matchEstimatedPositionsWithLOH(byte ucMaxPossiblePeople, byte ucPeopleInMemory, byte ucDetectNum, ulong ulDistThreshold, loh_t[] astrLineOfHeat, PeoplePassSideView[] astrPeoplePass)
        {
            ushort i = 0;
            int counter = 0;
            ushort j = 0;
            byte k = 0;
            byte ucOwnerIdx = 0;
            bool check = true;
            while (check)
            {
                check = false;
                for (i = 0; i < ucMaxPossiblePeople; i++)
                {
                    if (astrPeoplePass[i].ucID != 0)
                    {
                        if (ausMatchedPeople[i] == (ushort)states.unproved)
                        {
                            // for center of heats
                            for (j = 0; j < 3; j++)
                            {
                                // A candidate must be non-empty and span 1920 (480 * 4, the same
                                // bound used for new people): its top below that value and its
                                // bottom above it.
                                if (astrPeoplePass[i].strFittingHeatSpots[j].ucHeatSpotId != 255 &&
                                    astrLineOfHeat[astrPeoplePass[i].strFittingHeatSpots[j].ucHeatSpotId].shLohStartCoordTop < 1920 &&
                                    astrLineOfHeat[astrPeoplePass[i].strFittingHeatSpots[j].ucHeatSpotId].shLohStartCoordBottom > 1920)
                                {
                                    // try to fit matrix position to center of heat
                                    if (ausMatchedCOH[astrPeoplePass[i].strFittingHeatSpots[j].ucHeatSpotId] == 32767) // is not estimated by any position
                                    {
                                        ausMatchedPeople[i] = (ushort)states.matched;
                                        ausMatchedCOH[astrPeoplePass[i].strFittingHeatSpots[j].ucHeatSpotId] = i;       // connect matches
                                        break;
                                    }
                                    else
                                    {
                                        // The stored owner is a slot index below 16, so the byte
                                        // cast keeps it whole.
                                        ucOwnerIdx = (byte)ausMatchedCOH[astrPeoplePass[i].strFittingHeatSpots[j].ucHeatSpotId];     // else save the slot of the person who holds the spot

                                        for (k = 0; k < 3; k++)
                                        {
                                            if (astrPeoplePass[ucOwnerIdx].strFittingHeatSpots[k].ucHeatSpotId == astrPeoplePass[i].strFittingHeatSpots[j].ucHeatSpotId)
                                                break;
                                        }

                                        // Strictly closer wins; on a tie the owner keeps the line.
                                        if (astrPeoplePass[i].strFittingHeatSpots[j].distance < astrPeoplePass[ucOwnerIdx].strFittingHeatSpots[k].distance)  // and check if estimated person has bigger distance than theme checked person - if yes, change them
                                        {
                                            ausMatchedPeople[i] = (ushort)states.matched;
                                            ausMatchedCOH[astrPeoplePass[i].strFittingHeatSpots[j].ucHeatSpotId] = i;       // connect matches
                                            ausMatchedPeople[ucOwnerIdx] = (ushort)states.unproved;

                                            check = true;   // handle changed people again for case that some other person can fit to theirposition
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        // stop cycle if we come to the persons number
                        counter++;
                        // Stops after as many active persons as the caller's count.
                        if (counter >= ucPeopleInMemory)
                        {
                            counter = 0;
                            break;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Matches each unproved person to the line nearest its last actual X, letting a person at
        /// equal or smaller distance take a line over and marking the displaced owner for deletion.
        /// </summary>
        private void vPTSV_matchLastPositionsWithLOH(byte ucMaxPossiblePeople, byte ucPeopleInMemory, byte ucDetectNum, ulong ulDistThreshold, loh_t[] astrLineOfHeat, PeoplePassSideView[] astrPeoplePass)
        {
            ushort i = 0;
            ushort j = 0;
            int counter = 0;
            ulong ulDistance = 0;
            ulong smallestDistance = ulong.MaxValue;
            ushort usShortestIndex = 0;

            // try to match by last known distance
            for (i = 0; i < ucMaxPossiblePeople; i++)
            {
                if (astrPeoplePass[i].ucID != 0)
                {
                    if (ausMatchedPeople[i] == (ushort)states.unproved)
                    {
                        smallestDistance = ulong.MaxValue;
                        // for center of heats
                        for (j = 0; j < ucDetectNum; j++)
                        {
                            // Compares with the actual position, not the estimate used by the
                            // other matchers.
                            ulDistance = (ulong)Math.Abs(astrLineOfHeat[j].shLohXPos - astrPeoplePass[i].shActPosX);
                            ulDistance *= ulDistance;

                            if (smallestDistance > ulDistance)
                            {
                                smallestDistance = ulDistance;
                                usShortestIndex = j;
                            }
                        }

                        // A nearest line beyond the threshold leaves the person unproved.
                        if (smallestDistance <= ulDistThreshold)
                        {
                            // check that there is not already in matched
                            if (ausMatchedCOH[usShortestIndex] != 32767)
                            {
                                // Uses <=, so on equal distance the newcomer takes the line.
                                if (smallestDistance <= aulShortestDistances[ausMatchedCOH[usShortestIndex]])
                                {
                                    // The displaced owner is marked for deletion, not sent back to
                                    // retry.
                                    ausMatchedPeople[ausMatchedCOH[usShortestIndex]] = (ushort)states.perhapsLeaved;

                                    ausMatchedCOH[usShortestIndex] = i;
                                    ausMatchedPeople[i] = (ushort)states.matched;
                                    aulShortestDistances[i] = smallestDistance;
                                }
                            }
                            else
                            {
                                // A free line is simply claimed, and its distance is kept for
                                // later takeover checks.
                                ausMatchedCOH[usShortestIndex] = i;
                                ausMatchedPeople[i] = (ushort)states.matched;
                                aulShortestDistances[i] = smallestDistance;
                            }
                        }
                    }


                    // stop cycle if we come to the persons number
                    counter++;
                    // Stops after as many active persons as the caller's count.
                    if (counter >= ucPeopleInMemory)
                    {
                        counter = 0;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Handles side-view lines left unclaimed: revives a person marked for deletion, absorbs a
        /// line near a matched person, or starts a new person for a line at the left or right edge.
        /// </summary>
        private void vPTSV_matchMissingLOH(byte ucImgSzX, byte ucImgSzY, byte ucMaxPossiblePeople, byte ucDetectNum, ulong ulDistThreshold, ushort usNextID, loh_t[] astrLineOfHeat, PeoplePassSideView[] astrPeoplePass)
        {
            ushort j = 0;
            ushort i = 0;
            ulong ulDistance = 0;
            ulong smallestDistance = ulong.MaxValue;
            ushort usShortestIndex = 0;

            // try to match by last known distance
            for (i = 0; i < ucDetectNum; i++)
            {
                // Only lines no one claimed are looked at.
                if (ausMatchedCOH[i] == 32767)
                {
                    smallestDistance = ulong.MaxValue;
                    // for center of heats
                    for (j = 0; j < ucMaxPossiblePeople; j++)
                    {
                        if (astrPeoplePass[j].ucID != 0)
                        {
                            // Nearest active person by horizontal distance to its estimated X.
                            ulDistance = (ulong)Math.Abs(astrLineOfHeat[i].shLohXPos - astrPeoplePass[j].shEstPosX);
                            ulDistance *= ulDistance;

                            if (smallestDistance > ulDistance)
                            { 
                                smallestDistance = ulDistance;
                                usShortestIndex = j;
                            }
                        }
                    }

                    // Only the person's state changes here; the line stays unclaimed in
                    // ausMatchedCOH.
                    if (ausMatchedPeople[usShortestIndex] == (ushort)states.perhapsLeaved && smallestDistance <= ulDistThreshold)
                        ausMatchedPeople[usShortestIndex] = (ushort)states.matched;
                    else if (ausMatchedPeople[usShortestIndex] == (ushort)states.matched && smallestDistance <= ulDistThreshold / 2)
                        ausMatchedPeople[usShortestIndex] = (ushort)states.matched;
                    else if ((astrLineOfHeat[i].shLohXPos <= 192 * 4 || astrLineOfHeat[i].shLohXPos >= (ucImgSzX - 3) * 256) && (astrLineOfHeat[i].shLohStartCoordTop < 480 * 4 && astrLineOfHeat[i].shLohStartCoordBottom > 480 * 4))
                    {
                        // As in the top view: past 255 the IDs start again at 1 and skip those in use.
                        usNextID++;
                        // The increment and wrap act on the local copy, so several new people in
                        // one call receive consecutive free IDs.
                        while (usNextID > 255 || Array.Exists(astrPeoplePass, p => p.ucID == usNextID))
                            usNextID = (ushort)(usNextID % 256 + 1);
                        // First free slot; with every slot active the line is dropped.
                        for (j = 0; j < ucMaxPossiblePeople; j++)
                        {
                            if (astrPeoplePass[j].ucID == 0)
                            {
                                astrPeoplePass[j].ucID = (byte)usNextID;

                                astrPeoplePass[j].shOldPosX = astrLineOfHeat[i].shLohXPos;
                                astrPeoplePass[j].shOldCoordTop = astrLineOfHeat[i].shLohStartCoordTop;
                                astrPeoplePass[j].shOldCoordBottom = astrLineOfHeat[i].shLohStartCoordBottom;

                                astrPeoplePass[j].shActPosX = astrLineOfHeat[i].shLohXPos;
                                astrPeoplePass[j].shActCoordTop = astrLineOfHeat[i].shLohStartCoordTop;
                                astrPeoplePass[j].shActCoordBottom = astrLineOfHeat[i].shLohStartCoordBottom;

                                astrPeoplePass[j].shEstPosX = astrLineOfHeat[i].shLohXPos;
                                astrPeoplePass[j].shEstCoordTop = astrLineOfHeat[i].shLohStartCoordTop;
                                astrPeoplePass[j].shEstCoordBottom = astrLineOfHeat[i].shLohStartCoordBottom;

                                // The starting size is the line height, which later size windows
                                // compare against.
                                astrPeoplePass[j].shSize = (short)(astrLineOfHeat[i].shLohStartCoordBottom - astrLineOfHeat[i].shLohStartCoordTop);

                                // Finished so actualize and the coasting step skip the new person
                                // this frame.
                                ausMatchedPeople[j] = (ushort)states.finished;
                                astrPeoplePass[j].setColorForID();

                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves each person that claimed a line this frame onto it and predicts its next position
        /// from the step just taken.
        /// </summary>
        private void vPTSV_actualizePeopleData(byte ucDetectNum, PeoplePassSideView[] astrPeoplePass, loh_t[] astrLineOfHeat)
        {
            ushort j = 0;
            short shTempDistanceDif = 0;

            for (j = 0; j < ucDetectNum; j++)
            {
                // Skips unclaimed lines and people already finished, such as those just created.
                if (ausMatchedCOH[j] != 32767 && ausMatchedPeople[ausMatchedCOH[j]] != (ushort)states.finished)
                {
                    astrPeoplePass[ausMatchedCOH[j]].shOldPosX = astrPeoplePass[ausMatchedCOH[j]].shActPosX;
                    astrPeoplePass[ausMatchedCOH[j]].shOldCoordTop = astrPeoplePass[ausMatchedCOH[j]].shActCoordTop;
                    astrPeoplePass[ausMatchedCOH[j]].shOldCoordBottom = astrPeoplePass[ausMatchedCOH[j]].shActCoordBottom;

                    astrPeoplePass[ausMatchedCOH[j]].shActPosX = astrLineOfHeat[j].shLohXPos;
                    astrPeoplePass[ausMatchedCOH[j]].shActCoordTop = astrLineOfHeat[j].shLohStartCoordTop;
                    astrPeoplePass[ausMatchedCOH[j]].shActCoordBottom = astrLineOfHeat[j].shLohStartCoordBottom;

                    astrPeoplePass[ausMatchedCOH[j]].shSize = (short)(astrPeoplePass[ausMatchedCOH[j]].shActCoordBottom - astrPeoplePass[ausMatchedCOH[j]].shActCoordTop);

                    // The horizontal step is stretched by 9/8 with integer division. Example: old
                    // X 1000 and new X 1100 give 100 * 9 / 8 = 112, so the estimate is 1212.
                    shTempDistanceDif = (short)((astrPeoplePass[ausMatchedCOH[j]].shActPosX - astrPeoplePass[ausMatchedCOH[j]].shOldPosX) * 9 / 8);
                    astrPeoplePass[ausMatchedCOH[j]].shEstPosX = (short)(astrPeoplePass[ausMatchedCOH[j]].shActPosX + shTempDistanceDif);

                    // Top and bottom are extrapolated by one full step, without the 9/8 stretch.
                    shTempDistanceDif = (short)(astrPeoplePass[ausMatchedCOH[j]].shActCoordTop - astrPeoplePass[ausMatchedCOH[j]].shOldCoordTop);
                    astrPeoplePass[ausMatchedCOH[j]].shEstCoordTop = (short)(astrPeoplePass[ausMatchedCOH[j]].shActCoordTop + shTempDistanceDif);

                    shTempDistanceDif = (short)(astrPeoplePass[ausMatchedCOH[j]].shActCoordBottom - astrPeoplePass[ausMatchedCOH[j]].shOldCoordBottom);
                    astrPeoplePass[ausMatchedCOH[j]].shEstCoordBottom = (short)(astrPeoplePass[ausMatchedCOH[j]].shActCoordBottom + shTempDistanceDif);

                    // Finished keeps later steps from touching this person again this frame.
                    ausMatchedPeople[ausMatchedCOH[j]] = (ushort)states.finished;

                    astrPeoplePass[ausMatchedCOH[j]].shEstFrames = 0;
                    astrPeoplePass[ausMatchedCOH[j]].bHided = false;
                    // Clears the hiding link, since a person seen directly is not covered.
                    astrPeoplePass[ausMatchedCOH[j]].bHidedFromId = 0;
                }
            }

        }

        /// <summary>
        /// Coasts every side-view person that got no line this frame and marks those that coasted
        /// too long for deletion.
        /// </summary>
        private void vPTSV_setEstimatedPositionForTheRestOfPersons(byte ucPeopleInMemory, byte ucMaxPossiblePeople, PeoplePassSideView[] astrPeoplePass)
        {
            ushort j = 0;
            short distanceDif = 0;
            short i = 0;
            // Fixed limit for the side view; usMaxEstimatedFrames is not used here.
            ushort shMaximumEstimatedFrames = 3;
            byte ucCoverIdx = 0;

            // moving estimation: the not tracked person is estimated only constant way forward, those one who has estimation 
            for (j = 0; j < ucMaxPossiblePeople; j++)
            {
                if (astrPeoplePass[j].ucID != 0)
                {
                    // Only people without a line this frame are coasted.
                    if (ausMatchedPeople[j] != (ushort)states.finished)
                    {
                        // marking
                        if (astrPeoplePass[j].bHided)
                        {
                            // find marked person
                            ucCoverIdx = 0;
                            // Looks up the covering person by ID. Reaching ucMaxPossiblePeople means
                            // no slot has that ID, and the person is then left unchanged.
                            while (astrPeoplePass[ucCoverIdx].ucID != astrPeoplePass[j].bHidedFromId)
                            {
                                ucCoverIdx++;
                                if (ucCoverIdx == ucMaxPossiblePeople)
                                {
                                    break;
                                }

                            }

                            // When the covering ID is found, the hidden person follows that
                            // person's actual X; its top, bottom and state are left unchanged, so
                            // it is not marked for deletion here.
                            if (ucCoverIdx != ucMaxPossiblePeople)
                            {
                                astrPeoplePass[j].shOldPosX = astrPeoplePass[j].shActPosX;
                                astrPeoplePass[j].shOldCoordTop = astrPeoplePass[j].shActCoordTop;
                                astrPeoplePass[j].shOldCoordBottom = astrPeoplePass[j].shActCoordBottom;


                                astrPeoplePass[j].shActPosX = astrPeoplePass[ucCoverIdx].shActPosX;
                            }



                        }
                        // regular estimation
                        else
                        {
                            // The current actual position becomes the old one before the estimate
                            // is set.
                            astrPeoplePass[j].shOldPosX = astrPeoplePass[j].shActPosX;
                            astrPeoplePass[j].shOldCoordTop = astrPeoplePass[j].shActCoordTop;
                            astrPeoplePass[j].shOldCoordBottom = astrPeoplePass[j].shActCoordBottom;

                            distanceDif = (short)(astrPeoplePass[j].shActPosX - astrPeoplePass[j].shOldPosX);
                            if (astrPeoplePass[j].shEstFrames == 0)
                            {
                                astrPeoplePass[j].shEstPosX = (short)(astrPeoplePass[j].shActPosX + distanceDif);
                            }
                            else
                            {
                                //Estimated position = Actual position
                                astrPeoplePass[j].shEstPosX = astrPeoplePass[j].shActPosX;
                            }



                            if (astrPeoplePass[j].bHided == false)
                            {
                                astrPeoplePass[j].shEstFrames++;
                            }

                            // Example: a person with no line for three frames in a row counts 1, 2
                            // and 3 coasting frames and is marked on the third; any matched frame
                            // resets the count to 0.
                            if (astrPeoplePass[j].shEstFrames >= shMaximumEstimatedFrames)
                            {
                                ausMatchedPeople[j] = (ushort)states.perhapsLeaved;
                            }
                            else
                            {
                                ausMatchedPeople[j] = (ushort)states.finished;
                            }
                        }
                    }
                    else
                    {
                        if (ausMatchedPeople[j] != (ushort)states.finished)
                        {
                            astrPeoplePass[j].shEstFrames++;

                            if (astrPeoplePass[j].shEstFrames >= shMaximumEstimatedFrames)
                            {
                                ausMatchedPeople[j] = (ushort)states.perhapsLeaved;

                            }
                            else
                            {
                                ausMatchedPeople[j] = (ushort)states.finished;
                            }
                        }
                    }

                    // Stops after as many active persons as the caller's count.
                    i++;
                    if (i >= ucPeopleInMemory)
                    {
                        i = 0;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Pairs up nearby side-view people where at least one is coasting, and marks the smaller
        /// one as hidden behind the larger, recording the larger one's ID for the coasting step.
        /// </summary>
        private void vPTSV_findWrongDetectedPersons(byte ucPeopleInMemory, byte ucMaxPossiblePeople, ulong ulDistRadiusThresh, PeoplePassSideView[] astrPeoplePass)
        {
            ushort i = 0;
            ushort k = 0;
            ushort cntpeople = 0;
            ushort cnt2 = 0;
            ulong distance = 0;

            for (i = 0; i < ucMaxPossiblePeople; i++)
            {
                if (astrPeoplePass[i].ucID != 0)
                {
                    // Starts the inner count from the people already handled, so the inner scan
                    // also stops at the caller's count.
                    cnt2 = cntpeople;

                    // person is not [already] perhaps estimated person
                    if (ausMatchedPeople[i] != (ushort)states.perhapsLeaved)
                    {
                        // Only later slots are compared, so each pair is checked once.
                        for (k = (ushort)(i + 1); k < ucMaxPossiblePeople; k++)
                        {
                            if (astrPeoplePass[k].ucID != 0)
                            {
                                cnt2++;

                                // he must not be estimated
                                if (ausMatchedPeople[k] != (ushort)states.perhapsLeaved)
                                {
                                    // Squared horizontal distance of the actual positions,
                                    // compared with the squared-radius threshold.
                                    distance = (ulong)Math.Abs(astrPeoplePass[i].shActPosX - astrPeoplePass[k].shActPosX);
                                    distance *= distance;

                                    // they are near 
                                    if (distance < ulDistRadiusThresh)
                                    { 
                                        // one of persons [not both of them] is estimated
                                        if (astrPeoplePass[i].shEstFrames > 0 || astrPeoplePass[k].shEstFrames > 0)
                                        {

                                            // The person with the smaller size is taken as
                                            // covered; on equal sizes the later slot is the one
                                            // hidden.
                                            if (astrPeoplePass[i].shSize < astrPeoplePass[k].shSize)
                                            {
                                                astrPeoplePass[i].bHided = true;
                                                astrPeoplePass[i].bHidedFromId = astrPeoplePass[k].ucID;
                                            }
                                            else
                                            {
                                                astrPeoplePass[k].bHided = true;
                                                astrPeoplePass[k].bHidedFromId = astrPeoplePass[i].ucID;
                                            }
                                        }

                                    }
                                }

                                // Ends the inner scan once the caller's number of active people
                                // has been counted.
                                if (cnt2 >= ucPeopleInMemory)
                                {
                                    break;
                                }
                            }
                        }

                        cntpeople++;
                    }

                    // The subtraction is done in int, so a count of 0 gives -1 and the method
                    // returns after the first active slot.
                    if (cntpeople >= ucPeopleInMemory - 1)
                        return;
                }
            }
        }

        /// <summary>
        /// Clears every active slot marked perhapsLeaved, resetting positions, size, flags and
        /// coasting count so the slot can take a new person.
        /// </summary>
        private void vPTSV_deletePersons(byte ucMaxPossiblePeople, PeoplePassSideView[] astrPeoplePass)
        {
            ushort j = 0;

            for (j = 0; j < ucMaxPossiblePeople; j++)
            {
                if (astrPeoplePass[j].ucID != 0 && ausMatchedPeople[j] == (ushort)states.perhapsLeaved)
                {
                    astrPeoplePass[j].ucID = 0;
                    astrPeoplePass[j].shSize = 0;
                    astrPeoplePass[j].shActPosX = 0;
                    astrPeoplePass[j].shActCoordTop = 0;
                    astrPeoplePass[j].shActCoordBottom = 0;
                    astrPeoplePass[j].shOldPosX = 0;
                    astrPeoplePass[j].shOldCoordTop = 0;
                    astrPeoplePass[j].shOldCoordBottom = 0;
                    astrPeoplePass[j].shEstPosX = 0;
                    astrPeoplePass[j].shEstCoordTop = 0;
                    astrPeoplePass[j].shEstCoordBottom = 0;
                    astrPeoplePass[j].bHided = false;
                    astrPeoplePass[j].bCounted = false;
                    astrPeoplePass[j].shEstFrames = 0;

                    // Lets the person object clear its own stored data.
                    astrPeoplePass[j].deleteMemory();
                }
            }
        }

        /// <summary>
        /// Counts the active slots among the first ucMaxPossiblePeople, with no early stop.
        /// </summary>
        private byte ucPTSV_getTrackedPersonNumber(byte ucMaxPossiblePeople, PeoplePassSideView[] astrPeoplePass)
        {
            ushort j = 0;
            byte cnt = 0;

            for (j = 0; j < ucMaxPossiblePeople; j++)
            {
                if (astrPeoplePass[j].ucID != 0)
                    cnt++;
            }

            return cnt;
        }

        /// <summary>
        /// Squared Euclidean distance. Each difference is cast to short, and both squares stay
        /// below int.MaxValue, so the ulong conversion never sees a negative value. Example: (10,
        /// 20) and (13, 16) give 9 + 16 = 25.
        /// </summary>
        private ulong calculateDistance(short x1, short y1, short x2, short y2)
        {
            short diffX = (short)(x1 - x2);
            short diffY = (short)(y1 - y2);

            return (ulong)(diffX * diffX) + (ulong)(diffY * diffY);
        }

        /// <summary>
        /// Converts a float to fixed point with 256 units per unit, rounding half away from zero:
        /// 1.5 gives 384, 1.3 gives 333.3 truncated to 333, and -1.3 gives -333; 0 takes the second
        /// branch and gives 0.
        /// </summary>
        private short shAMG_PUB_CMN_ConvFtoS(float fVal)
        {
            return ((fVal > 0.0)) ? ((short)((fVal * 256f)
                        + 0.5))
                        : ((short)((fVal * 256f)
                        - 0.5));
        }


    }

}
