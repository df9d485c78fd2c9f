// Stand-in for android.database.Cursor: the one-row answer the content resolver gives for a file (path and name).
using System;

namespace Android.Database
{
    public interface ICursor : IDisposable
    {
        bool MoveToFirst();

        int GetColumnIndexOrThrow(string columnName);

        string GetString(int columnIndex);
    }

    internal sealed class Cursor : Java.Lang.Object, ICursor
    {
        readonly string[] columns = { "_data", "_display_name" };
        readonly string[] row;
        bool onRow;

        public Cursor(string file)
        {
            row = new[] { file, System.IO.Path.GetFileName(file) };
        }

        public bool MoveToFirst()
        {
            onRow = true;
            return true;
        }

        public int GetColumnIndexOrThrow(string columnName)
        {
            int i = Array.IndexOf(columns, columnName);
            if (i < 0)
            {
                throw new ArgumentException("column '" + columnName + "' does not exist");
            }
            return i;
        }

        public string GetString(int columnIndex)
        {
            if (!onRow)
            {
                // This stub throws InvalidOperationException; Android throws
                // CursorIndexOutOfBoundsException.
                throw new InvalidOperationException("cursor is before the first row");
            }
            return row[columnIndex];
        }
    }
}
