/*
 * Static file utilities that move file contents between the local disk and "file" records, using
 * an MD5 hash of the bytes as the identity of a stored file. Opening or saving a linked file goes
 * through HandleFileLink, which checks settings, then either writes the stored bytes to a chosen
 * path or writes them to a cache folder and starts them with the shell. Stored content may be
 * encrypted per attribute, so writing records encrypts on the way in and reading decrypts on the
 * way out. The executable extension list is static and filled once per process on demand.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Diagnostics;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using Zalvifen.Pim;

namespace Zalvifen
{
    public class FileHelper
    {
        public FileHelper() { }

        /// <summary>
        /// Set only after PATHEXT was read and split, so an empty PATHEXT leaves it false and is
        /// tried again on the next call.
        /// </summary>
        static public bool ExtensionsLoaded = false;

        /// <summary>
        /// Holds upper-case extensions without the leading dot, filled from PATHEXT by
        /// IsExecutable.
        /// </summary>
        static public ArrayList ExecutableExtensions = new ArrayList();

        /// <summary>
        /// The extension is expected without a dot: with PATHEXT ".COM;.EXE;.BAT" the list becomes
        /// COM, EXE, BAT, and "exe" matches because it is upper-cased before comparing.
        /// </summary>
        static public bool IsExecutable(string extension)
        {
            if (!ExtensionsLoaded)
            {
                var PATHEXT = Environment.GetEnvironmentVariable("PATHEXT");
                if (string.IsNullOrEmpty(PATHEXT)) return false;
                foreach (var part in PATHEXT.Split(';'))
                {
                    var ext = part.Trim();
                    ext = ext.Trim('.');
                    ExecutableExtensions.Add(ext.ToUpper());
                }
                ExtensionsLoaded = true;
            }
            foreach (string known in ExecutableExtensions)
            {
                if (known == extension.ToUpper()) return true;
            }
            return false;
        }

        /// <summary>
        /// Opens with FileShare.ReadWrite so a file another process still has open for writing can
        /// be read, and returns the MD5 digest as upper-case hex without dashes; on any error it
        /// shows a message box and returns null.
        /// </summary>
        static public string ComputeFileHash(string path)
        {
            System.IO.FileStream fileStream = null;
            System.Security.Cryptography.MD5CryptoServiceProvider md5CryptoService
                = new System.Security.Cryptography.MD5CryptoServiceProvider();
            try
            {
                //try to open the file shared with ReadWrite
                fileStream = new System.IO.FileStream(path
                    , System.IO.FileMode.Open,
                    System.IO.FileAccess.Read,
                    System.IO.FileShare.ReadWrite);
                byte[] hashBytes = md5CryptoService.ComputeHash(fileStream);
                fileStream.Close();
                // BitConverter gives pairs like "A1-0F-..."; removing the dashes leaves a
                // 32-character string.
                string hashValue = BitConverter.ToString(hashBytes).Replace("-", "");
                return hashValue;
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error!",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                return null;
            }
        }

        static public bool IsNameAttribute(Entity entity, ClassifiedAttribute attribute)
        {
            return entity.Id == AppConstants.FileItem.Id &&
                attribute.Name == "name";
        }

        static public void ShowOrderDialog(string[] files)
        {
            System.Collections.ArrayList items = new System.Collections.ArrayList(files);
            FileCopyTask args = new FileCopyTask();
            args.SourceItems = items;
            args.Mode = Priority.Elevated;
            TraceHub.RecordMetric(args);
        }

        /// <summary>
        /// A file with the same hash and file name is reused; only when none matches is a new
        /// record filled, after which a workspace close and an insert notification follow.
        /// </summary>
        static public DomainObject GetOrCreateFile(ModelWorkspace workspace, string path)
        {
            FileInfo info = new FileInfo(path);
            string hashCode = ComputeFileHash(path);
            DomainObject file = FindFileByHash(hashCode, info.Name);
            if (file != null) return file;
            file = workspace.GetByName("file");
            FillFileFields(file, path, hashCode);
            workspace.Close();
            TraceHub.NotifyInserted(null, DomainObject.GetId(file));
            return file;
        }

        /// <summary>
        /// A null hash is computed here, so callers can pass null when they have no hash yet.
        /// </summary>
        static public void FillFileFields(DomainObject file, string path, string hashCode)
        {
            if (hashCode == null) hashCode = ComputeFileHash(path);
            FileInfo info = new FileInfo(path);
            file["filename"] = info.Name;
            file["hashcode"] = hashCode;
            // Sizes that do not fit in an int are stored as -1, otherwise the real byte count.
            file["size"] = info.Length > int.MaxValue ? -1L : info.Length;
            file.Fields["itembase"]["owner"] = GlobalState.ActiveContext.CurrentUser;
            byte[] custom = AppHelpers.ReadAllBytes(path);
            // When the schema marks "content" as user-encrypted, the bytes are encrypted with that
            // attribute's type name before being stored.
            if (file.Schema.AsNamedEntities["content"].IsUser)
                custom = GlobalState.ActiveContext.Crypto.Encrypt(file.Schema.AsNamedEntities["content"].TypeName2, custom);
            file["content"] = custom;
        }

        static public string GetCacheFolder()
        {
            return string.Format("{0}\\_Cache", System.Windows.Forms.Application.StartupPath);
        }

        /// <summary>
        /// Joins the prefix and the bare file name with an underscore; Path.GetFileName drops any
        /// directory part kept in the stored file name.
        /// </summary>
        static public string BuildCacheFileName(DomainObject file)
        {
            string prefix = "";
            return string.Format("{0}_{1}", prefix, Path.GetFileName(file["filename"].ToString()));
        }

        /// <summary>
        /// 打开文件，将其保存到用户机器的本地磁盘上
        /// </summary>
        static public void SaveFileAs(string fileName, EntityKey key)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.FileName = fileName;
            try
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                    FileHelper.WriteFileContent(key, dialog.FileName);
            }
            catch
            {
                string message = string.Format("Failed to save file {0}!", fileName);
                MessageBox.Show(message, "Error", MessageBoxButtons.OK);
            }
            dialog.Dispose();
        }

        /// <summary>
        /// Loads only the "content" attribute of the record and writes it to path, replacing any
        /// existing file there.
        /// </summary>
        static public void WriteFileContent(EntityKey key, string path)
        {
            ModelWorkspace workspace = new ModelWorkspace(key.Entity.Model);
            DomainObject record = workspace.Query(key, new string[] { "content" });
            FileStream stream = null;
            BinaryWriter writer = null;
            try
            {
                stream = new FileStream(path, FileMode.Create, FileAccess.Write);
                writer = new BinaryWriter(stream);
                byte[] content = (byte[])record["content"];
                // If the attribute is user-encrypted the bytes are decrypted first; should
                // decryption throw, the stored bytes are written unchanged.
                try
                {
                    var attribute = key.Entity.Attributes["content"] as ClassifiedAttribute;
                    if (AttributeDef.IsDifferentFrom(attribute, null) && attribute.IsUser)
                        content = (byte[])GlobalState.ActiveContext.Crypto.Decrypt(attribute.TypeName2, content);
                }
                catch { }
                writer.Write(content);
            }
            finally
            {
                if (writer != null) writer.Close();
                if (stream != null) stream.Close();
            }
        }

        /// <summary>
        /// Copies the record's content into the cache folder and starts it with the shell's
        /// associated program, asking for confirmation first when the extension is executable.
        /// </summary>
        static public void OpenFile(EntityKey key)
        {
            ModelWorkspace workspace = new ModelWorkspace(key.Entity.Model);
            DomainObject baseItem = workspace.FindOrCreate(key);
            string fileName = baseItem["filename"].ToString();
            int i = fileName.LastIndexOf('.');
            // A name with no dot has no extension, so nothing is written or started.
            if (i == -1)
                MessageBox.Show("There is no associated app to open this file", "Error", MessageBoxButtons.OK);
            else
            {
                string extension = fileName.Substring(i + 1);
                if (IsExecutable(extension))
                {
                    string message = string.Format("{0} is an executable file! Do you want run it?", fileName);
                    DialogResult result = MessageBox.Show(message, "Warning", MessageBoxButtons.YesNo);
                    if (result == DialogResult.No) return;
                }
                string folder = GetCacheFolder();
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                string cacheName = BuildCacheFileName(baseItem);
                string path = string.Format("{0}\\{1}", folder, cacheName);

                try
                {
                    // An existing cached copy is started as it is; content is written only when no
                    // file of that name exists yet.
                    if (!File.Exists(path)) WriteFileContent(key, path);
                    System.Diagnostics.Process.Start(path);
                }
                catch (System.ComponentModel.Win32Exception)
                {
                    string message = string.Format("There is no associated app to open {0}!", fileName);
                    MessageBox.Show(message, "Error", MessageBoxButtons.OK);
                } 
            }
        }

        /// <summary>
        /// Both the hash and the file name must match; when several records match, the first one
        /// the query returns is used.
        /// </summary>
        static public DomainObject FindFileByHash(string hashCode, string fileName)
        {
            QueryPlan query = new QueryPlan(AppConstants.ActiveEntity.Entities["file"], new string[0]);
            query.AddValueCondition(query.Definition.Attributes["hashcode"], hashCode);
            query.AddValueCondition(query.Definition.Attributes["filename"], fileName);
            ModelWorkspace workspace = new ModelWorkspace(query.Schema);
            WorkingCollectionBase results = workspace.Compile(query);
            if (results.Count == 0)
            {
                return null;
            }
            else
            {
                return results[0];
            }
        }

        /// <summary>
        /// When the setting asks for it, a password must be verified before anything happens. Then
        /// the save setting is checked before the open setting; with neither set the user picks in
        /// a form, where Left means open, Center means save, and any other choice does nothing.
        /// </summary>
        static public void HandleFileLink(string fileName, EntityKey key)
        {
            if (PimSettings.Default.verifyPwdForEncrypted)
            {
                PasswordForm passwordForm = new PasswordForm();
                passwordForm.ShowDialog(null); if (!passwordForm.PasswordVerified) return;
            }
 
            if (PimSettings.Default.alwayssavefilelink)
            {
                SaveFileAs(fileName, key);
            }
            else if (PimSettings.Default.alwaysopenfilelink)
            {
                Cursor.Current = Cursors.WaitCursor;
                OpenFile(key);
                Cursor.Current = Cursors.Default;
            }
            else
            {
                OpenSaveForm choiceForm = new OpenSaveForm();
                choiceForm.ShowDialog();
                if (choiceForm.UserChoice == Alignment.Left)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    OpenFile(key);
                    Cursor.Current = Cursors.Default;
                }
                else if (choiceForm.UserChoice == Alignment.Center)
                {
                    SaveFileAs(fileName, key);
                }
            }
        }
    }
}
