/*
 * Exposes a static protobuf file descriptor through a read-only property, returning the shared
 * field's reference.
 */
using Google.Protobuf.Reflection;

namespace Romsg;

public static partial class MGGuildReflection
{
    private static FileDescriptor descriptor;

    public static FileDescriptor Descriptor
    {
        get { return descriptor; }
    }
}
