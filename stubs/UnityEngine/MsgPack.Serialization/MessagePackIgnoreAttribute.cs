// Stand-in for MsgPack-CLI (MsgPack.Serialization): marks a member that packing and unpacking skip.
using System;

namespace MsgPack.Serialization
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class MessagePackIgnoreAttribute : Attribute
    {
    }
}
