namespace TCClientTool.Properties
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TCClientTool.Properties.Resources", typeof(Resources).Assembly);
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

        internal static global::System.Drawing.Bitmap BrasaTro { get { return GetBitmap("BrasaTro"); } }

        internal static global::System.Drawing.Bitmap QUABETRO { get { return GetBitmap("QUABETRO"); } }

        internal static global::System.Drawing.Bitmap TC_150x50 { get { return GetBitmap("TC_150x50"); } }

        internal static global::System.Drawing.Bitmap TC256x256 { get { return GetBitmap("TC256x256"); } }

        internal static global::System.Drawing.Icon TC_icon { get { return GetIcon("TC_icon"); } }
    }
}
