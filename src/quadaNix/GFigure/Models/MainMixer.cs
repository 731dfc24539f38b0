namespace quadaNix.GFigure.Models
{
    /// <summary>
    /// A mixer or router: each input and output has a mute, and each crosspoint of an input and an
    /// output is on or off (MixMatrix) with a gain in dB (InputGain). A row is an output.
    /// </summary>
    public class MainMixer : BaseParam
    {
        private readonly float startGain;

        public MainMixer(int channels, float gain) : base(0, gain)
        {
            startGain = gain;
            InputMute = new NotifyValue<bool>[channels];
            OutputMute = new NotifyValue<bool>[channels];
            MixMatrix = new NotifyValue<bool>[channels, channels];
            InputGain = new NotifyValue<float>[channels, channels];
            for (int i = 0; i < channels; i++)
            {
                InputMute[i] = Add("InputMute." + i, false);
                OutputMute[i] = Add("OutputMute." + i, false);
                for (int o = 0; o < channels; o++)
                {
                    MixMatrix[i, o] = Add("MixMatrix." + i + "." + o, false);
                    InputGain[i, o] = Add("InputGain." + i + "." + o, gain);
                }
            }
        }

        public NotifyValue<bool>[] InputMute { get; }

        public NotifyValue<bool>[] OutputMute { get; }

        public NotifyValue<bool>[,] MixMatrix { get; }

        public NotifyValue<float>[,] InputGain { get; }

        /// <summary>Turns every input's crosspoint to the output on or off.</summary>
        public void ToggleRow(int output, bool on)
        {
            for (int i = 0; i < MixMatrix.GetLength(0); i++)
            {
                MixMatrix[i, output].Value = on;
            }
        }

        /// <summary>Turns every crosspoint of the input on or off.</summary>
        public void ToggleColumn(int input, bool on)
        {
            for (int o = 0; o < MixMatrix.GetLength(1); o++)
            {
                MixMatrix[input, o].Value = on;
            }
        }

        public void ToggleAll(bool on)
        {
            foreach (NotifyValue<bool> crosspoint in MixMatrix)
            {
                crosspoint.Value = on;
            }
        }

        /// <summary>Puts every crosspoint's gain back to the gain the mixer started with.</summary>
        public void resetAllGainsValue()
        {
            foreach (NotifyValue<float> gain in InputGain)
            {
                gain.Value = startGain;
            }
        }
    }
}
