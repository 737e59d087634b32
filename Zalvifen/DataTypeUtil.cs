/*
 * Maps a set of data type names ("string", "memo", "enum", "integer", "decimal", "boolean",
 * "datetime", "image", "guid", and in places "lookup") to CLR types, C# source snippets and
 * runtime conversions. ConvertValue is the central dispatcher. It turns null, DBNull and empty
 * strings into null and hands every other value to the To* converter for the named type.
 * ParseValue and ConvertReference fall back to it. FormatValue and ParseValue form a text round
 * trip, using Base64 for byte arrays and the To* string rules otherwise. The OrDefault and Try
 * variants wrap the same converters and replace exceptions with the caller's default.
 */
using System;

namespace Zalvifen
{
	public sealed class DataTypeUtil
	{
		public DataTypeUtil()
		{
		}

		/// <summary>
		/// A null value is empty for any dataType, even an unknown one, because the unknown-type
		/// exception is raised only for non-null values. Text types count as empty when their
		/// string form has length zero, so DBNull also counts, since ToStringValue maps it to an
		/// empty string. Once non-null, integer, decimal, boolean, datetime and lookup values are
		/// never empty. A guid is empty only when it equals Guid.Empty.
		/// </summary>
		public static bool IsEmpty(string dataType, object value)
		{
			bool result;
			if (value == null)
			{
				result = true;
			}
			else
			{
				string text = dataType;
				if (text != null)
				{
					if (text == "string")
					{
						return DataTypeUtil.ToStringValue(value).Length == 0;
					}
					if (text == "enum")
					{
						return DataTypeUtil.ToStringValue(value).Length == 0;
					}
					if (text == "memo")
					{
						return DataTypeUtil.ToStringValue(value).Length == 0;
					}
					if (text == "image")
					{
						return DataTypeUtil.ToBytes(value).Length == 0;
					}
					if (text == "guid")
					{
						result = (DataTypeUtil.ToGuid(value) == Guid.Empty);
					}
					else if (text == "integer" || text == "decimal" || text == "boolean" || text == "datetime" || text == "lookup")
					{
						result = false;
					}
					else
					{
						throw new Exception(string.Format("unknown data type {0}", dataType));
					}
				}
				else
				{
					throw new Exception(string.Format("unknown data type {0}", dataType));
				}
			}
			return result;
		}

		/// <summary>
		/// Two nulls are equal; otherwise the first value's Equals decides. Boxed values of
		/// different types, such as 1 and 1L, therefore compare unequal.
		/// </summary>
		public static bool AreEqual(object first, object second)
		{
			return (first == null) ? (second == null) : first.Equals(second);
		}

		/// <summary>
		/// For string and memo, both sides go through ToStringValue first, so null, DBNull and an
		/// empty string all compare equal. Every other type, including unknown names, falls back to
		/// AreEqual.
		/// </summary>
		public static bool AreValuesEqual(string dataType, object first, object second)
		{
			string text = dataType;
			if (text != null)
			{
				if (text == "string" || text == "memo")
				{
					return DataTypeUtil.ToStringValue(first) == DataTypeUtil.ToStringValue(second);
				}
			}
			return DataTypeUtil.AreEqual(first, second);
		}

		/// <summary>
		/// dataType is not consulted; the order comes from the first value's IComparable. A null or
		/// non-comparable first value returns 1 even when the second is also null. So
		/// CompareValues(null, 5) is 1 and CompareValues(5, null) is -1, which places nulls after
		/// other values. CompareTo can still throw when the two values have different types, as
		/// Int32 does for a boxed long.
		/// </summary>
		public static int CompareValues(string dataType, object first, object second)
		{
			bool flag = first == null || !(first is IComparable);
			int result;
			if (flag)
			{
				result = 1;
			}
			else
			{
				flag = (second == null || !(second is IComparable));
				if (flag)
				{
					result = -1;
				}
				else
				{
					IComparable comparable = first as IComparable;
					result = comparable.CompareTo(second);
				}
			}
			return result;
		}

		/// <summary>
		/// Returns the runtime type for each known name. "lookup" is not among them and throws like
		/// any unknown or null name. The length argument is not used.
		/// </summary>
		public static Type GetClrType(string dataType, int length)
		{
			string text = dataType;
			Type result;
			if (text != null)
			{
				if (text == "string")
				{
					result = typeof(string);
					return result;
				}
				if (text == "enum")
				{
					result = typeof(string);
					return result;
				}
				if (text == "integer")
				{
					result = typeof(int);
					return result;
				}
				if (text == "decimal")
				{
					result = typeof(double);
					return result;
				}
				if (text == "boolean")
				{
					result = typeof(bool);
					return result;
				}
				if (text == "memo")
				{
					result = typeof(string);
					return result;
				}
				if (text == "image")
				{
					result = typeof(byte[]);
					return result;
				}
				if (text == "datetime")
				{
					result = typeof(DateTime);
					return result;
				}
				if (text == "guid")
				{
					result = typeof(Guid);
					return result;
				}
			}
			throw new Exception(string.Format("unknown data type {0}", dataType));
		}

		/// <summary>
		/// Produces the type name as C# source text for the same names GetClrType accepts. length
		/// is ignored, and unknown or null names throw.
		/// </summary>
		public static string GetCSharpTypeName(string dataType, int length)
		{
			string text = dataType;
			string result;
			if (text != null)
			{
				if (text == "string")
				{
					result = "string";
					return result;
				}
				if (text == "enum")
				{
					result = "string";
					return result;
				}
				if (text == "integer")
				{
					result = "int";
					return result;
				}
				if (text == "decimal")
				{
					result = "decimal";
					return result;
				}
				if (text == "boolean")
				{
					result = "bool";
					return result;
				}
				if (text == "memo")
				{
					result = "string";
					return result;
				}
				if (text == "image")
				{
					result = "byte[]";
					return result;
				}
				if (text == "datetime")
				{
					result = "DateTime";
					return result;
				}
				if (text == "guid")
				{
					result = "Guid";
					return result;
				}
			}
			throw new Exception(string.Format("unknown data type {0}", dataType));
		}

		/// <summary>
		/// Returns C# expressions as source text, not values. Reference types get "null", and
		/// "datetime" yields the expression DateTime.Now, which is evaluated wherever that text is
		/// compiled.
		/// </summary>
		public static string GetDefaultValueLiteral(string dataType, int length)
		{
			string text = dataType;
			string result;
			if (text != null)
			{
				if (text == "string")
				{
					result = "null";
					return result;
				}
				if (text == "enum")
				{
					result = "null";
					return result;
				}
				if (text == "integer")
				{
					result = "0";
					return result;
				}
				if (text == "decimal")
				{
					result = "0.0";
					return result;
				}
				if (text == "boolean")
				{
					result = "false";
					return result;
				}
				if (text == "memo")
				{
					result = "null";
					return result;
				}
				if (text == "image")
				{
					result = "null";
					return result;
				}
				if (text == "datetime")
				{
					result = "DateTime.Now";
					return result;
				}
				if (text == "guid")
				{
					result = "Guid.Empty";
					return result;
				}
			}
			throw new Exception(string.Format("unknown data type {0}", dataType));
		}

		/// <summary>
		/// The returned text names methods on a type called TypeUtil, for use in generated source;
		/// nothing in this class calls them.
		/// </summary>
		public static string GetConverterName(string dataType, int length)
		{
			string text = dataType;
			string result;
			if (text != null)
			{
				if (text == "string")
				{
					result = "TypeUtil.ToString";
					return result;
				}
				if (text == "enum")
				{
					result = "TypeUtil.ToString";
					return result;
				}
				if (text == "integer")
				{
					result = "TypeUtil.ToInt32";
					return result;
				}
				if (text == "decimal")
				{
					result = "TypeUtil.ToDecimal";
					return result;
				}
				if (text == "boolean")
				{
					result = "TypeUtil.ToBoolean";
					return result;
				}
				if (text == "memo")
				{
					result = "TypeUtil.ToString";
					return result;
				}
				if (text == "image")
				{
					result = "TypeUtil.ToBytes";
					return result;
				}
				if (text == "datetime")
				{
					result = "TypeUtil.ToDateTime";
					return result;
				}
				if (text == "guid")
				{
					result = "TypeUtil.ToGuid";
					return result;
				}
			}
			throw new Exception(string.Format("unknown data type {0}", dataType));
		}

		/// <summary>
		/// Infers the type name from a value's runtime type. value must be non-null, since GetType
		/// is called on it. Types are matched exactly: int and long both give "integer", only
		/// double gives "decimal" (a boxed decimal throws), and EntityKey or DomainObject give
		/// "lookup".
		/// </summary>
		public static string GetDataType(object value)
		{
			Type type = value.GetType();
			bool flag = type == typeof(string);
			string result;
			if (flag)
			{
				result = "string";
			}
			else
			{
				flag = (type == typeof(int) || type == typeof(long));
				if (flag)
				{
					result = "integer";
				}
				else
				{
					flag = (type == typeof(double));
					if (flag)
					{
						result = "decimal";
					}
					else
					{
						flag = (type == typeof(bool));
						if (flag)
						{
							result = "boolean";
						}
						else
						{
							flag = (type == typeof(DateTime));
							if (flag)
							{
								result = "datetime";
							}
							else
							{
								flag = (type == typeof(Guid));
								if (flag)
								{
									result = "guid";
								}
								else
								{
									flag = (type == typeof(EntityKey) || type == typeof(DomainObject));
									if (!flag)
									{
										throw new FormattedException3("Unknown datatype {0} in TypeUtil.GetType", type);
									}
									result = "lookup";
								}
							}
						}
					}
				}
			}
			return result;
		}

		public static object ConvertValue(string dataType, object value)
		{
			// Null, DBNull and the empty string all become null before the type is looked at, so
			// ConvertValue("integer", "") is null rather than an exception.
			bool flag = value == null || value is DBNull;
			object result;
			if (flag)
			{
				result = null;
			}
			else
			{
				flag = (value is string && DataTypeUtil.CastTo<string>(value).Length == 0);
				if (flag)
				{
					result = null;
				}
				else
				{
					// Example: ConvertValue("integer", "42") reaches ToInt32 and returns a boxed
					// 42, and ConvertValue("boolean", "1") reaches ToBoolean and returns true. A
					// null or unrecognised dataType skips every branch and returns the value
					// unchanged.
					string text = dataType;
					if (text != null)
					{
						if (text == "string")
						{
							return DataTypeUtil.ToStringValue(value);
						}
						if (text == "memo")
						{
							return DataTypeUtil.ToStringValue(value);
						}
						if (text == "integer")
						{
							return DataTypeUtil.ToInt32(value);
						}
						if (text == "decimal")
						{
							return DataTypeUtil.ToDecimal(value);
						}
						if (text == "boolean")
						{
							return DataTypeUtil.ToBoolean(value);
						}
						if (text == "datetime")
						{
							return DataTypeUtil.ToDateTime(value);
						}
						if (text == "enum")
						{
							return DataTypeUtil.ToStringValue(value);
						}
						if (text == "image")
						{
							return DataTypeUtil.ToBytes(value);
						}
						if (text == "guid")
						{
							return DataTypeUtil.ToGuid(value);
						}
						if (text == "lookup")
						{
							return DataTypeUtil.ToEntityKey(value);
						}
					}
					result = value;
				}
			}
			return result;
		}

		/// <summary>
		/// Any exception from ConvertValue yields defaultValue, such as a FormatException for
		/// "integer" with "abc". Null input still yields null, not defaultValue.
		/// </summary>
		public static object TryConvertValue(string dataType, object value, object defaultValue)
		{
			object result;
			try
			{
				result = DataTypeUtil.ConvertValue(dataType, value);
			}
			catch
			{
				result = defaultValue;
			}
			return result;
		}

		/// <summary>
		/// Selector attributes receive a raw Guid and turn it into an EntityKey. A BranchSelector,
		/// tested first, pairs the Guid with its ActiveKey, and a RowSelector pairs it with its
		/// Entity3. Any other attribute, or a non-Guid value, goes through ConvertValue using the
		/// attribute's DataKind.
		/// </summary>
		public static object ConvertReference(AttributeDef attribute, object value)
		{
			bool flag = attribute is BranchSelector && value is Guid;
			object result;
			if (flag)
			{
				BranchSelector selector = (BranchSelector)attribute;
				result = new EntityKey(selector.ActiveKey, (Guid)value);
			}
			else
			{
				flag = (attribute is RowSelector && value is Guid);
				if (flag)
				{
					RowSelector rowSelector = (RowSelector)attribute;
					result = new EntityKey(rowSelector.Entity3, (Guid)value);
				}
				else
				{
					result = DataTypeUtil.ConvertValue(attribute.DataKind, value);
				}
			}
			return result;
		}

		/// <summary>
		/// Byte arrays become Base64 whatever dataType says, and ParseValue reverses this for
		/// "image". Everything else follows the ToStringValue rules, so true becomes "1" and a Guid
		/// takes its braced form.
		/// </summary>
		public static string FormatValue(string dataType, object value)
		{
			byte[] array = value as byte[];
			string result;
			if (array != null)
			{
				result = Convert.ToBase64String(array);
			}
			else
			{
				result = DataTypeUtil.ToStringValue(value);
			}
			return result;
		}

		/// <summary>
		/// Null or empty text yields null for every type. Only "image" is decoded from Base64;
		/// other types go through ConvertValue. So ParseValue("boolean", "1") takes ToBoolean's
		/// integer path and gives true, completing the round trip with FormatValue.
		/// </summary>
		public static object ParseValue(string dataType, string text)
		{
			bool flag = text == null || text.Length == 0;
			object result;
			if (flag)
			{
				result = null;
			}
			else
			{
				string type = dataType;
				if (type != null && type == "image")
				{
					return Convert.FromBase64String(text);
				}
				result = DataTypeUtil.ConvertValue(dataType, text);
			}
			return result;
		}

		/// <summary>
		/// Strings are parsed by the Guid constructor, which accepts the braced "B" form that
		/// ToStringValue produces. EntityKey and DomainObject yield their stored identifiers.
		/// Anything else is unboxed directly, so null or a non-Guid value throws.
		/// </summary>
		public static Guid ToGuid(object value)
		{
			bool flag = value is string;
			Guid result;
			if (flag)
			{
				result = new Guid((string)value);
			}
			else
			{
				flag = (value is EntityKey);
				if (flag)
				{
					result = ((EntityKey)value).Id;
				}
				else
				{
					flag = (value is DomainObject);
					if (flag)
					{
						result = ((DomainObject)value).Uuid;
					}
					else
					{
						result = (Guid)value;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Null and DBNull map to defaultValue before conversion, and any parse or cast failure is
		/// caught and also yields defaultValue.
		/// </summary>
		public static Guid ToGuidOrDefault(object value, Guid defaultValue)
		{
			Guid result;
			try
			{
				bool flag = value == null || value is DBNull;
				if (flag)
				{
					result = defaultValue;
				}
				else
				{
					result = DataTypeUtil.ToGuid(value);
				}
			}
			catch
			{
				result = defaultValue;
			}
			return result;
		}

		/// <summary>
		/// Null and DBNull become the empty string, which IsEmpty and AreValuesEqual rely on. Guids
		/// use the braced "B" format, and booleans become "1" or "0" rather than "True" or "False".
		/// Everything else goes through Convert.ToString.
		/// </summary>
		public static string ToStringValue(object value)
		{
			bool flag = value == null || value is DBNull;
			string result;
			if (flag)
			{
				result = string.Empty;
			}
			else
			{
				string text = value as string;
				flag = (text != null);
				if (flag)
				{
					result = text;
				}
				else
				{
					flag = (value is Guid);
					if (flag)
					{
						result = ((Guid)value).ToString("B");
					}
					else
					{
						flag = (value is bool);
						if (flag)
						{
							result = (((bool)value) ? "1" : "0");
						}
						else
						{
							result = Convert.ToString(value);
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Null input gives the empty string from ToStringValue, not defaultValue. The default is
		/// used only when a value's own string conversion throws.
		/// </summary>
		public static string ToStringOrDefault(object value, string defaultValue)
		{
			string result;
			try
			{
				result = DataTypeUtil.ToStringValue(value);
			}
			catch
			{
				result = defaultValue;
			}
			return result;
		}

		/// <summary>
		/// Convert.ToInt64 returns 0 for null and throws for DBNull or for text that is not a
		/// number.
		/// </summary>
		public static long ToInt64(object value)
		{
			return Convert.ToInt64(value);
		}

		public static long ToInt64OrDefault(object value, long defaultValue)
		{
			long result;
			try
			{
				bool flag = value == null || value is DBNull;
				if (flag)
				{
					result = defaultValue;
				}
				else
				{
					result = DataTypeUtil.ToInt64(value);
				}
			}
			catch
			{
				result = defaultValue;
			}
			return result;
		}

		/// <summary>
		/// Convert.ToInt32 rounds fractions to the nearest even integer, so 2.5 gives 2 and 3.5
		/// gives 4. It throws OverflowException outside the Int32 range. ConvertValue uses this for
		/// "integer".
		/// </summary>
		public static int ToInt32(object value)
		{
			return Convert.ToInt32(value);
		}

		/// <summary>
		/// Null and DBNull give defaultValue, as do the format and overflow failures caught below;
		/// ToInt32 on its own would return 0 for null.
		/// </summary>
		public static int ToInt32OrDefault(object value, int defaultValue)
		{
			int result;
			try
			{
				bool flag = value == null || value is DBNull;
				if (flag)
				{
					result = defaultValue;
				}
				else
				{
					result = DataTypeUtil.ToInt32(value);
				}
			}
			catch
			{
				result = defaultValue;
			}
			return result;
		}

		public static short ToInt16(object value)
		{
			return Convert.ToInt16(value);
		}

		/// <summary>
		/// ConvertValue uses this for "decimal", so that type yields a System.Decimal at run time.
		/// </summary>
		public static decimal ToDecimal(object value)
		{
			return Convert.ToDecimal(value);
		}

		public static double ToDouble(object value)
		{
			return Convert.ToDouble(value);
		}

		public static float ToSingle(object value)
		{
			return Convert.ToSingle(value);
		}

		/// <summary>
		/// Convert.ToDateTime parses strings with the current culture and returns DateTime.MinValue
		/// for null.
		/// </summary>
		public static DateTime ToDateTime(object value)
		{
			return Convert.ToDateTime(value);
		}

		public static DateTime ToDateTimeOrDefault(object value, DateTime defaultValue)
		{
			DateTime result;
			try
			{
				bool flag = value == null || value is DBNull;
				if (flag)
				{
					result = defaultValue;
				}
				else
				{
					result = DataTypeUtil.ToDateTime(value);
				}
			}
			catch
			{
				result = defaultValue;
			}
			return result;
		}

		/// <summary>
		/// Native bools pass through, and int, long and short are true when non-zero. Strings try
		/// bool.TryParse first ("true" or "false" in any case), then int.TryParse, so "1" is true
		/// and "0" false. Other strings and types fall to Convert.ToBoolean.
		/// </summary>
		public static bool ToBoolean(object value)
		{
			bool result;
			try
			{
				bool flag = value is bool;
				if (flag)
				{
					result = (bool)value;
				}
				else
				{
					flag = (value is int);
					if (flag)
					{
						result = ((int)value != 0);
					}
					else
					{
						flag = (value is long);
						if (flag)
						{
							result = ((long)value != 0L);
						}
						else
						{
							flag = (value is short);
							if (flag)
							{
								result = ((short)value != 0);
							}
							else
							{
								flag = (value is string);
								if (flag)
								{
									bool parsed;
									flag = bool.TryParse((string)value, out parsed);
									if (flag)
									{
										result = parsed;
										return result;
									}
									int number;
									flag = int.TryParse((string)value, out number);
									if (flag)
									{
										result = (number != 0);
										return result;
									}
								}
								result = Convert.ToBoolean(value);
							}
						}
					}
				}
			}
			catch
			{
				// If Convert.ToBoolean throws, as it does for a string such as "yes", the value is
				// retried as an integer. When that also fails, the exception reaches the caller.
				result = (Convert.ToInt32(value) != 0);
			}
			return result;
		}

		/// <summary>
		/// Wraps ToBoolean so that null, DBNull and any exception its fallback can still raise all
		/// give defaultValue.
		/// </summary>
		public static bool ToBooleanOrDefault(object value, bool defaultValue)
		{
			bool result;
			try
			{
				bool flag = value == null || value is DBNull;
				if (flag)
				{
					result = defaultValue;
				}
				else
				{
					result = DataTypeUtil.ToBoolean(value);
				}
			}
			catch
			{
				result = defaultValue;
			}
			return result;
		}

		/// <summary>
		/// Returns the value only when it is a byte array; any other value, including null, yields
		/// null instead of an exception.
		/// </summary>
		public static byte[] ToBytes(object value)
		{
			byte[] array = value as byte[];
			byte[] result;
			if (array != null)
			{
				result = array;
			}
			else
			{
				result = null;
			}
			return result;
		}

		/// <summary>
		/// A DomainObject is reduced to its key through DomainObject.GetId. Any type other than
		/// null, DBNull, EntityKey or DomainObject raises InvalidCastException naming the type.
		/// </summary>
		public static EntityKey ToEntityKey(object value)
		{
			bool flag = value == null || value is DBNull;
			EntityKey result;
			if (flag)
			{
				result = null;
			}
			else
			{
				flag = (value is EntityKey);
				if (flag)
				{
					result = (value as EntityKey);
				}
				else
				{
					flag = (value is DomainObject);
					if (flag)
					{
						result = DomainObject.GetId(value as DomainObject);
					}
					else
					{
						throw new InvalidCastException(string.Format("Cannot convert type {0} to a lookup value", value.GetType()));
					}
				}
			}
			return result;
		}

		/// <summary>
		/// A plain cast through object. Reference types must be assignable, and value types must be
		/// unboxed as their exact type, so CastTo&lt;int&gt; on a boxed long throws.
		/// </summary>
		public static T CastTo<T>(object value)
		{
			return (T)((object)value);
		}

		public static DataTypeUtil Primary = new DataTypeUtil();

		public static DataTypeUtil Secondary = new DataTypeUtil();
	}
}
