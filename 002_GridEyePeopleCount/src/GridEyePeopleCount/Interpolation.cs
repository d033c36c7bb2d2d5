namespace GridEyePeopleCount
{
    public enum InterpolationMethod { Linear, Tangetial }

    /// <summary>
    /// Each level is one more 2N-1 interpolation step; the order follows the rows of
    /// IR_Image.interpolationLevelPicSize.
    /// </summary>
    public enum InterpolationLevel { None, lvl1, lvl2, lvl3, lvl4, lvl5 }
}
