// Stand-in for the Boo runtime's RuntimeServices (late-bound ==) and for the
// UnityScript runtime's Array and UnityRuntimeServices, which the scripts converted from UnityScript call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Boo.Lang
{
    // Present so that `using Boo.Lang;` compiles; the scripts use nothing from it directly.
    public static class Builtins
    {
    }
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        // Null-safe ==; numbers of different boxed types compare by value.
        public static bool EqualityOperator(object lhs, object rhs)
        {
            if (ReferenceEquals(lhs, rhs))
                return true;
            if (lhs == null || rhs == null)
                return false;
            if (IsNumber(lhs) && IsNumber(rhs))
            {
                if (lhs is float || lhs is double || rhs is float || rhs is double)
                    return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
                return Convert.ToDecimal(lhs) == Convert.ToDecimal(rhs);
            }
            return lhs.Equals(rhs);
        }

        private static bool IsNumber(object o) =>
            o is sbyte || o is byte || o is short || o is ushort || o is int || o is uint
            || o is long || o is ulong || o is float || o is double || o is decimal;
    }
}

namespace UnityScript.Lang
{
    // UnityScript's growable array of objects.
    public class Array : IEnumerable
    {
        private readonly List<object> items = new List<object>();

        public Array()
        {
        }

        // Starts with `capacity` empty (null) slots.
        public Array(int capacity)
        {
            for (int i = 0; i < capacity; i++)
                items.Add(null);
        }

        public int length => items.Count;

        // Reading outside the array (negative indices too) gives null; writing past the end grows it.
        public object this[int index]
        {
            get => index >= 0 && index < items.Count ? items[index] : null;
            set
            {
                if (index < 0)
                    throw new IndexOutOfRangeException("Array index " + index + " is negative");
                while (items.Count <= index)
                    items.Add(null);
                items[index] = value;
            }
        }

        // The values as text between separators; an empty slot is "".
        public string join(string separator)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < items.Count; i++)
            {
                if (i > 0)
                    sb.Append(separator);
                if (items[i] != null)
                    sb.Append(Convert.ToString(items[i], CultureInfo.InvariantCulture));
            }
            return sb.ToString();
        }

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public static class UnityRuntimeServices
    {
        // What a coroutine that ends at once returns.
        public static readonly IEnumerator EmptyEnumerator = new Empty();

        private class Empty : IEnumerator
        {
            public object Current => null;
            public bool MoveNext() => false;
            public void Reset()
            {
            }
        }
    }
}
