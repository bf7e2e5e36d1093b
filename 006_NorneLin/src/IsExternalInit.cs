// net48 lacks the marker type that C# records need; the compiler only looks for it by name.
namespace System.Runtime.CompilerServices;

internal static class IsExternalInit
{
}
