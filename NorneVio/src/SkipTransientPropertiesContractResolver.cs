/*
 * A Json.NET contract resolver that stops any property whose JSON name starts with "t_" from being
 * written. All other properties keep the default resolver's settings.
 */
using System;
using System.Reflection;

using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace NorneVio
{
    public class SkipTransientPropertiesContractResolver : Newtonsoft.Json.Serialization.DefaultContractResolver
    {
        static IPALog m_log = null;
        static IPALog log
        {
            get
            {
                if (m_log == null)
                    m_log = Logging.GetClassLogger("");
                return m_log;
            }
        }


        /// <summary>
        /// Shared instance to reuse, since Json.NET caches contracts per resolver instance.
        /// </summary>
        public static readonly SkipTransientPropertiesContractResolver Instance =
            new SkipTransientPropertiesContractResolver();

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var prop = base.CreateProperty(member, memberSerialization);

            if (prop.PropertyName.StartsWith("t_"))
            {
                // Only writing is suppressed; the property is still read during deserialization.
                prop.ShouldSerialize = instance => { return false; };
            }

            return prop;
        }
    }
}
