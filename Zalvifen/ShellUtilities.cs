/*
 * Static helpers for the forms layer: field type mapping, lookups of tree nodes, views and enum
 * display names, and centering geometry. OpenForms keeps one PimObjectForm per object key so that
 * OpenItemForm reuses an open window, and a form stays listed until UnregisterForm removes it. The
 * one shared Browser loads a page and pumps messages until loading is complete, then prints,
 * previews or shows page setup. Other helpers read or change DomainObjects through ModelWorkspace
 * for deletion flags, visit stamps, private folders and login auto-fill.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Zalvifen
{
	/// summary
	/// common routines for forms, printing and the shell.
	/// /summary
	public class ShellUtilities
	{
		public static IconLookup ContextStore = new IconLookup();
		public static ImageCache BrokerStore = new ImageCache();
		public static WebBrowser Browser = new WebBrowser();
		/// <summary>
		/// FindOpenForm casts every entry to PimObjectForm, so only that form type should be
		/// registered here.
		/// </summary>
		public static ArrayList OpenForms = new ArrayList(32);

		public static IconLookup Registry
		{
			get { return ContextStore; }
		}

		public static ImageCache Broker
		{
			get { return BrokerStore; }
		}

		/// <summary>
		/// Collapses field types to editor kinds; decimal, integer, memo, string and any unknown
		/// type all map to text.
		/// </summary>
		public static string MapFieldType(string fieldType)
		{
			switch (fieldType)
			{
				case "boolean":
					return "boolean";
				case "datetime":
					return "datetime";
				case "decimal":
				case "integer":
				case "memo":
				case "string":
					return "text";
				case "enum":
					return "picklist";
				case "lookup":
					return "lookup";
				default:
					return "text";
			}
		}

		public static void OpenItemForm(EntityKey key)
		{
			PimObjectForm form = FindOpenForm(key);
			if (form == null)
			{
				form = new PimObjectForm(key);
				RegisterForm(form);
			}
			form.BringToFront();
			form.Show();
		}

		public static void UnregisterForm(Form form)
		{
			RemoveOpenForm(form);
		}

		/// <summary>
		/// Centers a width by height box in bounds without shrinking it: bounds at (10,20) sized
		/// 100x50 with a 60x80 box give dx 40 and dy -30, which is clamped to 0, so the box sits at
		/// (30,20).
		/// </summary>
		public static Rectangle CenterRectangle(Rectangle bounds, int width, int height)
		{
			int dx = bounds.Width - width;
			if (dx < 0) dx = 0;
			int dy = bounds.Height - height;
			if (dy < 0) dy = 0;
			return new Rectangle(bounds.Left + dx / 2, bounds.Top + dy / 2, width, height);
		}

		/// <summary>
		/// Every path segment ends with separator. For node A with child B and separator slash,
		/// path A/B/ strips the prefix A/ and matches B with the rest B/. A path without the
		/// trailing separator never matches, and the comparison is case-sensitive.
		/// </summary>
		public static TreeNode FindTreeNode(TreeNode node, string path, string separator)
		{
			if (node.Text + separator == path) return node;

			string prefix = node.Text + separator;
			if (path.StartsWith(prefix, false, null))
			{
				string rest = path.Remove(0, prefix.Length);
				foreach (TreeNode child in node.Nodes)
				{
					TreeNode found = FindTreeNode(child, rest, separator);
					if (found != null) return found;
				}
			}
			return null;
		}

		public static bool IsHiddenFolder(Entity entity)
		{
			ViewDefinition view = FindSystemFolder(entity);
			return view.IsHidden;
		}

		public static ViewDefinition FindSystemFolder(Entity entity)
		{
			foreach (ViewDefinition view in (IEnumerable)AppConstants.ActiveEntityInfo.Views)
			{
				if (view.DataViewEntity.Id == entity.Id)
					return view;
			}
			return null;
		}

		public static bool IsNameProperty(Entity entity, ClassifiedAttribute attr)
		{
			return entity.Id == AppConstants.FolderItemEntry.Id && attr.Name == "name";
		}

		public static PimObjectForm FindOpenForm(EntityKey key)
		{
			for (int i = 0; i < OpenForms.Count; i++)
			{
				PimObjectForm form = (PimObjectForm)OpenForms[i];
				// Matches the form's current object Uuid against the key Id, skipping null
				// entries.
				if (form != null && form.CurrentObject.Uuid == key.Id)
					return form;
			}
			return null;
		}

		public static void RegisterForm(Form form)
		{
			OpenForms.Add(form);
		}

		/// <summary>
		/// Compares by reference and removes only the first match; a form that is not in the list
		/// is ignored.
		/// </summary>
		public static void RemoveOpenForm(Form form)
		{
			for (int i = 0; i < OpenForms.Count; i++)
			{
				if (OpenForms[i] == (object)form)
				{
					OpenForms.RemoveAt(i);
					return;
				}
			}
		}

		public static bool HasFirefoxProfile()
		{
			string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			string profiles = Path.Combine(appData, "Mozilla\\Firefox\\Profiles");
			return Directory.Exists(profiles);
		}

		public static string GetPrintCacheFolder()
		{
			string folder = string.Format("{0}\\_PrintCache", Application.StartupPath);
			if (!Directory.Exists(folder))
			{
				Directory.CreateDirectory(folder);
			}
			return folder;
		}

		/// <summary>
		/// Folder items carry the isdeleted flag themselves; any other object reads it from its
		/// related itembase object.
		/// </summary>
		public static bool IsDeleted(DomainObject obj)
		{
			if (obj.Schema.Id == AppConstants.FolderItem.Id)
				return (bool)obj["isdeleted"];
			else
				return (bool)obj.Fields["itembase"]["isdeleted"];
		}

		public static string PrintCachePath(DomainObject obj)
		{
			string path = GetPrintCacheFolder();
			path = path + "\\" + obj.Uuid.ToString() + ".html";
			return path;
		}

		public static void RefreshControl(Control control)
		{
			FormEditor editor = control.FindForm() as FormEditor;
			if (editor == null) return;
			editor.OnDesignSurfaceReady(control);
		}

		public static string GetDisplayName(ViewDefinition view)
		{
			string name = view.Title == "Html Page" ? "Web Page" : view.Title;
			return name;
		}

		/// <summary>
		/// FolderItemEntry plans reach isdeleted through toitem and all others through itembase;
		/// either way the condition requires the value false.
		/// </summary>
		public static void AddNotDeletedCondition(ref QueryPlan plan)
		{
			EqualityFilter filter;
			if (plan.Definition.Id != AppConstants.FolderItemEntry.Id)
			{
				EntityAttributes attributes = plan.Definition.Attributes;
				filter = new EqualityFilter(attributes.CreateAttribute("itembase", new string[] { "isdeleted" }), "false");
				plan.AddCondition(filter);
			}
			else
			{
				EntityAttributes attributes = plan.Definition.Attributes;
				filter = new EqualityFilter(attributes.CreateAttribute("toitem", new string[] { "isdeleted" }), "false");
				plan.AddCondition(filter);
			}
		}

		public static bool IsRecycleBin(ViewDefinition view)
		{
			return view.DataViewEntity.Id == AppConstants.RootItem.Id && view.Title == "Recycle Bin";
		}

		public static bool IsLastVisited(ViewDefinition view)
		{
			return view.DataViewEntity.Id == AppConstants.RootItem.Id && view.Title == "Last Visited";
		}

		/// <summary>
		/// Stamps visitedon in a separate workspace only when the key passes the null check and its
		/// entity has that attribute; any exception is logged and swallowed, so the caller
		/// continues.
		/// </summary>
		public static void UpdateVisitedOn(EntityKey key)
		{
			if (EntityKey.AreNotEqual(key, null) && key.Entity.Attributes.HasAttribute("visitedon"))
			{
				try
				{
					ModelWorkspace ws = new ModelWorkspace(key.Entity.Model);
					DomainObject obj = ws.FindOrCreate(key);
					obj["visitedon"] = ws.Timestamp;
					ws.Close();
				}
				catch (Exception ex)
				{
					Log.LogExceptionChain(ex);
				}
			}
		}

		/// <summary>
		/// New objects and folder items return false before any query. Otherwise the object's
		/// private folder, when set, is checked by a count over folderitem rows, and any count
		/// above zero means true.
		/// </summary>
		public static bool HasPrivateFolder(DomainObject obj)
		{
			if (obj.IsCreated || obj.Schema.Id == AppConstants.FolderItem.Id) return false;

			ModelWorkspace ws = new ModelWorkspace(obj.Schema.Model);
			DomainObject folder = obj.Fields["itembase"].Fields["privatefolder"];
			if (folder == null) return false;

			QueryPlan plan = new QueryPlan(folder.Schema.Model.Entities["folderitem"], new string[0]);
			plan.AddValueCondition(AppConstants.RootItems.PrimaryTarget, folder);
			QueryNode node = plan.Context.EnsureNamedChild("toitem");
			node.AddLinkByName("object");
			IQueryProvider provider = ws.GetModelService();
			return provider.ExecuteScalar(plan) > 0;
		}

		/// <summary>
		/// Raises opacity in equal steps toward 1, then sets exactly 1 to absorb rounding: from 0.5
		/// with 5 steps, each step adds 0.1.
		/// </summary>
		public static void FadeOut(Form form, int steps)
		{
			double start = form.Opacity;
			double step = (1d - start) / steps;
			for (int i = 0; i < steps; i++)
			{
				form.Opacity += step;
			}
			form.Opacity = 1d;
		}

		public static void PrintPage(string url)
		{
			// DoEvents keeps the message loop running until ReadyState is Complete, so the page
			// has loaded before Print is called; other UI events can run during this wait.
			Browser.Navigate(url);
			while (Browser.ReadyState != WebBrowserReadyState.Complete)
			{
				Application.DoEvents();
			}
			Browser.Print();
		}

		public static void PrintPreview(string url)
		{
			Browser.ClientSize = new Size(1500, 1500);
			Browser.Navigate(url);
			while (Browser.ReadyState != WebBrowserReadyState.Complete)
			{
				Application.DoEvents();
			}
			Browser.ShowPrintPreviewDialog();
		}

		public static void PageSetup(string url)
		{
			Browser.Navigate(url);
			while (Browser.ReadyState != WebBrowserReadyState.Complete)
			{
				Application.DoEvents();
			}
			Browser.ShowPageSetupDialog();
		}

		public static void DockControl(Panel panel, Control control, string name, int tabIndex)
		{
			panel.SuspendLayout();
			control.Dock = DockStyle.Fill;
			control.Name = name;
			control.TabIndex = tabIndex;
			panel.Controls.Add(control);
			panel.ResumeLayout();
		}

		public static void CenterControl(Control control)
		{
			if (control.Parent == null || !control.Visible) return;

			Size parentSize = control.Parent.ClientSize;
			Size size = control.ClientSize;
			// Halves the size difference: a 100x50 control in a 400x300 parent lands at (150,125),
			// and a control larger than its parent gets negative offsets.
			int left = (parentSize.Width - size.Width) / 2;
			int top = (parentSize.Height - size.Height) / 2;
			control.Location = new Point(left, top);
		}

		public static void AutoFillLogin(EntityKey key)
		{
			// When this setting is on, the user must pass the password dialog before any
			// credentials are read.
			if (Zalvifen.Pim.PimSettings.Default.verifyPwdForEncrypted)
			{
				PasswordForm dlg = new PasswordForm();
				dlg.ShowDialog(null);
				if (!dlg.PasswordVerified) return;
			}

			ModelWorkspace ws = new ModelWorkspace(AppConstants.ActiveEntity);
			DomainObject login = ws.Query(key, new string[]
				{
					"account",
					"password",
					"url",
					"accountformname",
					"accountinputname",
					"passwordinputname"
				});

			string url = login["url"] as string;
			if (string.IsNullOrEmpty(url)) return;

			// Account and password are stored as encrypted bytes and are decrypted as strings
			// before being handed to the browser helper.
			string account = (string)GlobalState.ActiveContext.Crypto.Decrypt("string", login["account"] as byte[]);
			string password = (string)GlobalState.ActiveContext.Crypto.Decrypt("string", login["password"] as byte[]);
			string formName = (string)login["accountformname"];
			string accountInput = (string)login["accountinputname"];
			string passwordInput = (string)login["passwordinputname"];
			BrowserHelper.FillLoginForm(url, account, password, formName, accountInput, passwordInput);
		}

		/// <summary>
		/// Translates an enum name to its display name; GetAttributeName does the reverse, and both
		/// return null when nothing matches.
		/// </summary>
		public static string GetAttributeValue(ClassifiedAttribute attr, string enumName)
		{
			foreach (AttributeMetadata meta in (IEnumerable)attr.EnumSet)
			{
				if (meta.EnumName == enumName) return meta.DisplayName;
			}
			return null;
		}

		public static string GetAttributeName(ClassifiedAttribute attr, string displayName)
		{
			foreach (AttributeMetadata meta in (IEnumerable)attr.EnumSet)
			{
				if (meta.DisplayName == displayName) return meta.EnumName;
			}
			return null;
		}

		public static void OpenDocumentation()
		{
			OpenUrl("http://www.help-portal.example/document/document.htm");
		}

		public static void OpenUrl(string url)
		{
			try
			{
				// UseShellExecute lets the shell open the URL with its registered handler; any
				// failure to start is ignored, so callers get no signal.
				Process process = new Process();
				process.StartInfo.FileName = url;
				process.StartInfo.UseShellExecute = true;
				Cursor.Current = Cursors.WaitCursor;
				process.Start();
				Cursor.Current = Cursors.Default;
			}
			catch
			{
			}
		}
	}
}
