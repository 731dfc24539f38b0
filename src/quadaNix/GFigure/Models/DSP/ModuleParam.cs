using System.Collections.Generic;

namespace quadaNix.GFigure.Models.DSP
{
    /// <summary>Values of one module, as they go to and come from a device.</summary>
    public class ModuleParam
    {
        public string m_id { get; set; }
        public List<ParamData> datas { get; set; }
    }

    /// <summary>One value of a module: which one it is, and the value (a meter's is an array of levels).</summary>
    public class ParamData
    {
        public string p_id { get; set; }
        public object p_value { get; set; }
    }

    /// <summary>Meter levels of several modules.</summary>
    public class ModuleParamList
    {
        public List<ModuleParam> level { get; set; }
    }

    public class DSPPreset
    {
        public List<ModuleParam> Params { get; set; }

        /// <summary>1 for the device's default preset.</summary>
        public int IsDefault { get; set; }
    }

    public class PresetItem
    {
        public string name { get; set; }
    }
}
