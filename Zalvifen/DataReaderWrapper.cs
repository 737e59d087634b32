using System;
using System.Data;
using System.Text;

namespace Zalvifen
{
	/// <summary>
	/// Decorator to handle NULL values returned from SQL
	/// IDataReader interface
	/// </summary>
	public class DataReaderWrapper : IDataReader, IReaderWrapper {
		/// <summary>
		/// The decorated data reader
		/// </summary>
		public System.Data.IDataReader Reader = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="T:DataReaderWrapper"/> class.
		/// </summary>
		/// <param name="reader">The reader.</param>
		public DataReaderWrapper(System.Data.IDataReader reader) {
			// The wrapper takes over closing this reader: Dispose closes it,
			// so callers should not close it separately while the wrapper is still in use.
			Reader = reader;
		}

		#region IDataReader Members

		#region IDisposable Members

		/// <summary>
		/// The finalizer does not touch the managed reader, which has its own finalization, and Dispose
		/// suppresses finalization once the reader has been closed.
		/// </summary>
		~DataReaderWrapper() {
			Dispose(false);
		}

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose() {
			Dispose(true);

			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing) {
			// Both checks are needed: Reader can be null when the wrapper was built around a null
			// reader, and closing a reader that is already closed is skipped.
			if (disposing && Reader != null && !Reader.IsClosed)
				Reader.Close();
		}
		#endregion
		/// <summary>
		/// Gets a value indicating the depth of nesting for the current row.
		/// </summary>
		/// <returns></returns>
		public int Depth {
			get { return Reader.Depth; }
		}

		/// <summary>
		/// Gets a value indicating whether the data reader is closed.
		/// </summary>
		/// <returns></returns>
		public bool IsClosed {
			get { return Reader.IsClosed; }
		}

		/// <summary>
		/// Gets the number of rows changed, inserted, or deleted by the SQL statement.
		/// </summary>
		/// <returns></returns>
		public int RecordsAffected {
			get { return Reader.RecordsAffected; }
		}

		/// <summary>
		/// Closes the <see cref="T:System.Data.IDataReader"/> Object.
		/// </summary>
		public void Close() {
			// Unlike Dispose, this calls through without checking for null, so it throws when the
			// wrapper holds no reader.
			Reader.Close();
		}

		/// <summary>
		/// Returns a <see cref="T:System.Data.DataTable"/> that describes the column metadata of the <see cref="T:System.Data.IDataReader"/>.
		/// </summary>
		/// <returns></returns>
		public DataTable GetSchemaTable() {
			return Reader.GetSchemaTable();
		}

		/// <summary>
		/// Advances the data reader to the next result, when reading the results of batch SQL statements.
		/// </summary>
		/// <returns></returns>
		public bool NextResult() {
			return Reader.NextResult();
		}

		/// <summary>
		/// Advances the <see cref="T:System.Data.IDataReader"/> to the next record.
		/// </summary>
		public bool Read() {
			return Reader.Read();
		}

		#endregion

		#region IDataRecord Members

		/// <summary>
		/// Gets the number of fields.
		/// </summary>
		/// <value>The number of fields.</value>
		public int FieldCount {
			get { return Reader.FieldCount; }
		}

		/// <summary>
		/// Gets the <see cref="System.Object"/> with the specified name.
		/// </summary>
		/// <value></value>
		public object this[string name] {
			get {
				// Only the two indexers turn DBNull into null. Every typed Get method and GetValue
				// pass DBNull through unchanged, so callers of those still need IsDBNull.
				return Reader[name] != DBNull.Value ? Reader[name] : null;
			}
		}

		/// <summary>
		/// Gets the <see cref="System.Object"/> with the specified index.
		/// </summary>
		/// <value></value>
		public object this[int index] {
			get {
				// The column is read twice when it holds a value, so a reader whose column can
				// only be read once would be read a second time here.
				return Reader[index] != DBNull.Value ? Reader[index] : null;
			}
		}

		/// <summary>
		/// Gets the boolean.
		/// </summary>
		/// <param name="fieldIndex">Index of the field.</param>
		/// <returns></returns>
		public bool GetBoolean(int fieldIndex) {
			return Reader.GetBoolean(fieldIndex);
		}

		/// <summary>
		/// Gets the byte.
		/// </summary>
		/// <param name="fieldIndex">Index of the field.</param>
		/// <returns></returns>
		public byte GetByte(int fieldIndex) {
			return Reader.GetByte(fieldIndex);
		}

		/// <summary>
		/// Gets the bytes.
		/// </summary>
		/// <param name="fieldIndex">Index of the field.</param>
		/// <param name="fieldOffset">The field offset.</param>
		/// <param name="buffer">The buffer.</param>
		/// <param name="bufferoffset">The bufferoffset.</param>
		/// <param name="length">The length.</param>
		/// <returns></returns>
		public long GetBytes(int fieldIndex, long fieldOffset, byte[] buffer, int bufferoffset, int length) {
			return Reader.GetBytes(fieldIndex, fieldOffset, buffer, bufferoffset, length);
		}

		/// <summary>
		/// Gets the char.
		/// </summary>
		/// <param name="fieldIndex">Index of the field.</param>
		/// <returns></returns>
		public char GetChar(int fieldIndex) {
			return Reader.GetChar(fieldIndex);
		}

		/// <summary>
		/// Gets the chars.
		/// </summary>
		/// <param name="fieldIndex">Index of the field.</param>
		/// <param name="fieldOffset">The field offset.</param>
		/// <param name="buffer">The buffer.</param>
		/// <param name="bufferoffset">The bufferoffset.</param>
		/// <param name="length">The length.</param>
		/// <returns></returns>
		public long GetChars(int fieldIndex, long fieldOffset, char[] buffer, int bufferoffset, int length) {
			return Reader.GetChars(fieldIndex, fieldOffset, buffer, bufferoffset, length);
		}

		/// <summary>
		/// Gets the data.
		/// </summary>
		/// <param name="fieldIndex">Index of the field.</param>
		/// <returns></returns>
		public IDataReader GetData(int fieldIndex) {
			return Reader.GetData(fieldIndex);
		}

		/// <summary>
		/// Gets the name of the data type.
		/// </summary>
		/// <param name="fieldIndex">Index of the field.</param>
		/// <returns></returns>
		public string GetDataTypeName(int fieldIndex) {
			return Reader.GetDataTypeName(fieldIndex);
		}

		/// <summary>
		/// Gets the date time.
		/// </summary>
		/// <param name="fieldIndex">Index of the field.</param>
		/// <returns></returns>
		public DateTime GetDateTime(int fieldIndex) {
			return Reader.GetDateTime(fieldIndex);
		}

		/// <summary>
		/// Gets the decimal.
		/// </summary>
		/// <param name="fieldIndex">Index of the field.</param>
		/// <returns></returns>
		public decimal GetDecimal(int fieldIndex) {
			return Reader.GetDecimal(fieldIndex);
		}

		/// <summary>
		/// Gets the double.
		/// </summary>
		/// <param name="fieldIndex">Index of the field.</param>
		/// <returns></returns>
		public double GetDouble(int fieldIndex) {
			return Reader.GetDouble(fieldIndex);
		}

		/// <summary>
		/// Gets the type of the field.
		/// </summary>
		/// <param name="fieldIndex">Index of the field.</param>
		/// <returns></returns>
		public Type GetFieldType(int fieldIndex) {
			return Reader.GetFieldType(fieldIndex);
		}

		/// <summary>
		/// Gets the float.
		/// </summary>
		/// <param name="fieldIndex">Index of the field.</param>
		/// <returns></returns>
		public float GetFloat(int fieldIndex) {
			return Reader.GetFloat(fieldIndex);
		}

		/// <summary>
		/// Gets the GUID.
		/// </summary>
		/// <param name="fieldIndex">Index of the field.</param>
		/// <returns></returns>
		public Guid GetGuid(int fieldIndex) {
			return Reader.GetGuid(fieldIndex);
		}

		/// <summary>
		/// Gets the int16.
		/// </summary>
		/// <param name="fieldIndex">Index of the field.</param>
		/// <returns></returns>
		public short GetInt16(int fieldIndex) {
			return Reader.GetInt16(fieldIndex);
		}

		/// <summary>
		/// Gets the int32.
		/// </summary>
		/// <param name="fieldIndex">Index of the field.</param>
		/// <returns></returns>
		public int GetInt32(int fieldIndex) {
			return Reader.GetInt32(fieldIndex);
		}

		/// <summary>
		/// Gets the int64.
		/// </summary>
		/// <param name="fieldIndex">Index of the field.</param>
		/// <returns></returns>
		public long GetInt64(int fieldIndex) {
			return Reader.GetInt64(fieldIndex);
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <param name="fieldIndex">Index of the field.</param>
		/// <returns></returns>
		public string GetName(int fieldIndex) {
			return Reader.GetName(fieldIndex);
		}

		/// <summary>
		/// Gets the ordinal.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns></returns>
		public int GetOrdinal(string name) {
			return Reader.GetOrdinal(name);
		}

		/// <summary>
		/// Gets the string.
		/// </summary>
		/// <param name="fieldIndex">Index of the field.</param>
		/// <returns></returns>
		public string GetString(int fieldIndex) {
			return Reader.GetString(fieldIndex);
		}

		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <param name="fieldIndex">Index of the field.</param>
		/// <returns></returns>
		public object GetValue(int fieldIndex) {
			// GetValue returns DBNull.Value as it is; the null mapping is only applied by the
			// indexers above.
			return Reader.GetValue(fieldIndex);
		}

		/// <summary>
		/// Gets the values.
		/// </summary>
		/// <param name="values">Returns the a System.Array of System.Object Class.</param>
		/// <returns></returns>
		public int GetValues(object[] values) {
			return Reader.GetValues(values);
		}

		/// <summary>
		/// Determines whether the specified field index is DB null.
		/// </summary>
		/// <param name="fieldIndex">Index of the field.</param>
		/// <returns></returns>
		public bool IsDBNull(int fieldIndex) {
			return Reader.IsDBNull(fieldIndex);
		}

		#endregion
	}
}
