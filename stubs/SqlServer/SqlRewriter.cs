using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStub;

record ProcParam(string Name, bool IsOut);

// Rewrites the T-SQL forms the site sends that MariaDB (sql_mode=MSSQL) lacks. String literals are masked
// first (as \uE000n\uE001), so no pass ever looks inside one; comments are dropped. Anything else is left alone.
static class SqlRewriter
{
    const RegexOptions I = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;
    const string Lit = "\uE000\\d+\uE001";
    const string Parens = @"\((?>[^()]+|\((?<d>)|\)(?<-d>))*(?(d)(?!))\)";
    const string Ident = @"(?:\[[^\]]*\]|[@\w.])+";
    const string Case = @"\bCASE\b(?>(?:(?!\b(?:CASE|END)\b)[\s\S])+|\bCASE\b(?<c>)|\bEND\b(?<-c>))*(?(c)(?!))\bEND\b";
    const string Operand = $@"(?:{Lit}|{Case}|(?>{Ident})(?:\s*{Parens})?|{Parens})";
    const string ProcName = @"(?:\[[^\]]+\]|[A-Za-z_]\w*)(?:\.(?:\[[^\]]+\]|[A-Za-z_]\w*))?";
    // The first table of a FROM, with its alias if any (a keyword that may follow a table is no alias); Tail is what may
    // follow the table when it is the only one.
    const string Clause = @"(?:WHERE|GROUP|ORDER|HAVING|UNION|EXCEPT|INTERSECT|LIMIT|INNER|LEFT|RIGHT|FULL|CROSS|JOIN|ON)\b";
    const string FromTable = $@"FROM\s+(?<t>{Ident})(?:\s+(?:AS\s+)?(?!{Clause})(?<a>[A-Za-z_]\w*))?";
    const string Tail = @"\s*(?:\b(?:WHERE|GROUP|ORDER|HAVING|UNION|EXCEPT|INTERSECT|LIMIT)\b|[);]|$)";

    // A string literal, or a call that yields a string (so CONVERT(VARCHAR, d, 105) + SUBSTRING(...) concatenates too).
    static readonly Regex StringOperand = new($@"^(?:{Lit}|(?:DATE_FORMAT|CONCAT|LEFT|RIGHT|SUBSTRING|LTRIM|RTRIM|UPPER|LOWER|REPLACE)\s*\(.*|CAST\(.*\bAS CHAR\))$", I | RegexOptions.Singleline);
    static readonly Regex ConcatRx = new($@"(?<op>{Operand})(?:\s*\+\s*(?<op>{Operand}))+", I);
    static readonly Regex StarRx = new($@"(?<=,\s*)\*(?=\s*{FromTable}{Tail})", I);
    static readonly Regex OverAliasRx = new($@"\bOVER\s*(?<w>{Parens})\s*(?:AS\s+)?(?<a>[A-Za-z_]\w*)\b", I);
    static readonly Regex FromAtRx = new($@"\G\b{FromTable}", I);
    static readonly Regex DeleteOutputRx = new($@"\bDELETE\s+(?:FROM\s+)?(?<t>{Ident})\s+OUTPUT\s+(?<out>(?:{Parens}|[^();])+?)(?<where>\s+WHERE\b(?:{Parens}|[^();])*?)?(?=\s*(?:;|$))", I);
    static readonly Regex SetOpRx = new(@"\G\b(?:UNION|EXCEPT|INTERSECT)\b", I);
    static readonly Regex TopRx = new(@"\bSELECT(?<d>\s+DISTINCT)?\s+TOP\s*(?:\(\s*(?<n>[^()]+?)\s*\)|(?<n>\d+\b|@\w+\b))", I);
    static readonly Regex ExecRx = new($@"(?<=^|;)(?<ws>\s*)EXEC(?:UTE)?\s+(?<name>{ProcName})(?<args>[^;]*)", I);
    static readonly Regex BareRx = new($@"^\s*(?<name>{ProcName})(?<args>(?:(?:\s+|(?=\uE000))(?:\uE000|[-+\d@(A-Za-z_])[^;]*)?)\s*;?\s*$", I);
    // A DateTime spliced into the text under en-US (M/d/yyyy h:mm:ss tt), with or without its time; the text of a T-SQL
    // CONVERT(type, 'text', style) is left to its style.
    static readonly Regex UsDateRx = new(@"^\d{1,2}/\d{1,2}/\d{4}(?: \d{1,2}:\d{2}:\d{2}(?: [AP]M)?)?$");
    static readonly string[] UsDateFormats = ["M/d/yyyy", "M/d/yyyy H:mm:ss", "M/d/yyyy h:mm:ss tt"];
    static readonly Regex StyledConvertRx = new($@"\bCONVERT\s*\(\s*[^,()]+(?:\([^()]*\))?\s*,\s*(?<x>{Lit})\s*,\s*\d+\s*\)", I);
    // Words that start a statement (a T-SQL IF's condition ends at the first of them), and words an UPDATE, INSERT or
    // DELETE may follow inside a statement (FOR UPDATE, ON DELETE, THEN INSERT, ...).
    static readonly HashSet<string> StatementWords = new(StringComparer.OrdinalIgnoreCase)
    {
        "BEGIN", "IF", "WHILE", "SELECT", "INSERT", "UPDATE", "DELETE", "SET", "EXEC", "EXECUTE", "CALL", "DECLARE", "PRINT",
        "RETURN", "TRUNCATE", "DROP", "CREATE", "ALTER", "RAISERROR",
    };
    static readonly Regex DmlRx = new($@"\G(?:UPDATE\s+{Ident}(?:\s+(?!SET\b)[A-Za-z_]\w*)?\s+SET\b|INSERT\s+(?:INTO\s+)?{Ident}\s*(?:\(|\b(?:VALUES|SELECT|DEFAULT|EXEC)\b)|DELETE\s+(?:FROM\b|{Ident}\s+FROM\b|{Ident}\s*(?:$|;|\bWHERE\b)))", I);
    static readonly Regex TakesDmlRx = new(@"(?:[^\w)\]""\uE001]|\b(?:FOR|KEY|ON|OF|AFTER|BEFORE|INSTEAD|GRANT|REVOKE|THEN|ELSE|BEGIN|DO|AS|OR|AND|NOT|INTO))$", I);
    static readonly HashSet<string> Keywords = new(StringComparer.OrdinalIgnoreCase)
    {
        "SELECT", "INSERT", "UPDATE", "DELETE", "SET", "DECLARE", "PRINT", "RETURN", "USE", "WITH", "CALL", "BEGIN", "COMMIT",
        "ROLLBACK", "IF", "WHILE", "TRUNCATE", "DROP", "CREATE", "ALTER", "SHOW", "DESCRIBE", "DESC", "EXPLAIN", "START", "DO", "REPLACE",
    };

    // T-SQL date parts -> MariaDB interval units.
    static readonly Dictionary<string, string> DateParts = new(StringComparer.OrdinalIgnoreCase)
    {
        ["year"] = "YEAR", ["yy"] = "YEAR", ["yyyy"] = "YEAR", ["month"] = "MONTH", ["mm"] = "MONTH", ["m"] = "MONTH",
        ["week"] = "WEEK", ["wk"] = "WEEK", ["ww"] = "WEEK", ["day"] = "DAY", ["dd"] = "DAY", ["d"] = "DAY",
        ["hour"] = "HOUR", ["hh"] = "HOUR", ["minute"] = "MINUTE", ["mi"] = "MINUTE", ["n"] = "MINUTE",
        ["second"] = "SECOND", ["ss"] = "SECOND", ["s"] = "SECOND",
    };

    static readonly Dictionary<int, string> DateStyles = new()
    {
        [101] = "%m/%d/%Y", [103] = "%d/%m/%Y", [105] = "%d-%m-%Y", [106] = "%d %b %Y", [108] = "%H:%i:%s", [110] = "%m-%d-%Y",
        [22] = "%m/%d/%y %l:%i:%s %p", [111] = "%Y/%m/%d", [112] = "%Y%m%d", [120] = "%Y-%m-%d %H:%i:%s", [121] = "%Y-%m-%d %H:%i:%s.%f",
    };

    public static string Rewrite(string sql, Func<string, IReadOnlyList<ProcParam>> procs)
    {
        var lits = new List<string>();
        string s = Mask(sql, lits);
        UsDates(s, lits);
        s = Regex.Replace(s, @"\bSET\s+NOCOUNT\s+(ON|OFF)\b\s*;?", "", I);
        s = Regex.Replace(s, @"(\bWITH\s*)?\(\s*NOLOCK\s*\)", "", I);
        s = Regex.Replace(s, @"\.\s*(\[dbo\]|\bdbo\b)?\s*\.", ".", I);                 // db.dbo.obj, db..obj -> db.obj
        s = Regex.Replace(s, @"(?<![\w\].])(\[dbo\]|\bdbo\b)\s*\.\s*", "", I);         // dbo.obj -> obj
        s = Regex.Replace(s, @"\bSCOPE_IDENTITY\s*\(\s*\)|@@IDENTITY\b", "LAST_INSERT_ID()", I);
        s = Regex.Replace(s, @"\bGETDATE\s*\(\s*\)", "NOW()", I);
        s = Regex.Replace(s, @"\bISNULL\s*\(", "IFNULL(", I);
        s = Regex.Replace(s, @"\bLEN\s*\(", "CHAR_LENGTH(", I);
        s = Regex.Replace(s, @"\bCHARINDEX\s*\(", "LOCATE(", I);
        s = Regex.Replace(s, @"(?<![\w@#$.])(\d+)(?=(?:AND|OR)\b)", "$1 ", I);          // WHERE 1=1AND -> 1=1 AND
        s = Split(s);
        s = ControlFlow(s);
        s = ReplaceCalls(s, "CAST", a => Cast(a, lits));
        // DATEDIFF(unit, a, b) -> TIMESTAMPDIFF(UNIT, a, b), DATEADD(unit, n, d) -> DATE_ADD(d, INTERVAL (n) UNIT); MariaDB's
        // own DATEDIFF(a, b) has two arguments and is left alone.
        s = ReplaceCalls(s, "DATEDIFF", a => a.Count == 3 && DateParts.TryGetValue(a[0], out var u) ? $"TIMESTAMPDIFF({u}, {a[1]}, {a[2]})" : null);
        s = ReplaceCalls(s, "DATEADD", a => a.Count == 3 && DateParts.TryGetValue(a[0], out var u) ? $"DATE_ADD({a[2]}, INTERVAL ({a[1]}) {u})" : null);
        s = ReplaceCalls(s, "CONVERT", a => Convert(a, lits));
        // FROM SPLIT(list, ',') (a T-SQL table-valued function) -> the list's items as rows of ITEM.
        string L(string v) { lits.Add(v); return $"\uE000{lits.Count - 1}\uE001"; }
        s = ReplaceCalls(s, "SPLIT", a => a.Count == 2 ? $"JSON_TABLE(CONCAT({L("[\"")}, REPLACE(IFNULL({a[0]}, {L("")}), {a[1]}, {L("\",\"")}), {L("\"]")}), {L("$[*]")} COLUMNS (ITEM VARCHAR(500) PATH {L("$")})) AS SPLIT_ITEMS" : null);
        s = DeleteOutputRx.Replace(s, DeleteOutput);
        s = StarRx.Replace(s, m => (m.Groups["a"].Success ? m.Groups["a"].Value : m.Groups["t"].Value) + ".*"); // a, * FROM t -> a, t.* FROM t
        s = OverAlias(s);
        s = Concat(s);
        s = Top(s);
        s = ExecRx.Replace(s, m => m.Groups["ws"].Value + Call(m.Groups["name"].Value, m.Groups["args"].Value, procs(m.Groups["name"].Value)));
        var bare = BareRx.Match(s);
        if (bare.Success && !Keywords.Contains(bare.Groups["name"].Value) && procs(bare.Groups["name"].Value) is { } decl)
            s = Call(bare.Groups["name"].Value, bare.Groups["args"].Value, decl);
        return Regex.Replace(s, "\uE000(\\d+)\uE001", m => "'" + lits[int.Parse(m.Groups[1].Value)].Replace("\\", "\\\\") + "'");
    }

    // Masks string literals (T-SQL has no backslash escapes: they are doubled on unmasking) and drops comments.
    static string Mask(string sql, List<string> lits)
    {
        var sb = new StringBuilder();
        for (int i = 0, n = sql.Length; i < n;)
        {
            char c = sql[i], next = i + 1 < n ? sql[i + 1] : '\0';
            if (c == '\'' || (c is 'N' or 'n' && next == '\'' && (i == 0 || !char.IsLetterOrDigit(sql[i - 1]) && sql[i - 1] != '_')))
            {
                int start = c == '\'' ? i : i + 1, j = start + 1;
                for (; j < n; j++)
                {
                    if (sql[j] != '\'') continue;
                    if (j + 1 < n && sql[j + 1] == '\'') { j++; continue; }
                    break;
                }
                lits.Add(sql.Substring(start + 1, Math.Min(j, n) - start - 1));
                sb.Append('\uE000').Append(lits.Count - 1).Append('\uE001');
                i = j + 1;
            }
            else if (c == '-' && next == '-' || c == '/' && next == '*')
            {
                int j = c == '-' ? sql.IndexOf('\n', i) : sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                i = j < 0 ? n : c == '-' ? j : j + 2;
                sb.Append(' ');
            }
            else if (c is '[' or '"')
            {
                int j = sql.IndexOf(c == '[' ? ']' : '"', i + 1);
                j = j < 0 ? n : j + 1;
                sb.Append(sql, i, j - i);
                i = j;
            }
            else { sb.Append(c); i++; }
        }
        return sb.ToString();
    }

    // '12/20/2026 3:04:05 PM', '12/20/2026' (what SQL Server reads as a date under DATEFORMAT mdy; MariaDB stores
    // 0000-00-00) -> '2026-12-20 15:04:05', '2026-12-20 00:00:00'. Dashed dd-MM-yyyy text is left alone: the code writes
    // none, and SQL Server would read '05-12-2026' as May 12 and fail on '20-12-2026'.
    static void UsDates(string s, List<string> lits)
    {
        var styled = StyledConvertRx.Matches(s).Select(m => m.Groups["x"].Value).ToHashSet();
        foreach (Match m in Regex.Matches(s, Lit))
        {
            int n = int.Parse(m.Value[1..^1]);
            if (!styled.Contains(m.Value) && UsDateRx.IsMatch(lits[n])
                && DateTime.TryParseExact(lits[n], UsDateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d))
                lits[n] = d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }

    // The words and ';' of s outside parentheses, [names], "names" and CASE ... END, upper-cased, with their positions.
    static IEnumerable<(int At, string Word)> TopWords(string s)
    {
        for (int i = 0, depth = 0, cases = 0; i < s.Length; i++)
        {
            char c = s[i];
            if (c == '(') depth++;
            else if (c == ')') depth--;
            else if (c is '[' or '"') i = s.IndexOf(c == '[' ? ']' : '"', i + 1) is var j and >= 0 ? j : s.Length;
            else if (depth == 0 && c == ';') yield return (i, ";");
            else if (depth == 0 && (char.IsLetter(c) || c == '_') && (i == 0 || !(char.IsLetterOrDigit(s[i - 1]) || s[i - 1] is '_' or '@' or '#' or '$' or '.')))
            {
                int end = i;
                while (end < s.Length && (char.IsLetterOrDigit(s[end]) || s[end] is '_' or '$' or '#')) end++;
                string w = s[i..end].ToUpperInvariant();
                if (w == "CASE") cases++;
                else if (w == "END" && cases > 0) cases--;
                else if (cases == 0) yield return (i, w);
                i = end - 1;
            }
        }
    }

    // Statements one after the other without ';' (DELETE FROM T WHERE X='1'UPDATE U SET ...): ';' before a top-level
    // UPDATE t SET, INSERT [INTO] t (...)|VALUES|SELECT or DELETE [FROM] t that follows the end of an expression (a name, a
    // literal, ')'), neither a word that takes it (FOR UPDATE, THEN DELETE) nor an IF's condition (IF EXISTS(...) UPDATE).
    static string Split(string s)
    {
        var at = new List<int>();
        bool start = true, condition = false;
        foreach (var (i, w) in TopWords(s))
        {
            if (w == ";") { start = true; condition = false; continue; }
            if (condition && !StatementWords.Contains(w)) continue;
            if (condition) { condition = false; start = true; }
            if (start) { start = w is "BEGIN" or "ELSE"; condition = w == "IF"; continue; }
            if (w == "ELSE") start = true;
            else if (w is "UPDATE" or "INSERT" or "DELETE" && DmlRx.IsMatch(s, i))
            {
                int end = i;
                while (end > 0 && char.IsWhiteSpace(s[end - 1])) end--;
                if (end > 0 && !TakesDmlRx.IsMatch(s[Math.Max(0, end - 20)..end])) at.Add(i);
            }
        }
        for (int n = at.Count - 1; n >= 0; n--) s = s[..at[n]] + ";" + s[at[n]..];
        return s;
    }

    // T-SQL control flow, IF cond stmt [ELSE stmt] with BEGIN ... END blocks, runs in MariaDB only inside a compound
    // statement: a batch with a top-level IF becomes BEGIN NOT ATOMIC IF cond THEN ...; ELSE ...; END IF; ...; END.
    static string ControlFlow(string s)
    {
        var words = TopWords(s).ToList();
        if (!words.Any(w => w.Word == "IF")) return s;
        int k = 0, pos = 0;
        bool any = false;
        int At(int n) => n < words.Count ? words[n].At : s.Length;
        bool Blank() => s.AsSpan(pos, At(k) - pos).IsWhiteSpace();
        bool Next(string w) => k < words.Count && words[k].Word == w && Blank();
        void Take() { pos = words[k].At + words[k].Word.Length; k++; }

        string Block(bool begin)
        {
            var sb = new StringBuilder();
            while (k < words.Count || !s.AsSpan(pos).IsWhiteSpace())
                if (Next(";")) Take();
                else if (begin && Next("END")) { Take(); break; }
                else sb.Append(Statement()).Append(' ');
            return sb.ToString().Trim();
        }

        string Statement()
        {
            if (Next("BEGIN")) { Take(); return Block(true); }
            if (Next("IF"))
            {
                any = true;
                Take();
                while (k < words.Count && !StatementWords.Contains(words[k].Word)) k++;
                string condition = s[pos..At(k)].Trim();
                pos = At(k);
                string then = Statement(), otherwise = "";
                if (Next("ELSE")) { Take(); otherwise = " ELSE " + Statement(); }
                return $"IF {condition} THEN {then}{otherwise} END IF;";
            }
            if (k < words.Count && Blank()) k++;
            while (k < words.Count && words[k].Word is not (";" or "ELSE" or "END")) k++;
            string text = s[pos..At(k)].Trim();
            pos = At(k);
            if (Next(";")) Take();
            return text + ";";
        }

        string body = Block(false);
        return any ? $"BEGIN NOT ATOMIC {body} END" : s;
    }

    static string AddLit(List<string> lits, string text) { lits.Add(text); return $"\uE000{lits.Count - 1}\uE001"; }

    // Replaces each call name(args...) by f(args), innermost/last first; f returns null to leave a call unchanged.
    static string ReplaceCalls(string s, string name, Func<List<string>, string> f)
    {
        foreach (Match m in Regex.Matches(s, $@"\b{name}\s*\(", I).Reverse())
        {
            int close = Close(s, m.Index + m.Length - 1);
            if (close < 0) continue;
            var rep = f(SplitArgs(s[(m.Index + m.Length)..close]));
            if (rep != null) s = s[..m.Index] + rep + s[(close + 1)..];
        }
        return s;
    }

    static int Close(string s, int open)
    {
        for (int i = open, depth = 0; i < s.Length; i++)
            if (s[i] == '(') depth++;
            else if (s[i] == ')' && --depth == 0) return i;
        return -1;
    }

    static List<string> SplitArgs(string s)
    {
        var args = new List<string>();
        if (s.Trim().Length == 0) return args;
        int depth = 0, start = 0;
        for (int i = 0; i < s.Length; i++)
            if (s[i] == '(') depth++;
            else if (s[i] == ')') depth--;
            else if (s[i] == ',' && depth == 0) { args.Add(s[start..i].Trim()); start = i + 1; }
        args.Add(s[start..].Trim());
        return args;
    }

    // CONVERT(type, expr[, style]) -> CAST / DATE_FORMAT / STR_TO_DATE. A first argument that is no T-SQL type
    // (MariaDB's own CONVERT(expr, type)) is left alone.
    static string Convert(List<string> a, List<string> lits)
    {
        if (a.Count < 2) return null;
        var tm = Regex.Match(a[0], @"^\[?(?<t>[A-Za-z]+)\]?\s*(?:\(\s*(?<len>[^)]*?)\s*\))?$");
        if (!tm.Success) return null;
        string t = tm.Groups["t"].Value.ToLowerInvariant(), len = tm.Groups["len"].Value, x = a[1];
        int style = a.Count > 2 && int.TryParse(a[2], out var st) ? st : -1;
        string fmt = DateStyles.GetValueOrDefault(style);
        switch (t)
        {
            case "varchar" or "nvarchar" or "char" or "nchar" or "text" or "ntext":
                if (fmt != null || style == 0) x = DateMath(x, lits);
                string str = style == 0 ? $"CONCAT(DATE_FORMAT({x}, {AddLit(lits, "%b ")}), LPAD(DATE_FORMAT({x}, {AddLit(lits, "%e")}), 2, {AddLit(lits, " ")}), DATE_FORMAT({x}, {AddLit(lits, " %Y ")}), LPAD(DATE_FORMAT({x}, {AddLit(lits, "%l:%i%p")}), 7, {AddLit(lits, " ")}))"
                    : fmt == null ? $"CAST({x} AS CHAR)" : $"DATE_FORMAT({x}, {AddLit(lits, fmt)})";
                int n = int.TryParse(len, out var l) ? l : style == 121 ? 23 : 0; // style 121 has milliseconds, %f gives microseconds
                return n > 0 ? $"LEFT({str}, {n})" : str;
            case "datetime" or "smalldatetime" or "datetime2" or "date":
                string target = t == "date" ? "DATE" : "DATETIME";
                // The style applies to text only: a datetime value (which STR_TO_DATE does not read) is taken as it is.
                return fmt == null || style is 120 or 121 ? $"CAST({x} AS {target})" : $"CAST(IFNULL(STR_TO_DATE({x}, {AddLit(lits, fmt)}), {x}) AS {target})";
            case "time": return $"CAST({x} AS TIME)";
            case "int" or "bigint" or "smallint" or "tinyint": return $"CAST({x} AS SIGNED)";
            case "bit": return $"CAST({x} AS UNSIGNED)";
            case "decimal" or "numeric": return $"CAST({x} AS DECIMAL({(len == "" ? "18,0" : len)}))";
            case "money" or "smallmoney": return $"CAST({x} AS DECIMAL(19,4))";
            case "float" or "real": return $"CAST({x} AS DOUBLE)";
            case "uniqueidentifier": return $"CAST({x} AS CHAR(36))";
            default: return null;
        }
    }

    // Date arithmetic of T-SQL in a date-styled CONVERT: d - n is n days before d, d - e the span as a time past 1900-01-01.
    static string DateMath(string x, List<string> lits)
    {
        var m = Regex.Match(x, $@"^(?<a>{Operand})\s*-\s*(?:(?<n>\d+)|(?<b>{Operand}))$", I);
        if (!m.Success) return x;
        string a = m.Groups["a"].Value;
        return m.Groups["n"].Success ? $"({a} - INTERVAL {m.Groups["n"].Value} DAY)"
            : $"TIMESTAMPADD(SECOND, TIMESTAMPDIFF(SECOND, {m.Groups["b"].Value}, {a}), {AddLit(lits, "1900-01-01")})";
    }

    // CAST(x AS type) -> as CONVERT(type, x) (so AS INT -> AS SIGNED, AS VARCHAR(n) -> LEFT(CAST(x AS CHAR), n)); the
    // T-SQL idiom CAST(DATEDIFF(day, 0, d) AS DATETIME) (d at midnight) -> CAST(CAST(d AS DATE) AS DATETIME).
    static string Cast(List<string> a, List<string> lits)
    {
        var m = a.Count == 1 ? Regex.Match(a[0], @"^(?<x>.+)\s+AS\s+(?<t>\[?[A-Za-z]+\]?(?:\s*\([^()]*\))?)$", I | RegexOptions.Singleline) : Match.Empty;
        if (!m.Success) return null;
        string x = m.Groups["x"].Value.Trim(), t = m.Groups["t"].Value;
        var day0 = Regex.Match(x, @"^DATEDIFF\s*(?<p>\()\s*(?:D|DD|DAY)\s*,\s*0\s*,(?<d>.+)\)$", I | RegexOptions.Singleline);
        if (day0.Success && Close(x, day0.Groups["p"].Index) == x.Length - 1 && Regex.IsMatch(t, @"^\[?(DATE|DATETIME2?|SMALLDATETIME)\]?$", I))
            x = $"CAST({day0.Groups["d"].Value.Trim()} AS DATE)";
        return Convert([t, x], lits);
    }

    // DELETE [FROM] t OUTPUT DELETED.x, ... [WHERE ...] -> DELETE FROM t [WHERE ...] RETURNING x, ... (OUTPUT ... INTO is left alone).
    static string DeleteOutput(Match m) => Regex.IsMatch(m.Groups["out"].Value, @"\bINTO\b", I) ? m.Value
        : $"DELETE FROM {m.Groups["t"].Value}{m.Groups["where"].Value} RETURNING {Regex.Replace(m.Groups["out"].Value.Trim(), @"\bDELETED\s*\.\s*", "", I)}";

    // ROW_NUMBER() OVER (ORDER BY X) AS X: MariaDB takes the X of the window for the alias itself (error 4016), so it is
    // qualified with the first table of the FROM of that SELECT (the column X of another table would be an error, never
    // another answer: SQL Server would have found X ambiguous if the first table had one too).
    static string OverAlias(string s)
    {
        foreach (Match m in OverAliasRx.Matches(s).Reverse())
        {
            string a = m.Groups["a"].Value, w = m.Groups["w"].Value, own = $@"(?<![\w.@\[]){Regex.Escape(a)}(?![\w.(\]])";
            if (!Regex.IsMatch(w, own, I)) continue;
            Match from = Match.Empty;
            for (int i = m.Index + m.Length, depth = 0; i < s.Length && depth >= 0 && s[i] != ';' && !from.Success; i++)
                if (s[i] == '(') depth++;
                else if (s[i] == ')') depth--;
                else if (depth == 0) from = FromAtRx.Match(s, i);
            if (!from.Success) continue;
            string q = from.Groups["a"].Success ? from.Groups["a"].Value : from.Groups["t"].Value;
            s = s[..m.Groups["w"].Index] + Regex.Replace(w, own, q + "." + a, I) + s[(m.Groups["w"].Index + w.Length)..];
        }
        return s;
    }

    // a + 'b' + c -> CONCAT(a, 'b', c) when any operand of the + chain is a string literal (or string function).
    static string Concat(string s) => ConcatRx.Replace(s, m =>
    {
        var ops = m.Groups["op"].Captures.Select(c => c.Value).ToList();
        var inner = ops.Select(Concat).ToList();
        if (ops.Any(StringOperand.IsMatch)) return $"CONCAT({string.Join(", ", inner)})";
        return inner.SequenceEqual(ops) ? m.Value : string.Join(" + ", inner);
    });

    // SELECT [DISTINCT] TOP n ... -> SELECT [DISTINCT] ... LIMIT n, at the end of that SELECT (its closing parenthesis, ';',
    // UNION/EXCEPT/INTERSECT or the end); a branch of a UNION is parenthesised, (SELECT ... LIMIT n) UNION ALL (...).
    static string Top(string s)
    {
        for (Match m; (m = TopRx.Match(s)).Success;)
        {
            int end = m.Index + m.Length, depth = 0;
            for (; end < s.Length; end++)
                if (s[end] == '(') depth++;
                else if (s[end] == ')' && depth-- == 0 || s[end] == ';' && depth == 0 || depth == 0 && SetOpRx.Match(s, end).Success) break;
            string body = s[(m.Index + m.Length)..end], trimmed = body.TrimEnd();
            string select = "SELECT" + m.Groups["d"].Value + " " + trimmed.TrimStart() + " LIMIT " + m.Groups["n"].Value;
            if (SetOpRx.Match(s, end).Success || Regex.IsMatch(s[..m.Index], @"\b(?:UNION(?:\s+ALL)?|EXCEPT|INTERSECT)\s*$", I)) select = $"({select})";
            s = s[..m.Index] + select + body[trimmed.Length..] + s[end..];
        }
        return s;
    }

    // EXEC proc args / bare proc args -> CALL proc(...) in the declared parameter order (positional or @name = value).
    static string Call(string name, string args, IReadOnlyList<ProcParam> decl)
    {
        var positional = new List<string>();
        var named = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        foreach (var a0 in SplitArgs(args))
        {
            var a = Regex.Replace(a0, @"\s+OUT(PUT)?$", "", I);
            a = Regex.IsMatch(a, @"^DEFAULT$", I) ? "NULL" : a;
            a = Regex.IsMatch(a, @"^(?!NULL$)[A-Za-z_]\w*$", I) ? "'" + a + "'" : a; // an unquoted word is a string, as in T-SQL
            var m = Regex.Match(a, @"^@(\w+)\s*=\s*(.+)$", RegexOptions.Singleline);
            if (m.Success) named[m.Groups[1].Value] = m.Groups[2].Value; else positional.Add(a);
        }
        var list = decl == null
            ? positional.Concat(named.Values)
            : decl.Select((d, i) => i < positional.Count ? positional[i] : named.GetValueOrDefault(d.Name.TrimStart('@'), "NULL"));
        return $"CALL {name}({string.Join(", ", list)})";
    }
}
