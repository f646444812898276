/*
 * Makes Json.NET serialize a type through its fields instead of its properties. Every public and
 * non-public instance field without JsonIgnore becomes a property and is forced readable and
 * writable, so private fields round-trip.
 */
using System;
using System.Reflection;
using System.Collections.Generic;

using LitJson;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace VLabPlatform
{
    internal class PropsIgnoreContractResolver : DefaultContractResolver
    {
        protected override IList<JsonProperty> CreateProperties(Type type, Newtonsoft.Json.MemberSerialization memberSerialization)
        {
            List<JsonProperty> lstProp = new List<JsonProperty>();

            // Properties are never collected, and reflection does not return private fields
            // declared on base classes.
            foreach (FieldInfo p in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                if (!HasJsonMark(p))
                    lstProp.Add(base.CreateProperty(p, memberSerialization));
            }

            lstProp.ForEach(p =>
            {
                p.Writable = true;
                p.Readable = true;
            });

            return lstProp;
        }

        private bool HasJsonMark(MemberInfo info)
        {
            return info.GetCustomAttributes(typeof(Newtonsoft.Json.JsonIgnoreAttribute), true).Length > 0;
        }
    }
}
