/*
 * Forces the client's voice UI on by finding the static bool getter of the LA_Utils property
 * Obf_f, checking that its body only loads a constant and returns, and handing it to
 * VoiceStubPatch.Rewrite with a body that loads 1 and returns. Any mismatch throws instead of
 * patching, so an unknown client build is refused.
 */
using System;
using System.Linq;
using Mono.Cecil;
using Mono.Cecil.Cil;

namespace LansaNix.ClientTools;

/// <summary>
/// Voice channel enable. The client keeps its voice UI dead behind
/// <c>LA_Utils.USE_YIM</c>, a constant getter. Hardcode it to 1 by rewriting
/// that getter to return 1.
/// </summary>
public static class VoiceEnablePatch
{
    public const string UtilsType = "LA_Utils";
    public const string UseYimProperty = "Obf_f";

    public static string Patch(ModuleDefinition module)
    {
        var utils = module.GetType(UtilsType)
            ?? throw new InvalidOperationException("LA_Utils not found");
        var getter = utils.Properties.SingleOrDefault(p => p.Name == UseYimProperty)?.GetMethod
            ?? throw new InvalidOperationException($"LA_Utils.{UseYimProperty} (USE_YIM) not found");
        // Rejects a getter that is an instance method, returns something other than bool, or
        // computes its value.
        if (!getter.IsStatic || getter.ReturnType.MetadataType != MetadataType.Boolean || !IsConstant(getter))
            throw new InvalidOperationException($"LA_Utils.{UseYimProperty} is not the USE_YIM constant of the known client build");

        VoiceStubPatch.Rewrite(getter, il =>
        {
            // In IL, loading the int 1 is how a bool getter returns true.
            il.Append(il.Create(OpCodes.Ldc_I4_1));
            il.Append(il.Create(OpCodes.Ret));
        });

        return "voice UI on (USE_YIM true)";
    }

    private static bool IsConstant(MethodDefinition method)
    {
        // Nops are skipped so padded bodies still match; for example, nop, ldc.i4.0, ret leaves
        // two instructions and passes.
        var significant = method.Body.Instructions.Where(i => i.OpCode != OpCodes.Nop).ToList();
        return significant.Count == 2
            && (significant[0].OpCode == OpCodes.Ldc_I4_0 || significant[0].OpCode == OpCodes.Ldc_I4_1)
            && significant[1].OpCode == OpCodes.Ret;
    }
}
