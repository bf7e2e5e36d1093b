/*
 * Rewrites the parameterless HUDUber.Image.WriteImageToDynamic so that each Sprite.texture read
 * inside it calls the hook's static TextureOf instead. The sprite already on the stack becomes the
 * hook's single argument, and the hook's result takes the texture's place. A hook call already in
 * the body makes the pass a no-op. Failing to find the type, method or call throws; otherwise a
 * status line is returned.
 */
namespace LansaNix.ClientTools;

using System.Linq;
using Mono.Cecil;
using Mono.Cecil.Cil;

/// <summary>
/// Routes HUDUber.Image.WriteImageToDynamic's Sprite.texture lookup through
/// LansaNix.ClientHooks.SpriteRegion.TextureOf.
/// </summary>
public static class HudSpritePatch
{
    internal const string ImageType = "HUDUber.Image";
    internal const string WriteMethod = "WriteImageToDynamic";
    internal const string HookType = "LansaNix.ClientHooks.SpriteRegion";
    internal const string HookMethod = "TextureOf";

    public static string Patch(ModuleDefinition module, string hooksDll)
    {
        MethodDefinition write = (module.GetType(ImageType) ?? throw new InvalidOperationException(ImageType + " not found"))
            .Methods.SingleOrDefault(m => m.Name == WriteMethod && !m.HasParameters)
            ?? throw new InvalidOperationException($"{ImageType}.{WriteMethod} not found");

        // This is what makes a second run harmless: after a rewrite no get_texture call remains,
        // so without this check the count below would be zero and throw.
        bool hooked = write.Body.Instructions.Any(i =>
            i.Operand is MethodReference m && m.DeclaringType.FullName == HookType && m.Name == HookMethod);
        if (hooked)
        {
            return "hud sprite: already patched";
        }

        using AssemblyDefinition hooks = AssemblyDefinition.ReadAssembly(hooksDll, new ReaderParameters { InMemory = true });
        // Single throws unless exactly one one-parameter TextureOf exists; importing makes it
        // usable as an operand in this module.
        MethodReference hook = module.ImportReference(
            (hooks.MainModule.GetType(HookType) ?? throw new InvalidOperationException(HookType + " not found in the hooks"))
                .Methods.Single(m => m.Name == HookMethod && m.Parameters.Count == 1));

        int count = 0;
        foreach (Instruction instruction in write.Body.Instructions)
        {
            if ((instruction.OpCode == OpCodes.Callvirt || instruction.OpCode == OpCodes.Call)
                && instruction.Operand is MethodReference m && m.Name == "get_texture" && m.DeclaringType.FullName == "UnityEngine.Sprite")
            {
                // The hook is static, so callvirt must become call; stack shape is unchanged
                // (sprite in, texture out).
                instruction.OpCode = OpCodes.Call;
                instruction.Operand = hook;
                count++;
            }
        }
        if (count == 0)
        {
            throw new InvalidOperationException($"Sprite.get_texture() call not found in {ImageType}.{WriteMethod}");
        }

        return $"hud sprite: {ImageType}.{WriteMethod} x{count} -> SpriteRegion.{HookMethod}";
    }
}
