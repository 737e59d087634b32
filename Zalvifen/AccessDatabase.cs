/*
 * Gives an Access database, reached through OLE DB, the dialect operations the data layer calls,
 * and stores binary attribute values as files on disk. Each logical table name becomes a whole
 * .mdb file. BuildDatabasePath maps the name to a path, TableExists and DropTable test or delete
 * that file, CreateTable copies an embedded template into it, and OpenConnection puts the path
 * into ConnectionTemplate. The blob methods share GetBlobFolder, which turns an item id into a
 * two-level folder path, and each runs under the instance's SyncLock. Parameter names come from
 * one static counter that all instances share.
 */
using System;
using System.Web;
using System.Data;
using System.Data.OleDb;
using System.Threading;
using System.IO;
using System.Reflection;

namespace Zalvifen
{
    [Serializable]
    public class AccessDatabase : IDatabaseDialect, IBinaryStore
    {
        /// <summary>
        /// Format string whose {0} receives the database file path in OpenConnection; CreateDefault
        /// falls back to a Jet 4.0 template when the configured one is empty.
        /// </summary>
        public string ConnectionTemplate = null;
        /// <summary>
        /// When set, every name passed to BuildDatabasePath resolves to this one file, so all
        /// tables share it.
        /// </summary>
        public string InstallName = null;
        /// <summary>
        /// Prepended to the file name in BuildDatabasePath; it is readonly and empty, so paths
        /// carry no prefix.
        /// </summary>
        public readonly string DatabasePrefix = string.Empty;
        /// <summary>
        /// Per-instance lock around the blob file operations; two instances do not block each
        /// other.
        /// </summary>
        public object SyncLock = new object();

        public const string AccessProviderKey = "access";

        public AccessDatabase(string connectionStringTemplate)
        {
            ConnectionTemplate = connectionStringTemplate;
        }

        public AccessDatabase(string connectionStringTemplate, string installName)
            : this(connectionStringTemplate)
        {
            InstallName = installName;
        }

        /// <summary>
        /// Shared by every instance and bumped atomically in NextParameterName; it is never reset,
        /// so names keep growing across connections.
        /// </summary>
        public static int ParameterCounter = 0;

        #region IDatabaseDialect implementation

        /// <summary>
        /// Reads and writes the process-wide registry entry "database"; CreateDefault uses its
        /// value as the install name.
        /// </summary>
        public static string DatabaseName2
        {
            get
            {
                return GlobalState.Registry["database"];
            }
            set
            {
                GlobalState.Registry["database"] = value;
            }
        }

        public static AccessDatabase CreateDefault()
        {
            string connectionStringTemplate = DatabaseProvider.ConnectionTemplate;

            // A null or empty configured template selects the Jet 4.0 provider, with the path as
            // data source.
            if (string.IsNullOrEmpty(connectionStringTemplate))
                connectionStringTemplate = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0}";

            return new AccessDatabase(connectionStringTemplate, DatabaseName2);
        }

        string IDatabaseDialect.ParameterPrefix
        {
            get
            {
                return AccessProviderKey;
            }
        }

        /// <summary>
        /// Wraps the name in square brackets, e.g. Order becomes [Order].
        /// </summary>
        string IDatabaseDialect.QuoteName(string name)
        {
            return string.Format("[{0}]", name);
        }

        public string NextParameterName
        {
            get
            {
                // Hex formatting keeps names short: the tenth call yields @pa and the sixteenth
                // @p10. Past int.MaxValue the counter wraps to negative values, which format as
                // 80000000 and up.
                string p = "@p" + Interlocked.Increment(ref ParameterCounter).ToString("x");
                return p;
            }
        }

        bool IDatabaseDialect.IsOpen
        {
            get
            {
                // Always reports open, because no connection is held here; OpenConnection creates
                // a new one per call.
                return true;
            }
        }

        IBinaryStore IDatabaseDialect.Schema
        {
            get
            {
                // The same instance serves as the binary store, so blob calls reach the SaveBlob,
                // LoadBlob and DeleteBlob below.
                return this;
            }
        }

        /// <summary>
        /// Enum and memo share the string type. Lookup maps to Guid here and to guid in
        /// FormatLength.
        /// </summary>
        DbType IDatabaseDialect.MapDbType(string typeName)
        {
            // Matching is exact and case-sensitive; any other name, null included, reaches the
            // default case and throws.
            switch (typeName)
            {
                case "string":
                    return DbType.String;

                case "enum":
                    return DbType.String;

                case "integer":
                    return DbType.Int32;

                case "decimal":
                    return DbType.Decimal;

                case "boolean":
                    return DbType.Boolean;

                case "memo":
                    return DbType.String;

                case "image":
                    return DbType.Binary;

                case "datetime":
                    return DbType.DateTime;

                case "lookup":
                case "guid":
                    return DbType.Guid;

                default:
                    throw new Exception(string.Format("unknown data type {0}", typeName));
            }
        }

        string IDatabaseDialect.FormatLength(string typeName, int length)
        {
            switch (typeName)
            {
                case "string":
                    // Only lengths 1 to 255 become a sized text column, e.g. 50 gives text(50);
                    // zero, a negative length, or 256 and above break out of the switch to the
                    // memo fallback below.
                    if (length <= 0 || length >= 256)
                        break;
                    return string.Format("text({0})", length);

                // The length argument is ignored for every type except string.
                case "enum":
                    return "text(32)";

                case "integer":
                    return "integer";

                case "decimal":
                    return "decimal";

                case "boolean":
                    return "bit";

                case "memo":
                    return "memo";

                case "image":
                    return "image";

                case "datetime":
                    return "datetime";

                case "lookup":
                case "guid":
                    return "guid";

                default:
                    throw new Exception(string.Format("unknown data type {0}", typeName));
            }

            // Reached only from the string case when the length is outside 1..255.
            return "memo";
        }

        public IDbConnection OpenConnection(string name)
        {
            string path = BuildDatabasePath(name);
            string connectionString = string.Format(ConnectionTemplate, path);

            // The connection is returned unopened; the caller opens and disposes it.
            return new OleDbConnection(connectionString);
        }

        public virtual string BuildDatabasePath(string name)
        {
            // With ProviderCode C:\app and name crm this yields C:\app\data\crm.mdb; with
            // InstallName main, every name yields C:\app\data\main.mdb.
            if (string.IsNullOrEmpty(InstallName))
                return string.Format(@"{0}\data\{1}{2}.mdb", DatabaseProvider.ProviderCode, DatabasePrefix, name);
            else
                return string.Format(@"{0}\data\{1}{2}.mdb", DatabaseProvider.ProviderCode, DatabasePrefix, InstallName);
        }

        bool IDatabaseDialect.TableExists(string name)
        {
            string file = BuildDatabasePath(name);
            // A table counts as existing when its database file does.
            return File.Exists(file);
        }

        /// <summary>
        /// Creates the database file by copying the embedded template when it is missing. An
        /// existing file is left alone.
        /// </summary>
        void IDatabaseDialect.CreateTable(string name)
        {
            string file = BuildDatabasePath(name);

            if (!File.Exists(file))
            {
                Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                // The resource name must match the embedded template exactly; otherwise the stream
                // is null and the Length read below throws.
                Stream stream = assembly.GetManifestResourceStream("Zalvifen.Platform.service.template.mdb");
                BinaryReader r = new BinaryReader(stream);

                Byte[] data = new Byte[stream.Length];

                r.Read(data, 0, (int)stream.Length);

                // CreateNew throws IOException rather than overwrite if the file has appeared
                // since the check; the data folder must already exist, because FileStream creates
                // no directories.
                FileStream fs = new FileStream(file, FileMode.CreateNew);
                BinaryWriter w = new BinaryWriter(fs);

                w.Write(data, 0, (int)stream.Length);

                // 3. Close opened resources
                r.Close();
                stream.Close();
                w.Close();
                fs.Close();
            }
        }

        /// <summary>
        /// Deletes the database file. File.Delete does nothing if the file is absent.
        /// </summary>
        void IDatabaseDialect.DropTable(string name)
        {
            string file = BuildDatabasePath(name);
            File.Delete(file);
        }
        #endregion

        #region IBinaryStore Members

        public void SaveBlob(Guid id, ClassifiedAttribute attribute, byte[] data)
        {
            lock (SyncLock)
            {
                // The path is the id's blob base path plus the attribute name, e.g.
                // ...\files\4e\5f\0a1b2c3d6789-abcd-ef0123456789.Photo.dat; create is true, so
                // missing folders are made first.
                string file = string.Format("{0}.{1}.dat", GetBlobFolder(id, true), attribute.Name);

                // A null value removes any stored file instead of writing an empty one.
                if (data == null)
                {
                    if (File.Exists(file))
                        File.Delete(file);

                    return;
                }

                // FileMode.Create replaces an existing file, so a save overwrites the previous
                // value.
                FileStream fs = new FileStream(file, FileMode.Create);
                BinaryWriter w = new BinaryWriter(fs);

                w.Write(data);

                // Closing the writer also closes the underlying FileStream.
                w.Close();
            }
        }

        public byte[] LoadBlob(Guid id, ClassifiedAttribute attribute)
        {
            lock (SyncLock)
            {
                // create is false, so loading never makes folders; a missing file yields null,
                // which matches what a null save leaves behind.
                string file = string.Format("{0}.{1}.dat", GetBlobFolder(id, false), attribute.Name);

                if (!File.Exists(file))
                    return null;

                FileStream fs = new FileStream(file, FileMode.Open);
                BinaryReader r = new BinaryReader(fs);

                byte[] data = r.ReadBytes((int)fs.Length);

                r.Close();

                return data;
            }
        }

        public void DeleteBlob(Guid id)
        {
            lock (SyncLock)
            {
                string p1 = GetBlobFolder(id, false);
                // This is the level-two folder that holds every attribute file of this id.
                string p2 = System.IO.Path.GetDirectoryName(p1);

                if (!System.IO.Directory.Exists(p2))
                    return;

                DirectoryInfo folder = new DirectoryInfo(p2);
                // A pattern such as 0a1b2c3d6789-abcd-ef0123456789.*.dat matches the files of all
                // attributes for this id; the folders themselves are kept.
                FileInfo[] files = folder.GetFiles(string.Format("{0}.*.dat", System.IO.Path.GetFileName(p1)));

                for (int i = 0; i < files.Length; ++i)
                {
                    FileInfo file = files[i];
                    file.Delete();
                }
            }
        }

        /// <summary>
        /// Splits the default Guid text. For 0a1b2c3d-4e5f-6789-abcd-ef0123456789, characters 9-10
        /// give folder 4e and 11-12 give 5f, and the file base is the first eight characters plus
        /// everything from index 14: 0a1b2c3d6789-abcd-ef0123456789. The second group appears only
        /// in the folder names, so the full path still holds the whole id.
        /// </summary>
        public string GetBlobFolder(Guid id, bool create)
        {
            string sguid = id.ToString();
            string slevel1 = sguid.Substring(9, 2);
            string slevel2 = sguid.Substring(11, 2);
            string sfile = sguid.Substring(0, 8) + sguid.Substring(14);

            string root = DatabaseProvider.ProviderCode;
            root = System.IO.Path.Combine(root, "data");
            root = System.IO.Path.Combine(root, "files");

            // Each level is created only when create is true; CreateDirectory also makes the data
            // folder if it is missing.
            if (create && !System.IO.Directory.Exists(root))
                System.IO.Directory.CreateDirectory(root);

            root = System.IO.Path.Combine(root, slevel1);

            if (create && !System.IO.Directory.Exists(root))
                System.IO.Directory.CreateDirectory(root);

            root = System.IO.Path.Combine(root, slevel2);

            if (create && !System.IO.Directory.Exists(root))
                System.IO.Directory.CreateDirectory(root);

            return System.IO.Path.Combine(root, sfile);
        }

        #endregion IBinaryStore Members
    }
}
