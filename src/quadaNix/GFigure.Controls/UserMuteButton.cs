namespace quadaNix.GFigure.Controls
{
    /// <summary>A mute: of a mixer's input or output, or of another module's channel.</summary>
    public class UserMuteButton : DSPToggleButton
    {
    }
}
