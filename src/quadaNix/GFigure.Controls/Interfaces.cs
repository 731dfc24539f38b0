using System.Windows;
using quadaNix.GFigure.Models;

[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

namespace quadaNix.GFigure.Controls
{
    /// <summary>A control placed on a page.</summary>
    public interface IUserBase
    {
        double Pt_X { get; }
        double Pt_Y { get; }
        int ZIndex { get; }
    }

    /// <summary>A control tied to a value of a DSP module of a device.</summary>
    public interface IDSPUserBase
    {
        string IPAddr { get; }
        string ModuelID { get; }
        Enum_DSPModuleType DSPModuleType { get; }
        /// <summary>The module's input, or -1.</summary>
        int InIndex { get; }
        /// <summary>The module's output, or -1.</summary>
        int OutIndex { get; }
        void BindData(BaseParam param);
    }

    /// <summary>A control that shows the meter levels a device sends.</summary>
    public interface IMeterReciver
    {
        void ReceiveMeter(float[] levels);
    }

    public enum Enum_InputType
    {
        INPUT,
        OUTPUT
    }

    public enum Enum_PresetActionType
    {
        CALL,
        SAVE
    }
}
