// Stand-in for Android's content providers (Android can't be had here): Android.Net.Uri,
// Android.Database.ICursor, ContentResolver and the provider URIs that this code base calls.
// The resolver serves what the program or a test put behind a URI: rows for queries, bytes
// for input streams, and a stream that keeps what is written for output streams.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Database;

namespace Android.Net
{
    public class Uri
    {
        private readonly string uri;

        private Uri(string uri)
        {
            this.uri = uri;
        }

        public static Uri Parse(string uri) => new Uri(uri);

        public string Scheme => uri.Contains(":") ? uri.Substring(0, uri.IndexOf(':')) : null;

        /// <summary>
        /// Gives the percent-encoded path and throws on any string that System.Uri can't parse as
        /// absolute, while Android's getPath decodes the path.
        /// </summary>
        public string Path => new System.Uri(uri).AbsolutePath;

        public Builder BuildUpon() => new Builder(uri);

        public override string ToString() => uri;

        public override bool Equals(object obj) => obj is Uri other && other.uri == uri;

        public override int GetHashCode() => uri.GetHashCode();

        public class Builder
        {
            private string uri;

            internal Builder(string uri)
            {
                this.uri = uri;
            }

            public Builder AppendQueryParameter(string key, string value)
            {
                uri += (uri.Contains("?") ? "&" : "?") + System.Uri.EscapeDataString(key) + "=" + System.Uri.EscapeDataString(value);
                return this;
            }

            public Uri Build() => new Uri(uri);
        }
    }
}

namespace Android.Database
{
    public interface ICursor : IDisposable
    {
        bool MoveToFirst();

        bool MoveToNext();

        int GetColumnIndex(string columnName);

        string GetString(int columnIndex);

        void Close();
    }

    /// <summary>Rows of named columns, as a provider returns them</summary>
    public class MatrixCursor : ICursor
    {
        private readonly string[] columns;
        private readonly List<string[]> rows = new List<string[]>();
        private int position = -1;

        public MatrixCursor(string[] columnNames)
        {
            columns = columnNames;
        }

        public void AddRow(params string[] values) => rows.Add(values);

        public bool MoveToFirst() => rows.Count > (position = 0);

        public bool MoveToNext() => ++position < rows.Count;

        public int GetColumnIndex(string columnName) => Array.IndexOf(columns, columnName);

        public string GetString(int columnIndex) => rows[position][columnIndex];

        public void Close()
        {
        }

        public void Dispose() => Close();
    }
}

namespace Android.Database.Sqlite
{
    public class SQLiteException : Exception
    {
    }
}

namespace Android.Content
{
    public class ContentResolver
    {
        public const string SchemeContent = "content";
        public const string SchemeFile = "file";

        private readonly List<Func<Android.Net.Uri, string[], string, string[], ICursor>> providers = new List<Func<Android.Net.Uri, string[], string, string[], ICursor>>();
        private readonly Dictionary<Android.Net.Uri, byte[]> files = new Dictionary<Android.Net.Uri, byte[]>();

        /// <summary>Adds a provider that answers queries (uri, projection, selection, selection args), or null when it has no answer</summary>
        public void AddProvider(Func<Android.Net.Uri, string[], string, string[], ICursor> provider) => providers.Add(provider);

        /// <summary>
        /// sortOrder is ignored. The first provider that gives a non-null answer wins, in the order
        /// the providers were added.
        /// </summary>
        public ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            foreach (var provider in providers)
            {
                ICursor cursor = provider(uri, projection, selection, selectionArgs);
                if (cursor != null) return cursor;
            }
            return null;
        }

        public void PutFile(Android.Net.Uri uri, byte[] bytes) => files[uri] = bytes;

        public byte[] GetFile(Android.Net.Uri uri) => files.TryGetValue(uri, out byte[] bytes) ? bytes : null;

        /// <summary>
        /// file: URIs are read straight from the local disk by path. Any other URI must have been
        /// stored with PutFile, or FileNotFoundException is thrown.
        /// </summary>
        public Stream OpenInputStream(Android.Net.Uri uri)
        {
            if (uri.Scheme == SchemeFile) return File.OpenRead(uri.Path);
            if (!files.TryGetValue(uri, out byte[] bytes)) throw new Java.IO.FileNotFoundException(uri.ToString());
            return new MemoryStream(bytes, false);
        }

        /// <summary>
        /// The URI must already hold bytes from PutFile. What is written replaces them only when
        /// the stream is disposed, so GetFile shows nothing new before then.
        /// </summary>
        public Stream OpenOutputStream(Android.Net.Uri uri)
        {
            if (!files.ContainsKey(uri)) throw new Java.IO.FileNotFoundException(uri.ToString());
            return new ProviderStream(bytes => files[uri] = bytes);
        }

        private class ProviderStream : MemoryStream
        {
            private readonly Action<byte[]> onClose;

            public ProviderStream(Action<byte[]> onClose)
            {
                this.onClose = onClose;
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing) onClose(ToArray());
                base.Dispose(disposing);
            }
        }
    }
}

namespace Android.Provider
{
    using Uri = Android.Net.Uri;

    public static class MediaStore
    {
        public static class Files
        {
            public static class FileColumns
            {
                public const string Data = "_data";
            }
        }
    }

    public static class ContactsContract
    {
        public static class Contacts
        {
            public static Uri ContentUri { get; } = Uri.Parse("content://com.android.contacts/contacts");
        }

        public static class Data
        {
            public static Uri ContentUri { get; } = Uri.Parse("content://com.android.contacts/data");
        }

        public static class CommonDataKinds
        {
            public static class Phone
            {
                public static Uri ContentUri { get; } = Uri.Parse("content://com.android.contacts/data/phones");
            }

            public static class Email
            {
                public static Uri ContentUri { get; } = Uri.Parse("content://com.android.contacts/data/emails");
            }
        }
    }

    public static class Settings
    {
        public static class Panel
        {
            public const string ActionWifi = "android.settings.panel.action.WIFI";
        }
    }
}
