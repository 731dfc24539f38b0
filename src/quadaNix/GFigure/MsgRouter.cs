using System;
using System.Net;
using quadaNix.GFigure.Models.DSP;

namespace quadaNix.GFigure
{
    /// <summary>Hands what the drawings ask of the devices on to whoever talks to them.</summary>
    public static class MsgRouter
    {
        /// <summary>The sender is the address of the device whose connection goes.</summary>
        public static event EventHandler RemoveNetClient;

        /// <summary>A module's value changed and goes to its device.</summary>
        public static event EventHandler<ParamEventArgs> SetParamEvent;

        /// <summary>A preset, named by Obj, is recalled on a device.</summary>
        public static event EventHandler<ParamEventArgs> ReCallPresetEvent;

        internal static void Notify_SetParam(object sender, ParamEventArgs e)
        {
            SetParamEvent?.Invoke(sender, e);
        }
    }

    public class ParamEventArgs : EventArgs
    {
        public IPAddress IPAddr { get; set; }
        public ModuleParam Param { get; set; }
        public object Obj { get; set; }
    }
}
