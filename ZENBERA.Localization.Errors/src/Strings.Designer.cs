namespace ZENBERA.Localization.Errors
{



    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public partial class Strings
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ZENBERA.Localization.Errors.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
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

        public static string DAE0000
        {
            get
            {
                return ResourceManager.GetString("DAE0000", resourceCulture);
            }
        }

        public static string DAE0001
        {
            get
            {
                return ResourceManager.GetString("DAE0001", resourceCulture);
            }
        }

        public static string DAE0002
        {
            get
            {
                return ResourceManager.GetString("DAE0002", resourceCulture);
            }
        }

        public static string DAE0003
        {
            get
            {
                return ResourceManager.GetString("DAE0003", resourceCulture);
            }
        }

        public static string DAE0004
        {
            get
            {
                return ResourceManager.GetString("DAE0004", resourceCulture);
            }
        }

        public static string DAE0005
        {
            get
            {
                return ResourceManager.GetString("DAE0005", resourceCulture);
            }
        }

        public static string DAE0006
        {
            get
            {
                return ResourceManager.GetString("DAE0006", resourceCulture);
            }
        }

        public static string DAE0007
        {
            get
            {
                return ResourceManager.GetString("DAE0007", resourceCulture);
            }
        }

        public static string DAE0010
        {
            get
            {
                return ResourceManager.GetString("DAE0010", resourceCulture);
            }
        }

        public static string DAE0011
        {
            get
            {
                return ResourceManager.GetString("DAE0011", resourceCulture);
            }
        }

        public static string DAE0012
        {
            get
            {
                return ResourceManager.GetString("DAE0012", resourceCulture);
            }
        }

        public static string DAE0013
        {
            get
            {
                return ResourceManager.GetString("DAE0013", resourceCulture);
            }
        }

        public static string DAE0014
        {
            get
            {
                return ResourceManager.GetString("DAE0014", resourceCulture);
            }
        }

        public static string DAE0015
        {
            get
            {
                return ResourceManager.GetString("DAE0015", resourceCulture);
            }
        }

        public static string DAE0016
        {
            get
            {
                return ResourceManager.GetString("DAE0016", resourceCulture);
            }
        }
        
        public static string DAE0017
        {
          get
          {
            return ResourceManager.GetString("DAE0017", resourceCulture);
          }
        }
  }
}
