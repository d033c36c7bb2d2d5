/*
 * Holds per-person tracking records for two sensor views, plus the small record each person keeps
 * for candidate heat-spot matches. The side view tracks one horizontal position and a span of
 * pixel rows. The top view tracks a 2D point and a ring buffer of its last ten positions. Each
 * record keeps actual, previous and estimated positions with status flags, and the constructor or
 * deleteMemory returns it to an unassigned state so the slot can be reused. setColorForID picks a
 * display color from the last decimal digit of the id.
 */
using System.Drawing;

namespace PeoplePass
{
    /// <summary>
    /// Tracking record for one person in the side view: X position plus top and bottom pixel rows,
    /// each as old, actual and estimated values, together with hide, count and direction flags.
    /// </summary>
    public class PeoplePassSideView
    {
        public byte ucID;

        /// <summary>
        /// letzte PositionX der Momente
        /// </summary>
        public short shOldPosX;

        /// <summary>
        /// letzte Pixel Reihe vom Heatspotcluster
        /// </summary>
        public short shOldCoordTop;

        /// <summary>
        /// letzte Pixel Reihe vom Heatspotcluster
        /// </summary>
        public short shOldCoordBottom;

        /// <summary>
        /// letzte Size der Momente
        /// </summary>
        public short shSize;

        /// <summary>
        /// wo ist der Momente
        /// </summary>
        public short shActPosX;

        /// <summary>
        /// obere Pixel Rehie von HeatspotCluster
        /// </summary>
        public short shActCoordTop;

        /// <summary>
        /// untere Pixel Rehie von HeatspotCluster
        /// </summary>
        public short shActCoordBottom;

        /// <summary>
        /// wo ist der Momente laut Schätzung
        /// </summary>
        public short shEstPosX;

        /// <summary>
        /// PixelReihe wo der HeatspotCluster auf Pos of Momente landen sollte
        /// </summary>
        public short shEstCoordTop;

        /// <summary>
        /// PixelReihe wo der HeatspotCluster auf Pos of Momente landen sollte
        /// </summary>
        public short shEstCoordBottom;

        public ushort usPersonWidth;

        public bool bHided;

        public byte bHidedFromId;

        public bool bCounted;

        /// <summary>
        /// is out or in
        /// </summary>
        public byte ucDirection;

        public bool bNewPerson;

        public short shEstFrames;

        /// <summary>
        /// Starts as White and is reset to White by deleteMemory; setColorForID replaces it with an
        /// id-based color.
        /// </summary>
        public Color color = new Color();

        /// <summary>
        /// um längere Wege zwischen rechten Seiten auszugleichen werden pro Person die nächsten 3 HeatspotClusters gespeichert
        /// </summary>
        public strFittingHeatSpot[] strFittingHeatSpots = new strFittingHeatSpot[3];

        /// <summary>
        /// The array entries must be created here because a new array of a class type holds only
        /// nulls, and deleteMemory writes into each element directly.
        /// </summary>
        public PeoplePassSideView()
        {
            this.ucID = 0;

            this.bHided = false;
            this.bCounted = false;

            this.shOldPosX = 0;
            this.shOldCoordTop = 0;
            this.shOldCoordBottom = 0;
            shSize = 0;
            this.shActPosX = 0;
            this.shActCoordTop = 0;
            this.shActCoordBottom = 0;
            this.shEstPosX = 0;
            this.shEstCoordTop = 0;
            this.shEstCoordBottom = 0;

            ucDirection = 0;
            shEstFrames = 0;

            this.usPersonWidth = 0;
            this.bNewPerson = false;


            this.color = Color.White;
            for (int i = 0; i < strFittingHeatSpots.Length; i++)
            {
                strFittingHeatSpots[i] = new strFittingHeatSpot();
            }

        }
        /// <summary>
        /// ucID % 10 is always 0 to 9 for a byte, so exactly one case matches; for example, id 23
        /// gives 3 and LightCoral, and ids ten apart share a color.
        /// </summary>
        public void setColorForID()
        {
            switch (ucID % 10)
            {
                case 0: this.color = Color.LightBlue; break;
                case 1: this.color = Color.LightSalmon; break;
                case 2: this.color = Color.LightGreen; break;
                case 3: this.color = Color.LightCoral; break;
                case 4: this.color = Color.LightGray; break;

                case 5: this.color = Color.Black; break;
                case 6: this.color = Color.Blue; break;
                case 7: this.color = Color.Green; break;
                case 8: this.color = Color.Red; break;
                case 9: this.color = Color.Brown; break;
            }
        }

        /// <summary>
        /// Resets the record to its unassigned state, ready to be reused for a new person.
        /// </summary>
        public void deleteMemory()
        {
            ucID = 0;

            this.shOldPosX = 0;
            this.shOldCoordTop = 0;
            this.shOldCoordBottom = 0;
            shSize = 0;
            this.shActPosX = 0;
            this.shActCoordTop = 0;
            this.shActCoordBottom = 0;
            this.shEstPosX = 0;
            this.shEstCoordTop = 0;
            this.shEstCoordBottom = 0;

            ucDirection = 0;
            shEstFrames = 0;

            this.usPersonWidth = 0;
            bHided = false;
            bCounted = false;
            bNewPerson = false;

            this.color = Color.White;
            // Keeps the existing candidate objects and sets them to the same values a new
            // strFittingHeatSpot starts with, so each slot again reads as not occupied (id 255).
            for (int i = 0; i < strFittingHeatSpots.Length; i++)
            {
                strFittingHeatSpots[i].distance = ulong.MaxValue;
                strFittingHeatSpots[i].ucHeatSpotId = 255;
            }

        }
    }
    /// <summary>
    /// Tracking record for one person in the top view, using 2D points for actual, previous and
    /// estimated position and a history buffer of recent locations.
    /// </summary>
    public class PeoplePassTopView
    {
        public byte ucID;

        public Point usActPos;

        public Point usOldPos;

        public Point usEstPos;

        public short shEstFrames;

        public bool bValidPerson;

        public short shTrackCounter;

        public bool bNewPerson;

        public bool counted;

        public bool bHided;
        public byte direction;

        //werden die loacation der letzen 10 Frames geschrieben um Huepfer erkennen zu können
        public Point[] memory = new Point[10];
        /// <summary>
        /// Slot that the next writePoint overwrites; it runs from 0 to memory.Length - 1 and wraps.
        /// </summary>
        int index;
        public Color color = new Color();

        /// <summary>
        /// um längere Wege zwischen rechten Seiten auszugleichen werden pro Person die nächsten 3 HeatspotClusters gespeichert
        /// </summary>
        public strFittingHeatSpot[] strFittingHeatSpots = new strFittingHeatSpot[3];

        public PeoplePassTopView()
        {
            this.ucID = 0;
            this.usActPos.X = 0;
            this.usActPos.Y = 0;
            this.usOldPos.X = 0;
            this.usOldPos.Y = 0;
            this.shEstFrames = 0;
            this.bValidPerson = false;
            this.shTrackCounter = 0;
            this.bNewPerson = false;
            this.counted = false;
            this.bHided = false;
            this.direction = 0;
            for (int i = 0; i < memory.Length; i++)
            {
                this.memory[i].X = 0;
                this.memory[i].Y = 0;
            }
            this.color = Color.White;
            this.index = 0;

            // Same as in the side view, the three candidate entries are created so later code can
            // write their fields without hitting null elements.
            for (int i = 0; i < strFittingHeatSpots.Length; i++)
            {
                strFittingHeatSpots[i] = new strFittingHeatSpot();
            }
        }
        public void setColorForID()
        {
            switch (ucID % 10)
            {
                case 0: this.color = Color.LightBlue; break;
                case 1: this.color = Color.LightSalmon; break;
                case 2: this.color = Color.LightGreen; break;
                case 3: this.color = Color.LightCoral; break;
                case 4: this.color = Color.LightGray; break;

                case 5: this.color = Color.Black; break;
                case 6: this.color = Color.Blue; break;
                case 7: this.color = Color.Green; break;
                case 8: this.color = Color.Red; break;
                case 9: this.color = Color.Brown; break;
            }
        }

        /// <summary>
        /// Wraps the index so memory acts as a ring buffer; with ten slots, index 9 becomes 10 and
        /// is reset to 0, so the eleventh write replaces the oldest point.
        /// </summary>
        private void incrementIndex()
        {
            index++;
            // Keeps index within memory.
            if (index >= memory.Length)
            {
                index = 0;
            }
        }

        /// <summary>
        /// Stores p at the current slot and then advances. After writes at slots 0 to 9 the next
        /// write lands on 0, so the newest point is always at (index + 9) % 10 rather than at a
        /// fixed end of the array.
        /// </summary>
        public void writePoint(Point p)
        {
            memory[index] = p;
            incrementIndex();
        }

        /// <summary>
        /// Clears positions, the history buffer and the flags, and sets index back to 0 so
        /// recording restarts at the first slot. Candidate entries are reset to id 255 and the
        /// largest distance.
        /// </summary>
        public void deleteMemory()
        {
            this.ucID = 0;
            this.usActPos.X = 0;
            this.usActPos.Y = 0;
            this.usOldPos.X = 0;
            this.usOldPos.Y = 0;
            for (int i = 0; i < memory.Length; i++)
            {
                this.memory[i].X = 0;
                this.memory[i].Y = 0;
            }
            this.index = 0;
            this.shEstFrames = 0;
            this.bValidPerson = false;
            this.shTrackCounter = 0;
            this.bNewPerson = false;
            this.counted = false;
            bHided = false;
            direction = 0;
            for (int i = 0; i < strFittingHeatSpots.Length; i++)
            {
                strFittingHeatSpots[i].distance = ulong.MaxValue;
                strFittingHeatSpots[i].ucHeatSpotId = 255;
            }
        }
    }

    /// <summary>
    /// One candidate match between a person and a heat-spot cluster. The defaults, id 255 and
    /// ulong.MaxValue, mark the entry as unassigned, and deleteMemory in both views restores these
    /// values.
    /// </summary>
    public class strFittingHeatSpot
    {
        //wenn Id 255 ist -> nicht belegt
        public byte ucHeatSpotId = 255;
        /// <summary>
        /// Starts at the largest ulong value, so any measured distance stored later is smaller.
        /// </summary>
        public ulong distance = ulong.MaxValue;
    }

}
