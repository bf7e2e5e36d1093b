namespace LansaNix.ClientTools;

using System.Linq;
using Mono.Cecil;
using Mono.Cecil.Cil;

/// <summary>
/// Routes the client's text sources through the localisation assembly (Ro3Loc).
/// The sources are the TMPro setters, the HUD word cells, the launcher language
/// table and the LanguageMain string resolver.
/// </summary>
internal static class TextSink
{
    /// <summary>
    /// TMPro.TMP_Text.set_text and SetText(string) run the text through
    /// Ro3Loc.Map first. The instance is then reported to TextFit.Touch.
    /// Awake of TextMeshProUGUI and TextMeshPro maps the initial m_text through
    /// Ro3Loc.MapAwake and reports the instance as well.
    /// </summary>
    public static string PatchTmp(ModuleDefinition module, string locDll, string hooksDll)
    {
        using AssemblyDefinition loc = AssemblyDefinition.ReadAssembly(locDll, new ReaderParameters { InMemory = true });
        // Map and MapAwake are both looked up with exactly one parameter. Single throws if the
        // localisation assembly has none or several such overloads.
        MethodReference map = module.ImportReference(Method(loc, "Map"));
        MethodReference mapAwake = module.ImportReference(Method(loc, "MapAwake"));
        using AssemblyDefinition hooks = AssemblyDefinition.ReadAssembly(hooksDll, new ReaderParameters { InMemory = true });
        MethodReference fit = module.ImportReference(
            (hooks.MainModule.GetType("LansaNix.ClientHooks.TextFit") ?? throw new InvalidOperationException("TextFit not found in the hooks"))
                .Methods.Single(m => m.Name == "Touch" && m.Parameters.Count == 1)
        );

        TypeDefinition tmp = module.GetType("TMPro.TMP_Text") ?? throw new InvalidOperationException("TMPro.TMP_Text not found");
        int patched = 0;
        foreach (MethodDefinition method in tmp.Methods)
        {
            // The setter is matched on parameter count only. SetText matches any overload whose
            // first parameter is a string, so several overloads may be patched.
            bool setter = method.Name == "set_text" && method.Parameters.Count == 1;
            bool setText = method.Name == "SetText" && method.Parameters.Count >= 1 && method.Parameters[0].ParameterType.FullName == "System.String";
            if (!setter && !setText)
            {
                continue;
            }

            // The mapping is inserted first and the report is inserted before it. The resulting
            // order is Touch(this), then the argument mapping, then the original body.
            MapArgument(method, method.Parameters[0], map);
            Report(method, fit);
            patched++;
        }
        // At least the property setter and one SetText overload must be found. A lower count means
        // the TMPro layout differs, and the run stops before anything is written.
        if (patched < 2)
        {
            throw new InvalidOperationException($"TMP_Text setters not found ({patched})");
        }

        // The initial text is assigned in Awake, not through the setters.
        FieldDefinition field = tmp.Fields.SingleOrDefault(f => f.Name == "m_text") ?? throw new InvalidOperationException("TMP_Text.m_text not found");
        foreach (string subtype in new[] { "TMPro.TextMeshProUGUI", "TMPro.TextMeshPro" })
        {
            TypeDefinition? type = module.GetType(subtype);
            MethodDefinition awake = type?.Methods.SingleOrDefault(m => m.Name == "Awake" && m.Parameters.Count == 0)
                ?? throw new InvalidOperationException($"{subtype}.Awake not found");

            // The stack after the two loads is this, this.m_text. MapAwake consumes m_text and
            // leaves its result for Stfld, which stores it back into m_text on the same instance.
            ILProcessor il = awake.Body.GetILProcessor();
            Instruction first = awake.Body.Instructions[0];
            il.InsertBefore(first, il.Create(OpCodes.Ldarg_0));               // this
            il.InsertBefore(first, il.Create(OpCodes.Ldarg_0));               // this
            il.InsertBefore(first, il.Create(OpCodes.Ldfld, field));          // m_text
            il.InsertBefore(first, il.Create(OpCodes.Call, mapAwake));
            il.InsertBefore(first, il.Create(OpCodes.Stfld, field));
            // Report inserts before the current first instruction, so TextFit.Touch runs before
            // the m_text mapping in Awake.
            Report(awake, fit);
        }

        return $"text sink: TMP_Text {patched} setters + 2 Awake -> Ro3Loc, TextFit";
    }

    /// <summary>
    /// HUDTextHelper.SetWordCell: every overload with a string kName parameter
    /// runs that argument through Ro3Loc.MapHud.
    /// </summary>
    public static string PatchHud(ModuleDefinition module, string locDll)
    {
        using AssemblyDefinition loc = AssemblyDefinition.ReadAssembly(locDll, new ReaderParameters { InMemory = true });
        MethodReference map = module.ImportReference(Method(loc, "MapHud"));
        TypeDefinition helper = module.GetType("HUDTextHelper") ?? throw new InvalidOperationException("HUDTextHelper not found");

        int patched = 0;
        foreach (MethodDefinition method in helper.Methods.Where(m => m.Name == "SetWordCell"))
        {
            // Only the first string parameter named kName is mapped. An overload without one is
            // skipped without error.
            ParameterDefinition? name = method.Parameters.FirstOrDefault(
                p => p.Name == "kName" && p.ParameterType.FullName == "System.String"
            );
            if (name is not null)
            {
                MapArgument(method, name, map);
                patched++;
            }
        }
        // The run fails only when no overload at all has a kName string parameter.
        if (patched == 0)
        {
            throw new InvalidOperationException("HUDTextHelper.SetWordCell(kName) not found");
        }

        return $"text sink: HUDTextHelper.SetWordCell x{patched} -> Ro3Loc";
    }

    /// <summary>
    /// Login-screen labels take their text from HappyEngine LauncherLanguage.Get,
    /// not from TMPro.set_text. Every value it returns runs through Ro3Loc.Map.
    /// </summary>
    public static string PatchLauncher(ModuleDefinition module, string locDll)
    {
        using AssemblyDefinition loc = AssemblyDefinition.ReadAssembly(locDll, new ReaderParameters { InMemory = true });
        MethodReference map = module.ImportReference(Method(loc, "Map"));
        TypeDefinition? type = module.GetType("HappyEngine.Runtime.NewRuntimeSystem.LauncherLanguage");
        MethodDefinition? get = type?.Methods.SingleOrDefault(
            m => m.Name == "Get" && m.Parameters.Count == 1
        );
        if (get is null)
        {
            throw new InvalidOperationException("LauncherLanguage.Get not found");
        }

        // LauncherLanguage.Get returns through several branches. Instead of
        // enumerating branches, pass the final return value through Ro3Loc.Map
        // at every ret.
        MethodDefinition method = get;
        ILProcessor il = method.Body.GetILProcessor();
        // The ret instructions are copied to a list up front because the loop inserts into the
        // instruction collection it would otherwise be enumerating.
        List<Instruction> rets = [.. method.Body.Instructions.Where(i => i.OpCode == OpCodes.Ret)];
        foreach (Instruction ret in rets)
        {
            Instruction call = il.Create(OpCodes.Call, map);
            il.InsertBefore(ret, call);

            // Branches that targeted the ret now target the inserted call, so
            // every returned value passes through Map exactly once.
            foreach (Instruction i in method.Body.Instructions)
            {
                // The inserted call is excluded so that it cannot point at itself. Each branch
                // that targeted a ret is retargeted to the call, so the branched value is also
                // mapped.
                if (i.Operand == ret && i != call)
                {
                    i.Operand = call;
                }
            }
        }

        return $"text sink: LauncherLanguage.Get x{rets.Count} -> Ro3Loc";
    }

    /// <summary>
    /// LanguageMain.Obf_gO(long) resolves text by id. Every value it returns is
    /// passed to Ro3Loc.Sid together with the method's first argument.
    /// </summary>
    public static string PatchLanguageGet(ModuleDefinition module, string locDll)
    {
        using AssemblyDefinition loc = AssemblyDefinition.ReadAssembly(locDll, new ReaderParameters { InMemory = true });
        // Sid is matched by name alone, so Single throws if Ro3Loc declares more than one Sid
        // overload.
        MethodReference map = module.ImportReference(
            loc.MainModule.GetType("LansaNix.Loc.Ro3Loc")!
                .Methods.Single(m => m.Name == "Sid")
        );
        TypeDefinition? type = module.GetType("LanguageMain");
        MethodDefinition? get = type?.Methods.SingleOrDefault(
            m => m.Name == "Obf_gO" && m.Parameters.Count == 1 && m.Parameters[0].ParameterType.FullName == "System.Int64" &&
                 m.ReturnType.FullName == "System.String"
        );
        if (get is null)
        {
            throw new InvalidOperationException("LanguageMain.Obf_gO(long) not found (different client build?)");
        }

        // Same terminal-ret mechanic as PatchLauncher: every return value
        // passes through Ro3Loc.Sid.
        MethodDefinition method = get;
        ILProcessor il = method.Body.GetILProcessor();
        List<Instruction> rets = [.. method.Body.Instructions.Where(i => i.OpCode == OpCodes.Ret)];
        foreach (Instruction ret in rets)
        {
            // The stack at ret holds the string result. Ldarg_0 then pushes the long id, so Sid is
            // called as (string, long) and its result is returned.
            Instruction load = il.Create(OpCodes.Ldarg_0);
            il.InsertBefore(ret, load);
            il.InsertBefore(ret, il.Create(OpCodes.Call, map));
            foreach (Instruction i in method.Body.Instructions)
            {
                // Branches that targeted the ret go to the Ldarg_0, not to the call. If they went
                // to the call, that path would reach Sid without the id on the stack.
                if (i.Operand == ret)
                {
                    i.Operand = load;
                }
            }
        }

        return $"text sink: LanguageMain.Get(sid) x{rets.Count} -> Ro3Loc.Sid";
    }

    /// <summary>
    /// The null-forgiving operator means a missing Ro3Loc type surfaces as a
    /// NullReferenceException, not as a descriptive error.
    /// </summary>
    private static MethodDefinition Method(AssemblyDefinition loc, string name) =>
        loc.MainModule.GetType("LansaNix.Loc.Ro3Loc")!.Methods.Single(
            m => m.Name == name && m.Parameters.Count == 1
        );

    /// <summary>
    /// Calls the hook with argument 0 before the original body executes.
    /// </summary>
    private static void Report(MethodDefinition method, MethodReference hook)
    {
        // Ldarg_0 is the instance only for instance methods. Every caller in this file passes an
        // instance method.
        ILProcessor il = method.Body.GetILProcessor();
        Instruction first = method.Body.Instructions[0];
        il.InsertBefore(first, il.Create(OpCodes.Ldarg_0));
        il.InsertBefore(first, il.Create(OpCodes.Call, hook));
    }

    private static void MapArgument(MethodDefinition method, ParameterDefinition parameter, MethodReference map)
    {
        ILProcessor il = method.Body.GetILProcessor();
        Instruction first = method.Body.Instructions[0];
        // Ldarg/Starg take the ParameterDefinition, so the correct slot is used whatever the
        // parameter's position. For instance methods this avoids an off-by-one from the implicit
        // this.
        il.InsertBefore(first, il.Create(OpCodes.Ldarg, parameter));
        il.InsertBefore(first, il.Create(OpCodes.Call, map));
        il.InsertBefore(first, il.Create(OpCodes.Starg, parameter));
    }
}
