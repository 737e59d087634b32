/*
 * Saves items captured from the web into the "pim" model: web-site accounts, submitted forms, HTML
 * pages with their files, single files and bookmarks. The Read methods pull attributes and content
 * from an XmlReader positioned on an element, then either pass them to the matching Save or Upload
 * method or build the records directly. Each method opens its own ModelWorkspace, creates or
 * updates records in it and closes it, and text is cut to the attribute's MaxLength before it is
 * stored. Accounts and bookmarks are matched against existing records, while forms and pages are
 * always created anew.
 */
using System;
using System.Xml;
using System.Data;
using System.Data.SqlClient;

namespace Zalvifen
{
	#region WebDataImporter
	public class WebDataImporter
	{
		public WebDataImporter()
		{
		}

        public EntityKey ReadAccount( XmlReader xml )
        {
            // GetAttribute returns null for a missing attribute, and that null is passed on
            // unchanged.
            string title = xml.GetAttribute("title");
            string url = xml.GetAttribute("url");

            string formName = xml.GetAttribute("accountformname");
            string accountInputName = xml.GetAttribute("accountinputname");
            string account = xml.GetAttribute("account");
            string passwordInputName = xml.GetAttribute("passwordinputname");
            string password = xml.GetAttribute("password");

            return SaveAccount(title, url, account, password, formName, accountInputName, passwordInputName);
        }

        public EntityKey SaveAccount(string title, string url, string account, string password, string formName, string accountInputName, string passwordInputName)
        {
            EntityModel model = MetadataStore.ModelIndex["pim"];
            ModelWorkspace ws = new ModelWorkspace(model);

            // Title and url are cut to the lengths of the account's name and url attributes before
            // they are queried or stored.
            title = AppHelpers.Truncate(title, model.Entities["account"].Attributes["name"].MaxLength);
            url = AppHelpers.Truncate(url, model.Entities["account"].Attributes["url"].MaxLength);

            QueryPlan dr = new QueryPlan(model.Entities["account"]);
            // A record is reused only when exactly one has this url and account; none or several
            // lead to a new one.
            dr.AddValueCondition(dr.Definition.Attributes["url"], url);
            dr.AddValueCondition(dr.Definition.Attributes["account"], account);
            
            DomainObject eSavedWebForm;
            WorkingCollectionBase bos = ws.Compile(dr);
            if (bos.Count == 1)
            {
                eSavedWebForm = bos[0];
            }
            else
            {
                eSavedWebForm = ws.CreateNew(model.Entities["account"]);
            }
            eSavedWebForm["name"] = title;
            eSavedWebForm["url"] = url;
            // Account and password are stored encrypted through the active context's
            // PasswordStore.
            eSavedWebForm["account"] = GlobalState.ActiveContext.PasswordStore.Encrypt("string", account);
            eSavedWebForm["password"] = GlobalState.ActiveContext.PasswordStore.Encrypt("string", password);
            eSavedWebForm["accountformname"] = formName;
            eSavedWebForm["accountinputname"] = accountInputName;
            eSavedWebForm["passwordinputname"] = passwordInputName;

            // createdon is reset to the current UTC time on updates as well as on creation.
            eSavedWebForm.Fields["itembase"]["createdon"] = DateTimeUtil.NowUtc;            
            ws.Close();
            return DomainObject.GetId( eSavedWebForm );
        }

        public void SaveWebForm(string url, string method, Triple[] fields)
        {
            EntityModel model = MetadataStore.ModelIndex["pim"];
            ModelWorkspace ws = new ModelWorkspace(model);

            // A new form record is created on every call, with one child field per triple: First
            // as name, Second as value and Third as type.
            DomainObject eSavedWebForm = ws.CreateNew(model.Entities["savedwebform"]);
            eSavedWebForm["url"] = url;

            foreach (Triple field in fields)
            {
                DomainObject eField = ((RemoteAssociateCollection)eSavedWebForm.Accessors["fields"]).CreateNew();
                eField["name"] = field.First;
                eField["value"] = field.Second;
                eField["type"] = field.Third;
            }

            ws.Close();
        }

        public EntityKey ReadHtmlPage(XmlReader xml)
        {
            EntityModel model = MetadataStore.ModelIndex["pim"];
            ModelWorkspace ws = new ModelWorkspace(model);

            string url = xml.GetAttribute("url");
            string title = xml.GetAttribute("title");

            DomainObject ePage = ws.CreateNew(model.Entities["htmlpage"]);
            ePage["title"] = AppHelpers.Truncate(title, ePage.Schema.Attributes["title"].MaxLength);
            ePage["url"] = AppHelpers.Truncate(url, ePage.Schema.Attributes["url"].MaxLength);
            // The page's createdon takes the workspace timestamp rather than the clock.
            ePage.Fields["itembase"]["createdon"] = ws.Timestamp;
 
            // Read before moving into the children, because GetAttribute applies to the element
            // the reader is on.
            string indexPageId = xml.GetAttribute("indexpage");

            // A page element without children returns null.
            if (!XmlHelper.AdvanceToChild(xml)) return null;
            int depth = xml.Depth;
            // Children are read while the reader stays at the first child's depth or deeper;
            // non-element nodes and unknown elements are skipped.
            while (!xml.EOF && xml.Depth >= depth)
            {
                if (xml.NodeType != XmlNodeType.Element)
                {
                    xml.Skip();
                    continue;
                }
               
                
                if (xml.LocalName == "mimepage")
                {
                    Guid idMime = DataTypeUtil.ToGuid(xml.GetAttribute("id"));
                    DomainObject eMime = ws.AddElement(new EntityKey(model.Entities["htmlmime"], idMime), true);
                    
                    eMime["url"] = AppHelpers.Truncate(xml.GetAttribute("url"), eMime.Schema.Attributes["url"].MaxLength);
                    eMime["filename"] = AppHelpers.Truncate(xml.GetAttribute("filename"), eMime.Schema.Attributes["filename"].MaxLength);
                    
                    // Inline pages are stored as UTF-8 text with contentencoding set to its web
                    // name, which HtmlPageHandler writes back out as text.
                    eMime["contenttype"] = "text/html";
                    eMime["contentencoding"] = ValueCodec.Utf8.WebName;
                    eMime["isloaded"] = true;
                    // ReadElementString moves the reader past the element, so no Skip follows.
                    eMime["content"] = ValueCodec.StringToBytes(xml.ReadElementString());
                    eMime.SetNamedValue("page", ePage);
                }
                else if (xml.LocalName == "htmlmime")
                {
                    Guid idMime = DataTypeUtil.ToGuid(xml.GetAttribute("id"));
                    DomainObject eMime = ePage.Session.AddElement(new EntityKey(model.Entities["htmlmime"], idMime), true);

                    eMime["url"] = AppHelpers.Truncate(xml.GetAttribute("url"), eMime.Schema.Attributes["url"].MaxLength);
                    eMime["filename"] = AppHelpers.Truncate(xml.GetAttribute("filename"), eMime.Schema.Attributes["filename"].MaxLength);
                    eMime["contenttype"] = AppHelpers.Truncate(xml.GetAttribute("contenttype"), eMime.Schema.Attributes["contenttype"].MaxLength);
                    eMime.SetNamedValue("page", ePage);
                    // Content arrives as base64; an empty element leaves content unset with
                    // isloaded false, and UploadMime can later fill in the record with the same
                    // id.
                    string content = xml.ReadElementString();
                    if (content.Length > 0)
                    {
                        eMime["content"] = Convert.FromBase64String(content);
                        eMime["isloaded"] = true;
                    }
                    else
                        eMime["isloaded"] =false ;
                }
                else
                    xml.Skip();
            }

            // Moves past the end of the page element so the caller continues after it.
            xml.Read();

            // The index page is the file whose id the page element named, looked up in this
            // workspace.
            ePage["indexpage"] = ws[new EntityKey(model.Entities["htmlmime"], DataTypeUtil.ToGuid(indexPageId))];

            ws.Close();
            return DomainObject.GetId( ePage );
        }

        public void ReadMime(XmlReader xml)
        {
            string id = xml.GetAttribute("id");
            string filename = xml.GetAttribute("filename");
            string contentType = xml.GetAttribute("contenttype");
            string content = xml.ReadElementString();
            UploadMime(id, filename, contentType, content);
        }

        public void UploadMime(string id, string filename, string contentType, string content)
        {
            Log.TraceLine("UploadMime {0}", filename);
            
            try
            {
                EntityModel model = MetadataStore.ModelIndex["pim"];
                ModelWorkspace ws = new ModelWorkspace(model);
                // Finds or creates the file by the given id; an id that is not a valid Guid, or
                // content that is not valid base64, throws.
                DomainObject eMime = ws.FindOrCreate(new EntityKey(model.Entities["htmlmime"], new Guid(id)));

                eMime["filename"] = AppHelpers.Truncate(filename, eMime.Schema.Attributes["filename"].MaxLength);
                eMime["contenttype"] = AppHelpers.Truncate(contentType, eMime.Schema.Attributes["contenttype"].MaxLength);

                eMime["content"] = Convert.FromBase64String(content);
                eMime["isloaded"] = true;
                ws.Close();
            }
            catch (Exception e)
            {
                // The message is traced and the exception is rethrown unchanged.
                Log.TraceLine(e.Message);
                throw;
            }
        }

        public bool ReadBookmark( XmlReader xml )
        {
            string url = xml.GetAttribute("url");
            string title = xml.GetAttribute("title");

            return SaveBookmark(url, title);
        }

        public bool SaveBookmark(string url, string title)
        {
            EntityModel model = MetadataStore.ModelIndex["pim"];
            ModelWorkspace ws = new ModelWorkspace(model);

            title = AppHelpers.Truncate(title, model.Entities["bookmark"].Attributes["title"].MaxLength);
            url = AppHelpers.Truncate(url, model.Entities["bookmark"].Attributes["url"].MaxLength);
            
            // The plan names the title attribute and matches on url.
            QueryPlan dr = new QueryPlan(model.Entities["bookmark"],"title");
            dr.AddValueCondition(dr.Definition.Attributes["url"], url);

            try
            {
                // When the lookup succeeds, the title is updated only if it differs, and false
                // reports that no bookmark was added.
                DomainObject eBookmark = ws.Evaluate(dr);
                if ((string)eBookmark["title"] != title)
                {
                    eBookmark["title"] = title;
                    // The workspace is closed only when the title changed.
                    ws.Close();
                }
                return false;
            }
            catch
            {
                // Any exception in the lookup or update path creates a new bookmark with this url
                // and title and returns true.
                DomainObject eBookmark = ws.CreateNew(model.Entities["bookmark"]);
                eBookmark["url"] = url;
                eBookmark["title"] = title;
                eBookmark.Fields["itembase"]["createdon"] = ws.Timestamp;
                ws.Close();
                return true;
            }
        }
	}
	#endregion
}
