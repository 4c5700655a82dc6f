namespace SYROBEX.Properties {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up the palette images of Resources.resx.
    /// </summary>
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("SYROBEX.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap empty {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("empty")));
            }
        }

        internal static System.Drawing.Bitmap fx {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("fx")));
            }
        }

        internal static System.Drawing.Bitmap plus {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("plus")));
            }
        }

        internal static System.Drawing.Bitmap minus {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("minus")));
            }
        }

        internal static System.Drawing.Bitmap mult {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("mult")));
            }
        }

        internal static System.Drawing.Bitmap div {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("div")));
            }
        }

        internal static System.Drawing.Bitmap pow {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("pow")));
            }
        }

        internal static System.Drawing.Bitmap sqrt {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("sqrt")));
            }
        }

        internal static System.Drawing.Bitmap max {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("max")));
            }
        }

        internal static System.Drawing.Bitmap min {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("min")));
            }
        }

        internal static System.Drawing.Bitmap fact {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("fact")));
            }
        }

        internal static System.Drawing.Bitmap mod {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("mod")));
            }
        }

        internal static System.Drawing.Bitmap sin {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("sin")));
            }
        }

        internal static System.Drawing.Bitmap cos {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("cos")));
            }
        }

        internal static System.Drawing.Bitmap tn {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("tn")));
            }
        }

        internal static System.Drawing.Bitmap ctg {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ctg")));
            }
        }

        internal static System.Drawing.Bitmap integral_param {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("integral_param")));
            }
        }

        internal static System.Drawing.Bitmap integral {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("integral")));
            }
        }

        internal static System.Drawing.Bitmap exp {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("exp")));
            }
        }

        internal static System.Drawing.Bitmap ln {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ln")));
            }
        }

        internal static System.Drawing.Bitmap log {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("log")));
            }
        }
    }
}
