// Stand-in for Microsoft SQL Server (part of stubs/SqlServer): rewrites the T-SQL shapes the library
// sends and MariaDB lacks, one general rule each; everything else reaches MariaDB as written.
using System.Text.RegularExpressions;

static class TSql
{
    const RegexOptions I = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;

    public static string Rewrite(string s)
    {
        // [ident] → `ident`
        s = Regex.Replace(s, @"\[([^\]\r\n']+)\]", "`$1`");
        // table hint WITH (NOLOCK), any case → nothing
        s = Regex.Replace(s, @"\bWITH\s*\(\s*NOLOCK\s*\)", "", I);
        // dbo.X → X
        s = Regex.Replace(s, @"(`dbo`|\bdbo)\.", "", I);
        s = Regex.Replace(s, @"\bGETDATE\s*\(\s*\)", "NOW(3)", I);
        s = Regex.Replace(s, @"\bNEWID\s*\(\s*\)", "UUID()", I);
        // bit column compared with 'True'/'False' → 1/0
        s = Regex.Replace(s, @"(=|<>|!=)\s*'(true|false)'", m => m.Groups[1].Value + (m.Groups[2].Value.Equals("true", StringComparison.OrdinalIgnoreCase) ? " 1" : " 0"), I);
        // CONVERT(DECIMAL(p,s), expr) → CAST(expr AS DECIMAL(p,s))
        s = Regex.Replace(s, @"\bCONVERT\s*\(\s*(DECIMAL\s*\(\s*\d+\s*(?:,\s*\d+\s*)?\))\s*,\s*((?>[^()]+|\((?<d>)|\)(?<-d>))*(?(d)(?!)))\)", "CAST($2 AS $1)", I);
        // paging: SELECT TOP n * FROM (SELECT ROW_NUMBER() OVER (o) AS Row, * FROM X w) as Result WHERE Row >= a AND Row <= b [ORDER BY Row]
        // → SELECT ROW_NUMBER() OVER (o) AS Row, X.* FROM X w o LIMIT b-a+1 OFFSET a-1 (a derived table over a window
        // function makes MariaDB lose the column types: CHAR(36) arrives as VARCHAR, BOOLEAN as TINYINT(4))
        s = Regex.Replace(s, @"^\s*SELECT\s+TOP\s*\(?\s*\d+\s*\)?\s+\*\s+FROM\s+\(\s*SELECT\s+(ROW_NUMBER\s*\(\s*\)\s*OVER\s*\(((?:[^()]|\([^()]*\))*)\)\s*AS\s+(\w+))\s*,\s*\*\s+FROM\s+([\w`]+)(.*?)\)\s*AS\s+\w+\s+WHERE\s+\3\s*>=\s*(\d+)\s+AND\s+\3\s*<=\s*(\d+)(?:\s+ORDER\s+BY\s+\3)?\s*;?\s*$",
            m => $"SELECT {m.Groups[1]}, {m.Groups[4]}.* FROM {m.Groups[4]}{m.Groups[5]} {m.Groups[2]} LIMIT {Math.Max(0, long.Parse(m.Groups[7].Value) - long.Parse(m.Groups[6].Value) + 1)} OFFSET {Math.Max(0, long.Parse(m.Groups[6].Value) - 1)}", I | RegexOptions.Singleline);
        // ROW_NUMBER() OVER (...) AS Row, * FROM X → ..., X.* FROM X (MariaDB wants * qualified after another item)
        s = Regex.Replace(s, @"(\bOVER\s*\((?:[^()]|\([^()]*\))*\)\s*AS\s+\w+\s*,\s*)\*(\s+FROM\s+)([\w`]+)", "$1$3.*$2$3", I);
        // table variable: DECLARE @T TABLE (...) → a temporary table named `@T`
        var tv = Regex.Match(s, @"\bDECLARE\s+(@\w+)\s+TABLE\b", I);
        if (tv.Success)
            s = Regex.Replace(s.Remove(tv.Index, tv.Length).Insert(tv.Index, "CREATE OR REPLACE TEMPORARY TABLE " + tv.Groups[1].Value), Regex.Escape(tv.Groups[1].Value) + @"\b", "`$0`");
        // MERGE T AS t USING S AS s ON c WHEN NOT MATCHED BY TARGET THEN INSERT (..) VALUES (..) WHEN MATCHED THEN UPDATE SET ..
        // OUTPUT $action INTO R; → the matched rows noted and updated, then the missing ones noted and inserted
        s = Regex.Replace(s, @"\bMERGE\s+([\w`]+)\s+(?:AS\s+)?(\w+)\s+USING\s+([\w`]+)\s+(?:AS\s+)?(\w+)\s+ON\s+(.*?)\s+WHEN\s+NOT\s+MATCHED\s+BY\s+TARGET\s+THEN\s+INSERT\s*\((.*?)\)\s*VALUES\s*\((.*?)\)\s+WHEN\s+MATCHED\s+THEN\s+UPDATE\s+SET\s+(.*?)\s+OUTPUT\s+\$action\s+INTO\s+([\w`@]+)\s*;", m =>
        {
            string t = m.Groups[1].Value, ta = m.Groups[2].Value, on = m.Groups[5].Value, into = m.Groups[9].Value;
            string join = $"{t} AS {ta} JOIN {m.Groups[3]} AS {m.Groups[4]} ON {on}";
            string missing = $"{m.Groups[3]} AS {m.Groups[4]} WHERE NOT EXISTS (SELECT 1 FROM {t} AS {ta} WHERE {on})";
            string set = Regex.Replace(m.Groups[8].Value, @"(^|,)\s*(\w+)\s*=", $"$1 {ta}.$2 =");
            return $"INSERT INTO {into} SELECT 'UPDATE' FROM {join}; UPDATE {join} SET {set}; INSERT INTO {into} SELECT 'INSERT' FROM {missing}; INSERT INTO {t} ({m.Groups[6]}) SELECT {m.Groups[7]} FROM {missing};";
        }, I | RegexOptions.Singleline);
        // CREATE TABLE with SQL Server types → MariaDB types (the SQL Server collation names dropped)
        if (Regex.IsMatch(s, @"^\s*CREATE\s+TABLE\b", I))
            foreach (var (from, to) in new[] { (@"\buniqueidentifier\b", "CHAR(36) CHARACTER SET ascii"), (@"\bbit\b", "BOOLEAN"), (@"\bdatetime\b", "DATETIME(3)"),
                (@"\bn?varchar\s*\(\s*MAX\s*\)", "LONGTEXT"), (@"\bvarbinary\s*\(\s*MAX\s*\)", "LONGBLOB"), (@"\bn(varchar|char)\b", "$1"), (@"\bmoney\b", "DECIMAL(19,4)"),
                (@"\bCOLLATE\s+\w*_C[IS]_A[IS]\w*", "") })
                s = Regex.Replace(s, from, to, I);
        // SELECT TOP n / TOP(n) opening the statement → LIMIT n at its end
        var top = Regex.Match(s, @"^(\s*SELECT\s+(?:DISTINCT\s+)?)TOP\s*\(?\s*(\d+)\s*\)?", I);
        if (top.Success)
            s = top.Groups[1].Value + s[top.Length..].TrimEnd().TrimEnd(';') + " LIMIT " + top.Groups[2].Value;
        return s;
    }
}
