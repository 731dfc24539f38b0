namespace quadaNix.GFigure.Controls
{
    /// <summary>A channel's fader, styled as a channel strip.</summary>
    public class UserChan : DSPSlider
    {
    }
}
