using System;
using System.IO;
using System.Linq;
using Mono.Cecil;
using Mono.Cecil.Cil;

namespace LansaNix.ClientTools;

/// <summary>
/// Application.OpenURL rerouted through the client hooks assembly. The extern
/// is replaced by a managed body that hands the address to the hooks' Open
/// method, which can substitute the purchase URL the emulator writes.
/// </summary>
public static class OpenUrlPatch
{
    public const string ApplicationType = "UnityEngine.Application";
    public const string OpenUrlMethod = "OpenURL";

    /// <summary>
    /// The slot LansaNix.ClientHooks.UrlRewrite ships holding until the emulator
    /// writes the purchase URL. Older hooks bundles have no such slot.
    /// </summary>
    public const string PurchaseUrlPlaceholder = "lansanix:purchase-url-unset";

    private const string HooksTypeFullName = "LansaNix.ClientHooks.UrlRewrite";
    private const string HooksNamespace = "LansaNix.ClientHooks";
    private const string HooksTypeName = "UrlRewrite";
    private const string HooksOpenMethod = "Open";
    // Must equal the ClientHooks project's AssemblyName.
    private const string HooksAssembly = "LansaNix.ClientHooks";

    /// <summary>Only plain http/https addresses are accepted as the purchase URL the emulator advertises.</summary>
    public static bool IsPurchaseUrl(string url)
        => Uri.TryCreate(url, UriKind.Absolute, out var uri)
        && (uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeHttp)
        && !string.IsNullOrEmpty(uri.Host);

    public static string Patch(ModuleDefinition module, string? hooksDll = null)
    {
        var type = module.GetType(ApplicationType)
            ?? throw new InvalidOperationException($"{ApplicationType} not found");
        // Matches only the static void OpenURL(string) overload, and fails if it is missing or
        // ambiguous.
        var intern = type.Methods.SingleOrDefault(m =>
            m.Name == OpenUrlMethod
            && m.IsStatic
            && m.ReturnType.MetadataType == MetadataType.Void
            && m.Parameters.Count == 1
            && m.Parameters[0].ParameterType.MetadataType == MetadataType.String)
            ?? throw new InvalidOperationException($"{ApplicationType}.{OpenUrlMethod}(string) not found");
        // A body that already calls the hooks' Open counts as redirected, so patching an already
        // patched client is accepted and the redirect is rebuilt.
        var redirected = intern.HasBody && intern.Body.Instructions.Any(i =>
            i.Operand is MethodReference mr
            && mr.Name == HooksOpenMethod
            && mr.DeclaringType?.FullName == HooksTypeFullName);
        // Only the original extern or an earlier redirect is patched; any other body means an
        // unknown build.
        if (!intern.IsInternalCall && !redirected)
            throw new InvalidOperationException($"{ApplicationType}.{OpenUrlMethod}(string) is neither the expected extern nor an LansaNix redirect (unknown client build)");

        var open = OpenHook(module, hooksDll);
        // The method must stop being an internal call and become managed IL, or the runtime
        // ignores the new body.
        intern.ImplAttributes = MethodImplAttributes.IL | MethodImplAttributes.Managed;
        intern.Body = new MethodBody(intern) { MaxStackSize = 8 };
        var il = intern.Body.GetILProcessor();
        // The body forwards the string argument to Open, then returns.
        il.Append(il.Create(OpCodes.Ldarg_0));
        il.Append(il.Create(OpCodes.Call, open));
        il.Append(il.Create(OpCodes.Ret));

        return $"Application.{OpenUrlMethod} -> {HooksTypeName}.{HooksOpenMethod}";
    }

    /// <summary>
    /// Point the installed client hooks at a purchase address by overwriting the
    /// placeholder string literal the build patch shipped.
    /// </summary>
    public static void SetPurchaseUrl(string installedHooksDll, string url)
    {
        // The address is checked before the hooks file is touched, so a rejected URL leaves it
        // unchanged.
        if (!IsPurchaseUrl(url))
            throw new ArgumentException($"'{url}' is not an http or https address", nameof(url));

        // Read into memory so the same file can be written back once the reader no longer holds
        // it.
        using var client = AssemblyDefinition.ReadAssembly(installedHooksDll, new ReaderParameters { InMemory = true });
        // Only the first ldstr holding the exact placeholder is replaced. After a URL has been
        // written, the placeholder is gone, so a second call on the same file throws.
        var slot = client.MainModule.GetType(HooksTypeFullName)?.Methods
            .Where(m => m.HasBody)
            .SelectMany(m => m.Body.Instructions)
            .FirstOrDefault(i => i.OpCode == OpCodes.Ldstr
                && i.Operand is string s && s == PurchaseUrlPlaceholder)
            ?? throw new InvalidOperationException(
                $"{Path.GetFileName(installedHooksDll)} has no purchase address slot ({HooksTypeFullName}); this LansaNix build's client hooks are older than --purchase-url");
        slot.Operand = url;
        client.Write(installedHooksDll);
    }

    /// With an installed hooks assembly the real reference is imported so the
    /// Open signature is verified against it. Without a dll the hooks reference
    /// is rebuilt from ClientHooks.UrlRewrite.
    private static MethodReference OpenHook(ModuleDefinition module, string? hooksDll)
    {
        // With a dll, the import fails early if the hooks lack a public static void Open(string).
        if (hooksDll != null)
        {
            using var client = AssemblyDefinition.ReadAssembly(hooksDll, new ReaderParameters { InMemory = true });
            var open = (client.MainModule.GetType(HooksTypeFullName)
                    ?? throw new InvalidOperationException($"{HooksTypeFullName} not found in {Path.GetFileName(hooksDll)}"))
                .Methods.SingleOrDefault(m =>
                    m.Name == HooksOpenMethod
                    && m.IsStatic
                    && m.IsPublic
                    && m.ReturnType.MetadataType == MetadataType.Void
                    && m.Parameters.Count == 1
                    && m.Parameters[0].ParameterType.MetadataType == MetadataType.String)
                ?? throw new InvalidOperationException($"{HooksTypeFullName}.{HooksOpenMethod}(string) not found in {Path.GetFileName(hooksDll)}");
            return module.ImportReference(open);
        }

        // Reuses an existing reference to the hooks assembly so it is not added twice.
        var hooks = module.AssemblyReferences.FirstOrDefault(r => r.Name == HooksAssembly);
        if (hooks is null)
        {
            hooks = new AssemblyNameReference(HooksAssembly, new Version(0, 0, 0, 0));
            module.AssemblyReferences.Add(hooks);
        }

        var hooksType = new TypeReference(HooksNamespace, HooksTypeName, module, hooks);
        // The rebuilt reference must match Open exactly (static, void, one string parameter), or
        // the call fails when the client runs.
        return new MethodReference(HooksOpenMethod, module.TypeSystem.Void, hooksType)
        {
            HasThis = false,
            Parameters = { new ParameterDefinition(module.TypeSystem.String) },
        };
    }
}
