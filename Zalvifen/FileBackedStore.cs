/*
 * Keeps a whole model workspace in memory, loaded from a single encoded XML file. Queries run
 * against the in-memory copy under a reader lock. Handle takes the writer lock, merges an incoming
 * workspace, processes and validates it, and writes the file. It then reloads the workspace from
 * disk, so memory matches the file even when a step fails.
 */
using System.IO;
using System.Threading;
using System.Xml;

namespace Zalvifen
{
    public class FileBackedStore : QueryHandler, IQueryProvider, IExtendedHandler
    {
        public string FilePath;
        public ReaderWriterLock StoreLock;

        public FileBackedStore(EntityModel model, string path)
        {
            this.FilePath = path;
            this.Workspace = new ModelWorkspace(model);
            // A missing file leaves the workspace empty. The lock is created after loading, so it
            // guards only later calls.
            this.Load();
            this.StoreLock = new ReaderWriterLock();
        }

        public void Load()
        {
            bool c = !File.Exists(this.FilePath);
            if (!c)
            {
                using (FileStream d = File.Open(this.FilePath, FileMode.Open))
                {
                    string f = PayloadCodec.DecodeStream(d);
                    XmlStringReader g = new XmlStringReader(f);
                    XmlEntityReader h = new XmlEntityReader(XmlStringReader.ToXmlReader(g));
                    h.ReadAllChildren(base.Workspace);
                }
            }
        }

        public void Save()
        {
            XmlModelWriter c = new XmlModelWriter();
            c.WriteItems(base.Workspace);
            // The data is fully encoded into a temporary file first, so a failure while encoding
            // never touches the target file.
            string d = Path.GetTempFileName();
            try
            {
                using (FileStream e = File.Open(d, FileMode.Create))
                {
                    PayloadCodec.EncodeStream(c.ToString(), e);
                }

                string f = Path.ChangeExtension(this.FilePath, ".bak");
                // The .bak copy holds the new content while the target is overwritten. If
                // overwriting the target fails, the delete below is skipped and the .bak is left
                // behind.
                File.Copy(d, f, true);
                File.Copy(d, this.FilePath, true);
                File.Delete(f);
            }
            finally
            {
                File.Delete(d);
            }
        }

        public override string GetStatement(QueryPlan plan)
        {
            // A zero timeout means no waiting: if a writer holds the lock, the call throws instead
            // of blocking.
            this.StoreLock.AcquireReaderLock(0);
            try
            {
                return base.GetStatement(plan);
            }
            finally
            {
                this.StoreLock.ReleaseLock();
            }
        }

        public override string GetResultSetXml(QueryPlan plan)
        {
            this.StoreLock.AcquireReaderLock(0);
            try
            {
                return base.GetResultSetXml(plan);
            }
            finally
            {
                this.StoreLock.ReleaseLock();
            }
        }

        public void Handle(ModelWorkspace workspace)
        {
            this.StoreLock.AcquireWriterLock(0);
            try
            {
                // The inner finally runs before the lock is released, so no reader sees the
                // workspace while it is cleared and reloaded.
                try
                {
                    XmlObjectWriter c = new XmlObjectWriter();
                    c.WriteWorkspace(workspace);
                    XmlReader d = XmlStringReader.ToXmlReader(new XmlStringReader(c.ToString()));
                    XmlObjectLoader e = new XmlObjectLoader(d);
                    e.ReadAllChildren(base.Workspace);
                    ObjectQueueProcessor f = new ObjectQueueProcessor();
                    f.Process(base.Workspace);
                    ValidationChecker g = new ValidationChecker(true);
                    g.ValidateAll(base.Workspace);
                    this.Save();
                }
                finally
                {
                    base.Workspace.Clear();
                    this.Load();
                }
            }
            finally
            {
                this.StoreLock.ReleaseLock();
            }
        }
    }
}
