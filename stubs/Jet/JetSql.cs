// Stand-in for the Jet OLE DB provider (System.Data.OleDb over Jet), compiled into pim only
// where Jet is missing (not on Windows): the Jet SQL the program writes, turned into SQLite SQL
// that does the same. Only what SQLite lacks is changed; [names], @p parameters, nested
// parenthesised joins and the rest pass as written.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace Zalvifen
{
	public static class JetSql
	{
		static readonly Regex UniqueConstraint = new Regex(
			@"^\s*alter\s+table\s+(\S+)\s+add\s+constraint\s+(\S+)\s+unique\s*(\(.*\))\s*$",
			RegexOptions.IgnoreCase | RegexOptions.Singleline);

		static readonly Regex ForeignKeyConstraint = new Regex(
			@"^\s*alter\s+table\s+\S+\s+add\s+constraint\s+\S+\s+foreign\s+key\b",
			RegexOptions.IgnoreCase | RegexOptions.Singleline);

		static readonly Regex TableStatement = new Regex(
			@"^\s*(create|alter)\s+table\b", RegexOptions.IgnoreCase);

		static readonly Regex GuidLiteral = new Regex(
			@"^'\{([0-9a-f]{8}-[0-9a-f]{4}-[0-9a-f]{4}-[0-9a-f]{4}-[0-9a-f]{12})\}'$", RegexOptions.IgnoreCase);

		/// <summary>
		/// Gives the SQLite form of one Jet statement, or null for a statement SQLite cannot
		/// run and that is left out:
		/// - "Alter table T Add constraint N Unique (a,b)" becomes "create unique index N on T (a,b)";
		/// - "Alter table T Add constraint N Foreign Key(..) References ..(..)" is dropped: SQLite
		///   declares foreign keys only in CREATE TABLE and cannot add one by ALTER TABLE, so these
		///   references go unchecked here;
		/// - "select [distinct] top N ..." loses "top N" and ends with "limit N" (in a parenthesised
		///   select, before its closing parenthesis). Jet's TOP also keeps rows tied with the last
		///   one; the paging SQL ends its order by with the unique id, so no ties arise;
		/// - a '{guid}' literal becomes the text form GUIDs are stored in (see OleDbConnection);
		/// - in Create/Alter table: memo and text(n) become text columns that compare without case,
		///   as Jet's do (SQLite gives "memo" numeric affinity, so "0012" would read back as 12);
		///   integer becomes int, which reads back as Int32 as Jet's does (integer reads as Int64);
		///   "integer Identity" also gets a trigger that numbers each row inserted without a value,
		///   as Jet's autonumber does, since SQLite numbers only an integer primary key;
		///   bit (Jet's Yes/No) is never null: a row inserted without it, or a null written to
		///   it, holds 0 (false), as in Jet.
		/// guid, bit, datetime, decimal and image columns already read back as Guid, Boolean,
		/// DateTime, Decimal and byte[].
		/// </summary>
		public static string Translate(string sql)
		{
			Match unique = UniqueConstraint.Match(sql);
			if (unique.Success)
				return string.Format("create unique index {0} on {1} {2}", unique.Groups[2].Value, unique.Groups[1].Value, unique.Groups[3].Value);
			if (ForeignKeyConstraint.IsMatch(sql))
				return null;

			bool tableStatement = TableStatement.IsMatch(sql);
			List<string> t = Tokenize(sql);
			string table = null;
			StringBuilder triggers = new StringBuilder();
			// Text appended after a token, and the "limit N" owed at each parenthesis depth.
			Dictionary<int, string> after = new Dictionary<int, string>();
			Stack<string> limits = new Stack<string>();
			limits.Push(null);
			StringBuilder result = new StringBuilder(sql.Length + 64);

			for (int i = 0; i < t.Count; i++)
			{
				string w = t[i].ToLowerInvariant();

				if (w == "(")
					limits.Push(null);
				else if (w == ")" && limits.Count > 1)
					result.Append(limits.Pop());
				else if (w == "select")
				{
					int j = Next(t, i);
					if (j < t.Count && (t[j].ToLowerInvariant() == "distinct" || t[j].ToLowerInvariant() == "all"))
						j = Next(t, j);
					int k = Next(t, j);
					if (j < t.Count && t[j].ToLowerInvariant() == "top" && k < t.Count && IsNumber(t[k]))
					{
						limits.Pop();
						limits.Push(" limit " + t[k]);
						t[j] = string.Empty;
						t[k] = string.Empty;
					}
				}
				else if (GuidLiteral.IsMatch(t[i]))
					t[i] = "'" + new Guid(GuidLiteral.Match(t[i]).Groups[1].Value).ToString() + "'";
				else if (tableStatement && w == "table" && table == null)
					table = t[Next(t, i)];
				else if (tableStatement && w == "memo")
					t[i] = "text collate nocase";
				else if (tableStatement && w == "bit")
					t[i] = "bit not null on conflict replace default 0";
				else if (tableStatement && w == "text")
				{
					int j = Next(t, i);
					if (j < t.Count && t[j] == "(")
						after[t.IndexOf(")", j)] = " collate nocase";
					else
						after[i] = " collate nocase";
				}
				else if (tableStatement && w == "integer")
				{
					t[i] = "int";
					int j = Next(t, i);
					if (j < t.Count && t[j].ToLowerInvariant() == "identity")
					{
						t[j] = string.Empty;
						string column = t[Previous(t, i)];
						triggers.AppendFormat(
							";create trigger [{0}_{1}_identity] after insert on {2} when new.{3} is null begin " +
							"update {2} set {3} = (select ifnull(max({3}), 0) + 1 from {2}) where rowid = new.rowid; end",
							table.Trim('[', ']'), column.Trim('[', ']'), table, column);
					}
				}

				result.Append(t[i]);
				string text;
				if (after.TryGetValue(i, out text))
					result.Append(text);
			}

			result.Append(limits.Pop());
			result.Append(triggers);
			return result.ToString();
		}

		/// <summary>
		/// Splits SQL into [names], 'strings' and "strings" (kept whole), words (letters, digits,
		/// _ and @), runs of white space, and single other characters.
		/// </summary>
		public static List<string> Tokenize(string sql)
		{
			List<string> tokens = new List<string>();
			int i = 0;

			while (i < sql.Length)
			{
				int start = i;
				char c = sql[i];

				if (c == '[')
				{
					i = sql.IndexOf(']', i);
					i = i < 0 ? sql.Length : i + 1;
				}
				else if (c == '\'' || c == '"')
				{
					// A doubled quote inside the string continues it.
					do
					{
						i = sql.IndexOf(c, i + 1);
						i = i < 0 ? sql.Length : i + 1;
					}
					while (i < sql.Length && sql[i] == c);
				}
				else if (IsWordChar(c))
				{
					while (i < sql.Length && IsWordChar(sql[i]))
						i++;
				}
				else if (char.IsWhiteSpace(c))
				{
					while (i < sql.Length && char.IsWhiteSpace(sql[i]))
						i++;
				}
				else
					i++;

				tokens.Add(sql.Substring(start, i - start));
			}

			return tokens;
		}

		static bool IsWordChar(char c)
		{
			return char.IsLetterOrDigit(c) || c == '_' || c == '@';
		}

		static bool IsNumber(string s)
		{
			foreach (char c in s)
				if (!char.IsDigit(c))
					return false;
			return s.Length > 0;
		}

		/// <summary>The index of the next token after i that is not white space, or the count.</summary>
		static int Next(List<string> t, int i)
		{
			for (i++; i < t.Count; i++)
				if (t[i].Trim().Length > 0)
					break;
			return i;
		}

		static int Previous(List<string> t, int i)
		{
			for (i--; i > 0; i--)
				if (t[i].Trim().Length > 0)
					break;
			return i;
		}
	}
}
