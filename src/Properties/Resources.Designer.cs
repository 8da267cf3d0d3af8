namespace CAD.Properties
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    [DebuggerNonUserCode, GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Resources
    {
        private static CultureInfo resourceCulture;
        private static System.Resources.ResourceManager resourceMan;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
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

        internal static Icon favicon
        {
            get
            {
                return (Icon)ResourceManager.GetObject("favicon", resourceCulture);
            }
        }

        internal static Bitmap icon1
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("icon1", resourceCulture);
            }
        }

        internal static Bitmap icon2
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("icon2", resourceCulture);
            }
        }

        internal static Bitmap iconDelete
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("iconDelete", resourceCulture);
            }
        }

        internal static Bitmap iconModify
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("iconModify", resourceCulture);
            }
        }

        internal static Bitmap login_bg
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("login_bg", resourceCulture);
            }
        }

        internal static Bitmap login_box
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("login_box", resourceCulture);
            }
        }

        internal static Bitmap login_bt
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("login_bt", resourceCulture);
            }
        }

        internal static Bitmap login_id
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("login_id", resourceCulture);
            }
        }

        internal static Bitmap login_pw
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("login_pw", resourceCulture);
            }
        }

        internal static Bitmap mainbg1
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("mainbg1", resourceCulture);
            }
        }

        internal static Bitmap pbCancel
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("pbCancel", resourceCulture);
            }
        }

        internal static Bitmap pbClose
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("pbClose", resourceCulture);
            }
        }

        internal static Bitmap pbConfirm
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("pbConfirm", resourceCulture);
            }
        }

        internal static Bitmap pbDBinit
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("pbDBinit", resourceCulture);
            }
        }

        internal static Bitmap pbExcelBackup
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("pbExcelBackup", resourceCulture);
            }
        }

        internal static Bitmap pbExcelBg
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("pbExcelBg", resourceCulture);
            }
        }

        internal static Bitmap pbExcelDisable
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("pbExcelDisable", resourceCulture);
            }
        }

        internal static Bitmap pbExcelEnable
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("pbExcelEnable", resourceCulture);
            }
        }

        internal static Bitmap pbExcelimport
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("pbExcelimport", resourceCulture);
            }
        }

        internal static Bitmap pbExitDisable
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("pbExitDisable", resourceCulture);
            }
        }

        internal static Bitmap pbExitEnable
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("pbExitEnable", resourceCulture);
            }
        }

        internal static Bitmap pbFirst
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("pbFirst", resourceCulture);
            }
        }

        internal static Bitmap pbLast
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("pbLast", resourceCulture);
            }
        }

        internal static Bitmap pbLogin
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("pbLogin", resourceCulture);
            }
        }

        internal static Bitmap pbLogo
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("pbLogo", resourceCulture);
            }
        }

        internal static Bitmap pbLogo1
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("pbLogo1", resourceCulture);
            }
        }

        internal static Bitmap pbMenuStretch
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("pbMenuStretch", resourceCulture);
            }
        }

        internal static Bitmap pbNewpatient
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("pbNewpatient", resourceCulture);
            }
        }

        internal static Bitmap pbNewPatientReg
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("pbNewPatientReg", resourceCulture);
            }
        }

        internal static Bitmap pbNext
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("pbNext", resourceCulture);
            }
        }

        internal static Bitmap pbNSDisable
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("pbNSDisable", resourceCulture);
            }
        }

        internal static Bitmap pbNSEnable
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("pbNSEnable", resourceCulture);
            }
        }

        internal static Bitmap pbPost
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("pbPost", resourceCulture);
            }
        }

        internal static Bitmap pbPrev
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("pbPrev", resourceCulture);
            }
        }

        internal static Bitmap pbRegCheck
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("pbRegCheck", resourceCulture);
            }
        }

        internal static Bitmap pbSearchBg
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("pbSearchBg", resourceCulture);
            }
        }

        internal static Bitmap pbSearchDB
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("pbSearchDB", resourceCulture);
            }
        }

        internal static Bitmap pbSearchFile
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("pbSearchFile", resourceCulture);
            }
        }

        internal static Bitmap pbStatus
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("pbStatus", resourceCulture);
            }
        }

        internal static Bitmap pbTitleBg
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("pbTitleBg", resourceCulture);
            }
        }

        internal static Bitmap pbTSDisable
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("pbTSDisable", resourceCulture);
            }
        }

        internal static Bitmap pbTSEnable
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("pbTSEnable", resourceCulture);
            }
        }

        internal static Bitmap pbView
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("pbView", resourceCulture);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    System.Resources.ResourceManager manager = new System.Resources.ResourceManager("CAD.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = manager;
                }
                return resourceMan;
            }
        }
    }
}
