using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using quadaNix.Common;
using quadaNix.GFigure.Models;

namespace quadaNix.GFigure.Controls
{
    internal static class DSPBinding
    {
        /// <summary>The range of gain controls, in dB.</summary>
        public const double MIN_GAIN = -72;
        public const double MAX_GAIN = 12;

        /// <summary>
        /// Binds a control to its value of the module, the way MainWindowViewModel binds a page. In a
        /// mixer, a switch (ToggleButton) goes to its crosspoint's MixMatrix, or with one index to that
        /// input's or output's mute; a crosspoint's gain (InputGain) goes to a corner button's Text and
        /// DataContext, or to a slider's or bar's Value. In any other module the channel is InIndex (0 when
        /// none): a switch goes to its Mute, the others to its Gain.
        /// </summary>
        public static void Bind(Control control, BaseParam param, int inIndex, int outIndex)
        {
            MainMixer mixer = param as MainMixer;
            bool crosspoint = inIndex >= 0 && outIndex >= 0;
            if (control is ToggleButton)
            {
                object on = mixer == null ? param.Mute[Math.Max(inIndex, 0)] :
                    crosspoint ? mixer.MixMatrix[inIndex, outIndex] :
                    inIndex >= 0 ? mixer.InputMute[inIndex] : mixer.OutputMute[outIndex];
                Bind(control, ToggleButton.IsCheckedProperty, on);
            }
            object gain = mixer == null ? param.Gain[Math.Max(inIndex, 0)] : crosspoint ? mixer.InputGain[inIndex, outIndex] : null;
            if (gain == null)
            {
                return;
            }
            if (control is CornerToogleButton)
            {
                Bind(control, CornerToogleButton.TextProperty, gain);
                control.DataContext = gain;
            }
            else if (control is RangeBase)
            {
                Bind(control, RangeBase.ValueProperty, gain);
            }
        }

        private static void Bind(Control control, DependencyProperty property, object source)
        {
            BindingOperations.SetBinding(control, property, new Binding(Constants.VALUE)
            {
                Source = source,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
        }
    }
}
