// Stand-in for the Access OLE DB provider (System.Data.OleDb), which Mono does not implement.
// It holds only the members that src/ calls and hands the Access SQL of src/, unchanged but for
// "Select top N" and @@IDENTITY, to SQLite through Mono.Data.Sqlite, on the file that "Data Source=" in the DSN names.
using System.Collections.Generic;
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb {

public class OleDbConnection
{
internal SqliteConnection sqlite;

public OleDbConnection(string connectionString){
DbConnectionStringBuilder builder=new DbConnectionStringBuilder();
builder.ConnectionString=connectionString;

// In WAL mode a reader left open does not lock out a later write, as under Access
sqlite=new SqliteConnection("Data Source="+builder["Data Source"]+";Journal Mode=Wal");
}

public void Open(){
sqlite.Open();
}

public void Close(){
sqlite.Close();
}
}

public class OleDbParameterCollection
{
internal List<object> values=new List<object>();

// OLE DB binds each '?' to the values in the order they were added, and ignores the name
public void AddWithValue(string name,object value){
values.Add(value);
}
}

public class OleDbCommand
{
static Regex top=new Regex(@"^\s*Select\s+top\s+(\d+)\s+(.*)$",RegexOptions.IgnoreCase|RegexOptions.Singleline);

string cmdString;
OleDbConnection connection;

public OleDbParameterCollection Parameters { get; } =new OleDbParameterCollection();

public OleDbCommand(string cmdString,OleDbConnection connection){
this.cmdString=cmdString;
this.connection=connection;
}

// Access's "Select top N ..." is SQLite's "Select ... LIMIT N", and its @@IDENTITY, the number that the
// connection's last insert gave, is SQLite's last_insert_rowid()
internal static SqliteCommand ToSqlite(string cmdString,OleDbConnection connection,List<object> values){
Match m=top.Match(cmdString);
if(m.Success)
	cmdString="Select "+m.Groups[2].Value+" LIMIT "+m.Groups[1].Value;
cmdString=cmdString.Replace("@@IDENTITY","last_insert_rowid()");

SqliteCommand command=new SqliteCommand(cmdString,connection.sqlite);
foreach(object value in values)
	command.Parameters.Add(new SqliteParameter { Value=value });
return command;
}

public OleDbDataReader ExecuteReader(){
return ExecuteReader(CommandBehavior.Default);
}

// Each SQLite command is disposed when it is done: while one is left, SQLite keeps the database open
// after the connection's Close, which the Access provider does not
public OleDbDataReader ExecuteReader(CommandBehavior behavior){
SqliteCommand command=ToSqlite(cmdString,connection,Parameters.values);
return new OleDbDataReader(command,command.ExecuteReader(behavior));
}

public int ExecuteNonQuery(){
using(SqliteCommand command=ToSqlite(cmdString,connection,Parameters.values))
	return command.ExecuteNonQuery();
}

public object ExecuteScalar(){
using(SqliteCommand command=ToSqlite(cmdString,connection,Parameters.values))
	return command.ExecuteScalar();
}
}

public class OleDbDataReader
{
SqliteCommand command;
SqliteDataReader reader;

internal OleDbDataReader(SqliteCommand command,SqliteDataReader reader){
this.command=command;
this.reader=reader;
}

public bool Read(){
return reader.Read();
}

public object this[string name]{
get { return reader[name]; }
}

public void Close(){
reader.Close();
command.Dispose();
}
}

public class OleDbDataAdapter
{
string cmdString;
OleDbConnection connection;

public OleDbDataAdapter(string cmdString,OleDbConnection connection){
this.cmdString=cmdString;
this.connection=connection;
}

public int Fill(DataSet dataSet,string srcTable){
using(SqliteCommand command=OleDbCommand.ToSqlite(cmdString,connection,new List<object>()))
	return new SqliteDataAdapter(command).Fill(dataSet,srcTable);
}
}
}
