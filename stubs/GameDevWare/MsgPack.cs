// Stand-in for GameDevWare.Serialization's MsgPack: hands on to the MessagePack package with the
// contractless resolver, so plain classes go as maps keyed by member name.
using System;
using System.IO;
using MessagePack;
using MessagePack.Resolvers;

namespace GameDevWare.Serialization
{
    [Flags]
    public enum SerializationOptions
    {
        SuppressTypeInformation = 1,
    }

    public static class MsgPack
    {
        static readonly MessagePackSerializerOptions byName = MessagePackSerializerOptions.Standard.WithResolver(ContractlessStandardResolver.Instance);

        /// <summary>Writes the value as its runtime type, with no type information in the stream.</summary>
        public static void Serialize<T>(T objectToSerialize, Stream msgPackOutput, SerializationOptions options)
        {
            Type type = objectToSerialize == null ? typeof(T) : objectToSerialize.GetType();
            MessagePackSerializer.Serialize(type, msgPackOutput, objectToSerialize, byName);
        }

        public static T Deserialize<T>(Stream msgPackInput)
        {
            return MessagePackSerializer.Deserialize<T>(msgPackInput, byName);
        }
    }
}
