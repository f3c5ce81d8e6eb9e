namespace Licence
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resourcen
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resourcen()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Licence.Resourcen", typeof(Resourcen).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string strDefaultLicence
        {
            get
            {
                return ResourceManager.GetString("strDefaultLicence", resourceCulture);
            }
        }

        internal static string strRegistryKey
        {
            get
            {
                return ResourceManager.GetString("strRegistryKey", resourceCulture);
            }
        }

        internal static string strDoesNotExist
        {
            get
            {
                return ResourceManager.GetString("strDoesNotExist", resourceCulture);
            }
        }

        internal static string strRegistryValue
        {
            get
            {
                return ResourceManager.GetString("strRegistryValue", resourceCulture);
            }
        }

        internal static string strRegistryValueNames
        {
            get
            {
                return ResourceManager.GetString("strRegistryValueNames", resourceCulture);
            }
        }

        internal static string strDoNotMatch
        {
            get
            {
                return ResourceManager.GetString("strDoNotMatch", resourceCulture);
            }
        }

        internal static string strNotLicenced
        {
            get
            {
                return ResourceManager.GetString("strNotLicenced", resourceCulture);
            }
        }

        internal static string strNotLimited
        {
            get
            {
                return ResourceManager.GetString("strNotLimited", resourceCulture);
            }
        }
    }
}
