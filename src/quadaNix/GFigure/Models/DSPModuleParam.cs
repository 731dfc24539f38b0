using System.Collections.Generic;
using System.Net;
using quadaNix.GFigure.Models.DSP;

namespace quadaNix.GFigure.Models
{
    /// <summary>A DSP module of a device and its values, kept in step with the device.</summary>
    public class DSPModuleParam
    {
        public IPAddress DevIP { get; set; }

        /// <summary>The module's values by module id.</summary>
        public Dictionary<string, BaseParam> DicDSPParams { get; } = new Dictionary<string, BaseParam>();

        /// <summary>
        /// Makes the module's values: a MainMixer of channels inputs and outputs for a mixer or
        /// router, else channels gains and mutes; every gain starts at gain dB.
        /// </summary>
        public BaseParam InitParam(Enum_DSPModuleType type, string moduleId, int gain, int channels)
        {
            BaseParam param = type == Enum_DSPModuleType.Mixer || type == Enum_DSPModuleType.Router ?
                new MainMixer(channels, gain) : new BaseParam(channels, gain);
            DicDSPParams[moduleId] = param;
            return param;
        }

        /// <summary>From now on each value set goes out, through MsgRouter.SetParamEvent, to DevIP.</summary>
        public void InitNotifyValue()
        {
            foreach (KeyValuePair<string, BaseParam> module in DicDSPParams)
            {
                foreach (KeyValuePair<string, IParamValue> value in module.Value.Values)
                {
                    string moduleId = module.Key;
                    string valueId = value.Key;
                    value.Value.Changed = v => MsgRouter.Notify_SetParam(this, new ParamEventArgs
                    {
                        IPAddr = DevIP,
                        Param = new ModuleParam
                        {
                            m_id = moduleId,
                            datas = new List<ParamData> { new ParamData { p_id = valueId, p_value = v } }
                        }
                    });
                }
            }
        }

        /// <summary>Takes the values a device sent, if they are this module's, without sending them back.</summary>
        public void SetParam(ModuleParam param)
        {
            if (param.m_id == null || param.datas == null || !DicDSPParams.TryGetValue(param.m_id, out BaseParam module))
            {
                return;
            }
            foreach (ParamData data in param.datas)
            {
                if (data.p_id != null && module.Values.TryGetValue(data.p_id, out IParamValue value))
                {
                    value.Apply(data.p_value);
                }
            }
        }

        public void SetPreset(DSPPreset preset)
        {
            preset.Params?.ForEach(SetParam);
        }
    }
}
