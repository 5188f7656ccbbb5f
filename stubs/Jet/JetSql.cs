// Stand-in for the Access (Jet/ACE) database engine's SQL dialect: Jet SQL as the product writes it
// is turned into SQLite SQL (TOP n, IIf, IsNull, True/False, #date# literals, @@IDENTITY, CDbl, & and
// "strings"), and Jet data types in CREATE/ALTER TABLE become SQLite column definitions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Jet
{
    internal sealed class JetToken
    {
        public string Text;
        public char Kind;       // w word, q [quoted] name, s string, d #date#, n number, ? parameter, p punctuation
        public bool Space;      // whitespace before the token

        public bool Is(string strWord)
        {
            return Kind == 'w' && string.Equals(Text, strWord, StringComparison.OrdinalIgnoreCase);
        }

        // Name without [ ] or " " quoting.
        public string Name
        {
            get { return Kind == 'q' || (Kind == 's' && Text.StartsWith("\"")) ? Text.Substring(1, Text.Length - 2) : Text; }
        }
    }

    internal static class JetSql
    {
        // Every date is stored and compared as this text.
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss";

        public static List<JetToken> Tokenize(string strSql)
        {
            List<JetToken> lstTokens = new List<JetToken>();
            int i = 0;
            bool blnSpace = false;
            while (i < strSql.Length)
            {
                char c = strSql[i];
                if (char.IsWhiteSpace(c)) { blnSpace = true; i++; continue; }
                int intStart = i;
                char chrKind;
                if (c == '[' || c == '`')
                {
                    i = strSql.IndexOf(c == '[' ? ']' : '`', i + 1);
                    if (i < 0) throw new JetException("Invalid bracketing of name '" + strSql.Substring(intStart) + "'.", JetException.SyntaxError);
                    i++;
                    chrKind = 'q';
                }
                else if (c == '\'' || c == '"')
                {
                    i++;
                    while (true)
                    {
                        if (i >= strSql.Length) throw new JetException("Syntax error in string in query expression '" + strSql.Substring(intStart) + "'.", JetException.SyntaxError);
                        if (strSql[i] == c)
                        {
                            if (i + 1 < strSql.Length && strSql[i + 1] == c) { i += 2; continue; }
                            i++;
                            break;
                        }
                        i++;
                    }
                    chrKind = 's';
                }
                else if (c == '#')
                {
                    i = strSql.IndexOf('#', i + 1);
                    if (i < 0) throw new JetException("Syntax error in date in query expression '" + strSql.Substring(intStart) + "'.", JetException.SyntaxError);
                    i++;
                    chrKind = 'd';
                }
                else if (char.IsDigit(c) || (c == '.' && i + 1 < strSql.Length && char.IsDigit(strSql[i + 1])))
                {
                    while (i < strSql.Length && (char.IsLetterOrDigit(strSql[i]) || strSql[i] == '.' ||
                           ((strSql[i] == '+' || strSql[i] == '-') && (strSql[i - 1] == 'e' || strSql[i - 1] == 'E')))) i++;
                    chrKind = 'n';
                }
                else if (char.IsLetter(c) || c == '_' || c == '@')
                {
                    while (i < strSql.Length && (char.IsLetterOrDigit(strSql[i]) || strSql[i] == '_' || strSql[i] == '@' || strSql[i] == '$')) i++;
                    chrKind = 'w';
                }
                else
                {
                    i++;
                    chrKind = c == '?' ? '?' : 'p';
                }
                lstTokens.Add(new JetToken { Text = strSql.Substring(intStart, i - intStart), Kind = chrKind, Space = blnSpace });
                blnSpace = false;
            }
            return lstTokens;
        }

        public static int MatchParen(List<JetToken> lstTokens, int intOpen)
        {
            int intDepth = 0;
            for (int i = intOpen; i < lstTokens.Count; i++)
            {
                if (lstTokens[i].Kind != 'p') continue;
                if (lstTokens[i].Text == "(") intDepth++;
                else if (lstTokens[i].Text == ")" && --intDepth == 0) return i;
            }
            throw new JetException("Missing ), ], or Item in query expression.", JetException.SyntaxError);
        }

        // Ranges [start, end) of the items between intStart and intEnd separated by top-level commas.
        public static List<int[]> SplitCommas(List<JetToken> lstTokens, int intStart, int intEnd)
        {
            List<int[]> lstItems = new List<int[]>();
            int intItem = intStart;
            for (int i = intStart; i < intEnd; i++)
            {
                if (lstTokens[i].Kind != 'p') continue;
                if (lstTokens[i].Text == "(") i = MatchParen(lstTokens, i);
                else if (lstTokens[i].Text == ",") { lstItems.Add(new[] { intItem, i }); intItem = i + 1; }
            }
            if (intEnd > intStart) lstItems.Add(new[] { intItem, intEnd });
            return lstItems;
        }

        public static string Translate(string strSql)
        {
            List<JetToken> lstTokens = Tokenize(strSql);
            return Translate(lstTokens, 0, lstTokens.Count).Trim();
        }

        // Translates one parenthesis level; a TOP n of its SELECT becomes a LIMIT at its end.
        public static string Translate(List<JetToken> t, int intStart, int intEnd)
        {
            StringBuilder sb = new StringBuilder();
            string strLimit = null;
            for (int i = intStart; i < intEnd; i++)
            {
                JetToken k = t[i];
                string strSp = k.Space ? " " : "";
                if (k.Kind == 'p' && k.Text == "(")
                {
                    int m = MatchParen(t, i);
                    sb.Append(strSp).Append("(").Append(Translate(t, i + 1, m)).Append(t[m].Space ? " " : "").Append(")");
                    i = m;
                    continue;
                }
                if (k.Kind == 'w')
                {
                    bool blnCall = i + 1 < intEnd && t[i + 1].Kind == 'p' && t[i + 1].Text == "(";
                    if (k.Is("SELECT"))
                    {
                        sb.Append(strSp).Append(k.Text);
                        // In Jet, DISTINCTROW removes duplicate rows of the underlying tables, not
                        // of the selected columns, but here it becomes plain DISTINCT on the
                        // output columns.
                        if (i + 1 < intEnd && (t[i + 1].Is("DISTINCT") || t[i + 1].Is("DISTINCTROW") || t[i + 1].Is("ALL")))
                        {
                            i++;
                            sb.Append(t[i].Is("ALL") ? " ALL" : " DISTINCT");
                        }
                        if (i + 2 < intEnd && t[i + 1].Is("TOP") && t[i + 2].Kind == 'n')
                        {
                            // Jet accepts TOP n PERCENT, but this stub refuses it.
                            if (i + 3 < intEnd && t[i + 3].Is("PERCENT")) throw new JetException("TOP n PERCENT is not supported.", JetException.SyntaxError);
                            // Jet's TOP n also returns the rows tied with the last one under ORDER
                            // BY, but the LIMIT used here stops at exactly n rows.
                            strLimit = t[i + 2].Text;
                            i += 2;
                        }
                        continue;
                    }
                    if (blnCall && k.Is("CDBL"))
                    {
                        int m = MatchParen(t, i + 1);
                        // Jet's CDbl raises an error on Null or on text that is not a number, but
                        // SQLite's CAST gives Null or 0 instead.
                        sb.Append(strSp).Append("CAST(").Append(Translate(t, i + 2, m).Trim()).Append(" AS REAL)");
                        i = m;
                        continue;
                    }
                    if (blnCall && (k.Is("IIF") || k.Is("ISNULL")))
                    {
                        int m = MatchParen(t, i + 1);
                        List<string> lstArgs = new List<string>();
                        foreach (int[] arrItem in SplitCommas(t, i + 2, m)) lstArgs.Add(Translate(t, arrItem[0], arrItem[1]).Trim());
                        // Jet's IsNull takes exactly one argument and rejects two, but this stub
                        // accepts a two-argument form below and turns it into SQLite's ifnull.
                        if (k.Is("IIF") && lstArgs.Count == 3)
                            sb.Append(strSp).Append("(CASE WHEN ").Append(lstArgs[0]).Append(" THEN ").Append(lstArgs[1]).Append(" ELSE ").Append(lstArgs[2]).Append(" END)");
                        else if (k.Is("ISNULL") && lstArgs.Count == 1)
                            sb.Append(strSp).Append("(").Append(lstArgs[0]).Append(" IS NULL)");
                        else if (k.Is("ISNULL") && lstArgs.Count == 2)
                            sb.Append(strSp).Append("ifnull(").Append(lstArgs[0]).Append(", ").Append(lstArgs[1]).Append(")");
                        else
                            throw new JetException("Wrong number of arguments used with function " + k.Text + " in query expression.", JetException.SyntaxError);
                        i = m;
                        continue;
                    }
                    bool blnQualified = i > intStart && t[i - 1].Text == ".";
                    if (!blnCall && !blnQualified && (k.Is("TRUE") || k.Is("FALSE")))
                    {
                        // Jet's True is -1, but this stub writes 1, so a query that compares a
                        // Yes/No column with -1 finds no rows here.
                        sb.Append(strSp).Append(k.Is("TRUE") ? "1" : "0");
                        continue;
                    }
                    if (k.Is("@@IDENTITY"))
                    {
                        sb.Append(strSp).Append("last_insert_rowid()");
                        continue;
                    }
                }
                if (k.Kind == 'd')
                {
                    sb.Append(strSp).Append("'").Append(ParseDateLiteral(k.Text.Substring(1, k.Text.Length - 2)).ToString(DateFormat, CultureInfo.InvariantCulture)).Append("'");
                    continue;
                }
                if (k.Kind == 's' && k.Text[0] == '"')
                {
                    sb.Append(strSp).Append("'").Append(k.Name.Replace("\"\"", "\"").Replace("'", "''")).Append("'");
                    continue;
                }
                if (k.Kind == 'p' && k.Text == "&")
                {
                    // Jet's & treats a Null operand as empty text, so 'a' & Null gives 'a', but
                    // SQLite's || gives Null when either side is Null.
                    sb.Append(strSp).Append("||");
                    continue;
                }
                if (k.Kind == 'p' && k.Text == ";" && strLimit != null)
                {
                    sb.Append(" LIMIT ").Append(strLimit);
                    strLimit = null;
                }
                sb.Append(strSp).Append(k.Text);
            }
            if (strLimit != null) sb.Append(" LIMIT ").Append(strLimit);
            return sb.ToString();
        }

        // #MM/dd/yyyy HH:mm:ss# (US order, invariant culture); a time alone lies on Jet's day zero.
        public static DateTime ParseDateLiteral(string strDate)
        {
            DateTime dtValue;
            if (!DateTime.TryParse(strDate.Trim(), CultureInfo.InvariantCulture, DateTimeStyles.NoCurrentDateDefault, out dtValue))
                throw new JetException("Syntax error in date in query expression '#" + strDate + "#'.", JetException.SyntaxError);
            if (dtValue.Date == DateTime.MinValue.Date) dtValue = new DateTime(1899, 12, 30) + dtValue.TimeOfDay;
            return dtValue;
        }

        // One column definition "name type[(n)] [constraints]" in Jet types, as SQLite takes it.
        public static string ColumnDefinition(List<JetToken> t, int intStart, int intEnd)
        {
            if (intEnd - intStart < 2) return Translate(t, intStart, intEnd);
            StringBuilder sb = new StringBuilder(t[intStart].Text);
            int i = intStart + 2;
            string strSize = "";
            if (i < intEnd && t[i].Text == "(")
            {
                int m = MatchParen(t, i);
                // Jet's COUNTER(seed, increment) sets the first value and the step, but here the
                // part in parentheses is dropped, so numbering follows SQLite's AUTOINCREMENT,
                // from 1 by 1.
                if (!t[intStart + 1].Is("COUNTER") && !t[intStart + 1].Is("AUTOINCREMENT"))
                {
                    for (int j = i; j <= m; j++) strSize += t[j].Text;
                }
                i = m + 1;
            }
            string strRest = Translate(t, i, intEnd);
            string strUpperRest = strRest.ToUpperInvariant();
            switch (t[intStart + 1].Text.ToUpperInvariant())
            {
                case "COUNTER":
                case "AUTOINCREMENT":
                case "IDENTITY":
                    sb.Append(" INTEGER");
                    if (strUpperRest.Contains("PRIMARY KEY"))
                        strRest = strRest.Substring(0, strUpperRest.IndexOf("PRIMARY KEY") + 11) + " AUTOINCREMENT" + strRest.Substring(strUpperRest.IndexOf("PRIMARY KEY") + 11);
                    else
                        strRest += " PRIMARY KEY AUTOINCREMENT";
                    break;
                case "TEXT":
                case "CHAR":
                case "VARCHAR":
                case "STRING":
                case "ALPHANUMERIC":
                    // Jet's text comparisons ignore case for all letters, but SQLite's NOCASE
                    // folds only ASCII letters, so accented and other non-ASCII letters still
                    // compare case-sensitively here.
                    sb.Append(" TEXT").Append(strSize == "" ? "(255)" : strSize).Append(" COLLATE NOCASE");
                    break;
                case "MEMO":
                case "LONGTEXT":
                case "NOTE":
                case "LONGCHAR":
                    sb.Append(" LONGTEXT COLLATE NOCASE");
                    break;
                case "DATETIME":
                case "DATE":
                case "TIME":
                    sb.Append(" DATETIME");
                    break;
                case "CURRENCY":
                case "MONEY":
                    sb.Append(" CURRENCY");
                    break;
                case "YESNO":
                case "BIT":
                case "LOGICAL":
                case "LOGICAL1":
                    sb.Append(" BIT");
                    if (!strUpperRest.Contains("NOT NULL")) strRest += " NOT NULL";
                    if (!strUpperRest.Contains("DEFAULT")) strRest += " DEFAULT 0";
                    break;
                case "LONG":
                case "INT":
                case "INTEGER":
                case "INTEGER4":
                    sb.Append(" INT");
                    break;
                case "SHORT":
                case "SMALLINT":
                case "INTEGER2":
                    sb.Append(" SMALLINT");
                    break;
                case "BYTE":
                case "TINYINT":
                    sb.Append(" TINYINT");
                    break;
                case "SINGLE":
                case "REAL":
                case "FLOAT4":
                    sb.Append(" SINGLE");
                    break;
                case "DOUBLE":
                case "FLOAT":
                case "FLOAT8":
                case "NUMBER":
                    sb.Append(" DOUBLE");
                    break;
                case "DECIMAL":
                case "NUMERIC":
                    sb.Append(" DECIMAL").Append(strSize);
                    break;
                default:
                    sb.Append(" ").Append(t[intStart + 1].Text).Append(strSize);
                    break;
            }
            return sb.Append(strRest).ToString();
        }

        public static bool IsTableConstraint(List<JetToken> t, int intStart)
        {
            return t[intStart].Is("CONSTRAINT") || t[intStart].Is("PRIMARY") || t[intStart].Is("FOREIGN") || t[intStart].Is("UNIQUE") || t[intStart].Is("CHECK");
        }

        // CREATE TABLE name (column definitions and constraints) with its Jet types translated.
        public static string CreateTable(List<JetToken> t)
        {
            int intOpen = 3;
            while (intOpen < t.Count && t[intOpen].Text != "(") intOpen++;
            int intClose = MatchParen(t, intOpen);
            List<string> lstItems = new List<string>();
            foreach (int[] arrItem in SplitCommas(t, intOpen + 1, intClose))
            {
                lstItems.Add(IsTableConstraint(t, arrItem[0]) ? Translate(t, arrItem[0], arrItem[1]).Trim() : ColumnDefinition(t, arrItem[0], arrItem[1]));
            }
            return Translate(t, 0, intOpen).Trim() + " (" + string.Join(", ", lstItems.ToArray()) + ")";
        }
    }
}
