// Stand-in helper of the host's conditions and keys: reads dotted field paths and compares field values.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Soneta.Types;

namespace Soneta.Business {

    internal static class FieldPath {

        /// <summary>Reads a dotted path such as "Strefa.DzienPracy.Data" through references and parts; null stops the walk.</summary>
        internal static object Read(object obj, string path) {
            foreach (var part in path.Split('.')) {
                if (obj == null)
                    return null;
                var type = obj.GetType();
                var property = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.Name == part && p.GetIndexParameters().Length == 0)
                    .OrderBy(p => Depth(type, p.DeclaringType)).FirstOrDefault();
                if (property != null) {
                    obj = property.GetValue(obj);
                    continue;
                }
                var field = type.GetField(part, BindingFlags.Public | BindingFlags.Instance);
                if (field == null)
                    throw new ArgumentException("No field '" + part + "' in " + type.Name);
                obj = field.GetValue(obj);
            }
            return obj;
        }

        private static int Depth(Type type, Type declaring) {
            var depth = 0;
            for (var t = type; t != null && t != declaring; t = t.BaseType)
                depth++;
            return depth;
        }

        private static object Normalize(object value) => value is Date d && !d.IsNull ? (DateTime)d : value;

        internal static new bool Equals(object a, object b) {
            if (a == null || b == null)
                return a == null && b == null;
            if (a is Date && b is DateTime || a is DateTime && b is Date)
                return Normalize(a).Equals(Normalize(b));
            if (a.GetType() != b.GetType() && IsNumber(a) && IsNumber(b))
                return Convert.ToDecimal(a) == Convert.ToDecimal(b);
            return a.Equals(b);
        }

        /// <summary>A key part matches on equality; a period matches every day it holds.</summary>
        internal static bool KeyMatch(object field, object value) =>
            field is FromTo range && value is Date day ? range.Contains(day) : Equals(field, value);

        internal static int Compare(object a, object b) {
            if (a == null || b == null)
                return a == null ? (b == null ? 0 : -1) : 1;
            if (a is Row ra && b is Row rb)
                return ra.ID.CompareTo(rb.ID);
            if ((a is Date) != (b is Date)) {
                a = Normalize(a);
                b = Normalize(b);
            }
            if (a.GetType() != b.GetType() && IsNumber(a) && IsNumber(b))
                return Convert.ToDecimal(a).CompareTo(Convert.ToDecimal(b));
            if (a is IComparable ca && a.GetType() == b.GetType())
                return ca.CompareTo(b);
            return string.CompareOrdinal(a.ToString(), b.ToString());
        }

        private static bool IsNumber(object o) => o is int || o is long || o is decimal || o is double || o is short;

        internal static readonly IComparer<object> Comparer = Comparer<object>.Create(Compare);
    }
}
