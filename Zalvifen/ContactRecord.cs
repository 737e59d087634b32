/*
 * Wraps a DomainObject as a contact. The contact fields read and write the record by field name
 * and cast each read to string, and ItemBase converts the "itembase" field through Folder.
 * Explicit conversions move between ContactRecord, DomainObject and EntityKey, turning null into
 * null. Equality and hashing use only Record.Uuid.
 */
using System;
using System.Runtime.CompilerServices;

namespace Zalvifen
{
	public class ContactRecord : IFolderSource
	{
		public ContactRecord(ModelWorkspace ws) {
			Record = null;
			// Builds a new record from the workspace model's "contact" entity.
			Record = ws.CreateNew(ws.Model.Entities["contact"]);
		}

		public DomainObject Record = null;

		public ContactRecord(DomainObject wbo) {
			Record = wbo;
		}
		
		public static explicit operator EntityKey(ContactRecord contact) {
			// A null contact passes a null record to GetId instead of throwing here.
			return DomainObject.GetId(contact != null ? contact.Record : null);
		}

		public static explicit operator DomainObject(ContactRecord contact) {
			return contact != null ? contact.Record : null;
		}

		public static explicit operator ContactRecord(DomainObject wbo) {
			return wbo != null ? new ContactRecord(wbo) : null;
		}
		
		public virtual string Url {
			// The cast leaves null as null but throws InvalidCastException if the field holds a
			// value that is not a string.
			get {return (string)Record["url"];}
			set {Record["url"] = value;}
		}

		public virtual string Email {
			get {return (string)Record["email"];}
			set {Record["email"] = value;}
		}

		public virtual string Phone {
			get {return (string)Record["phone"];}
			set {Record["phone"] = value;}
		}

		public virtual string Address {
			get {return (string)Record["address"];}
			set {Record["address"] = value;}
		}

		public virtual string Memo {
			get {return (string)Record["memo"];}
			set {Record["memo"] = value;}
		}

		public Folder ItemBase {
			get { return Folder.FromEntity(Record.Fields["itembase"]); }
			set { Record.Fields["itembase"] = Folder.ToEntity(value); }
		}

		public Guid Id {
			get { return Record.Uuid; }
		}

		public string Name {
			get { return Record.DebugText; }
		}

		public string Code {
			get { return Record.FullText; }
		}

		public override bool Equals(object that) {
			return that is ContactRecord && ((ContactRecord)that).Id == Id;
		}

		public override int GetHashCode() {
			return Id.GetHashCode();
		}

		public DomainObject Data {
			get { return Record; }
		}

		/// <summary>
		/// IndexerName makes this indexer visible as "Field" to languages that reach indexers by
		/// property name.
		/// </summary>
		[IndexerName("Field")]
		public object this[string name] {
			get { return Record[name]; }
			set { Record[name] = value; }
		}
	}
}
