namespace quadaNix.GFigure.Controls
{
    /// <summary>Shows a gain as a level bar.</summary>
    public class UserLevel : DSPProgressBar
    {
    }
}
