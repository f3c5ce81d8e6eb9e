namespace WinFormM
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resourcen
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("WinFormM.Resourcen", typeof(Resourcen).Assembly);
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

        internal static string strAdded
        {
            get
            {
                return ResourceManager.GetString("strAdded", resourceCulture);
            }
        }

        internal static string strButtonCancel
        {
            get
            {
                return ResourceManager.GetString("strButtonCancel", resourceCulture);
            }
        }

        internal static string strButtonNo
        {
            get
            {
                return ResourceManager.GetString("strButtonNo", resourceCulture);
            }
        }

        internal static string strButtonNoForAll
        {
            get
            {
                return ResourceManager.GetString("strButtonNoForAll", resourceCulture);
            }
        }

        internal static string strButtonYes
        {
            get
            {
                return ResourceManager.GetString("strButtonYes", resourceCulture);
            }
        }

        internal static string strChanged
        {
            get
            {
                return ResourceManager.GetString("strChanged", resourceCulture);
            }
        }

        internal static string strColorNotNamed
        {
            get
            {
                return ResourceManager.GetString("strColorNotNamed", resourceCulture);
            }
        }

        internal static string strColorUnknown
        {
            get
            {
                return ResourceManager.GetString("strColorUnknown", resourceCulture);
            }
        }

        internal static string strContains
        {
            get
            {
                return ResourceManager.GetString("strContains", resourceCulture);
            }
        }

        internal static string strDescription
        {
            get
            {
                return ResourceManager.GetString("strDescription", resourceCulture);
            }
        }

        internal static string strError
        {
            get
            {
                return ResourceManager.GetString("strError", resourceCulture);
            }
        }

        internal static string strErrors
        {
            get
            {
                return ResourceManager.GetString("strErrors", resourceCulture);
            }
        }

        internal static string strErrorSavingFile
        {
            get
            {
                return ResourceManager.GetString("strErrorSavingFile", resourceCulture);
            }
        }

        internal static string strErrorScannerNotOnline
        {
            get
            {
                return ResourceManager.GetString("strErrorScannerNotOnline", resourceCulture);
            }
        }

        internal static string strErrorScannerStart
        {
            get
            {
                return ResourceManager.GetString("strErrorScannerStart", resourceCulture);
            }
        }

        internal static string strErrorScanParameter
        {
            get
            {
                return ResourceManager.GetString("strErrorScanParameter", resourceCulture);
            }
        }

        internal static string strEscape
        {
            get
            {
                return ResourceManager.GetString("strEscape", resourceCulture);
            }
        }

        internal static string strFile
        {
            get
            {
                return ResourceManager.GetString("strFile", resourceCulture);
            }
        }

        internal static string strFileDialogFilterAll
        {
            get
            {
                return ResourceManager.GetString("strFileDialogFilterAll", resourceCulture);
            }
        }

        internal static string strFileDialogFilterImage
        {
            get
            {
                return ResourceManager.GetString("strFileDialogFilterImage", resourceCulture);
            }
        }

        internal static string strFileDialogFilterPcx
        {
            get
            {
                return ResourceManager.GetString("strFileDialogFilterPcx", resourceCulture);
            }
        }

        internal static string strFileDialogFilterPdf
        {
            get
            {
                return ResourceManager.GetString("strFileDialogFilterPdf", resourceCulture);
            }
        }

        internal static string strFileDialogFilterXml
        {
            get
            {
                return ResourceManager.GetString("strFileDialogFilterXml", resourceCulture);
            }
        }

        internal static string strFiles
        {
            get
            {
                return ResourceManager.GetString("strFiles", resourceCulture);
            }
        }

        internal static string strFilesDeleted
        {
            get
            {
                return ResourceManager.GetString("strFilesDeleted", resourceCulture);
            }
        }

        internal static string strFilesNotDeleted
        {
            get
            {
                return ResourceManager.GetString("strFilesNotDeleted", resourceCulture);
            }
        }

        internal static string strFrame
        {
            get
            {
                return ResourceManager.GetString("strFrame", resourceCulture);
            }
        }

        internal static string strFrames
        {
            get
            {
                return ResourceManager.GetString("strFrames", resourceCulture);
            }
        }

        internal static string strImage
        {
            get
            {
                return ResourceManager.GetString("strImage", resourceCulture);
            }
        }

        internal static string strImageContent
        {
            get
            {
                return ResourceManager.GetString("strImageContent", resourceCulture);
            }
        }

        internal static string strImageGrayscale
        {
            get
            {
                return ResourceManager.GetString("strImageGrayscale", resourceCulture);
            }
        }

        internal static string strImages
        {
            get
            {
                return ResourceManager.GetString("strImages", resourceCulture);
            }
        }

        internal static string strMirrorLeftRight
        {
            get
            {
                return ResourceManager.GetString("strMirrorLeftRight", resourceCulture);
            }
        }

        internal static string strMirrorTopBottom
        {
            get
            {
                return ResourceManager.GetString("strMirrorTopBottom", resourceCulture);
            }
        }

        internal static string strMostRecentlyUsed
        {
            get
            {
                return ResourceManager.GetString("strMostRecentlyUsed", resourceCulture);
            }
        }

        internal static string strNeedHighColor
        {
            get
            {
                return ResourceManager.GetString("strNeedHighColor", resourceCulture);
            }
        }

        internal static string strNotFilter
        {
            get
            {
                return ResourceManager.GetString("strNotFilter", resourceCulture);
            }
        }

        internal static string strNotFound
        {
            get
            {
                return ResourceManager.GetString("strNotFound", resourceCulture);
            }
        }

        internal static string strNotOpened
        {
            get
            {
                return ResourceManager.GetString("strNotOpened", resourceCulture);
            }
        }

        internal static string strOf
        {
            get
            {
                return ResourceManager.GetString("strOf", resourceCulture);
            }
        }

        internal static string strOpened
        {
            get
            {
                return ResourceManager.GetString("strOpened", resourceCulture);
            }
        }

        internal static string strOverwrite
        {
            get
            {
                return ResourceManager.GetString("strOverwrite", resourceCulture);
            }
        }

        internal static string strPageNo
        {
            get
            {
                return ResourceManager.GetString("strPageNo", resourceCulture);
            }
        }

        internal static string strPasted
        {
            get
            {
                return ResourceManager.GetString("strPasted", resourceCulture);
            }
        }

        internal static string strRotate180
        {
            get
            {
                return ResourceManager.GetString("strRotate180", resourceCulture);
            }
        }

        internal static string strRotate270
        {
            get
            {
                return ResourceManager.GetString("strRotate270", resourceCulture);
            }
        }

        internal static string strRotate90
        {
            get
            {
                return ResourceManager.GetString("strRotate90", resourceCulture);
            }
        }

        internal static string strRotateDegree1
        {
            get
            {
                return ResourceManager.GetString("strRotateDegree1", resourceCulture);
            }
        }

        internal static string strRotateDegree2
        {
            get
            {
                return ResourceManager.GetString("strRotateDegree2", resourceCulture);
            }
        }

        internal static string strSaved
        {
            get
            {
                return ResourceManager.GetString("strSaved", resourceCulture);
            }
        }

        internal static string strSaveDescription
        {
            get
            {
                return ResourceManager.GetString("strSaveDescription", resourceCulture);
            }
        }

        internal static string strSaveImage
        {
            get
            {
                return ResourceManager.GetString("strSaveImage", resourceCulture);
            }
        }

        internal static string strSelectAll
        {
            get
            {
                return ResourceManager.GetString("strSelectAll", resourceCulture);
            }
        }

        internal static string strSelected
        {
            get
            {
                return ResourceManager.GetString("strSelected", resourceCulture);
            }
        }

        internal static string strSelected1
        {
            get
            {
                return ResourceManager.GetString("strSelected1", resourceCulture);
            }
        }

        internal static string strSelected2
        {
            get
            {
                return ResourceManager.GetString("strSelected2", resourceCulture);
            }
        }

        internal static string strSelection
        {
            get
            {
                return ResourceManager.GetString("strSelection", resourceCulture);
            }
        }

        internal static string strTranslationNone
        {
            get
            {
                return ResourceManager.GetString("strTranslationNone", resourceCulture);
            }
        }

        internal static string strUnknownPictureFormat
        {
            get
            {
                return ResourceManager.GetString("strUnknownPictureFormat", resourceCulture);
            }
        }

        internal static string strUnnamed
        {
            get
            {
                return ResourceManager.GetString("strUnnamed", resourceCulture);
            }
        }

        internal static string strUnselectAll
        {
            get
            {
                return ResourceManager.GetString("strUnselectAll", resourceCulture);
            }
        }

        internal static string strWriteProtected
        {
            get
            {
                return ResourceManager.GetString("strWriteProtected", resourceCulture);
            }
        }
    }
}
