namespace LansaNix.ClientTools;

using System.Linq;
using Mono.Cecil;
using Mono.Cecil.Cil;

/// <summary>
/// Patched code runs with the accessibility of the method it was placed in.
/// A private method or field of this module that is used from outside its
/// declaring type would fail at runtime. Such members are widened to internal.
/// </summary>
public static class AccessFixPatch
{
    /// <summary>One pass; returns the full names of the widened members.</summary>
    public static List<string> Patch(ModuleDefinition module)
    {
        List<string> widened = [];
        foreach (TypeDefinition type in module.GetTypes())
        {
            // Only bodies of this module are scanned. A member is widened when it is used from
            // outside the type that declares it.
            foreach (MethodDefinition method in type.Methods.Where(m => m.HasBody))
            {
                foreach (Instruction instruction in method.Body.Instructions)
                {
                    IMemberDefinition? member = Target(instruction, module);
                    if (member is not null && !Reaches(type, member.DeclaringType) && Widen(member))
                    {
                        // A member used from several places is widened on the first use only.
                        // Later uses find it no longer private, so each name appears at most once.
                        widened.Add(member.FullName);
                    }
                }
            }
        }
        return widened;
    }

    private static IMemberDefinition? Target(Instruction instruction, ModuleDefinition module)
    {
        // Only references that live in this module are resolved, and the declaring type is checked
        // again after resolving. Members of other assemblies are never changed.
        IMemberDefinition? member = instruction.Operand switch
        {
            MethodReference method when method.DeclaringType.Scope == module => method.Resolve(),
            FieldReference field when field.DeclaringType.Scope == module => field.Resolve(),
            _ => null,
        };
        // Resolve can return null, and the null-conditional operator turns that into a skip.
        return member?.DeclaringType.Module == module ? member : null;
    }

    private static bool Reaches(TypeDefinition user, TypeDefinition? owner)
    {
        // Walking outward through the user's enclosing types means that nested types of the owner
        // count as reaching it. This matches the CLR rule that nested types may access private
        // members.
        for (TypeDefinition? current = user; current is not null; current = current.DeclaringType)
        {
            if (ReferenceEquals(current, owner))
            {
                return true;
            }
        }
        return false;
    }

    private static bool Widen(IMemberDefinition member)
    {
        switch (member)
        {
            case MethodDefinition { IsPrivate: true } method:
                // Private becomes internal (assembly), which is enough because every user checked
                // here is in the same module. Protected and other non-private members are left
                // unchanged.
                method.IsAssembly = true;
                return true;
            case FieldDefinition { IsPrivate: true } field:
                field.IsAssembly = true;
                return true;
            default:
                return false;
        }
    }
}
