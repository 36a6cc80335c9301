namespace Gecko
{
    /// <summary>
    /// One tick mark of the angle graticule: its angle from the centre line and whether it is drawn
    /// long (GraticuleOverlay._TickHeightLong) or short. Public with a parameterless ctor for XmlSerializer.
    /// </summary>
    public class GraticuleTick
    {
        public decimal Degrees { get; set; }
        public bool IsLong { get; set; }
    }
}
