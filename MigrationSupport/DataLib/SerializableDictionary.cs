/*
 * Marks a Dictionary subclass Serializable and passes the deserialization constructor on to
 * Dictionary, so binary formatters can rebuild instances of the subclass.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MigrationSupport.DataLib
{
    [Serializable]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public SerializableDictionary()
            : base()
        {
        }

        protected SerializableDictionary(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
