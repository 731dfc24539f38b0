namespace quadaNix.GFigure.Controls
{
    /// <summary>A mixer crosspoint's gain fader.</summary>
    public class UserMixerGain : DSPSlider
    {
    }
}
