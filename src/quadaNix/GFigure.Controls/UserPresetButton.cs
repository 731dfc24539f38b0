using System.Windows;
using System.Windows.Controls;

namespace quadaNix.GFigure.Controls
{
    /// <summary>
    /// A preset of the device at IPAddr, named by Title. Its default template is a button named
    /// btnRecall showing the Title.
    /// </summary>
    public class UserPresetButton : Control, IUserBase
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(nameof(Title), typeof(string), typeof(UserPresetButton));

        static UserPresetButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(UserPresetButton), new FrameworkPropertyMetadata(typeof(UserPresetButton)));
        }

        public UserPresetButton()
        {
        }

        /// <summary>The button as the designer makes it on a drawing.</summary>
        public UserPresetButton(Drawing drawing) : this()
        {
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public string IPAddr { get; set; }
        public Enum_PresetActionType ActionType { get; set; }

        public double Pt_X { get; set; }
        public double Pt_Y { get; set; }
        public int ZIndex { get; set; }
    }
}
