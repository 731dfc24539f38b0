namespace quadaNix.GFigure.Controls
{
    /// <summary>A gain fader: of a mixer's crosspoint, or of another module's channel.</summary>
    public class UserGain : DSPSlider
    {
    }
}
