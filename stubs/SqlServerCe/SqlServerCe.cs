/*
 * Stand-in for SQL Server Compact (System.Data.SqlServerCe), which this machine cannot have: only
 * the members that Passwords' DalContext calls, doing the work through SQLite (Mono.Data.Sqlite).
 * It keeps the provider behaviours DalContext relies on: "select @@IDENTITY" gives the last new key
 * as a decimal, a parameter also matches its name in another case, parameters are set by position,
 * and [Name] quoting (SQLite's own). SQLite here has no encryption, so the file's password is
 * checked by the stand-in: the file keeps the password's SHA-256 hash in table SqlCePassword, Open
 * refuses any other password, and Compact writes a copy that keeps the target's password.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
	/// <summary>
	/// A connection to one file, given as "Data Source=path; Password=secret".
	/// </summary>
	public class SqlCeConnection : IDisposable
	{
		internal readonly SqliteConnection Connection;
		readonly string password;

		public SqlCeConnection(string connectionString)
		{
			var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
			password = (string)builder["Password"];
			Connection = FileConnection(builder);
		}

		/// <summary>
		/// A connection to the file of the given connection string that fails if the file is missing.
		/// </summary>
		internal static SqliteConnection FileConnection(DbConnectionStringBuilder builder)
		{
			return new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = (string)builder["Data Source"], FailIfMissing = true }.ToString());
		}

		/// <summary>
		/// Fails on a missing file and on a password other than the file's own.
		/// </summary>
		public void Open()
		{
			Connection.Open();
			using (var command = new SqliteCommand("select Hash from SqlCePassword", Connection))
			{
				if (!Hash(password).Equals(command.ExecuteScalar()))
				{
					Connection.Close();
					throw new UnauthorizedAccessException("The password does not open this database.");
				}
			}
		}

		public IDbTransaction BeginTransaction()
		{
			return Connection.BeginTransaction();
		}

		public void Dispose()
		{
			Connection.Dispose();
		}

		internal static string Hash(string password)
		{
			using (var sha = SHA256.Create())
			{
				return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(password))).Replace("-", "").ToLowerInvariant();
			}
		}
	}

	public class SqlCeCommand : IDisposable
	{
		readonly SqliteCommand command;
		readonly bool identity;

		public SqlCeCommand(string commandText, SqlCeConnection connection)
		{
			identity = commandText.IndexOf("@@IDENTITY", StringComparison.OrdinalIgnoreCase) >= 0;
			command = new SqliteCommand(Regex.Replace(commandText, "@@IDENTITY", "last_insert_rowid()", RegexOptions.IgnoreCase), connection.Connection);
			Parameters = new SqlCeParameterCollection(command.Parameters);
		}

		public SqlCeParameterCollection Parameters
		{
			get;
			private set;
		}

		public void Prepare()
		{
			command.Prepare();
		}

		public int ExecuteNonQuery()
		{
			return command.ExecuteNonQuery();
		}

		/// <summary>
		/// A new key (@@IDENTITY) comes back as a decimal.
		/// </summary>
		public object ExecuteScalar()
		{
			object value = command.ExecuteScalar();
			return identity ? Convert.ToDecimal(value) : value;
		}

		public SqlCeDataReader ExecuteReader()
		{
			return new SqlCeDataReader(command.ExecuteReader());
		}

		public void Dispose()
		{
			command.Dispose();
		}
	}

	public class SqlCeParameterCollection
	{
		readonly SqliteParameterCollection parameters;

		internal SqlCeParameterCollection(SqliteParameterCollection parameters)
		{
			this.parameters = parameters;
		}

		public DbParameter this[int index]
		{
			get { return parameters[index]; }
		}

		public DbParameter AddWithValue(string parameterName, object value)
		{
			return parameters.AddWithValue(parameterName, value);
		}

		/// <summary>
		/// SQLite keeps each value in its own type, so the declared type is not needed.
		/// </summary>
		public DbParameter Add(string parameterName, SqlDbType type)
		{
			var parameter = new SqliteParameter(parameterName);
			parameters.Add(parameter);
			return parameter;
		}
	}

	public class SqlCeDataReader : IDisposable
	{
		readonly DbDataReader reader;

		internal SqlCeDataReader(DbDataReader reader)
		{
			this.reader = reader;
		}

		public bool Read()
		{
			return reader.Read();
		}

		public short GetInt16(int i)
		{
			return reader.GetInt16(i);
		}

		public int GetInt32(int i)
		{
			return reader.GetInt32(i);
		}

		public bool GetBoolean(int i)
		{
			return reader.GetBoolean(i);
		}

		public string GetString(int i)
		{
			return reader.GetString(i);
		}

		public void Dispose()
		{
			reader.Dispose();
		}
	}

	public class SqlCeEngine : IDisposable
	{
		readonly string connectionString;

		public SqlCeEngine(string connectionString)
		{
			this.connectionString = connectionString;
		}

		/// <summary>
		/// Writes a compacted copy of the database to the file of the target connection string,
		/// opened by the target's password only. The source opens with its own password first.
		/// </summary>
		public void Compact(string destinationConnectionString)
		{
			var target = new DbConnectionStringBuilder { ConnectionString = destinationConnectionString };
			using (var source = new SqlCeConnection(connectionString))
			{
				source.Open();
				using (var command = new SqliteCommand("vacuum into @file", source.Connection))
				{
					command.Parameters.AddWithValue("@file", target["Data Source"]);
					command.ExecuteNonQuery();
				}
			}
			using (var copy = SqlCeConnection.FileConnection(target))
			using (var command = new SqliteCommand("update SqlCePassword set Hash=@hash", copy))
			{
				copy.Open();
				command.Parameters.AddWithValue("@hash", SqlCeConnection.Hash((string)target["Password"]));
				command.ExecuteNonQuery();
			}
		}

		public void Dispose()
		{
		}
	}
}
