namespace TCCommonCode.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TCCommonCode.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        private static global::System.Drawing.Bitmap GetBitmap(string name)
        {
            object obj = ResourceManager.GetObject(name, resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }

        private static global::System.Drawing.Icon GetIcon(string name)
        {
            object obj = ResourceManager.GetObject(name, resourceCulture);
            return ((global::System.Drawing.Icon)(obj));
        }

        internal static global::System.Drawing.Bitmap _1024X768 { get { return GetBitmap("_1024X768"); } }

        internal static global::System.Drawing.Bitmap _128x128 { get { return GetBitmap("_128x128"); } }

        internal static global::System.Drawing.Bitmap _128x128_expenses_03 { get { return GetBitmap("_128x128_expenses_03"); } }

        internal static global::System.Drawing.Bitmap _16x16 { get { return GetBitmap("_16x16"); } }

        internal static global::System.Drawing.Bitmap _16x16_expenses { get { return GetBitmap("_16x16_expenses"); } }

        internal static global::System.Drawing.Bitmap _16x16_expenses_white { get { return GetBitmap("_16x16_expenses_white"); } }

        internal static global::System.Drawing.Bitmap _256x256 { get { return GetBitmap("_256x256"); } }

        internal static global::System.Drawing.Bitmap _32x32 { get { return GetBitmap("_32x32"); } }

        internal static global::System.Drawing.Bitmap _32x32_expenses { get { return GetBitmap("_32x32_expenses"); } }

        internal static global::System.Drawing.Bitmap _32x32_expenses_white { get { return GetBitmap("_32x32_expenses_white"); } }

        internal static global::System.Drawing.Bitmap _48x48 { get { return GetBitmap("_48x48"); } }

        internal static global::System.Drawing.Bitmap _64x64 { get { return GetBitmap("_64x64"); } }

        internal static global::System.Drawing.Bitmap _72x72 { get { return GetBitmap("_72x72"); } }

        internal static global::System.Drawing.Bitmap _96x96 { get { return GetBitmap("_96x96"); } }

        internal static global::System.Drawing.Bitmap common_settings { get { return GetBitmap("common_settings"); } }

        internal static global::System.Drawing.Icon configure_new { get { return GetIcon("configure_new"); } }

        internal static string CreateDBTC
        {
            get { return ResourceManager.GetString("CreateDBTC", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap DMP { get { return GetBitmap("DMP"); } }

        internal static global::System.Drawing.Bitmap email_icon_02 { get { return GetBitmap("email_icon_02"); } }

        internal static global::System.Drawing.Icon email_icon_021 { get { return GetIcon("email_icon_021"); } }

        internal static global::System.Drawing.Bitmap expenses_02_white_bg { get { return GetBitmap("expenses_02_white_bg"); } }

        internal static global::System.Drawing.Bitmap expenses_1_1 { get { return GetBitmap("expenses_1_1"); } }

        internal static global::System.Drawing.Bitmap BrasaTro { get { return GetBitmap("BrasaTro"); } }
        internal static global::System.Drawing.Bitmap QUABETRO { get { return GetBitmap("QUABETRO"); } }

        internal static global::System.Drawing.Bitmap LICENCELOGO { get { return GetBitmap("LICENCELOGO"); } }

        internal static global::System.Drawing.Bitmap license { get { return GetBitmap("license"); } }

        internal static global::System.Drawing.Icon LisenceIcon { get { return GetIcon("LisenceIcon"); } }

        internal static global::System.Drawing.Bitmap report1 { get { return GetBitmap("report1"); } }

        internal static global::System.Drawing.Bitmap report2 { get { return GetBitmap("report2"); } }

        internal static global::System.Drawing.Bitmap report3 { get { return GetBitmap("report3"); } }

        internal static global::System.Drawing.Bitmap report4 { get { return GetBitmap("report4"); } }

        internal static string TC
        {
            get { return ResourceManager.GetString("TC", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap TC_150x50 { get { return GetBitmap("TC_150x50"); } }

        internal static global::System.Drawing.Bitmap TC_200x50 { get { return GetBitmap("TC_200x50"); } }

        internal static global::System.Drawing.Icon TC_icon { get { return GetIcon("TC_icon"); } }

        internal static global::System.Drawing.Icon TC_logo_16x16 { get { return GetIcon("TC_logo_16x16"); } }

        internal static global::System.Drawing.Bitmap TC256x256 { get { return GetBitmap("TC256x256"); } }
    }
}
