// Stand-in for the Salar.Bois serializer, which NuGet does not serve here.
// It keeps the calls that SerializerHelper makes and hands the work on to MessagePack
// with its contractless resolver; its bytes are not Bois's own format.
using System;
using System.IO;
using MessagePack;
using MessagePack.Resolvers;

namespace Salar.Bois
{
    public class BoisSerializer
    {
        private static readonly MessagePackSerializerOptions Options = ContractlessStandardResolver.Options;

        public void Serialize(object obj, Type type, Stream output)
        {
            MessagePackSerializer.Serialize(type, output, obj, Options);
        }

        public T Deserialize<T>(Stream objectData)
        {
            return MessagePackSerializer.Deserialize<T>(objectData, Options);
        }
    }
}
