// Stand-in for Unity's JsonUtility, on Newtonsoft.Json with Unity's field rules.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    // Public and [SerializeField] instance fields of the scripts' own [Serializable] types (nested structs, arrays, lists, enums as ints);
    // no properties, no [NonSerialized], nothing declared by engine classes, no fields holding engine objects.
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Auto,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
        };

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
                return "";
            var sw = new StringWriter();
            using (var writer = new JsonTextWriter(sw))
            {
                writer.Formatting = prettyPrint ? Formatting.Indented : Formatting.None;
                writer.Indentation = 4;
                JsonSerializer.Create(settings).Serialize(writer, obj);
            }
            return sw.ToString();
        }

        public static T FromJson<T>(string json)
        {
            if (typeof(Object).IsAssignableFrom(typeof(T)))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + typeof(T).Name + ".'");
            if (string.IsNullOrEmpty(json))
                return default(T);
            return JsonConvert.DeserializeObject<T>(json, settings);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null)
                throw new ArgumentNullException(nameof(objectToOverwrite));
            if (objectToOverwrite is Object && !(objectToOverwrite is MonoBehaviour))
                throw new ArgumentException("Engine object types cannot be overwritten from JSON.");
            if (string.IsNullOrEmpty(json))
                return;
            JsonConvert.PopulateObject(json, objectToOverwrite, settings);
        }

        class UnityContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var chain = new List<Type>();
                for (Type t = objectType; t != null && t != typeof(object) && t != typeof(ValueType) && !IsEngineClass(t); t = t.BaseType)
                    chain.Add(t);
                chain.Reverse();
                var names = new HashSet<string>();
                var result = new List<MemberInfo>();
                foreach (Type t in chain)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (IsSerialized(f) && names.Add(f.Name))
                            result.Add(f);
                    }
                }
                return result;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                if (contract.DefaultCreator == null && !objectType.IsAbstract && !objectType.IsInterface)
                {
                    contract.DefaultCreator = () => System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(objectType);
                    contract.DefaultCreatorNonPublic = false;
                }
                return contract;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                var f = (FieldInfo)member;
                p.PropertyName = f.Name;
                p.Readable = true;
                p.Writable = true;
                p.Ignored = false;
                p.ValueProvider = new NullAsEmpty(f);
                if (IsList(f.FieldType))
                    p.ObjectCreationHandling = ObjectCreationHandling.Replace;
                return p;
            }

            static bool IsEngineClass(Type t)
            {
                return typeof(Object).IsAssignableFrom(t) && t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
            }

            static bool IsSerialized(FieldInfo f)
            {
                if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || f.Name.Contains("<"))
                    return false;
                if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
                    return false;
                return IsSerializableType(f.FieldType, false);
            }

            internal static bool IsList(Type t)
            {
                return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
            }

            internal static bool IsSerializableType(Type t, bool inCollection)
            {
                if (t.IsPrimitive)
                    return t != typeof(IntPtr) && t != typeof(UIntPtr);
                if (t == typeof(string) || t.IsEnum)
                    return true;
                if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t))
                    return false;
                if (t.IsArray)
                    return !inCollection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), true);
                if (IsList(t))
                    return !inCollection && IsSerializableType(t.GetGenericArguments()[0], true);
                if (t.Namespace != null && t.Namespace.StartsWith("UnityEngine") && t.IsValueType)
                    return true;
                if (t.Namespace != null && t.Namespace.StartsWith("System"))
                    return false;
                return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsInterface;
            }
        }

        // As the engine writes them: a null string as "", a null array or list as [], a null class as its default instance.
        class NullAsEmpty : IValueProvider
        {
            readonly FieldInfo field;

            public NullAsEmpty(FieldInfo field)
            {
                this.field = field;
            }

            public object GetValue(object target)
            {
                object v = field.GetValue(target);
                if (v != null)
                    return v;
                Type t = field.FieldType;
                if (t == typeof(string))
                    return "";
                if (t.IsArray)
                    return Array.CreateInstance(t.GetElementType(), 0);
                if (UnityContractResolver.IsList(t))
                    return Activator.CreateInstance(t);
                if (t.IsClass && !t.IsAbstract)
                    return t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                return null;
            }

            public void SetValue(object target, object value)
            {
                field.SetValue(target, value);
            }
        }
    }
}
