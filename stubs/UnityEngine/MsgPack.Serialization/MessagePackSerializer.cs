// Stand-in for MsgPack-CLI (MsgPack.Serialization): unpacks msgpack (read by the MessagePack package) into typed objects, maps by member name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace MsgPack.Serialization
{
    public static class MessagePackSerializer
    {
        public static MessagePackSerializer<T> Get<T>()
        {
            // This stub builds a new serializer on every call and keeps no state, whereas
            // MsgPack-CLI gets its serializer from the default SerializationContext, which builds
            // one per type and caches it for later calls.
            return new MessagePackSerializer<T>();
        }
    }

    /// <summary>
    /// A map fills T's public fields and properties by name, skipping [MessagePackIgnore] ones; an array fills
    /// an array, a list, or a struct's fields in order (Vector3 as [x,y,z]).
    /// </summary>
    public class MessagePackSerializer<T>
    {
        public T Unpack(Stream stream)
        {
            return (T)Convert(global::MessagePack.MessagePackSerializer.Deserialize<object>(stream), typeof(T));
        }

        static object Convert(object value, Type type)
        {
            if (value == null)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (value is object[] items)
            {
                if (type.IsArray)
                {
                    Array array = Array.CreateInstance(type.GetElementType(), items.Length);
                    for (int i = 0; i < items.Length; i++)
                        array.SetValue(Convert(items[i], type.GetElementType()), i);
                    return array;
                }
                object result = Activator.CreateInstance(type);
                if (result is IList list)
                {
                    Type itemType = type.GetGenericArguments()[0];
                    foreach (object item in items)
                        list.Add(Convert(item, itemType));
                    return list;
                }
                FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance);
                for (int i = 0; i < items.Length && i < fields.Length; i++)
                    fields[i].SetValue(result, Convert(items[i], fields[i].FieldType));
                return result;
            }
            if (value is IDictionary<object, object> map)
            {
                object result = Activator.CreateInstance(type);
                foreach (var pair in map)
                {
                    string name = pair.Key as string;
                    FieldInfo field = type.GetField(name);
                    PropertyInfo property = field == null ? type.GetProperty(name) : null;
                    MemberInfo member = (MemberInfo)field ?? property;
                    if (member == null || member.IsDefined(typeof(MessagePackIgnoreAttribute)))
                        continue;
                    if (field != null)
                        field.SetValue(result, Convert(pair.Value, field.FieldType));
                    else if (property.CanWrite)
                        property.SetValue(result, Convert(pair.Value, property.PropertyType));
                }
                return result;
            }
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
