using System.Windows.Controls;

namespace quadaNix.GFigure.Controls
{
    /// <summary>Clicked, it recalls or saves the preset PresetName of the device at IPAddr.</summary>
    public class PresetButton : Button, IUserBase
    {
        public string IPAddr { get; set; }
        public Enum_PresetActionType ActionType { get; set; }
        public string PresetName { get; set; }

        public double Pt_X { get; set; }
        public double Pt_Y { get; set; }
        public int ZIndex { get; set; }
    }
}
