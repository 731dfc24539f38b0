using System.Collections.Generic;

namespace quadaNix.GFigure.Models
{
    /// <summary>The values of a DSP module: for each channel a gain in dB and a mute.</summary>
    public class BaseParam
    {
        /// <summary>Each value of the module under the id the device knows it by.</summary>
        internal readonly Dictionary<string, IParamValue> Values = new Dictionary<string, IParamValue>();

        public BaseParam(int channels, float gain)
        {
            Gain = new NotifyValue<float>[channels];
            Mute = new NotifyValue<bool>[channels];
            for (int c = 0; c < channels; c++)
            {
                Gain[c] = Add("Gain." + c, gain);
                Mute[c] = Add("Mute." + c, false);
            }
        }

        public NotifyValue<float>[] Gain { get; }

        public NotifyValue<bool>[] Mute { get; }

        protected NotifyValue<T> Add<T>(string id, T value)
        {
            NotifyValue<T> notifyValue = new NotifyValue<T>(value);
            Values.Add(id, notifyValue);
            return notifyValue;
        }
    }

    public enum Enum_DSPModuleType
    {
        Mixer,
        Router,
        Meter,
        Gain
    }
}
