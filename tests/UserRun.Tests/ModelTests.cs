/*
 * Checks the mixer model without a device. A MainMixer is built by DSPModuleParam.InitParam, and
 * its crosspoint menu operations change the matrix. A user change goes out through the static
 * MsgRouter.SetParamEvent only after InitNotifyValue, as one ParamEventArgs per real change.
 * Values coming in through SetParam or SetPreset update only the module whose id matches, and
 * nothing is sent back out. NewMixer is also used by DeviceTests and returns a mixer that already
 * sends its changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using quadaNix.GFigure;
using quadaNix.GFigure.Models;
using quadaNix.GFigure.Models.DSP;
using Xunit;

namespace UserRun.Tests
{
    public class ModelTests
    {
        /// <summary>A 4-channel mixer of the device on 127.0.0.1, whose values go out from now on.</summary>
        internal static MainMixer NewMixer(DSPModuleParam module, string id)
        {
            module.DevIP = IPAddress.Loopback;
            MainMixer mixer = (MainMixer)module.InitParam(Enum_DSPModuleType.Mixer, id, 0, 4);
            // InitNotifyValue must follow InitParam. Changes made before it are not sent, as
            // ValueSetByUser shows.
            module.InitNotifyValue();
            return mixer;
        }

        /// <summary>
        /// Copies the 4×4 crosspoints into a plain array, so a single Assert.Equal compares all 16
        /// cells.
        /// </summary>
        private static bool[,] Crosspoints(MainMixer mixer)
        {
            bool[,] on = new bool[4, 4];
            for (int i = 0; i < 4; i++)
            {
                for (int o = 0; o < 4; o++)
                {
                    on[i, o] = mixer.MixMatrix[i, o].Value;
                }
            }
            return on;
        }

        [Fact]
        public void CrosspointMenu_TogglesItsRowColumnOrAll_AndResetsGains()
        {
            MainMixer mixer = NewMixer(new DSPModuleParam(), "menu");

            // The first index is the input and the second the output. ToggleRow(2, true) turns on
            // output 2 for every input.
            mixer.ToggleRow(2, true);
            Assert.Equal(new bool[,] { { false, false, true, false }, { false, false, true, false }, { false, false, true, false }, { false, false, true, false } }, Crosspoints(mixer));

            // Worked example: ToggleColumn(1, true) sets all of [1, *]. ToggleRow(2, false) then
            // clears [*, 2], including [1, 2], which leaves input 1 as true, true, false, true.
            mixer.ToggleColumn(1, true);
            mixer.ToggleRow(2, false);
            Assert.Equal(new bool[,] { { false, false, false, false }, { true, true, false, true }, { false, false, false, false }, { false, false, false, false } }, Crosspoints(mixer));

            mixer.ToggleColumn(1, false);
            Assert.DoesNotContain(true, Crosspoints(mixer).Cast<bool>());
            mixer.ToggleAll(true);
            Assert.DoesNotContain(false, Crosspoints(mixer).Cast<bool>());

            mixer.InputGain[1, 3].Value = -20f;
            mixer.InputGain[0, 0].Value = 6f;
            // resetAllGainsValue puts every InputGain cell back to 0, including the -20 and +6 set
            // just above.
            mixer.resetAllGainsValue();
            Assert.All(mixer.InputGain.Cast<NotifyValue<float>>(), g => Assert.Equal(0f, g.Value));
        }

        [Fact]
        public void ValueSetByUser_GoesOutOnce_WithModuleDeviceAndValue()
        {
            List<ParamEventArgs> sent = new List<ParamEventArgs>();
            EventHandler<ParamEventArgs> handler = (s, e) => sent.Add(e);
            DSPModuleParam module = new DSPModuleParam();
            module.DevIP = IPAddress.Loopback;
            MainMixer mixer = (MainMixer)module.InitParam(Enum_DSPModuleType.Router, "route", 0, 4);
            MsgRouter.SetParamEvent += handler;
            try
            {
                // InitNotifyValue has not run yet, so this change must not be sent.
                mixer.OutputMute[3].Value = true;
                Assert.Empty(sent);

                module.InitNotifyValue();
                mixer.InputGain[2, 1].Value = -12.5f;
                // Neither the manual OnPropertyChanged nor setting the same value again may send
                // anything. Only the first set to -12.5 produces the single event.
                mixer.InputGain[2, 1].OnPropertyChanged();
                mixer.InputGain[2, 1].Value = -12.5f;
            }
            finally
            {
                MsgRouter.SetParamEvent -= handler;
            }

            // The event carries the module's DevIP, its id, and one ParamData holding the property
            // path and the new float.
            ParamEventArgs change = Assert.Single(sent);
            Assert.Equal(IPAddress.Loopback, change.IPAddr);
            Assert.Equal("route", change.Param.m_id);
            ParamData data = Assert.Single(change.Param.datas);
            Assert.Equal("InputGain.2.1", data.p_id);
            Assert.Equal(-12.5f, data.p_value);
        }

        [Fact]
        public void ValueFromDevice_IsShownNotSentBack_AndOnlyOnItsModule()
        {
            DSPModuleParam first = new DSPModuleParam();
            DSPModuleParam second = new DSPModuleParam();
            MainMixer mixer = NewMixer(first, "first");
            MainMixer other = NewMixer(second, "second");
            List<ParamEventArgs> sent = new List<ParamEventArgs>();
            EventHandler<ParamEventArgs> handler = (s, e) => sent.Add(e);
            int shown = 0;
            // The counter checks that the view is notified exactly once for this crosspoint.
            mixer.MixMatrix[0, 3].PropertyChanged += (s, e) => shown++;
            // As the device sends it: the values are JSON, read into ModuleParam by Newtonsoft.
            ModuleParam param = Newtonsoft.Json.JsonConvert.DeserializeObject<ModuleParam>(
                "{\"m_id\":\"first\",\"datas\":[{\"p_id\":\"MixMatrix.0.3\",\"p_value\":true},{\"p_id\":\"InputGain.0.3\",\"p_value\":-3}]}");
            DSPPreset preset = new DSPPreset
            {
                Params = new List<ModuleParam> { new ModuleParam { m_id = "first", datas = new List<ParamData> { new ParamData { p_id = "InputMute.2", p_value = true } } } }
            };
            MsgRouter.SetParamEvent += handler;
            try
            {
                // The same message and preset go to both modules. The module with id "second" must
                // ignore both, since they name "first".
                foreach (DSPModuleParam module in new[] { first, second })
                {
                    // The JSON -3 arrives as an integer and must end up as -3f in InputGain.
                    module.SetParam(param);
                    module.SetPreset(preset);
                }
            }
            finally
            {
                MsgRouter.SetParamEvent -= handler;
            }

            Assert.Empty(sent);
            Assert.Equal(1, shown);
            Assert.True(mixer.MixMatrix[0, 3].Value);
            Assert.Equal(-3f, mixer.InputGain[0, 3].Value);
            Assert.True(mixer.InputMute[2].Value);
            Assert.False(other.MixMatrix[0, 3].Value);
            Assert.Equal(0f, other.InputGain[0, 3].Value);
            Assert.False(other.InputMute[2].Value);
        }
    }
}
