/*
 * Exercises GE_People_Counter and GE_People_Tracker without the sensor, using hand-set positions
 * and detections. One pixel is 256 units, so the 15-pixel grid spans 0 to 3840 and its middle is
 * 1920. The counter tests move one person across count lines and read counterValues, whose first
 * element rises on a left-to-right crossing. They also check how a person is released and how
 * lines are filtered. The tracker tests fill GE_People_Detector's results by hand. They check that
 * unconfirmed tracks are dropped, that new people start only near an edge, and that a fresh ID is
 * found after ID 255 in top and side view.
 */
using System.Drawing;
using GridEyePeopleCount;
using PeoplePass;
using Xunit;

namespace GridEye.Tests
{
    /// <summary>
    /// The counter's and tracker's rules, fed directly in 1/256 pixel of the 15 x 15 grid.
    /// </summary>
    public class RuleTests
    {
        static Line MiddleLine()
        {
            // 1920 is 7.5 × 256, and the line runs from the bottom edge at 3840 (15 × 256) up to
            // 0.
            return new Line { start = new Point(1920, 3840), end = new Point(1920, 0) };
        }

        static PeoplePassTopView[] Slots()
        {
            PeoplePassTopView[] people = new PeoplePassTopView[16];
            for (int i = 0; i < 16; i++)
                people[i] = new PeoplePassTopView();
            return people;
        }

        /// <summary>
        /// Moves the person in slot 0 along y = 1800 to x, then counts.
        /// </summary>
        static void Step(GE_People_Counter counter, PeoplePassTopView[] people, int x)
        {
            // The old position is saved before the new one is set, so countPeople sees each step
            // as a move from the previous point.
            people[0].usOldPos = people[0].usActPos;
            people[0].usActPos = new Point(x, 1800);
            counter.countPeople(people);
        }

        static PeoplePassTopView[] OnePerson()
        {
            PeoplePassTopView[] people = Slots();
            people[0].ucID = 1;
            people[0].bValidPerson = true;
            // Starts at x = 1700, 220 units left of the middle line at 1920.
            people[0].usActPos = new Point(1700, 1800);
            return people;
        }

        [Fact]
        public void TurningBackBeforeReleaseCountsTheOtherWayAndWalkingOnDoesNot()
        {
            GE_People_Counter counter = new GE_People_Counter();
            counter.bAMG_PUB_PC_SetCountlines(new[] { MiddleLine(), new Line(), new Line() });
            PeoplePassTopView[] people = OnePerson();

            Step(counter, people, 2000);
            // The step from 1700 to 2000 crosses 1920, so the first element rises at once.
            Assert.Equal(new short[] { 1, 0 }, counter.counterValues);
            Step(counter, people, 1800);
            // The person crosses back at 1800 and goes on to 1400 while still counted. The return
            // is counted in the second element, and the first stays 1.
            Step(counter, people, 1400);
            Assert.Equal(new short[] { 1, 1 }, counter.counterValues);

            // A fresh person array is used while the counter is kept, so the totals carry over.
            people = OnePerson();
            Step(counter, people, 2000);
            Step(counter, people, 2400);
            // After 2000 counted the crossing, counted is already false again at 2400.
            Assert.False(people[0].counted);
            Step(counter, people, 2600);
            // Walking on to 2600 adds no count the other way, so the totals end at 2 in the first
            // element and 1 in the second.
            Assert.Equal(new short[] { 2, 1 }, counter.counterValues);
        }

        [Fact]
        public void APersonReleasedBeyondEveryLineTakesNoSideFromThePersonBefore()
        {
            GE_People_Counter counter = new GE_People_Counter();
            counter.bAMG_PUB_PC_SetCountlines(new[] { new Line { start = new Point(1920, 2800), end = new Point(1920, 800) }, new Line(), new Line() });
            PeoplePassTopView[] people = Slots();
            for (int i = 0; i < 2; i++)
            {
                people[i].ucID = (byte)(i + 1);
                people[i].bValidPerson = true;
                // Both people start as counted, so this countPeople call only decides how each is
                // released.
                people[i].counted = true;
            }
            // left of the line, released on the side it came from
            people[0].usActPos = new Point(1000, 1800);
            // The line runs at x = 1920 from y = 800 to 2800. Person 0 at (1000, 1800) is left of
            // it, on the side its enter direction came from.
            people[0].direction = direction.enter;
            // below the line's start, so no line is near
            people[1].usActPos = new Point(2600, 3400);
            people[1].direction = direction.exit;

            counter.countPeople(people);

            // Person 1 is released without a count. Person 0's side or direction does not carry
            // over to it.
            Assert.False(people[1].counted);
            Assert.Equal(new short[] { 0, 0 }, counter.counterValues);
        }

        [Fact]
        public void AZeroLengthLineIsDropped()
        {
            GE_People_Counter counter = new GE_People_Counter();
            // Start equals end, so the line has zero length.
            Line point = new Line { start = new Point(500, 500), end = new Point(500, 500) };

            // Returns true while at least one line remains. The point is dropped and MiddleLine
            // moves to index 0. The default third Line is not counted either, which leaves 1.
            Assert.True(counter.bAMG_PUB_PC_SetCountlines(new[] { point, MiddleLine(), new Line() }));
            Assert.Equal(1, counter.ucNumberOfLines);
            Assert.Equal(new Point(1920, 3840), counter.countingLines[0].start);

            // With no line of any length left, it returns false and the count is 0.
            Assert.False(counter.bAMG_PUB_PC_SetCountlines(new[] { point, new Line(), new Line() }));
            Assert.Equal(0, counter.ucNumberOfLines);
        }

        /// <summary>
        /// One frame in which the detector found the given centres (x, y pairs), then tracking.
        /// </summary>
        static void Track(GE_People_Tracker tracker, GE_People_Detector detector, PeoplePassTopView[] people, params short[] centres)
        {
            // Centres come in x, y pairs, so four values give two detections. An odd trailing
            // value is dropped by the integer division.
            detector.ucDetectNum = (byte)(centres.Length / 2);
            detector.astrCenterOfHeat = new coh_t[detector.ucDetectNum];
            for (int i = 0; i < detector.ucDetectNum; i++)
                detector.astrCenterOfHeat[i] = new coh_t { ashCOH = new[] { centres[i * 2], centres[i * 2 + 1] } };
            tracker.trackPeople(detector, people);
        }

        [Fact]
        public void AnUnconfirmedTrackLostForOneFrameIsDroppedAConfirmedOneIsHeld()
        {
            GE_People_Tracker tracker = new GE_People_Tracker();
            GE_People_Detector detector = new GE_People_Detector();
            PeoplePassTopView[] people = Slots();

            // Two frames at x = 256 and 400, one pixel from the left edge, give the track ID 1.
            Track(tracker, detector, people, 256, 1800);
            Track(tracker, detector, people, 400, 1800);
            Assert.Equal(1, people[0].ucID);
            Track(tracker, detector, people);
            // One empty frame clears the still unconfirmed track back to ID 0.
            Assert.Equal(0, people[0].ucID);

            // Six frames are seen, at x = 256, 384, 512, 640, 768 and 896, which is enough to
            // confirm the person.
            for (short x = 256; x < 1000; x += 128)
                Track(tracker, detector, people, x, 1800);
            Assert.True(people[0].bValidPerson);
            Track(tracker, detector, people);
            // The confirmed track keeps its ID through the empty frame.
            Assert.NotEqual(0, people[0].ucID);
        }

        [Fact]
        public void ANewPersonStartsOnlyAtTheEdge()
        {
            GE_People_Tracker tracker = new GE_People_Tracker();
            GE_People_Detector detector = new GE_People_Detector();
            PeoplePassTopView[] people = Slots();

            // A detection at the grid centre (1920, 1920) starts no one.
            Track(tracker, detector, people, 1920, 1920);
            Assert.Equal(0u, tracker.g_ucPeopleInMemory);

            // At y = 300, about one pixel from the top edge, a new person starts exactly at the
            // detected centre.
            Track(tracker, detector, people, 1920, 300);
            Assert.Equal(1u, tracker.g_ucPeopleInMemory);
            Assert.Equal(new Point(1920, 300), people[0].usActPos);
        }

        [Fact]
        public void PastID255ANewPersonGetsAFreeIDInBothViews()
        {
            // The tracker starts with one person in memory, slot 0 with ID 255. Its estimate
            // equals its position, so the centre detection matches it and the edge detection
            // becomes a new person.
            GE_People_Tracker tracker = new GE_People_Tracker { g_ucPeopleInMemory = 1 };
            GE_People_Detector detector = new GE_People_Detector();
            PeoplePassTopView[] people = Slots();
            people[0].ucID = 255;
            people[0].usActPos = people[0].usEstPos = new Point(1920, 1920);

            Track(tracker, detector, people, 1920, 1920, 1920, 300);
            // The new person in slot 1 gets ID 1, an ID no slot is using.
            Assert.Equal(new byte[] { 255, 1 }, new[] { people[0].ucID, people[1].ucID });

            PeoplePassSideView[] side = new PeoplePassSideView[16];
            for (int i = 0; i < 16; i++)
                side[i] = new PeoplePassSideView();
            side[0].ucID = 255;
            side[0].shActPosX = side[0].shEstPosX = 1920;
            // The size 2816 is 11 × 256, the same as 3328 − 512, the span of both heat lines.
            side[0].shSize = 2816;
            // Reset to 1 because the top-view pass added a person.
            tracker.g_ucPeopleInMemory = 1;
            detector.ucDetectNum = 2;
            detector.astrLineOfHeat = new[] { new loh_t { shLohXPos = 1920, shLohStartCoordTop = 512, shLohStartCoordBottom = 3328 },
                                              new loh_t { shLohXPos = 256, shLohStartCoordTop = 512, shLohStartCoordBottom = 3328 } };
            tracker.trackPeople(detector, side);
            Assert.Equal(new byte[] { 255, 1 }, new[] { side[0].ucID, side[1].ucID });
        }
    }
}
