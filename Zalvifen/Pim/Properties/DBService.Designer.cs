namespace Zalvifen.Pim.Properties {
    using System.Data.SqlClient;
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	internal class Metasources
	{
		
		private static global::System.Resources.ResourceManager resourceMan;
		
		private static global::System.Globalization.CultureInfo resourceCulture;
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal Metasources()
		{
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Zalvifen.Pim.Properties.Metasources", typeof(Resources).Assembly);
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
		
		internal static System.Drawing.Icon bookmark
		{
			get
			{
				object obj = ResourceManager.GetObject("bookmark", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
		
		internal static System.Drawing.Icon contact
		{
			get
			{
				object obj = ResourceManager.GetObject("contact", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
		
		internal static System.Drawing.Icon file
		{
			get
			{
				object obj = ResourceManager.GetObject("file", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
		
		internal static System.Drawing.Icon folder
		{
			get
			{
				object obj = ResourceManager.GetObject("folder", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
		
		internal static System.Drawing.Icon htmlpage
		{
			get
			{
				object obj = ResourceManager.GetObject("htmlpage", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
		
		internal static System.Drawing.Icon note
		{
			get
			{
				object obj = ResourceManager.GetObject("note", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
		
		internal static System.Drawing.Icon otheroptions
		{
			get
			{
				object obj = ResourceManager.GetObject("otheroptions", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
		
		internal static System.Drawing.Icon password
		{
			get
			{
				object obj = ResourceManager.GetObject("password", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
		
		internal static System.Drawing.Icon task
		{
			get
			{
				object obj = ResourceManager.GetObject("task", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
		
		internal static System.Drawing.Icon user
		{
			get
			{
				object obj = ResourceManager.GetObject("user", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
	}
	
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	internal class Resources
	{
		
		private static global::System.Resources.ResourceManager resourceMan;
		
		private static global::System.Globalization.CultureInfo resourceCulture;
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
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
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Zalvifen.Pim.Properties.Resources", typeof(Resources).Assembly);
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
		
		internal static System.Drawing.Bitmap addToFolder
		{
			get
			{
				object obj = ResourceManager.GetObject("addToFolder", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap aleft
		{
			get
			{
				object obj = ResourceManager.GetObject("aleft", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap pimico
		{
			get
			{
				object obj = ResourceManager.GetObject("pimico", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Icon App
		{
			get
			{
				object obj = ResourceManager.GetObject("App", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap aright
		{
			get
			{
				object obj = ResourceManager.GetObject("aright", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap backcolor
		{
			get
			{
				object obj = ResourceManager.GetObject("backcolor", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap blist
		{
			get
			{
				object obj = ResourceManager.GetObject("blist", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap bold
		{
			get
			{
				object obj = ResourceManager.GetObject("bold", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap cancel16
		{
			get
			{
				object obj = ResourceManager.GetObject("cancel16", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap cancelX
		{
			get
			{
				object obj = ResourceManager.GetObject("cancelX", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap center
		{
			get
			{
				object obj = ResourceManager.GetObject("center", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap collapse
		{
			get
			{
				object obj = ResourceManager.GetObject("collapse", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap collapse_hot
		{
			get
			{
				object obj = ResourceManager.GetObject("collapse_hot", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap comments16
		{
			get
			{
				object obj = ResourceManager.GetObject("comments16", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap copy
		{
			get
			{
				object obj = ResourceManager.GetObject("copy", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap customAttribute
		{
			get
			{
				object obj = ResourceManager.GetObject("customAttribute", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap cut
		{
			get
			{
				object obj = ResourceManager.GetObject("cut", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Icon data
		{
			get
			{
				object obj = ResourceManager.GetObject("data", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap delete
		{
			get
			{
				object obj = ResourceManager.GetObject("delete", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap delete32
		{
			get
			{
				object obj = ResourceManager.GetObject("delete32", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static string DragFoldersToFileDataViewWarning
		{
			get
			{
				return ResourceManager.GetString("DragFoldersToFileDataViewWarning", resourceCulture);
			}
		}
		
		internal static System.Drawing.Bitmap dropdown
		{
			get
			{
				object obj = ResourceManager.GetObject("dropdown", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap dropdown_hot
		{
			get
			{
				object obj = ResourceManager.GetObject("dropdown_hot", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static string DuplicateNewAttrCaption
		{
			get
			{
				return ResourceManager.GetString("DuplicateNewAttrCaption", resourceCulture);
			}
		}
		
		internal static string DuplicateNewAttrWarning
		{
			get
			{
				return ResourceManager.GetString("DuplicateNewAttrWarning", resourceCulture);
			}
		}
		
		internal static System.Drawing.Bitmap expand
		{
			get
			{
				object obj = ResourceManager.GetObject("expand", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap expand_hot
		{
			get
			{
				object obj = ResourceManager.GetObject("expand_hot", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap expand16
		{
			get
			{
				object obj = ResourceManager.GetObject("expand16", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap filter
		{
			get
			{
				object obj = ResourceManager.GetObject("filter", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Icon folder
		{
			get
			{
				object obj = ResourceManager.GetObject("folder", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap folder32
		{
			get
			{
				object obj = ResourceManager.GetObject("folder32", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static string FormEditorDirtyCaption
		{
			get
			{
				return ResourceManager.GetString("FormEditorDirtyCaption", resourceCulture);
			}
		}
		
		internal static string FormEditorDirtyWarning
		{
			get
			{
				return ResourceManager.GetString("FormEditorDirtyWarning", resourceCulture);
			}
		}
		
		internal static System.Drawing.Bitmap full
		{
			get
			{
				object obj = ResourceManager.GetObject("full", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static string GridAddMenu
		{
			get
			{
				return ResourceManager.GetString("GridAddMenu", resourceCulture);
			}
		}
		
		internal static string GridGroupByMenu
		{
			get
			{
				return ResourceManager.GetString("GridGroupByMenu", resourceCulture);
			}
		}
		
		internal static string GridRemoveMenu
		{
			get
			{
				return ResourceManager.GetString("GridRemoveMenu", resourceCulture);
			}
		}
		
		internal static System.Drawing.Bitmap groupby
		{
			get
			{
				object obj = ResourceManager.GetObject("groupby", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap help32
		{
			get
			{
				object obj = ResourceManager.GetObject("help32", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static string HidePrivateFolderMsg
		{
			get
			{
				return ResourceManager.GetString("HidePrivateFolderMsg", resourceCulture);
			}
		}
		
		internal static System.Drawing.Bitmap ileft
		{
			get
			{
				object obj = ResourceManager.GetObject("ileft", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap import16
		{
			get
			{
				object obj = ResourceManager.GetObject("import16", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static string InvalidNewAttrCaption
		{
			get
			{
				return ResourceManager.GetString("InvalidNewAttrCaption", resourceCulture);
			}
		}
		
		internal static string InvalidNewAttrWarning
		{
			get
			{
				return ResourceManager.GetString("InvalidNewAttrWarning", resourceCulture);
			}
		}
		
		internal static System.Drawing.Bitmap iright
		{
			get
			{
				object obj = ResourceManager.GetObject("iright", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap italic
		{
			get
			{
				object obj = ResourceManager.GetObject("italic", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap lookup16
		{
			get
			{
				object obj = ResourceManager.GetObject("lookup16", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Icon mrm
		{
			get
			{
				object obj = ResourceManager.GetObject("mrm", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap new16
		{
			get
			{
				object obj = ResourceManager.GetObject("new16", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap new32
		{
			get
			{
				object obj = ResourceManager.GetObject("new32", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap nlist
		{
			get
			{
				object obj = ResourceManager.GetObject("nlist", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap ok16
		{
			get
			{
				object obj = ResourceManager.GetObject("ok16", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap openedfolder32
		{
			get
			{
				object obj = ResourceManager.GetObject("openedfolder32", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap pagesetup
		{
			get
			{
				object obj = ResourceManager.GetObject("pagesetup", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap parea
		{
			get
			{
				object obj = ResourceManager.GetObject("parea", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap paste
		{
			get
			{
				object obj = ResourceManager.GetObject("paste", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Icon plock
		{
			get
			{
				object obj = ResourceManager.GetObject("plock", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap print
		{
			get
			{
				object obj = ResourceManager.GetObject("print", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap printer32
		{
			get
			{
				object obj = ResourceManager.GetObject("printer32", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap printpreview
		{
			get
			{
				object obj = ResourceManager.GetObject("printpreview", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Icon recycle
		{
			get
			{
				object obj = ResourceManager.GetObject("recycle", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}

		internal static string RecycleClearMenu
		{
			get
			{
				return ResourceManager.GetString("RecycleClearMenu", resourceCulture);
			}
		}
		
		internal static string RecycleClearWarning
		{
			get
			{
				return ResourceManager.GetString("RecycleClearWarning", resourceCulture);
			}
		}
		
		internal static string RecycleRecoverMenu
		{
			get
			{
				return ResourceManager.GetString("RecycleRecoverMenu", resourceCulture);
			}
		}
		
		internal static string RecycleRemoveMenu
		{
			get
			{
				return ResourceManager.GetString("RecycleRemoveMenu", resourceCulture);
			}
		}
		
		internal static string RecycleRemoveWarning
		{
			get
			{
				return ResourceManager.GetString("RecycleRemoveWarning", resourceCulture);
			}
		}
		
		internal static System.Drawing.Bitmap refresh16
		{
			get
			{
				object obj = ResourceManager.GetObject("refresh16", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap refresh32
		{
			get
			{
				object obj = ResourceManager.GetObject("refresh32", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap related
		{
			get
			{
				object obj = ResourceManager.GetObject("related", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap Retry
		{
			get
			{
				object obj = ResourceManager.GetObject("Retry", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap RolledBack
		{
			get
			{
				object obj = ResourceManager.GetObject("RolledBack", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap save16
		{
			get
			{
				object obj = ResourceManager.GetObject("save16", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap saveClose16
		{
			get
			{
				object obj = ResourceManager.GetObject("saveClose16", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap saveFilter16
		{
			get
			{
				object obj = ResourceManager.GetObject("saveFilter16", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Icon security
		{
			get
			{
				object obj = ResourceManager.GetObject("security", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap Shortcut
		{
			get
			{
				object obj = ResourceManager.GetObject("Shortcut", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static string ShowPrivateFolderMsg
		{
			get
			{
				return ResourceManager.GetString("ShowPrivateFolderMsg", resourceCulture);
			}
		}
		
		internal static System.Drawing.Bitmap strike
		{
			get
			{
				object obj = ResourceManager.GetObject("strike", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap sync
		{
			get
			{
				object obj = ResourceManager.GetObject("sync", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap textcolor
		{
			get
			{
				object obj = ResourceManager.GetObject("textcolor", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap tools32
		{
			get
			{
				object obj = ResourceManager.GetObject("tools32", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap tpaint
		{
			get
			{
				object obj = ResourceManager.GetObject("tpaint", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap under
		{
			get
			{
				object obj = ResourceManager.GetObject("under", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap undo
		{
			get
			{
				object obj = ResourceManager.GetObject("undo", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap wlink
		{
			get
			{
				object obj = ResourceManager.GetObject("wlink", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
	}
}
