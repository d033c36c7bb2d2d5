namespace GridEyePeopleCount
{
    /// <summary>
    /// Crossing directions; each is an index into GE_People_Counter.counterValues and is stored
    /// in the byte direction fields of the person slots.
    /// </summary>
    public static class direction
    {
        public const byte enter = 0;
        public const byte exit = 1;
    }
}
