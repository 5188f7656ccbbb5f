namespace TCUpgrade.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TCUpgrade.Properties.Resources", typeof(Resources).Assembly);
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

        internal static global::System.Drawing.Bitmap _1024X768
        {
            get
            {
                object obj = ResourceManager.GetObject("_1024X768", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static byte[] bs365
        {
            get
            {
                object obj = ResourceManager.GetObject("bs365", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] bs3651
        {
            get
            {
                object obj = ResourceManager.GetObject("bs3651", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] TCCommonCode
        {
            get
            {
                object obj = ResourceManager.GetObject("TCCommonCode", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] TCCommonCode1
        {
            get
            {
                object obj = ResourceManager.GetObject("TCCommonCode1", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] Microsoft_SharePoint_Client
        {
            get
            {
                object obj = ResourceManager.GetObject("Microsoft_SharePoint_Client", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] System_Web_Extensions
        {
            get
            {
                object obj = ResourceManager.GetObject("System_Web_Extensions", resourceCulture);
                return ((byte[])(obj));
            }
        }
    }
}
