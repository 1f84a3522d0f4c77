using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Twitch.DataContracts
{
    // Turns contracts into Photon parameters and back, by their members in declaration order.
    // Wire values: null, bool, byte, short, int, long, float, double, string, byte[], Guid and
    // Twitch.Math.Vector3 (both registered by CustomPhotonTypes) and object[]. Enums travel as their
    // underlying number (sbyte/ushort/uint/ulong widened), collections, dictionaries (k0, v0, k1, v1 ...)
    // and nested objects as object[]. An item of a base class with an enum Code property (an action
    // list) travels as object[] { Code, members of its own class ... }.
    public static class ContractSerializer
    {
        /// <summary>
        /// Filled once per type and never cleared. Both caches are locked, because lookups may come
        /// from several threads.
        /// </summary>
        private static readonly Dictionary<Type, MemberInfo[]> membersCache = new Dictionary<Type, MemberInfo[]>();
        private static readonly Dictionary<Type, Dictionary<object, Type>> codedCache = new Dictionary<Type, Dictionary<object, Type>>();

        public static Dictionary<byte, object> ToParams(object contract)
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            // A compact contract packs all its members into one object[] at key 0, not one key per
            // member. Both ends choose the form from the type, so they agree.
            if (contract is CompactDataContract)
            {
                parameters[0] = EncodeMembers(contract, contract.GetType());
                return parameters;
            }
            MemberInfo[] members = GetMembers(contract.GetType());
            // Keys are member indexes cast to byte; keep types below 256 members, since index 256
            // would wrap to key 0.
            for (int i = 0; i < members.Length; i++)
            {
                object value = Encode(GetValue(members[i], contract), MemberType(members[i]));
                // Null members are left out. FromParams reads a missing key as null, which decodes
                // to the member type's default.
                if (value != null)
                {
                    parameters[(byte)i] = value;
                }
            }
            return parameters;
        }

        public static object FromParams(Type type, Dictionary<byte, object> parameters)
        {
            if (parameters == null)
            {
                return null;
            }
            if (typeof(CompactDataContract).IsAssignableFrom(type))
            {
                object packed;
                // A missing key 0 leaves packed null, and DecodeMembers then returns an instance
                // with default members.
                parameters.TryGetValue(0, out packed);
                return DecodeMembers(packed as object[], type);
            }
            MemberInfo[] members = GetMembers(type);
            object[] values = new object[members.Length];
            for (int i = 0; i < members.Length; i++)
            {
                object value;
                parameters.TryGetValue((byte)i, out value);
                values[i] = value;
            }
            return DecodeMembers(values, type);
        }

        public static object Encode(object value, Type declared)
        {
            if (value == null)
            {
                return null;
            }
            Type type = value.GetType();
            // A member declared as object passes through unchanged, so it must already hold a wire
            // value.
            if (declared == typeof(object) || IsNative(type))
            {
                return value;
            }
            if (type.IsEnum)
            {
                // Enums are sent as their underlying number, e.g. an enum over uint goes as a
                // long.
                return EncodeNumber(Convert.ChangeType(value, Enum.GetUnderlyingType(type)));
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                return EncodeNumber(value);
            }
            if (value is DateTime)
            {
                // ToBinary keeps the DateTime's Kind. A TimeSpan is sent as its tick count (a
                // long).
                return ((DateTime)value).ToBinary();
            }
            if (value is TimeSpan)
            {
                return ((TimeSpan)value).Ticks;
            }
            if (value is IDictionary)
            {
                // Key and value types come from the declared type. A non-generic dictionary falls
                // back to object, so its entries pass through raw.
                Type[] kv = DictionaryTypes(declared);
                List<object> pairs = new List<object>();
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    pairs.Add(Encode(entry.Key, kv[0]));
                    pairs.Add(Encode(entry.Value, kv[1]));
                }
                return pairs.ToArray();
            }
            // This is checked before IEnumerable, so a pair is sent as exactly { key, value }.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(KeyValuePair<,>))
            {
                Type[] args = type.GetGenericArguments();
                return new object[] { Encode(type.GetProperty("Key").GetValue(value), args[0]), Encode(type.GetProperty("Value").GetValue(value), args[1]) };
            }
            // The dictionary check above must stay first, because a dictionary is also enumerable.
            // A string never gets here, because it is native.
            if (value is IEnumerable)
            {
                // The declared element type is used first, so items in a List of a coded base type
                // still carry their Code.
                Type elementType = ElementType(declared) ?? ElementType(type) ?? typeof(object);
                List<object> items = new List<object>();
                foreach (object item in (IEnumerable)value)
                {
                    items.Add(Encode(item, elementType));
                }
                return items.ToArray();
            }
            // Coding follows the declared type, not the runtime type. The result is { Code, m0,
            // m1, ... } using the runtime class's members.
            PropertyInfo code = CodeProperty(declared);
            if (code != null)
            {
                object[] fields = EncodeMembers(value, type);
                object[] coded = new object[fields.Length + 1];
                coded[0] = Encode(code.GetValue(value), code.PropertyType);
                Array.Copy(fields, 0, coded, 1, fields.Length);
                return coded;
            }
            return EncodeMembers(value, type);
        }

        public static object Decode(object wire, Type type)
        {
            if (wire == null)
            {
                // Null decodes to 0, false or an empty struct for value types (null for a
                // Nullable), and to null for references.
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            // Reads as type == object, or (wire already is the type and that type is native).
            if (type == typeof(object) || type.IsInstanceOfType(wire) && IsNative(type))
            {
                return wire;
            }
            Type nullable = Nullable.GetUnderlyingType(type);
            if (nullable != null)
            {
                return Decode(wire, nullable);
            }
            if (type.IsEnum)
            {
                // The wire number is narrowed back to the enum's underlying type.
                // Convert.ChangeType throws OverflowException when it does not fit.
                return Enum.ToObject(type, Convert.ChangeType(wire, Enum.GetUnderlyingType(type)));
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                return Convert.ChangeType(wire, type);
            }
            if (type == typeof(string))
            {
                return wire.ToString();
            }
            if (type == typeof(Guid))
            {
                // A Guid is accepted as its 16 bytes or as its text form.
                return wire is byte[] ? new Guid((byte[])wire) : new Guid(wire.ToString());
            }
            if (type == typeof(DateTime))
            {
                return DateTime.FromBinary(Convert.ToInt64(wire));
            }
            if (type == typeof(TimeSpan))
            {
                return TimeSpan.FromTicks(Convert.ToInt64(wire));
            }
            object[] items = wire as object[];
            if (items == null)
            {
                // A non-array wire value for a non-native target, such as a registered custom
                // type, is returned as it came.
                return wire;
            }
            if (typeof(IDictionary).IsAssignableFrom(type) || IsGenericInterface(type, typeof(IDictionary<,>)))
            {
                Type[] kv = DictionaryTypes(type);
                // An interface type becomes a Dictionary<,>; a concrete type needs a parameterless
                // constructor. An odd trailing item is ignored: 5 items give 2 pairs.
                IDictionary dictionary = (IDictionary)Activator.CreateInstance(type.IsInterface ? typeof(Dictionary<,>).MakeGenericType(kv) : type);
                for (int i = 0; i + 1 < items.Length; i += 2)
                {
                    dictionary[Decode(items[i], kv[0])] = Decode(items[i + 1], kv[1]);
                }
                return dictionary;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(KeyValuePair<,>))
            {
                Type[] args = type.GetGenericArguments();
                // Needs at least two items. Fewer throw IndexOutOfRangeException.
                return Activator.CreateInstance(type, Decode(items[0], args[0]), Decode(items[1], args[1]));
            }
            Type elementType = ElementType(type);
            if (elementType != null)
            {
                if (type.IsArray)
                {
                    Array array = Array.CreateInstance(elementType, items.Length);
                    for (int i = 0; i < items.Length; i++)
                    {
                        array.SetValue(Decode(items[i], elementType), i);
                    }
                    return array;
                }
                // An interface type becomes a List<T>. A concrete type needs a parameterless
                // constructor and an Add(T).
                Type listType = type.IsInterface ? typeof(List<>).MakeGenericType(elementType) : type;
                object list = Activator.CreateInstance(listType);
                MethodInfo add = listType.GetMethod("Add", new Type[] { elementType });
                foreach (object item in items)
                {
                    add.Invoke(list, new object[] { Decode(item, elementType) });
                }
                return list;
            }
            PropertyInfo code = CodeProperty(type);
            if (code != null)
            {
                // The first item picks the class through its Code, and the rest are that class's
                // members. An empty array throws here.
                Type actual = CodedType(type, code, Decode(items[0], code.PropertyType));
                object[] rest = new object[items.Length - 1];
                Array.Copy(items, 1, rest, 0, rest.Length);
                return DecodeMembers(rest, actual);
            }
            return DecodeMembers(items, type);
        }

        private static object[] EncodeMembers(object value, Type type)
        {
            MemberInfo[] members = GetMembers(type);
            object[] values = new object[members.Length];
            for (int i = 0; i < members.Length; i++)
            {
                values[i] = Encode(GetValue(members[i], value), MemberType(members[i]));
            }
            return values;
        }

        private static object DecodeMembers(object[] values, Type type)
        {
            MemberInfo[] members = GetMembers(type);
            object result;
            // With a parameterless constructor, members are set one by one afterwards. Otherwise
            // values go to constructor parameters by position.
            if (type.IsValueType || type.GetConstructor(Type.EmptyTypes) != null)
            {
                result = Activator.CreateInstance(type);
            }
            else
            {
                // Picks the first constructor whose parameter count equals the member count.
                // Parameter i gets value i, so parameter order must follow member order. No match
                // throws InvalidOperationException.
                ConstructorInfo ctor = type.GetConstructors().First(c => c.GetParameters().Length == members.Length);
                ParameterInfo[] ps = ctor.GetParameters();
                object[] args = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                {
                    args[i] = Decode(values != null && i < values.Length ? values[i] : null, ps[i].ParameterType);
                }
                return ctor.Invoke(args);
            }
            if (values == null)
            {
                return result;
            }
            // Extra wire values are ignored. Members past the end of the wire keep their
            // constructed values, so members appended at the end still read older data.
            for (int i = 0; i < members.Length && i < values.Length; i++)
            {
                object value = Decode(values[i], MemberType(members[i]));
                if (members[i] is PropertyInfo)
                {
                    ((PropertyInfo)members[i]).SetValue(result, value);
                }
                else
                {
                    ((FieldInfo)members[i]).SetValue(result, value);
                }
            }
            return result;
        }

        private static MemberInfo[] GetMembers(Type type)
        {
            lock (membersCache)
            {
                MemberInfo[] members;
                if (!membersCache.TryGetValue(type, out members))
                {
                    List<MemberInfo> list = new List<MemberInfo>();
                    List<Type> chain = new List<Type>();
                    // The chain runs from the top base type down to the given type, so base
                    // members take the first slots. It stops at ValueType for structs.
                    for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                    {
                        chain.Insert(0, t);
                    }
                    foreach (Type t in chain)
                    {
                        BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
                        // Properties need a public setter and no index parameters. Readonly and
                        // const fields are skipped.
                        IEnumerable<MemberInfo> own = t.GetProperties(flags).Where(p => p.CanRead && p.CanWrite && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0).Cast<MemberInfo>()
                            .Concat(t.GetFields(flags).Where(f => !f.IsInitOnly && !f.IsLiteral));
                        // Metadata tokens carry their table in the top byte, so within one class
                        // all fields sort before all properties, each group in declaration order.
                        list.AddRange(own.OrderBy(m => m.MetadataToken));
                    }
                    members = list.ToArray();
                    membersCache[type] = members;
                }
                return members;
            }
        }

        private static object GetValue(MemberInfo member, object target)
        {
            return member is PropertyInfo ? ((PropertyInfo)member).GetValue(target) : ((FieldInfo)member).GetValue(target);
        }

        private static Type MemberType(MemberInfo member)
        {
            return member is PropertyInfo ? ((PropertyInfo)member).PropertyType : ((FieldInfo)member).FieldType;
        }

        private static bool IsNative(Type type)
        {
            return type == typeof(bool) || type == typeof(byte) || type == typeof(short) || type == typeof(int) || type == typeof(long)
                || type == typeof(float) || type == typeof(double) || type == typeof(string) || type == typeof(byte[])
                || type == typeof(Guid) || type == typeof(Twitch.Math.Vector3) || type == typeof(object[]);
        }

        private static object EncodeNumber(object number)
        {
            // Widened to a wire type: sbyte -5 becomes short -5, and uint 4000000000 becomes long
            // 4000000000.
            if (number is sbyte) return (short)(sbyte)number;
            if (number is ushort) return (int)(ushort)number;
            if (number is uint) return (long)(uint)number;
            // Unchecked, so ulong values above long.MaxValue become negative: ulong.MaxValue is
            // sent as -1. Decimal becomes double and keeps only double precision.
            if (number is ulong) return (long)(ulong)number;
            if (number is char) return (int)(char)number;
            if (number is decimal) return (double)(decimal)number;
            return number;
        }

        private static bool IsGenericInterface(Type type, Type generic)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == generic
                || type.GetInterfaces().Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == generic);
        }

        private static Type[] DictionaryTypes(Type type)
        {
            Type dictionary = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IDictionary<,>) ? type
                : type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IDictionary<,>));
            return dictionary != null ? dictionary.GetGenericArguments() : new Type[] { typeof(object), typeof(object) };
        }

        private static Type ElementType(Type type)
        {
            // A string is excluded so it is not treated as a collection of chars.
            if (type == null || type == typeof(string))
            {
                return null;
            }
            if (type.IsArray)
            {
                return type.GetElementType();
            }
            Type enumerable = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>) ? type
                : type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return enumerable != null ? enumerable.GetGenericArguments()[0] : null;
        }

        private static PropertyInfo CodeProperty(Type type)
        {
            // Value types and sealed classes are never coded. Code must be public, enum-typed and
            // read-only.
            if (type.IsValueType || type.IsSealed)
            {
                return null;
            }
            PropertyInfo code = type.GetProperty("Code", BindingFlags.Public | BindingFlags.Instance);
            return code != null && code.PropertyType.IsEnum && !code.CanWrite ? code : null;
        }

        private static Type CodedType(Type baseType, PropertyInfo code, object value)
        {
            lock (codedCache)
            {
                Dictionary<object, Type> byCode;
                if (!codedCache.TryGetValue(baseType, out byCode))
                {
                    byCode = new Dictionary<object, Type>();
                    // Scans only the base type's own assembly. Each concrete subclass with a
                    // parameterless constructor is created once to read its Code. When two classes
                    // share a code, the one scanned later wins.
                    foreach (Type t in baseType.Assembly.GetTypes())
                    {
                        if (baseType.IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                        {
                            byCode[code.GetValue(Activator.CreateInstance(t))] = t;
                        }
                    }
                    codedCache[baseType] = byCode;
                }
                // An unknown code throws KeyNotFoundException.
                return byCode[value];
            }
        }
    }
}
