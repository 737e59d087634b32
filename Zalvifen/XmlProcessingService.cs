/*
 * Serves query requests given as XML strings: each method except Remove parses the string into a
 * QueryPlan, picks a query provider by the plan's schema and returns what that provider produces.
 * Remove instead loads the XML's objects into a workspace chosen by the element name. Deriving
 * from MarshalByRefObject lets callers in another application domain reach it through a proxy.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using System.Data;
using Zalvifen;

namespace Zalvifen
{
    /// <summary>
    /// 非远程代理
    /// </summary>
    public class XmlProcessingService : MarshalByRefObject, IStringCodec
    {

        public XmlProcessingService() { }
        /// <summary>
        /// Only this method logs: the request first, then on failure the message and stack trace
        /// before rethrowing with the stack intact.
        /// </summary>
        string IStringCodec.Encode(string req)
        {
            try
            {
                Log.Info("LOAD:" + req, new object[0]);
                XmlReader reader = XmlStringReader.ToXmlReader(new XmlStringReader(req));
                QueryPlan wf = QueryPlan.ReadXml(reader);
                IQueryProvider manager = GlobalState.ResolveItem(wf.Schema);
                return manager.GetStatement(wf);
            }
            catch (Exception e)
            {
                Log.Error(e.Message, new object[0]);
                Log.Error(e.StackTrace, new object[0]);
                throw;
            }
        }
        string IStringCodec.Decode(string req)
        {
            XmlReader reader = XmlStringReader.ToXmlReader(new XmlStringReader(req));
            QueryPlan wf = QueryPlan.ReadXml(reader);
            IQueryProvider manager = GlobalState.ResolveItem(wf.Schema);
            return manager.GetCommandText(wf);
        }
        int IStringCodec.IndexOf(string req)
        {
            XmlReader reader = XmlStringReader.ToXmlReader(new XmlStringReader(req));
            QueryPlan wf = QueryPlan.ReadXml(reader);
            IQueryProvider manager = GlobalState.ResolveItem(wf.Schema);
            return manager.ExecuteScalar(wf);
        }
        string IStringCodec.Normalize(string req)
        {
            XmlReader reader = XmlStringReader.ToXmlReader(new XmlStringReader(req));
            QueryPlan wf = QueryPlan.ReadXml(reader);
            IQueryProvider manager = GlobalState.ResolveItem(wf.Schema);
            DataTable dt = manager.FillTable(wf);
            StringXmlWriter writer = new StringXmlWriter();
            // WriteSchema puts the table schema in the output so a reader can rebuild the columns
            // and their types.
            dt.WriteXml(writer, XmlWriteMode.WriteSchema);
            return writer.ToString();
        }
        void IStringCodec.Remove(string req)
        {
            XmlReader reader = XmlStringReader.ToXmlReader(new XmlStringReader(req));
            // The model is picked by the reader's current local name.
            ModelWorkspace workspace = new ModelWorkspace(MetadataStore.ModelIndex[reader.LocalName]);
            XmlObjectLoader wfreader = new XmlObjectLoader(reader);
            wfreader.ReadAllChildren(workspace);
            // The workspace is closed only after every child element has been read into it.
            workspace.Close();
        }

    }

}
