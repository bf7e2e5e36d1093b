/*
 * Prepends code to the RawImage.texture, Image.sprite and Image.material setters so the incoming
 * value is replaced by a TextureSwap hook's result before the original body runs. It also prepends
 * a call to TextureSwap.Enabled with the graphic itself at the start of Graphic.OnEnable. The
 * hooks assembly is read into memory only to find the hook methods, which are then imported into
 * the patched module. Each target must exist exactly once with the stated parameter count, or an
 * InvalidOperationException stops the pass.
 */
namespace LansaNix.ClientTools;

using System.Linq;
using Mono.Cecil;
using Mono.Cecil.Cil;

/// <summary>
/// Static overlay images: the RawImage.texture and Image.sprite setters run the
/// value through TextureSwap first. Every Graphic.OnEnable reports the graphic
/// to TextureSwap.Enabled, so surfaces built without those setters pick the
/// swap texture up as well.
/// </summary>
public static class ImageSwapPatch
{
    public static string Patch(ModuleDefinition module, string hooksDll)
    {
        using AssemblyDefinition hooks = AssemblyDefinition.ReadAssembly(hooksDll, new ReaderParameters { InMemory = true });
        TypeDefinition swap = hooks.MainModule.GetType("LansaNix.ClientHooks.TextureSwap")
            ?? throw new InvalidOperationException("TextureSwap not found in the hooks");

        // Single throws unless exactly one method of that name takes one parameter.
        MethodReference Hook(string name) => module.ImportReference(
            swap.Methods.Single(m => m.Name == name && m.Parameters.Count == 1));

        MapArgument(Setter(module, "UnityEngine.UI.RawImage", "set_texture"), Hook("MapTexture"));
        MapArgument(Setter(module, "UnityEngine.UI.Image", "set_sprite"), Hook("MapSprite"));
        MapArgument(Setter(module, "UnityEngine.UI.Image", "set_material"), Hook("MapUIMaterial"));

        TypeDefinition graphic = module.GetType("UnityEngine.UI.Graphic")
            ?? throw new InvalidOperationException("UnityEngine.UI.Graphic not found");
        MethodDefinition onEnable = graphic.Methods.SingleOrDefault(m => m.Name == "OnEnable" && m.Parameters.Count == 0)
            ?? throw new InvalidOperationException("Graphic.OnEnable not found");
        ILProcessor il = onEnable.Body.GetILProcessor();
        // Inserting ahead of the original first instruction makes the report run on entry, before
        // any of the original body.
        Instruction first = onEnable.Body.Instructions[0];
        // On an instance method argument 0 is the graphic itself, which becomes Enabled's single
        // argument.
        il.InsertBefore(first, il.Create(OpCodes.Ldarg_0));
        il.InsertBefore(first, il.Create(OpCodes.Call, Hook("Enabled")));

        return "image swap: RawImage.texture, Image.sprite, Image.material, Graphic.OnEnable -> TextureSwap";
    }

    /// <summary>
    /// A missing type and a missing setter both end in the same exception.
    /// </summary>
    private static MethodDefinition Setter(ModuleDefinition module, string type, string name) =>
        module.GetType(type)?.Methods.SingleOrDefault(m => m.Name == name && m.Parameters.Count == 1)
        ?? throw new InvalidOperationException($"{type}.{name} not found");

    /// <summary>Replaces incoming setter values with the hook's result.</summary>
    private static void MapArgument(MethodDefinition method, MethodReference hook)
    {
        ILProcessor il = method.Body.GetILProcessor();
        Instruction first = method.Body.Instructions[0];
        // Cecil's Parameters leave out this, so index 0 is the assigned value.
        ParameterDefinition value = method.Parameters[0];
        il.InsertBefore(first, il.Create(OpCodes.Ldarg, value));
        il.InsertBefore(first, il.Create(OpCodes.Call, hook));
        // Writing back into the parameter means every later load of it in the original body sees
        // the mapped value, e.g. RawImage.texture = t behaves as if MapTexture(t) had been
        // assigned.
        il.InsertBefore(first, il.Create(OpCodes.Starg, value));
    }
}
