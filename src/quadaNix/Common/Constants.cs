namespace quadaNix.Common
{
    public static class Constants
    {
        #region Layout file keys
        public const string PAGES = "pages";
        public const string NAME = "name";
        public const string CONTROLS = "controls";
        public const string WIDTH = "width";
        public const string HEIGHT = "height";
        public const string DOC_MODE = "docMode";
        public const string BK_GROUND = "background";
        public const string TYPE = "type";
        #endregion

        /// <summary>The address of a control that is tied to no device.</summary>
        public const string DEFAULT_IPADDRESS = "0.0.0.0";

        public const string COLON = ":";

        /// <summary>Inputs and outputs a mixer or router module starts with.</summary>
        public const int DEFAULT_MIXER = 32;

        /// <summary>Channels any other module starts with: as many as a mixer has.</summary>
        public const int DEFAULT_PARAM = DEFAULT_MIXER;

        /// <summary>The path of a NotifyValue's value in a binding.</summary>
        public const string VALUE = "Value";

        #region Style keys
        public const string ID_STYLE_GLASS_BUTTON = "ID_STYLE_GLASS_BUTTON";
        public const string ID_STYLE_MIXER_GAIN = "ID_STYLE_MIXER_GAIN";
        public const string ID_STYLE_USER_CHAN = "ID_STYLE_USER_CHAN";
        #endregion
    }
}
