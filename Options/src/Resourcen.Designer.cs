namespace Options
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Options.Resourcen", typeof(Resourcen).Assembly);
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

        internal static string strCreated
        {
            get
            {
                return ResourceManager.GetString("strCreated", resourceCulture);
            }
        }

        internal static string strCreateDb
        {
            get
            {
                return ResourceManager.GetString("strCreateDb", resourceCulture);
            }
        }

        internal static string strCreateTb
        {
            get
            {
                return ResourceManager.GetString("strCreateTb", resourceCulture);
            }
        }

        internal static string strDatabaseCompacted
        {
            get
            {
                return ResourceManager.GetString("strDatabaseCompacted", resourceCulture);
            }
        }

        internal static string strDatabaseCreated
        {
            get
            {
                return ResourceManager.GetString("strDatabaseCreated", resourceCulture);
            }
        }

        internal static string strDatabaseDeleted
        {
            get
            {
                return ResourceManager.GetString("strDatabaseDeleted", resourceCulture);
            }
        }

        internal static string strDatabaseExisting
        {
            get
            {
                return ResourceManager.GetString("strDatabaseExisting", resourceCulture);
            }
        }

        internal static string strDatabaseExists
        {
            get
            {
                return ResourceManager.GetString("strDatabaseExists", resourceCulture);
            }
        }

        internal static string strDatabaseNotExisting
        {
            get
            {
                return ResourceManager.GetString("strDatabaseNotExisting", resourceCulture);
            }
        }

        internal static string strField
        {
            get
            {
                return ResourceManager.GetString("strField", resourceCulture);
            }
        }

        internal static string strFileAccess
        {
            get
            {
                return ResourceManager.GetString("strFileAccess", resourceCulture);
            }
        }

        internal static string strFileAll
        {
            get
            {
                return ResourceManager.GetString("strFileAll", resourceCulture);
            }
        }

        internal static string strFileDescription
        {
            get
            {
                return ResourceManager.GetString("strFileDescription", resourceCulture);
            }
        }

        internal static string strRecurringException
        {
            get
            {
                return ResourceManager.GetString("strRecurringException", resourceCulture);
            }
        }

        internal static string strSelectDb
        {
            get
            {
                return ResourceManager.GetString("strSelectDb", resourceCulture);
            }
        }

        internal static string strTable
        {
            get
            {
                return ResourceManager.GetString("strTable", resourceCulture);
            }
        }

        internal static string strTableCreated
        {
            get
            {
                return ResourceManager.GetString("strTableCreated", resourceCulture);
            }
        }

        internal static string strUnableToCreateDatabase
        {
            get
            {
                return ResourceManager.GetString("strUnableToCreateDatabase", resourceCulture);
            }
        }

        internal static string strUnableToDeleteDatabase
        {
            get
            {
                return ResourceManager.GetString("strUnableToDeleteDatabase", resourceCulture);
            }
        }

        internal static string strUnableToDeleteFiles
        {
            get
            {
                return ResourceManager.GetString("strUnableToDeleteFiles", resourceCulture);
            }
        }
    }
}
