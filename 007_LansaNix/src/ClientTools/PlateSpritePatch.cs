using Mono.Cecil;
using Mono.Cecil.Cil;

namespace LansaNix.ClientTools;

/// <summary>
/// Points the launcher's plate sprite load at the hooks :
/// HUDUber.Image.WriteImageToDynamic -> PlateSprites.Prepare(Image).
/// </summary>
/// <remarks>
/// The call is inserted as a prefix at the very start of HUDUber.Image.WriteImageToDynamic,
/// so PlateSprites.Prepare receives the Image before the original body runs.
/// </remarks>
public static class PlateSpritePatch
{
    /// <summary>Inserts the call ; returns a status line for the caller's log.</summary>
    public static string Patch(ModuleDefinition module, string hooksDll)
    {
        // The hooks assembly is read fully into memory so the file is not held open once this
        // reader is disposed.
        using var hooks = AssemblyDefinition.ReadAssembly(hooksDll, new ReaderParameters { InMemory = true });
        var plateSprites = hooks.MainModule.GetType("LansaNix.ClientHooks.PlateSprites")
            ?? throw new InvalidOperationException("PlateSprites not found in the hooks");
        // Single throws when the hooks hold no Prepare with one parameter, or more than one.
        var prepare = module.ImportReference(plateSprites.Methods.Single(
            m => m.Name == "Prepare" && m.Parameters.Count == 1));

        var image = module.GetType("HUDUber.Image");
        var write = image?.Methods.SingleOrDefault(
                        m => m.Name == "WriteImageToDynamic" && m.Parameters.Count == 0)
                    ?? throw new InvalidOperationException("HUDUber.Image.WriteImageToDynamic not found");

        var il = write.Body.GetILProcessor();
        // Both instructions go before the original first one, so Ldarg_0 (the Image instance) is
        // pushed and Prepare consumes it before any original code runs.
        var first = write.Body.Instructions[0];
        il.InsertBefore(first, il.Create(OpCodes.Ldarg_0));
        // Running this twice on the same module inserts the call twice.
        il.InsertBefore(first, il.Create(OpCodes.Call, prepare));
        return "plate sprites: HUDUber.Image.WriteImageToDynamic -> PlateSprites";
    }
}
