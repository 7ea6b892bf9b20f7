using System;
using System.Collections.Generic;
using System.Linq;

namespace FullSerializer {
    public static class fsTypeExtensions {
        /// <summary>
        /// Returns the C#-parsable name of the given type.
        /// </summary>
        public static string CSharpName(this Type type) {
            // Leaves out the namespace.
            return type.CSharpName(false);
        }
        /// <summary>
        /// Returns the C#-parsable name of the given type, optionally with characters
        /// that are invalid in declaration names replaced by underscores.
        /// </summary>
        public static string CSharpName(this Type type, bool includeNamespace, bool ensureSafeDeclarationName) {
            string str = type.CSharpName(includeNamespace);
            if (ensureSafeDeclarationName) {
                // Makes a generic name usable as an identifier. For example, "List<int>" becomes
                // "List_int_".
                str = str.Replace('>', '_').Replace('<', '_').Replace('.', '_').Replace(',', '_');
            }
            return str;
        }

        /// <summary>
        /// Returns the C#-parsable name of the given type.
        /// </summary>
        /// <param name="type">The type to get the name of.</param>
        /// <param name="includeNamespace">Whether the namespace should be prepended to the type name.</param>
        public static string CSharpName(this Type type, bool includeNamespace) {
            // Only these types map to keyword aliases. Others, such as long, keep their runtime
            // name "Int64".
            if (type == typeof(void))
                return "void";
            if (type == typeof(int))
                return "int";
            if (type == typeof(float))
                return "float";
            if (type == typeof(bool))
                return "bool";
            if (type == typeof(double))
                return "double";
            if (type == typeof(string))
                return "string";

            // Unbound parameters print as their own name, such as "T".
            if (type.IsGenericParameter)
                return type.ToString();

            string s = "";
            IEnumerable<Type> genericArgs = type.GetGenericArguments();
            // A nested type's generic arguments include those of its outer type. The outer ones
            // are skipped so they are not printed twice, for example Outer<int>.Inner<string>
            // gives Inner only string.
            if (type.IsNested) {
                s += type.DeclaringType.CSharpName() + ".";
                if (type.DeclaringType.GetGenericArguments().Length > 0) {
                    genericArgs = genericArgs.Skip(type.DeclaringType.GetGenericArguments().Length);
                }
            }

            if (!genericArgs.Any()) {
                s += type.Name;
            }
            else {
                // Strips the arity suffix, turning "List`1" into "List".
                int iTick = type.Name.IndexOf('`');
                if (iTick > 0) s += type.Name.Substring(0, iTick);
                s += "<" + String.Join(",", genericArgs.Select(t => t.CSharpName(includeNamespace)).ToArray()) + ">";

            }

            // The namespace goes in front of the whole nested path.
            if (includeNamespace && type.Namespace != null)
                s = type.Namespace + "." + s;

            return s;
        }

        public static bool IsInterface(this Type type) {
            return type.IsInterface;
        }

        public static bool IsAbstract(this Type type) {
            return type.IsAbstract;
        }

        public static bool IsGenericType(this Type type) {
            return type.IsGenericType;
        }
    }
}
