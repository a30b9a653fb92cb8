/*
 * Builds a NotNullConstraintViolationException for a row mapped with two NOT NULL columns and
 * checks that it keeps the result code and lists only the null ones.
 */
using System.Linq;
using SQLite;
using NotNullConstraintViolationException = SQLite4Unity3d.NotNullConstraintViolationException;
using Xunit;

namespace Game.Tests
{
    public class SQLiteErrorTests
    {
        class Row
        {
            [PrimaryKey]
            public int Id { get; set; }
            [NotNull]
            public string Name { get; set; }
            [NotNull]
            public string Code { get; set; }
            public string Note { get; set; }
        }

        [Fact]
        public void NotNullViolationListsTheNullNonNullableColumns()
        {
            var mapping = new TableMapping(typeof(Row));
            // Name and Note are null, but Note has no NotNull attribute and Code is set, so only
            // Name is listed.
            var row = new Row { Id = 1, Name = null, Code = "x", Note = null };

            var error = NotNullConstraintViolationException.New(SQLite3.Result.Constraint, "NOT NULL constraint failed", mapping, row);

            Assert.Equal(SQLite3.Result.Constraint, error.Result);
            Assert.Equal(new[] { "Name" }, error.Columns.Select(c => c.Name).ToArray());
        }
    }
}
