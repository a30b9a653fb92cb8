/*
 * Defines exceptions that carry an SQLite3.Result code along with the message. Their constructors
 * are protected, so instances come from the static New factories.
 * NotNullConstraintViolationException can also report which mapped columns of an object are
 * non-nullable but currently hold null.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using SQLite4Unity3d;
using SQLite;

namespace SQLite4Unity3d
{
	public class SQLiteException : Exception
	{
		public SQLite3.Result Result { get; private set; }

		protected SQLiteException (SQLite3.Result r,string message) : base (message)
		{
			Result = r;
		}
		
		public static SQLiteException New (SQLite3.Result r, string message)
		{
			return new SQLiteException (r, message);
		}
	}
	
	public class NotNullConstraintViolationException : SQLiteException
	{
		public IEnumerable<TableMapping.Column> Columns { get; protected set; }
		
		protected NotNullConstraintViolationException (SQLite3.Result r, string message)
			: this (r, message, null, null)
		{
		}
		
		protected NotNullConstraintViolationException (SQLite3.Result r, string message, TableMapping mapping, object obj)
			: base (r, message)
		{
			// Columns stays null unless both a mapping and an object are given, so callers of the
			// two-argument New must handle a null Columns.
			if (mapping != null && obj != null) {
				// The LINQ query is deferred: the column values are read each time Columns is
				// enumerated, not when the exception is built.
				this.Columns = from c in mapping.Columns
					where !c.IsNullable && c.GetValue(obj) == null
					select c;
			}
		}
		
		public static new NotNullConstraintViolationException New (SQLite3.Result r, string message)
		{
			return new NotNullConstraintViolationException (r, message);
		}
		
		public static NotNullConstraintViolationException New (SQLite3.Result r, string message, TableMapping mapping, object obj)
		{
			return new NotNullConstraintViolationException (r, message, mapping, obj);
		}
		
		/// <summary>
		/// Wraps an existing SQLiteException, keeping its Result and Message, and adds the column
		/// check for the given mapping and object.
		/// </summary>
		public static NotNullConstraintViolationException New (SQLiteException exception, TableMapping mapping, object obj)
		{
			return new NotNullConstraintViolationException (exception.Result, exception.Message, mapping, obj);
		}
	}
}
