// Stand-in for SQL Server: runs the T-SQL that the project uses in SQLite. Batches, stored
// procedures (parameters with OUTPUT, DECLARE, SET, SELECT assignment, IF/ELSE, WHILE,
// BEGIN/END, RETURN, EXEC), SELECT/INSERT/UPDATE/DELETE, transactions, identity values and
// row counts. Table and procedure definitions come from the script loaded at start.
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

/// <summary>
/// Parses T-SQL into token lists and statement trees, then runs them on one session's SQLite
/// connection. When a script loads, procedure and table definitions go into the Database
/// dictionaries. Batches and RPC calls run their statements through Execute, which rewrites
/// expressions and DML as SQLite text, binds variables as parameters and sends results through the
/// TokenWriter.
/// </summary>
public class ColumnDef
{
    public string Name;
    public TdsType Type;
    public bool Nullable = true;
    public bool Identity;
    public bool Key;
    public string Default;
}

public class TableDef
{
    public string Name;
    public List<ColumnDef> Columns = new List<ColumnDef>();
    public ColumnDef Column(string name) => Columns.FirstOrDefault(c => c.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
}

public class ParamDef
{
    public string Name;
    public string Display;
    public TdsType Type;
    public bool Output;
    public List<Tok> Default;
}

public class ProcDef
{
    public string Name;
    public List<ParamDef> Params = new List<ParamDef>();
    public List<Stmt> Body;
}

/// <summary>The database: a SQLite file plus the T-SQL definitions of its tables and procedures.</summary>
public class Database
{
    private readonly string _file;
    public readonly Dictionary<string, TableDef> Tables = new Dictionary<string, TableDef>(StringComparer.OrdinalIgnoreCase);
    public readonly Dictionary<string, ProcDef> Procs = new Dictionary<string, ProcDef>(StringComparer.OrdinalIgnoreCase);

    public Database(string file)
    {
        _file = file;
        Delete();
        using var connection = Open();
        using var command = connection.CreateCommand();
        command.CommandText = "PRAGMA journal_mode=WAL;";
        command.ExecuteNonQuery();
    }

    public SqliteConnection Open()
    {
        var connection = new SqliteConnection("Data Source=" + _file + ";Default Timeout=30");
        connection.Open();
        return connection;
    }

    public void LoadScript(string script)
    {
        using var session = new Session(this);
        foreach (var batch in Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
        {
            if (string.IsNullOrWhiteSpace(batch)) continue;
            session.RunScript(batch);
        }
    }

    public void Delete()
    {
        foreach (var suffix in new[] { "", "-wal", "-shm" })
            if (File.Exists(_file + suffix)) File.Delete(_file + suffix);
    }
}

#region Tokens and statements

public enum TK { Word, Ident, Str, Num, Var, Sym }

public class Tok
{
    public TK K;
    public string T;
    public string Original;
    public string U => T.ToUpperInvariant();
    public bool Is(string word) => (K == TK.Word || K == TK.Sym) && string.Equals(T, word, StringComparison.OrdinalIgnoreCase);
    public string Name => K == TK.Ident ? T.Substring(1, T.Length - 2).Replace("]]", "]") : T;
    public override string ToString() => T;
}

public class Stmt
{
    public string Kind;
    public List<Tok> Tokens = new List<Tok>();
    public List<Tok> Condition;
    public List<Stmt> Body;
    public Stmt Else;
    public string Name;
    public List<(string Name, string Type, List<Tok> Init)> Declarations;
    public List<(string Name, List<Tok> Value, bool Output)> Args;
}

public static class Sql
{
    private static readonly HashSet<string> StatementWords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
    {
        "SELECT", "INSERT", "UPDATE", "DELETE", "DECLARE", "SET", "IF", "ELSE", "BEGIN", "END", "RETURN", "EXEC",
        "EXECUTE", "WHILE", "PRINT", "USE", "CREATE", "DROP", "COMMIT", "ROLLBACK", "TRUNCATE"
    };

    public static List<Tok> Tokenize(string sql)
    {
        var tokens = new List<Tok>();
        int i = 0, n = sql.Length;
        while (i < n)
        {
            char c = sql[i];
            if (char.IsWhiteSpace(c)) { i++; continue; }
            if (c == '-' && i + 1 < n && sql[i + 1] == '-') { while (i < n && sql[i] != '\n') i++; continue; }
            if (c == '/' && i + 1 < n && sql[i + 1] == '*') { int e = sql.IndexOf("*/", i + 2, StringComparison.Ordinal); i = e < 0 ? n : e + 2; continue; }
            int start = i;
            if ((c == 'N' || c == 'n') && i + 1 < n && sql[i + 1] == '\'') { i++; start = i; c = '\''; }
            if (c == '\'')
            {
                i++;
                while (i < n && !(sql[i] == '\'' && (i + 1 >= n || sql[i + 1] != '\''))) i += sql[i] == '\'' ? 2 : 1;
                i++;
                tokens.Add(new Tok { K = TK.Str, T = sql.Substring(start, Math.Min(i, n) - start) });
            }
            else if (c == '[')
            {
                i++;
                while (i < n && !(sql[i] == ']' && (i + 1 >= n || sql[i + 1] != ']'))) i += sql[i] == ']' ? 2 : 1;
                i++;
                tokens.Add(new Tok { K = TK.Ident, T = sql.Substring(start, Math.Min(i, n) - start) });
            }
            else if (c == '"')
            {
                int e = sql.IndexOf('"', i + 1);
                i = e < 0 ? n : e + 1;
                tokens.Add(new Tok { K = TK.Ident, T = "[" + sql.Substring(start + 1, i - start - 2) + "]" });
            }
            else if (c == '@')
            {
                i++;
                while (i < n && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '@' || sql[i] == '#' || sql[i] == '$')) i++;
                tokens.Add(new Tok { K = TK.Var, T = sql.Substring(start, i - start).ToLowerInvariant(), Original = sql.Substring(start, i - start) });
            }
            else if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(sql[i + 1])))
            {
                while (i < n && (char.IsLetterOrDigit(sql[i]) || sql[i] == '.')) i++;
                tokens.Add(new Tok { K = TK.Num, T = sql.Substring(start, i - start) });
            }
            else if (char.IsLetter(c) || c == '_' || c == '#')
            {
                while (i < n && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '#' || sql[i] == '$')) i++;
                tokens.Add(new Tok { K = TK.Word, T = sql.Substring(start, i - start) });
            }
            else
            {
                string two = i + 1 < n ? sql.Substring(i, 2) : "";
                if (two == "<=" || two == ">=" || two == "<>" || two == "!=" || two == "||") { tokens.Add(new Tok { K = TK.Sym, T = two }); i += 2; }
                else { tokens.Add(new Tok { K = TK.Sym, T = c.ToString() }); i++; }
            }
        }
        return tokens;
    }

    public static List<Stmt> Parse(List<Tok> tokens) => new Parser(tokens).All();

    private class Parser
    {
        private readonly List<Tok> _t;
        private int _i;

        public Parser(List<Tok> tokens) { _t = tokens; }

        private bool More => _i < _t.Count;
        private Tok Cur => _t[_i];
        private bool At(string word) => More && Cur.Is(word);

        public List<Stmt> All()
        {
            var list = new List<Stmt>();
            while (More)
            {
                var s = Statement();
                if (s != null) list.Add(s);
            }
            return list;
        }

        private Stmt Statement()
        {
            var tok = Cur;
            if (tok.Is(";")) { _i++; return null; }
            if (tok.K != TK.Word) throw new SqlError(102, "Incorrect syntax near '" + tok.T + "'.");
            switch (tok.U)
            {
                case "BEGIN":
                    _i++;
                    if (At("TRAN") || At("TRANSACTION")) { _i++; SkipName(); return new Stmt { Kind = "BEGINTRAN" }; }
                    var block = new Stmt { Kind = "BLOCK", Body = new List<Stmt>() };
                    while (More && !At("END")) { var s = Statement(); if (s != null) block.Body.Add(s); }
                    if (!More) throw new SqlError(102, "Incorrect syntax: BEGIN without END.");
                    _i++;
                    return block;
                case "COMMIT":
                case "ROLLBACK":
                    _i++;
                    if (At("TRAN") || At("TRANSACTION") || At("WORK")) _i++;
                    SkipName();
                    return new Stmt { Kind = tok.U };
                case "IF":
                // A WHILE body here cannot use BREAK or CONTINUE, because neither word is a known
                // statement and both give error 102; SQL Server supports both inside WHILE.
                case "WHILE":
                    {
                        _i++;
                        var s = new Stmt { Kind = tok.U, Condition = Expression(false) };
                        s.Body = new List<Stmt> { Statement() };
                        if (tok.U == "IF" && At("ELSE")) { _i++; s.Else = Statement(); }
                        return s;
                    }
                case "DECLARE":
                    {
                        _i++;
                        var s = new Stmt { Kind = "DECLARE", Declarations = new List<(string, string, List<Tok>)>() };
                        while (true)
                        {
                            var name = Cur.T; _i++;
                            if (At("AS")) _i++;
                            var type = TypeName();
                            List<Tok> init = null;
                            if (At("=")) { _i++; init = Expression(true); }
                            s.Declarations.Add((name, type, init));
                            if (At(",")) { _i++; continue; }
                            break;
                        }
                        return s;
                    }
                case "SET":
                    {
                        _i++;
                        if (More && Cur.K == TK.Var)
                        {
                            var name = Cur.T; _i++;
                            if (!At("=")) throw new SqlError(102, "Incorrect syntax near '" + name + "'.");
                            _i++;
                            return new Stmt { Kind = "SETVAR", Name = name, Tokens = Expression(false) };
                        }
                        var option = new Stmt { Kind = "SETOPTION" };
                        while (More && !IsStatementStart(Cur) && !At(";")) option.Tokens.Add(_t[_i++]);
                        return option;
                    }
                case "RETURN":
                    _i++;
                    return new Stmt { Kind = "RETURN", Tokens = Expression(false) };
                case "PRINT":
                    _i++;
                    // PRINT only consumes its expression here, so nothing is evaluated or sent;
                    // SQL Server evaluates it and returns the text to the client as an
                    // informational message.
                    Expression(false);
                    return null;
                case "USE":
                    _i++;
                    return new Stmt { Kind = "USE", Name = _t[_i++].Name };
                case "EXEC":
                case "EXECUTE":
                    return Exec();
                case "CREATE":
                    return Create();
                case "SELECT":
                case "INSERT":
                case "UPDATE":
                case "DELETE":
                case "DROP":
                case "TRUNCATE":
                    return Dml(tok.U);
                default:
                    throw new SqlError(102, "Incorrect syntax near '" + tok.T + "'.");
            }
        }

        private void SkipName()
        {
            if (More && (Cur.K == TK.Ident || (Cur.K == TK.Word && !IsStatementStart(Cur)))) _i++;
        }

        private string TypeName()
        {
            var sb = new StringBuilder(_t[_i++].Name);
            if (At("("))
            {
                while (More && !At(")")) sb.Append(_t[_i++].T);
                sb.Append(')');
                _i++;
            }
            return sb.ToString();
        }

        private static bool IsStatementStart(Tok tok) => tok.K == TK.Word && StatementWords.Contains(tok.T);

        /// <summary>An expression: tokens up to the next statement (or, with stopAtComma, the next top-level comma).</summary>
        private List<Tok> Expression(bool stopAtComma)
        {
            var list = new List<Tok>();
            int depth = 0, caseDepth = 0;
            while (More)
            {
                var tok = Cur;
                if (depth == 0)
                {
                    if (tok.Is(";") || (stopAtComma && tok.Is(",")) || tok.Is(")")) break;
                    if (tok.Is("CASE")) caseDepth++;
                    else if (tok.Is("END") && caseDepth > 0) caseDepth--;
                    else if (caseDepth == 0 && IsStatementStart(tok)) break;
                }
                if (tok.Is("(")) depth++;
                if (tok.Is(")")) depth--;
                list.Add(tok);
                _i++;
            }
            return list;
        }

        private Stmt Dml(string kind)
        {
            var s = new Stmt { Kind = kind };
            s.Tokens.Add(_t[_i++]);
            int depth = 0, caseDepth = 0;
            bool setSeen = false, insertBody = false;
            Tok previous = null;
            while (More)
            {
                var tok = Cur;
                if (depth == 0)
                {
                    if (tok.Is(";")) { _i++; break; }
                    if (tok.Is("CASE")) caseDepth++;
                    else if (tok.Is("END") && caseDepth > 0) caseDepth--;
                    else if (caseDepth == 0 && IsStatementStart(tok))
                    {
                        bool part = false;
                        if (tok.Is("SELECT") && previous != null && (previous.Is("UNION") || previous.Is("ALL") || previous.Is("EXCEPT") || previous.Is("INTERSECT"))) part = true;
                        else if (tok.Is("SELECT") && kind == "INSERT" && !insertBody) { part = true; insertBody = true; }
                        else if (tok.Is("SET") && kind == "UPDATE" && !setSeen) { part = true; setSeen = true; }
                        if (!part) break;
                    }
                    if (tok.Is("VALUES")) insertBody = true;
                }
                if (tok.Is("(")) depth++;
                if (tok.Is(")")) depth--;
                s.Tokens.Add(tok);
                previous = tok;
                _i++;
            }
            return s;
        }

        private Stmt Exec()
        {
            _i++;
            var s = new Stmt { Kind = "EXEC", Args = new List<(string, List<Tok>, bool)>() };
            if (More && Cur.K == TK.Var && _i + 1 < _t.Count && _t[_i + 1].Is("=")) { s.Condition = new List<Tok> { Cur }; _i += 2; }
            var name = new StringBuilder();
            while (More && (Cur.K == TK.Word || Cur.K == TK.Ident || Cur.Is(".")) && !(Cur.K == TK.Word && IsStatementStart(Cur) && name.Length > 0))
            {
                name.Append(Cur.Is(".") ? "." : Cur.Name);
                _i++;
                if (More && Cur.K != TK.Sym && !_t[_i - 1].Is(".") && !Cur.Is(".")) break;
            }
            s.Name = name.ToString();
            while (More && !At(";") && !IsStatementStart(Cur))
            {
                string paramName = null;
                if (Cur.K == TK.Var && _i + 1 < _t.Count && _t[_i + 1].Is("=")) { paramName = Cur.T; _i += 2; }
                var value = new List<Tok>();
                int depth = 0;
                while (More && !(depth == 0 && (At(",") || At(";") || At("OUTPUT") || At("OUT") || IsStatementStart(Cur))))
                {
                    if (At("(")) depth++;
                    if (At(")")) depth--;
                    value.Add(_t[_i++]);
                }
                bool output = false;
                if (At("OUTPUT") || At("OUT")) { output = true; _i++; }
                s.Args.Add((paramName, value, output));
                if (At(",")) _i++; else break;
            }
            return s;
        }

        private Stmt Create()
        {
            _i++;
            if (At("PROC") || At("PROCEDURE"))
            {
                _i++;
                var s = new Stmt { Kind = "CREATEPROC", Name = LastPart(), Declarations = new List<(string, string, List<Tok>)>() };
                bool parens = At("(");
                if (parens) _i++;
                var outputs = new List<Tok>();
                while (More && Cur.K == TK.Var)
                {
                    var name = Cur.Original; _i++;
                    if (At("AS")) _i++;
                    var type = TypeName();
                    List<Tok> init = null;
                    if (At("=")) { _i++; init = new List<Tok> { _t[_i++] }; if (init[0].Is("-")) init.Add(_t[_i++]); }
                    if (At("OUTPUT") || At("OUT")) { _i++; outputs.Add(new Tok { K = TK.Var, T = name.ToLowerInvariant() }); }
                    s.Declarations.Add((name, type, init));
                    if (At(",")) _i++;
                }
                if (parens && At(")")) _i++;
                if (!At("AS")) throw new SqlError(102, "Incorrect syntax near the procedure header of " + s.Name + ".");
                _i++;
                s.Tokens = outputs;
                s.Body = new Parser(_t.GetRange(_i, _t.Count - _i)).All();
                _i = _t.Count;
                return s;
            }
            if (At("TABLE"))
            {
                _i++;
                var s = new Stmt { Kind = "CREATETABLE", Name = LastPart() };
                int depth = 0;
                while (More)
                {
                    if (At("(")) depth++;
                    if (At(")")) depth--;
                    s.Tokens.Add(_t[_i++]);
                    if (depth == 0) break;
                }
                return s;
            }
            // CREATE of anything other than a procedure or a table creates nothing here and skips
            // the rest of the batch; SQL Server would create the view, index, function or other
            // object.
            _i = _t.Count;
            return null;
        }

        private string LastPart()
        {
            string last = _t[_i++].Name;
            while (At(".")) { _i++; last = _t[_i++].Name; }
            return last;
        }
    }
}

#endregion

/// <summary>One client session: its SQLite connection, transaction, options and last identity.</summary>
public class Session : IDisposable
{
    private readonly Database _database;
    private readonly SqliteConnection _connection;
    private SqliteTransaction _transaction;
    private long _transactionId;
    private bool _browse;
    private bool _noCount;
    private object _identity = DBNull.Value;
    private long _rowCount;

    public string CurrentDatabase = "FMStocks";

    private class Variable
    {
        public TdsType Type;
        public object Value = DBNull.Value;
    }

    private class Context
    {
        public Dictionary<string, Variable> Vars = new Dictionary<string, Variable>();
        public TokenWriter W;
        public byte DoneToken = TokenWriter.DoneToken;
        public int? ReturnValue;
        public bool Returned;
    }

    public Session(Database database)
    {
        _database = database;
        _connection = database.Open();
    }

    public void Dispose()
    {
        _transaction?.Dispose();
        _connection.Dispose();
    }

    public void Reset()
    {
        _browse = false;
        _noCount = false;
        if (_transaction != null) RollbackTransaction();
    }

    #region Transactions

    private byte[] Descriptor() => BitConverter.GetBytes(_transactionId);

    public byte[] BeginTransaction()
    {
        if (_transaction == null)
        {
            _transaction = _connection.BeginTransaction();
            _transactionId++;
        }
        return Descriptor();
    }

    public byte[] CommitTransaction()
    {
        if (_transaction == null) throw new SqlError(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
        _transaction.Commit();
        _transaction = null;
        return Descriptor();
    }

    public byte[] RollbackTransaction()
    {
        if (_transaction == null) throw new SqlError(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
        _transaction.Rollback();
        _transaction = null;
        return Descriptor();
    }

    #endregion

    #region Entry points

    public void RunScript(string sql)
    {
        var context = new Context { W = new TokenWriter() };
        foreach (var statement in Sql.Parse(Sql.Tokenize(sql)))
        {
            if (statement.Kind == "CREATEPROC") { DefineProcedure(statement); continue; }
            Execute(statement, context);
        }
    }

    public void RunBatch(string sql, TokenWriter w)
    {
        var context = new Context { W = w };
        try
        {
            foreach (var statement in Sql.Parse(Sql.Tokenize(sql)))
            {
                Execute(statement, context);
                if (context.Returned) break;
            }
            w.Done(0, 0, null, TokenWriter.DoneToken);
        }
        catch (Exception ex) when (ex is SqlError || ex is SqliteException || ex is FormatException || ex is InvalidCastException)
        {
            w.Error(ToSqlError(ex));
            w.Done(0x0002, 0, null, TokenWriter.DoneToken);
        }
    }

    public void RunProcedure(string name, List<RpcParameter> parameters, TokenWriter w)
    {
        var context = new Context { W = w, DoneToken = TokenWriter.DoneInProcToken };
        var shortName = name.Split('.').Last().Trim('[', ']');
        try
        {
            var outputs = new List<(int Ordinal, RpcParameter Parameter, string Variable)>();
            if (shortName.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                var statement = (string)parameters[0].Value;
                var declared = new Dictionary<string, (TdsType Type, bool Output)>();
                int first = 1;
                if (parameters.Count > 1 && (parameters[1].Name == "@params" || parameters[1].Name == ""))
                {
                    foreach (var d in SplitDeclarations(parameters[1].Value as string ?? "")) declared[d.Name] = (TdsType.Parse(d.Type), d.Output);
                    first = 2;
                }
                for (int i = first; i < parameters.Count; i++)
                {
                    var p = parameters[i];
                    var varName = p.Name.ToLowerInvariant();
                    var type = declared.TryGetValue(varName, out var d) ? d.Type : p.Type;
                    context.Vars[varName] = new Variable { Type = type, Value = type.Convert(p.Value) };
                    if (p.Output) outputs.Add((i, p, varName));
                }
                foreach (var s in Sql.Parse(Sql.Tokenize(statement)))
                {
                    Execute(s, context);
                    if (context.Returned) break;
                }
            }
            else if (shortName.StartsWith("sp_procedure_params", StringComparison.OrdinalIgnoreCase))
            {
                ProcedureParameters(parameters, context);
            }
            else
            {
                if (!_database.Procs.TryGetValue(shortName, out var proc)) throw new SqlError(2812, "Could not find stored procedure '" + shortName + "'.");
                BindParameters(proc, parameters.Select(p => (p.Name, (object)p.Value, p.Output)).ToList(), context, out var bound);
                for (int i = 0; i < parameters.Count; i++)
                    if (parameters[i].Output) outputs.Add((i, parameters[i], bound[i]));
                RunBody(proc.Body, context);
            }
            w.ReturnStatus(context.ReturnValue ?? 0);
            foreach (var o in outputs) w.ReturnValue(o.Ordinal, o.Parameter.Name, o.Parameter.Type, context.Vars[o.Variable].Value);
            w.Done(0, 0, null, TokenWriter.DoneProcToken);
        }
        catch (Exception ex) when (ex is SqlError || ex is SqliteException || ex is FormatException || ex is InvalidCastException)
        {
            w.Error(ToSqlError(ex));
            w.Done(0x0002, 0, null, TokenWriter.DoneProcToken);
        }
    }

    private static SqlError ToSqlError(Exception ex)
    {
        if (ex is SqlError error) return error;
        if (ex is SqliteException sqlite)
        {
            var check = Regex.Match(sqlite.Message, "CHECK constraint failed: (\\w+)");
            if (check.Success) return new SqlError(245, "Conversion failed when converting the value to data type " + check.Groups[1].Value + ".");
            // Every other SQLite constraint failure, NOT NULL and foreign key included, becomes
            // 2627 here. SQL Server uses 2627 only for primary key and unique violations, 515 for
            // a NULL in a NOT NULL column and 547 for foreign key and check conflicts.
            if (sqlite.SqliteErrorCode == 19) return new SqlError(2627, "Violation of constraint: " + sqlite.Message.Replace("SQLite Error 19: ", ""));
            return new SqlError(102, sqlite.Message.Replace("SQLite Error 1: ", ""));
        }
        return new SqlError(245, "Conversion failed: " + ex.Message);
    }

    #endregion

    #region Procedures

    private void DefineProcedure(Stmt statement)
    {
        var proc = new ProcDef { Name = statement.Name, Body = statement.Body };
        foreach (var (name, type, init) in statement.Declarations)
            proc.Params.Add(new ParamDef { Name = name.ToLowerInvariant(), Display = name, Type = TdsType.Parse(type), Default = init, Output = statement.Tokens.Any(t => t.T == name.ToLowerInvariant()) });
        _database.Procs[proc.Name] = proc;
    }

    /// <summary>Gives the procedure's parameters their values, by name or by position; returns each argument's variable.</summary>
    private void BindParameters(ProcDef proc, List<(string Name, object Value, bool Output)> args, Context context, out List<string> bound)
    {
        bound = new List<string>();
        var supplied = new Dictionary<string, object>();
        for (int i = 0; i < args.Count; i++)
        {
            var name = string.IsNullOrEmpty(args[i].Name) ? (i < proc.Params.Count ? proc.Params[i].Name : null) : args[i].Name.ToLowerInvariant();
            if (name == null || proc.Params.All(p => p.Name != name))
                throw new SqlError(8145, (name ?? "Argument " + (i + 1)) + " is not a parameter for procedure " + proc.Name + ".");
            supplied[name] = args[i].Value;
            bound.Add(name);
        }
        foreach (var p in proc.Params)
        {
            object value;
            if (!supplied.TryGetValue(p.Name, out value))
            {
                if (p.Default == null && !p.Output)
                    throw new SqlError(201, "Procedure or function '" + proc.Name + "' expects parameter '" + p.Name + "', which was not supplied.");
                value = p.Default == null ? DBNull.Value : Evaluate(p.Default, context);
            }
            context.Vars[p.Name] = new Variable { Type = p.Type, Value = p.Type.Convert(value) };
        }
    }

    /// <summary>The answer to the procedure-parameter query behind SqlCommandBuilder.DeriveParameters.</summary>
    private void ProcedureParameters(List<RpcParameter> parameters, Context context)
    {
        var name = (parameters.FirstOrDefault(p => p.Name == "@procedure_name")?.Value as string ?? "").Trim('[', ']');
        var result = new ResultSet();
        void Column(string columnName, TdsType type) => result.Columns.Add(new ResultColumn { Name = columnName, Type = type });
        Column("PARAMETER_NAME", TdsType.Parse("nvarchar(128)"));
        Column("PARAMETER_TYPE", TdsType.SmallInt);
        Column("MANAGED_DATA_TYPE", TdsType.SmallInt);
        Column("CHARACTER_MAXIMUM_LENGTH", TdsType.Int);
        Column("NUMERIC_PRECISION", TdsType.SmallInt);
        Column("NUMERIC_SCALE", TdsType.SmallInt);
        foreach (var c in new[] { "TYPE_CATALOG_NAME", "TYPE_SCHEMA_NAME", "TYPE_NAME", "XML_CATALOGNAME", "XML_SCHEMANAME", "XML_SCHEMACOLLECTIONNAME" })
            Column(c, TdsType.Parse("nvarchar(128)"));
        Column("SS_DATETIME_PRECISION", TdsType.Int);

        if (_database.Procs.TryGetValue(name, out var proc))
        {
            result.Rows.Add(new object[] { "@RETURN_VALUE", 4, TdsType.Int.ManagedType, DBNull.Value, 10, 0, DBNull.Value, DBNull.Value, "int", DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value });
            foreach (var p in proc.Params)
            {
                object length = p.Type.IsString ? p.Type.Length / (p.Type.IsUnicode ? 2 : 1) : p.Type.Code == 0xA5 ? p.Type.Length : DBNull.Value;
                result.Rows.Add(new object[] { p.Display, p.Output ? 2 : 1, p.Type.ManagedType, length, p.Type.Precision, p.Type.Scale, DBNull.Value, DBNull.Value, p.Type.Name, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value });
            }
        }
        context.W.Result(result, false, CurrentDatabase);
        context.W.Done(0x0001, 0xC1, result.Rows.Count, context.DoneToken);
    }

    private static List<(string Name, string Type, bool Output)> SplitDeclarations(string text)
    {
        var list = new List<(string, string, bool)>();
        foreach (Match m in Regex.Matches(text, @"(@\w+)\s+(\w+(?:\s*\([^)]*\))?)(\s+(?:output|out)\b)?", RegexOptions.IgnoreCase))
            list.Add((m.Groups[1].Value.ToLowerInvariant(), m.Groups[2].Value, m.Groups[3].Success));
        return list;
    }

    #endregion

    #region Statements

    private void RunBody(List<Stmt> body, Context context)
    {
        foreach (var statement in body)
        {
            Execute(statement, context);
            if (context.Returned) return;
        }
    }

    private void Execute(Stmt s, Context context)
    {
        switch (s.Kind)
        {
            case "BLOCK":
                RunBody(s.Body, context);
                break;
            case "IF":
                if (Condition(s.Condition, context)) Execute(s.Body[0], context);
                else if (s.Else != null) Execute(s.Else, context);
                break;
            case "WHILE":
                while (!context.Returned && Condition(s.Condition, context)) Execute(s.Body[0], context);
                break;
            case "DECLARE":
                foreach (var (name, type, init) in s.Declarations)
                {
                    var variable = new Variable { Type = TdsType.Parse(type) };
                    context.Vars[name] = variable;
                    if (init != null) variable.Value = variable.Type.Convert(Evaluate(init, context));
                }
                break;
            case "SETVAR":
                // A SET assignment leaves @@ROWCOUNT unchanged here, whereas in SQL Server a
                // simple SET @var assignment sets @@ROWCOUNT to 1.
                Assign(context, s.Name, Evaluate(s.Tokens, context));
                break;
            case "SETOPTION":
                SetOption(s.Tokens);
                break;
            case "RETURN":
                if (s.Tokens.Count > 0) context.ReturnValue = Convert.ToInt32(Evaluate(s.Tokens, context));
                context.Returned = true;
                break;
            case "USE":
                // Any database name is accepted here and simply recorded; SQL Server fails with an
                // error when the named database does not exist.
                CurrentDatabase = s.Name;
                context.W.EnvChangeString(1, s.Name, CurrentDatabase);
                break;
            case "BEGINTRAN":
                context.W.EnvChangeBytes(8, BeginTransaction(), Array.Empty<byte>());
                break;
            case "COMMIT":
                context.W.EnvChangeBytes(9, Array.Empty<byte>(), CommitTransaction());
                break;
            case "ROLLBACK":
                context.W.EnvChangeBytes(10, Array.Empty<byte>(), RollbackTransaction());
                break;
            case "EXEC":
                ExecuteProcedure(s, context);
                break;
            case "CREATETABLE":
                CreateTable(s);
                break;
            case "SELECT":
                Select(s.Tokens, context);
                break;
            default:
                Modify(s, context);
                break;
        }
    }

    /// <summary>
    /// Only NOCOUNT and NO_BROWSETABLE have an effect here, and ON is read from the last token
    /// alone. Every other SET option, such as XACT_ABORT or the ANSI settings, is accepted and
    /// ignored, while SQL Server applies it.
    /// </summary>
    private void SetOption(List<Tok> tokens)
    {
        if (tokens.Count < 2) return;
        bool on = tokens[^1].Is("ON");
        if (tokens[0].Is("NO_BROWSETABLE")) _browse = on;
        else if (tokens[0].Is("NOCOUNT")) _noCount = on;
    }

    private void Assign(Context context, string name, object value)
    {
        if (!context.Vars.TryGetValue(name, out var variable)) throw new SqlError(137, "Must declare the scalar variable \"" + name + "\".");
        variable.Value = variable.Type.Convert(value);
    }

    private void ExecuteProcedure(Stmt s, Context context)
    {
        var name = s.Name.Split('.').Last();
        if (!_database.Procs.TryGetValue(name, out var proc)) throw new SqlError(2812, "Could not find stored procedure '" + name + "'.");
        var args = s.Args.Select(a => (a.Name, a.Output && a.Value.Count == 1 && a.Value[0].K == TK.Var ? context.Vars[a.Value[0].T].Value : Evaluate(a.Value, context), a.Output)).ToList();
        var inner = new Context { W = context.W, DoneToken = TokenWriter.DoneInProcToken };
        BindParameters(proc, args, inner, out var bound);
        RunBody(proc.Body, inner);
        for (int i = 0; i < s.Args.Count; i++)
            if (s.Args[i].Output && s.Args[i].Value.Count == 1 && s.Args[i].Value[0].K == TK.Var)
                Assign(context, s.Args[i].Value[0].T, inner.Vars[bound[i]].Value);
        if (s.Condition != null) Assign(context, s.Condition[0].T, inner.ReturnValue ?? 0);
    }

    private bool Condition(List<Tok> condition, Context context)
    {
        var tokens = new List<Tok> { new Tok { K = TK.Word, T = "CASE" }, new Tok { K = TK.Word, T = "WHEN" } };
        tokens.AddRange(condition);
        tokens.AddRange(Sql.Tokenize("THEN 1 ELSE 0 END"));
        return Convert.ToInt64(Evaluate(tokens, context)) == 1;
    }

    private object Evaluate(List<Tok> expression, Context context)
    {
        if (expression.Count == 0) return DBNull.Value;
        using var command = Command(new List<Tok> { new Tok { K = TK.Word, T = "SELECT" } }.Concat(expression).ToList(), context);
        var value = command.ExecuteScalar();
        return value ?? DBNull.Value;
    }

    private void Modify(Stmt s, Context context)
    {
        using var command = Command(s.Tokens, context);
        int count = command.ExecuteNonQuery();
        _rowCount = count;
        if (s.Kind == "INSERT")
        {
            var table = TableAfter(s.Tokens, 1);
            if (table != null && table.Columns.Any(c => c.Identity))
            {
                using var identity = _connection.CreateCommand();
                identity.Transaction = _transaction;
                identity.CommandText = "SELECT last_insert_rowid()";
                _identity = identity.ExecuteScalar();
            }
        }
        ushort cmd = s.Kind switch { "INSERT" => 0xC3, "UPDATE" => 0xC5, "DELETE" => 0xC4, _ => 0 };
        if (cmd != 0) context.W.Done(0x0001, cmd, _noCount ? null : count, context.DoneToken);
    }

    private TableDef TableAfter(List<Tok> tokens, int start)
    {
        int i = start;
        if (i < tokens.Count && (tokens[i].Is("INTO") || tokens[i].Is("FROM"))) i++;
        string name = null;
        while (i < tokens.Count && (tokens[i].K == TK.Word || tokens[i].K == TK.Ident))
        {
            name = tokens[i].Name;
            if (i + 1 < tokens.Count && tokens[i + 1].Is(".")) i += 2; else break;
        }
        return name != null && _database.Tables.TryGetValue(name, out var table) ? table : null;
    }

    private void Select(List<Tok> tokens, Context context)
    {
        // SELECT @a = expr, @b = expr ... assigns the values of the last row.
        if (tokens.Count > 2 && tokens[1].K == TK.Var && tokens[2].Is("="))
        {
            var names = new List<string>();
            var stripped = new List<Tok> { tokens[0] };
            int depth = 0;
            bool itemStart = true;
            for (int i = 1; i < tokens.Count; i++)
            {
                var tok = tokens[i];
                if (depth == 0 && itemStart && tok.K == TK.Var && i + 1 < tokens.Count && tokens[i + 1].Is("="))
                {
                    names.Add(tok.T);
                    i++;
                    itemStart = false;
                    continue;
                }
                if (tok.Is("(")) depth++;
                if (tok.Is(")")) depth--;
                itemStart = depth == 0 && tok.Is(",");
                stripped.Add(tok);
            }
            using var command = Command(stripped, context);
            using var reader = command.ExecuteReader();
            long rows = 0;
            while (reader.Read())
            {
                rows++;
                for (int i = 0; i < names.Count; i++) Assign(context, names[i], reader.GetValue(i));
            }
            _rowCount = rows;
            return;
        }

        var result = IsSysColumnsQuery(tokens) ? SysColumns(tokens, context) : Query(tokens, context);
        _rowCount = result.Rows.Count;
        context.W.Result(result, _browse, CurrentDatabase);
        context.W.Done(0x0001, 0xC1, _noCount ? null : result.Rows.Count, context.DoneToken);
    }

    private ResultSet Query(List<Tok> tokens, Context context)
    {
        using var command = Command(tokens, context);
        using var reader = command.ExecuteReader();
        var result = new ResultSet();
        var schema = reader.GetSchemaTable();
        for (int i = 0; i < reader.FieldCount; i++)
        {
            var column = new ResultColumn { Name = reader.GetName(i) };
            var tableName = schema.Rows[i]["BaseTableName"] as string;
            var columnName = schema.Rows[i]["BaseColumnName"] as string;
            if (!string.IsNullOrEmpty(tableName) && _database.Tables.TryGetValue(tableName, out var table) && table.Column(columnName) is ColumnDef def)
            {
                column.Type = def.Type;
                column.Nullable = def.Nullable;
                column.Identity = def.Identity;
                column.Updatable = !def.Identity;
                column.Key = def.Key;
                column.BaseName = def.Name;
                int index = result.Tables.IndexOf(table.Name);
                if (index < 0) { result.Tables.Add(table.Name); index = result.Tables.Count - 1; }
                column.Table = index + 1;
            }
            result.Columns.Add(column);
        }
        while (reader.Read())
        {
            var row = new object[reader.FieldCount];
            reader.GetValues(row);
            result.Rows.Add(row);
        }
        for (int i = 0; i < result.Columns.Count; i++)
        {
            if (result.Columns[i].Type != null) continue;
            var sample = result.Rows.Select(r => r[i]).FirstOrDefault(v => !(v is DBNull));
            result.Columns[i].Type = sample == null ? TdsType.Int : TdsType.Infer(sample);
        }
        return result;
    }

    private static bool IsSysColumnsQuery(List<Tok> tokens)
    {
        for (int i = 0; i + 2 < tokens.Count; i++)
            if (tokens[i].Is("sys") && tokens[i + 1].Is(".") && tokens[i + 2].Is("columns")) return true;
        return false;
    }

    /// <summary>The answer to a query on sys.columns: the columns of the table named by object_id(...) in its
    /// WHERE (of every table without one), with the values its select list names.</summary>
    private ResultSet SysColumns(List<Tok> tokens, Context context)
    {
        var known = new Dictionary<string, (TdsType Type, Func<ColumnDef, int, object> Value)>(StringComparer.OrdinalIgnoreCase)
        {
            ["name"] = (TdsType.Parse("nvarchar(128)"), (c, i) => c.Name),
            ["column_id"] = (TdsType.Int, (c, i) => i + 1),
            ["is_nullable"] = (TdsType.Parse("bit"), (c, i) => c.Nullable),
            ["is_identity"] = (TdsType.Parse("bit"), (c, i) => c.Identity),
            ["object_definition(default_object_id)"] = (TdsType.Parse("nvarchar(4000)"), (c, i) => (object)c.Default ?? DBNull.Value)
        };
        var tables = _database.Tables.Values.ToList();
        int where = tokens.FindIndex(t => t.Is("WHERE"));
        int call = Enumerable.Range(0, tokens.Count - 1).FirstOrDefault(i => where >= 0 && i > where && tokens[i].Is("object_id") && tokens[i + 1].Is("("), -1);
        if (call >= 0)
        {
            var name = (Evaluate(tokens.Skip(call + 2).TakeWhile(t => !t.Is(")")).ToList(), context) as string ?? "").Split('.').Last().Trim('[', ']');
            tables = tables.Where(t => t.Name.Equals(name, StringComparison.OrdinalIgnoreCase)).ToList();
        }
        var result = new ResultSet();
        var values = new List<Func<ColumnDef, int, object>>();
        foreach (var item in Split(tokens.GetRange(1, tokens.FindIndex(t => t.Is("FROM")) - 1)))
        {
            int n = item.Count > 1 && item[1].Is("(") ? item.FindIndex(t => t.Is(")")) + 1 : 1;
            var expression = string.Join("", item.Take(n).Select(t => t.T));
            if (!known.TryGetValue(expression, out var column)) throw new SqlError(207, "Invalid column name '" + expression + "'.");
            var alias = item.Skip(n).Where(t => !t.Is("AS")).Select(t => t.Name).FirstOrDefault() ?? (n == 1 ? item[0].Name : "");
            result.Columns.Add(new ResultColumn { Name = alias, Type = column.Type });
            values.Add(column.Value);
        }
        foreach (var table in tables)
            for (int i = 0; i < table.Columns.Count; i++) result.Rows.Add(values.Select(v => v(table.Columns[i], i)).ToArray());
        return result;
    }

    /// <summary>The items of a list, split at its top-level commas.</summary>
    private static List<List<Tok>> Split(List<Tok> tokens)
    {
        var items = new List<List<Tok>> { new List<Tok>() };
        int depth = 0;
        foreach (var tok in tokens)
        {
            if (tok.Is("(")) depth++;
            if (tok.Is(")")) depth--;
            if (depth == 0 && tok.Is(",")) items.Add(new List<Tok>());
            else items[^1].Add(tok);
        }
        return items;
    }

    #endregion

    #region Translation to SQLite

    private SqliteCommand Command(List<Tok> tokens, Context context)
    {
        var command = _connection.CreateCommand();
        command.Transaction = _transaction;
        var used = new HashSet<string>();
        command.CommandText = Translate(tokens, used);
        foreach (var name in used)
        {
            object value;
            if (name == "@__identity") value = _identity;
            else if (name == "@__rowcount") value = _rowCount;
            else if (name == "@__trancount") value = _transaction == null ? 0 : 1;
            else if (context.Vars.TryGetValue(name, out var variable)) value = variable.Value;
            else throw new SqlError(137, "Must declare the scalar variable \"" + name + "\".");
            command.Parameters.AddWithValue(name, ToSqlite(value));
        }
        return command;
    }

    /// <summary>
    /// decimal values reach SQLite as double here, so they can lose digits, whereas SQL Server
    /// stores and computes decimal exactly.
    /// </summary>
    private static object ToSqlite(object value) => value switch
    {
        null => DBNull.Value,
        decimal d => (double)d,
        float f => (double)f,
        DateTime dt => dt.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture),
        bool b => b ? 1L : 0L,
        int i => (long)i,
        short s => (long)s,
        byte b => (long)b,
        Guid g => g.ToString(),
        _ => value
    };

    /// <summary>Writes T-SQL tokens as SQLite: names without catalog and schema, TOP as LIMIT,
    /// T-SQL functions and global variables as their SQLite forms, + on strings as ||.</summary>
    public static string Translate(List<Tok> tokens, HashSet<string> used)
    {
        var sb = new StringBuilder();
        string limit = null;
        for (int i = 0; i < tokens.Count; i++)
        {
            var tok = tokens[i];
            string text = tok.T;
            bool Call(int at) => at + 2 < tokens.Count && tokens[at + 1].Is("(") && tokens[at + 2].Is(")");
            if (tok.K == TK.Var)
            {
                switch (tok.T)
                {
                    case "@@identity": text = "@__identity"; break;
                    case "@@rowcount": text = "@__rowcount"; break;
                    case "@@trancount": text = "@__trancount"; break;
                    // @@ERROR and @@SPID are always 0 here. In SQL Server @@ERROR holds the error
                    // number of the last statement and @@SPID the id of the current session.
                    case "@@error": case "@@spid": text = "0"; break;
                    case "@@version": text = "'SQL Server stand-in'"; break;
                }
                if (text.StartsWith("@") && !text.StartsWith("@@")) used.Add(text);
            }
            else if (tok.K == TK.Word && tok.Is("TOP") && i > 0 && (tokens[i - 1].Is("SELECT") || tokens[i - 1].Is("DISTINCT")))
            {
                if (tokens[i + 1].Is("(")) { limit = tokens[i + 2].T; i += 3; } else { limit = tokens[i + 1].T; i += 1; }
                continue;
            }
            else if (tok.K == TK.Word && (tok.Is("SCOPE_IDENTITY") || tok.Is("IDENT_CURRENT")) && i + 1 < tokens.Count && tokens[i + 1].Is("("))
            {
                while (!tokens[i].Is(")")) i++;
                text = "@__identity";
                used.Add(text);
            }
            else if (tok.K == TK.Word && (tok.Is("GETDATE") || tok.Is("GETUTCDATE")) && Call(i))
            {
                i += 2;
                text = "strftime('%Y-%m-%d %H:%M:%f','now','localtime')";
            }
            else if (tok.K == TK.Word && tok.Is("INSERT") && i + 1 < tokens.Count && !tokens[i + 1].Is("INTO")) text = "INSERT INTO";
            else if (tok.K == TK.Word && tok.Is("ISNULL")) text = "ifnull";
            else if (tok.K == TK.Word && tok.Is("LEN")) text = "length";
            else if ((tok.K == TK.Word || tok.K == TK.Ident) && i + 1 < tokens.Count && tokens[i + 1].Is("."))
            {
                var parts = new List<Tok> { tok };
                int j = i + 1;
                while (j < tokens.Count && tokens[j].Is("."))
                {
                    if (j + 1 < tokens.Count && tokens[j + 1].Is(".")) { parts.Add(null); j++; continue; }
                    if (j + 1 >= tokens.Count) break;
                    parts.Add(tokens[j + 1]);
                    j += 2;
                }
                int schemaIndex = parts.FindLastIndex(p => p == null || (p.Name.Equals("dbo", StringComparison.OrdinalIgnoreCase)));
                if (schemaIndex >= 0 && schemaIndex < parts.Count - 1)
                {
                    parts = parts.GetRange(schemaIndex + 1, parts.Count - schemaIndex - 1);
                    text = string.Join(".", parts.Select(p => p.T));
                    i = j - 1;
                }
            }
            else if (tok.Is("+") && ((i > 0 && tokens[i - 1].K == TK.Str) || (i + 1 < tokens.Count && tokens[i + 1].K == TK.Str))) text = "||";
            sb.Append(text).Append(' ');
        }
        if (limit != null) sb.Append("LIMIT ").Append(limit);
        return sb.ToString();
    }

    private void CreateTable(Stmt s)
    {
        var table = new TableDef { Name = s.Name };
        var items = Split(s.Tokens.Skip(1).Take(s.Tokens.Count - 2).ToList());

        var keys = new List<string>();
        var uniques = new List<string>();
        foreach (var item in items)
        {
            int i = 0;
            if (item[0].Is("CONSTRAINT")) i = 2;
            if (item[i].Is("PRIMARY") || item[i].Is("UNIQUE") || item[i].Is("FOREIGN") || item[i].Is("CHECK"))
            {
                var names = item.Skip(i).SkipWhile(t => !t.Is("(")).Skip(1).TakeWhile(t => !t.Is(")")).Where(t => !t.Is(",")).Select(t => t.Name).ToList();
                if (item[i].Is("PRIMARY")) keys.AddRange(names);
                else if (item[i].Is("UNIQUE")) uniques.Add(string.Join(", ", names.Select(n => "[" + n + "]")));
                continue;
            }
            var column = new ColumnDef { Name = item[0].Name };
            var type = new StringBuilder(item[1].Name);
            i = 2;
            if (i < item.Count && item[i].Is("("))
            {
                while (!item[i].Is(")")) type.Append(item[i++].T);
                type.Append(')');
                i++;
            }
            column.Type = TdsType.Parse(type.ToString());
            for (; i < item.Count; i++)
            {
                var tok = item[i];
                // The seed and increment in IDENTITY(seed, increment) are skipped. The column
                // becomes SQLite AUTOINCREMENT, which starts at 1 and steps by 1, unlike SQL
                // Server, which honours both values.
                if (tok.Is("IDENTITY")) { column.Identity = true; if (i + 1 < item.Count && item[i + 1].Is("(")) while (!item[i].Is(")")) i++; }
                else if (tok.Is("NOT")) { column.Nullable = false; i++; }
                else if (tok.Is("PRIMARY")) { keys.Add(column.Name); i++; }
                else if (tok.Is("UNIQUE")) uniques.Add("[" + column.Name + "]");
                else if (tok.Is("DEFAULT"))
                {
                    var expression = new List<Tok>();
                    int d = 0;
                    for (i++; i < item.Count; i++)
                    {
                        if (item[i].Is("(")) d++;
                        if (item[i].Is(")")) d--;
                        expression.Add(item[i]);
                        if (d == 0 && !(i + 1 < item.Count && item[i + 1].Is("("))) break;
                    }
                    column.Default = expression.Count > 0 ? string.Join("", expression.Select(t => t.T)) : null;
                }
            }
            table.Columns.Add(column);
        }
        foreach (var key in keys) table.Column(key).Key = true;
        if (keys.Count == 0) foreach (var c in table.Columns.Where(c => c.Identity)) c.Key = true;
        foreach (var c in table.Columns.Where(c => c.Key)) c.Nullable = false;

        var ddl = new StringBuilder("CREATE TABLE [" + table.Name + "] (");
        var identity = table.Columns.FirstOrDefault(c => c.Identity);
        ddl.Append(string.Join(", ", table.Columns.Select(c =>
        {
            var sb = new StringBuilder("[" + c.Name + "] ");
            if (c == identity) return sb.Append("INTEGER PRIMARY KEY AUTOINCREMENT").ToString();
            sb.Append(c.Type.Code switch { 0x26 or 0x68 => "INTEGER", 0x6D or 0x6E or 0x6A => "REAL", 0xA5 or 0xAD => "BLOB", _ => "TEXT" });
            if (!c.Nullable) sb.Append(" NOT NULL");
            if (c.Default != null) sb.Append(" DEFAULT (" + Translate(Sql.Tokenize(c.Default), new HashSet<string>()) + ")");
            // SQLite keeps text that does not convert to a number as text: refuse it, as SQL Server does (245).
            if (c.Type.Code is 0x26 or 0x6D or 0x6E or 0x6A) sb.Append(" CONSTRAINT [" + c.Type.Name + "] CHECK (typeof([" + c.Name + "]) NOT IN ('text', 'blob'))");
            if (c.Type.IsString) sb.Append(" COLLATE NOCASE");
            return sb.ToString();
        })));
        var primary = table.Columns.Where(c => c.Key && c != identity).ToList();
        if (primary.Count > 0 && identity == null) ddl.Append(", PRIMARY KEY (" + string.Join(", ", primary.Select(c => "[" + c.Name + "]")) + ")");
        foreach (var unique in uniques) ddl.Append(", UNIQUE (" + unique + ")");
        ddl.Append(')');

        using var command = _connection.CreateCommand();
        command.Transaction = _transaction;
        command.CommandText = ddl.ToString();
        command.ExecuteNonQuery();
        _database.Tables[table.Name] = table;
    }

    #endregion
}
