// Stand-in for the Firebase Realtime Database (Firebase.Database): one in-memory JSON tree for the
// whole process, shared by every reference. Reads and transactions run at once under one lock and
// answer with tasks that are already completed. Values follow Firebase's rules: integers read back
// as long, other numbers as double (whole numbers as long), objects as Dictionary<string, object>,
// objects whose keys are mostly 0..n as List<object>; null or empty values delete the node.
// A transaction runs its handler once on the current value; an abort (or a handler that throws)
// faults the task, as in Firebase. Nothing here reaches the network.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Firebase.Database
{
    public class DatabaseException : Exception
    {
        public DatabaseException(string message) : base(message) { }
    }

    public sealed class FirebaseDatabase
    {
        static readonly FirebaseDatabase defaultInstance = new FirebaseDatabase();

        internal readonly object sync = new object();
        /// <summary>The tree in stored form (see Tree): null when empty.</summary>
        internal object root;

        FirebaseDatabase() { }

        public static FirebaseDatabase DefaultInstance { get { return defaultInstance; } }

        public DatabaseReference RootReference { get { return new DatabaseReference(this, new string[0]); } }

        /// <summary>Empties the tree (test hook).</summary>
        public static void Reset()
        {
            lock (defaultInstance.sync) defaultInstance.root = null;
        }
    }

    public sealed class DatabaseReference
    {
        readonly FirebaseDatabase database;
        readonly string[] path;

        internal DatabaseReference(FirebaseDatabase database, string[] path)
        {
            this.database = database;
            this.path = path;
        }

        /// <summary>The reference below this one; the path may hold several keys split by '/'.</summary>
        public DatabaseReference Child(string pathString)
        {
            string[] keys = (pathString ?? string.Empty).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            return new DatabaseReference(database, path.Concat(keys).ToArray());
        }

        /// <summary>An already completed task with the value at this place (Value null when there is none).</summary>
        public Task<DataSnapshot> GetValueAsync()
        {
            lock (database.sync) return Task.FromResult(new DataSnapshot(Tree.Get(database.root, path, 0)));
        }

        /// <summary>
        /// Runs the handler once on the current value, atomically for the whole process. On Success
        /// the handler's value is written and the task answers the new value; on Abort, or when the
        /// handler throws, nothing is written and the task is faulted.
        /// </summary>
        public Task<DataSnapshot> RunTransaction(Func<MutableData, TransactionResult> transaction)
        {
            lock (database.sync)
            {
                TransactionResult result;
                try
                {
                    result = transaction(new MutableData(Tree.Get(database.root, path, 0)));
                }
                catch (Exception e)
                {
                    return Task.FromException<DataSnapshot>(e);
                }
                if (result == null || !result.IsSuccess)
                    return Task.FromException<DataSnapshot>(new DatabaseException("The transaction was aborted, because the user requested it."));
                database.root = Tree.Set(database.root, path, 0, result.Data.stored);
                return Task.FromResult(new DataSnapshot(Tree.Get(database.root, path, 0)));
            }
        }

        public override string ToString() { return "/" + string.Join("/", path); }
    }

    public sealed class DataSnapshot
    {
        readonly object stored;

        internal DataSnapshot(object stored) { this.stored = stored; }

        /// <summary>A fresh copy on every read; null when there is no value.</summary>
        public object Value { get { return Tree.ToPublic(stored); } }
    }

    public sealed class MutableData
    {
        internal object stored;

        internal MutableData(object stored) { this.stored = stored; }

        /// <summary>Reading gives a fresh copy; setting replaces the value (null deletes it).</summary>
        public object Value
        {
            get { return Tree.ToPublic(stored); }
            set { stored = Tree.Normalize(value); }
        }

        public long ChildrenCount { get { return stored is Dictionary<string, object> d ? d.Count : 0; } }
    }

    public sealed class TransactionResult
    {
        internal readonly bool IsSuccess;
        internal readonly MutableData Data;

        TransactionResult(bool success, MutableData data) { IsSuccess = success; Data = data; }

        public static TransactionResult Success(MutableData resultData)
        {
            if (resultData == null) throw new ArgumentNullException(nameof(resultData));
            return new TransactionResult(true, resultData);
        }

        public static TransactionResult Abort() { return new TransactionResult(false, null); }
    }

    /// <summary>
    /// The stored form: a node is null (absent), a leaf (string, bool, long, double) or a non-empty
    /// Dictionary&lt;string, object&gt; of nodes. Stored nodes are never handed out or changed in
    /// place by callers: values come in through Normalize (a new tree) and go out through ToPublic
    /// (a copy).
    /// </summary>
    static class Tree
    {
        internal static object Get(object node, string[] path, int index)
        {
            for (int i = index; i < path.Length; i++)
            {
                if (!(node is Dictionary<string, object> dict) || !dict.TryGetValue(path[i], out node)) return null;
            }
            return node;
        }

        /// <summary>Answers the node with the value set at the path, dropping nodes left empty.</summary>
        internal static object Set(object node, string[] path, int index, object value)
        {
            if (index == path.Length) return value;
            var dict = node as Dictionary<string, object>;
            if (dict == null)
            {
                if (value == null) return node;          // nothing below a leaf or an absent node
                dict = new Dictionary<string, object>(); // a leaf is replaced by the new branch
            }
            dict.TryGetValue(path[index], out object child);
            object newChild = Set(child, path, index + 1, value);
            if (newChild == null) dict.Remove(path[index]); else dict[path[index]] = newChild;
            return dict.Count == 0 ? null : dict;
        }

        internal static object Normalize(object value)
        {
            switch (value)
            {
                case null: return null;
                case string s: return s;
                case bool b: return b;
                case sbyte _: case byte _: case short _: case ushort _: case int _: case uint _: case long _:
                    return Convert.ToInt64(value, CultureInfo.InvariantCulture);
                case ulong u: return u <= long.MaxValue ? (object)(long)u : (double)u;
                case float f: return Number(f);
                case double d: return Number(d);
                case decimal m: return Number((double)m);
                case IDictionary map:
                {
                    var dict = new Dictionary<string, object>();
                    foreach (DictionaryEntry entry in map)
                    {
                        object child = Normalize(entry.Value);
                        if (child != null) dict[Convert.ToString(entry.Key, CultureInfo.InvariantCulture)] = child;
                    }
                    return dict.Count == 0 ? null : dict;
                }
                case IEnumerable list:
                {
                    var dict = new Dictionary<string, object>();
                    int i = 0;
                    foreach (object item in list)
                    {
                        object child = Normalize(item);
                        if (child != null) dict[i.ToString(CultureInfo.InvariantCulture)] = child;
                        i++;
                    }
                    return dict.Count == 0 ? null : dict;
                }
                default:
                    throw new DatabaseException("Invalid value type for the database: " + value.GetType().FullName);
            }
        }

        static object Number(double d)
        {
            if (double.IsNaN(d) || double.IsInfinity(d)) throw new DatabaseException("Invalid number for the database: " + d);
            if (d == Math.Floor(d) && d >= long.MinValue && d < long.MaxValue) return (long)d;
            return d;
        }

        internal static object ToPublic(object node)
        {
            if (!(node is Dictionary<string, object> dict)) return node;
            if (IsArray(dict, out int maxIndex))
            {
                var list = new List<object>(maxIndex + 1);
                for (int i = 0; i <= maxIndex; i++)
                    list.Add(dict.TryGetValue(i.ToString(CultureInfo.InvariantCulture), out object child) ? ToPublic(child) : null);
                return list;
            }
            var copy = new Dictionary<string, object>(dict.Count);
            foreach (KeyValuePair<string, object> pair in dict) copy[pair.Key] = ToPublic(pair.Value);
            return copy;
        }

        /// <summary>Firebase's rule: every key is an index and more than half of 0..max are present.</summary>
        static bool IsArray(Dictionary<string, object> dict, out int maxIndex)
        {
            maxIndex = -1;
            foreach (string key in dict.Keys)
            {
                if (key.Length == 0 || (key.Length > 1 && key[0] == '0') || !key.All(char.IsAsciiDigit)
                    || !int.TryParse(key, NumberStyles.None, CultureInfo.InvariantCulture, out int index))
                    return false;
                maxIndex = Math.Max(maxIndex, index);
            }
            return maxIndex >= 0 && maxIndex < 2 * dict.Count;
        }
    }
}
