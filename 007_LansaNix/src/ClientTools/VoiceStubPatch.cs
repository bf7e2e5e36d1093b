/*
 * Replaces the bodies of the VoiceCallAdapter methods in a loaded module so that none of them
 * calls into the GME native libraries, and checks afterwards that no call remains. Patch finds the
 * adapter's members by name and parameter count, then rewrites each one in a set order: methods
 * with a fixed answer first, then the hook-forwarding setters, then the init, join, leave and quit
 * logic, which keeps a per-channel dictionary. Native calls inside constructors are replaced in
 * place. Patch then runs NativeCalls over the adapter and throws if it still finds a GME
 * reference. Hooks builds the static call targets that the rewritten bodies share, and can check
 * them against a hooks DLL.
 */
using System.Diagnostics.CodeAnalysis;
using Mono.Cecil;
using Mono.Cecil.Cil;
using Mono.Cecil.Rocks;

namespace LansaNix.ClientTools;

// Rewrites the live VoiceCallAdapter so that it no longer reaches the GME native SDK. Most methods get a fixed answer,
// the join/leave callbacks and the joined state are emulated in IL, and selected operations also call static hooks on
// a separate client hook type.

public static class VoiceStubPatch
{
    /// <summary>
    /// Full name of the type that is rewritten; both Patch and NativeCalls look the type up under
    /// this name.
    /// </summary>
    public const string AdapterType = "NetworkLib.VoiceCallAdapter";

    const int NotInit = 1;

    /// <summary>
    /// The hook target is built as namespace HooksAssembly plus type VoiceClient, so its full name
    /// matches this constant.
    /// </summary>
    public const string HooksType = "LansaNix.ClientHooks.VoiceClient";
    const string HooksAssembly = "LansaNix.ClientHooks";

    /// <summary>
    /// Changes the module in place and returns a one-line summary. Any member that is missing or
    /// does not match what the rewrite expects throws InvalidOperationException before the module
    /// is saved.
    /// </summary>
    public static string Patch(ModuleDefinition module, string? hooksDll = null)
    {
        var adapter = module.GetType(AdapterType)
            ?? throw new InvalidOperationException("VoiceCallAdapter not found");
        // An empty set means the module declares no P/Invoke into the listed native modules, so
        // nothing could count as GME.
        var native = NativeNamespaces(module);
        if (native.Count == 0)
        {
            throw new InvalidOperationException("GME P/Invokes not found");
        }

        // SingleOrDefault also throws if two overloads share a name and parameter count, so each
        // lookup must match exactly one method.
        static MethodDefinition Method(TypeDefinition type, string name, int parameters)
            => type.Methods.SingleOrDefault(m => m.Name == name && m.Parameters.Count == parameters)
                ?? throw new InvalidOperationException($"VoiceCallAdapter.{name}({parameters}) not found");

        FieldDefinition Field(TypeDefinition type, string name)
            => type.Fields.SingleOrDefault(f => f.Name == name)
                ?? throw new InvalidOperationException($"VoiceCallAdapter.{name} not found");

        // Emits this.toLua(name, new object[] { ... }). Each argument action must leave exactly
        // one object reference on the stack, so value types have to be boxed inside the action, as
        // the int argument of OnJoinChannel is.
        void CallLua(ILProcessor il, TypeSystem types, MethodReference toLua, string name, params Action<ILProcessor>[] arguments)
        {
            il.Append(il.Create(OpCodes.Ldarg_0));
            il.Append(il.Create(OpCodes.Ldstr, name));
            il.Append(il.Create(OpCodes.Ldc_I4, arguments.Length));
            il.Append(il.Create(OpCodes.Newarr, types.Object));
            for (var i = 0; i < arguments.Length; i++)
            {
                il.Append(il.Create(OpCodes.Dup));
                il.Append(il.Create(OpCodes.Ldc_I4, i));
                arguments[i](il);
                il.Append(il.Create(OpCodes.Stelem_Ref));
            }
            il.Append(il.Create(OpCodes.Call, toLua));
        }

        // Checks the wanted result against the method's return type before emitting. For example,
        // ("Obf_kYC", 1, -1) needs an Int32 return and becomes ldc.i4 -1; ret. A null answer for a
        // value type other than void, or any type mismatch, throws.
        void Return(MethodDefinition method, object? result)
        {
            var returns = method.ReturnType.MetadataType;
            Rewrite(method, il =>
            {
                switch (result)
                {
                    case null when returns == MetadataType.Void: break;
                    case null when !method.ReturnType.IsValueType: il.Append(il.Create(OpCodes.Ldnull)); break;
                    case bool value when returns == MetadataType.Boolean: il.Append(il.Create(value ? OpCodes.Ldc_I4_1 : OpCodes.Ldc_I4_0)); break;
                    case int value when returns == MetadataType.Int32: il.Append(il.Create(OpCodes.Ldc_I4, value)); break;
                    case string value when returns == MetadataType.String: il.Append(il.Create(OpCodes.Ldstr, value)); break;
                    default: throw new InvalidOperationException($"VoiceCallAdapter.{method.Name}: {method.ReturnType.FullName} is not {result?.GetType().Name ?? "void"}");
                }
                il.Append(il.Create(OpCodes.Ret));
            });
        }

        // These fields and the two helper methods are kept as they are; the new bodies read and
        // write them.
        var userId = Field(adapter, "Obf_Zeb");
        var joined = Field(adapter, "Obf_zeb");
        var leaveAllPending = Field(adapter, "Obf_CEb");

        var toLua = Method(adapter, "Obf_XyC", 2);
        var leftAllCheck = Method(adapter, "Obf_QYC", 0);

        var init = Method(adapter, "Obf_yyC", 1);
        var giveNullUserId = Method(adapter, "Obf_AYC", 0);
        var join = Method(adapter, "Obf_dYC", 3);
        var joinedCallback = Method(adapter, "Obf_PYC", 5);
        var leave = Method(adapter, "Obf_gYC", 1);
        var leftCallback = Method(adapter, "Obf_qYC", 3);
        var leaveAll = Method(adapter, "Obf_GYC", 0);
        var gmeQuit = Method(adapter, "Obf_fYC", 0);

        // The joined state is a Dictionary<string, bool>; its constructor, Item setter, Remove, Clear and get_Count
        // are referenced through the field's generic instance type.
        if (joined.FieldType is not GenericInstanceType dictionary || dictionary.GenericArguments.Count != 2)
        {
            throw new InvalidOperationException($"VoiceCallAdapter.{joined.Name} is not a Dictionary<string, bool>");
        }
        var types = module.TypeSystem;
        // Members of a generic instance are referenced through the open type's parameters, so
        // set_Item is encoded as set_Item(!0, !1), not as set_Item(string, bool).
        var dictionaryReference = (TypeReference)dictionary.ElementType;
        // Generic parameters are added to the element type when it lacks them.
        while (dictionaryReference.GenericParameters.Count < 2)
        {
            // If the imported type reference has no generic parameters, placeholders are added so
            // that key and value exist for the signatures below.
            dictionaryReference.GenericParameters.Add(new GenericParameter(dictionaryReference));
        }
        var key = dictionaryReference.GenericParameters[0];
        var value = dictionaryReference.GenericParameters[1];

        MethodReference DictionaryMethod(string name, TypeReference returns, params TypeReference[] parameters)
        {
            var method = new MethodReference(name, returns, dictionary) { HasThis = true };
            foreach (var parameter in parameters)
            {
                method.Parameters.Add(new ParameterDefinition(parameter));
            }
            return method;
        }

        var dictionaryCtor = DictionaryMethod(".ctor", types.Void);
        var setItem = DictionaryMethod("set_Item", types.Void, key, value);
        var remove = DictionaryMethod("Remove", types.Boolean, key);
        var clear = DictionaryMethod("Clear", types.Void);
        var count = DictionaryMethod("get_Count", types.Int32);

        // Declared on System.String and static (HasThis defaults to false), matching
        // string.IsNullOrEmpty(string).
        var isNullOrEmpty = new MethodReference("IsNullOrEmpty", types.Boolean, types.String);
        isNullOrEmpty.Parameters.Add(new ParameterDefinition(types.String));

        // Methods with a fixed answer are stubbed first.
        foreach (var (name, parameters, result) in Fixed)
        {
            Return(Method(adapter, name, parameters), result);
        }
        // Forwarded operations call the hook type instead of GME.
        var hooks = Hooks(module, hooksDll, (name, parameters) => Method(adapter, name, parameters));

        // Loads the method's first hookParameters arguments and calls its hook. The hook returns
        // void, so the stack is empty again afterwards. Single throws for a method that has no
        // Forwarded entry.
        void MarkJoined(ILProcessor il, MethodDefinition method)
        {
            var parameters = Forwarded.Single(forwarded =>
                    forwarded.name == method.Name && forwarded.parameters == method.Parameters.Count)
                .hookParameters;
            for (var i = 0; i < parameters; i++)
            {
                il.Append(il.Create(OpCodes.Ldarg, method.Parameters[i]));
            }

            il.Append(il.Create(OpCodes.Call, hooks[method.Name]));
        }

        // Each of these two-argument methods only calls its hook and then returns 1 (true).
        foreach (var name in new[] { "Obf_iYC", "Obf_hYC", "Obf_jYC", "Obf_JYC" })
        {
            var method = Method(adapter, name, 2);
            Rewrite(method, il =>
            {
                MarkJoined(il, method);
                il.Append(il.Create(OpCodes.Ldc_I4_1));
                il.Append(il.Create(OpCodes.Ret));
            });
        }

        // The label is a real instruction created early and appended later, so the branch can
        // point at it. An empty or null argument returns 0; otherwise the argument is stored in
        // userId and 1 is returned. The hook is called in both cases.
        Rewrite(init, il =>
        {
            MarkJoined(il, init);
            var valid = il.Create(OpCodes.Ldarg_0);
            il.Append(il.Create(OpCodes.Ldarg_1));
            il.Append(il.Create(OpCodes.Call, isNullOrEmpty));
            il.Append(il.Create(OpCodes.Brfalse, valid));
            il.Append(il.Create(OpCodes.Ldc_I4_0));
            il.Append(il.Create(OpCodes.Ret));

            il.Append(valid);
            il.Append(il.Create(OpCodes.Ldarg_1));
            il.Append(il.Create(OpCodes.Stfld, userId));
            il.Append(il.Create(OpCodes.Ldc_I4_1));
            il.Append(il.Create(OpCodes.Ret));
        });

        // Forgets the user id and every joined channel, then returns 1.
        Rewrite(giveNullUserId, il =>
        {
            il.Append(il.Create(OpCodes.Ldarg_0));
            il.Append(il.Create(OpCodes.Ldnull));
            il.Append(il.Create(OpCodes.Stfld, userId));
            il.Append(il.Create(OpCodes.Ldarg_0));
            il.Append(il.Create(OpCodes.Ldfld, joined));
            il.Append(il.Create(OpCodes.Callvirt, clear));
            il.Append(il.Create(OpCodes.Ldc_I4_1));
            il.Append(il.Create(OpCodes.Ret));
        });

        // Parameter 0 is ignored. joined[arg1] is set to arg3 == 0, so a result code of 0 marks
        // the channel as true and any other code as false. Lua then receives arg1, arg2, the boxed
        // code and arg4.
        Rewrite(joinedCallback, il =>
        {
            il.Append(il.Create(OpCodes.Ldarg_0));
            il.Append(il.Create(OpCodes.Ldfld, joined));
            il.Append(il.Create(OpCodes.Ldarg, joinedCallback.Parameters[1]));
            il.Append(il.Create(OpCodes.Ldarg, joinedCallback.Parameters[3]));
            il.Append(il.Create(OpCodes.Ldc_I4_0));
            il.Append(il.Create(OpCodes.Ceq));
            il.Append(il.Create(OpCodes.Callvirt, setItem));
            CallLua(il, types, toLua, "OnJoinChannel",
                il => il.Append(il.Create(OpCodes.Ldarg, joinedCallback.Parameters[1])),
                il => il.Append(il.Create(OpCodes.Ldarg, joinedCallback.Parameters[2])),
                il => { il.Append(il.Create(OpCodes.Ldarg, joinedCallback.Parameters[3])); il.Append(il.Create(OpCodes.Box, types.Int32)); },
                il => il.Append(il.Create(OpCodes.Ldarg, joinedCallback.Parameters[4])));
            il.Append(il.Create(OpCodes.Ret));
        });

        // Nothing else calls the join callback any more, so joining calls it directly.
        Rewrite(join, il =>
        {
            // brtrue on a reference falls through only on null, so a null channel returns 0 after
            // the hook has already been called. Otherwise the call pushes this, null, the channel,
            // userId, 0 and "OK.", which fills all five callback parameters, so the channel is
            // recorded as true.
            MarkJoined(il, join);
            var ok = il.Create(OpCodes.Ldarg_0);
            il.Append(il.Create(OpCodes.Ldarg_1));
            il.Append(il.Create(OpCodes.Brtrue, ok));
            il.Append(il.Create(OpCodes.Ldc_I4_0));
            il.Append(il.Create(OpCodes.Ret));

            il.Append(ok);
            il.Append(il.Create(OpCodes.Ldnull));
            il.Append(il.Create(OpCodes.Ldarg_1));
            il.Append(il.Create(OpCodes.Ldarg_0));
            il.Append(il.Create(OpCodes.Ldfld, userId));
            il.Append(il.Create(OpCodes.Ldc_I4_0));
            il.Append(il.Create(OpCodes.Ldstr, "OK."));
            il.Append(il.Create(OpCodes.Call, joinedCallback));
            il.Append(il.Create(OpCodes.Ldc_I4_1));
            il.Append(il.Create(OpCodes.Ret));
        });

        // Remove's bool result is discarded with pop. The key is removed before the Lua notice and
        // before leftAllCheck runs, so the check sees the dictionary without this channel.
        Rewrite(leftCallback, il =>
        {
            il.Append(il.Create(OpCodes.Ldarg_0));
            il.Append(il.Create(OpCodes.Ldfld, joined));
            il.Append(il.Create(OpCodes.Ldarg, leftCallback.Parameters[1]));
            il.Append(il.Create(OpCodes.Callvirt, remove));
            il.Append(il.Create(OpCodes.Pop));
            CallLua(il, types, toLua, "OnLeaveChannel",
                il => il.Append(il.Create(OpCodes.Ldarg, leftCallback.Parameters[1])));
            il.Append(il.Create(OpCodes.Ldarg_0));
            il.Append(il.Create(OpCodes.Call, leftAllCheck));
            il.Append(il.Create(OpCodes.Ret));
        });

        // Nothing else calls the leave callback any more, so leaving calls it directly.
        Rewrite(leave, il =>
        {
            // Mirrors join: a null channel returns 0; otherwise the leave callback runs with
            // (null, channel, userId) and 1 is returned.
            MarkJoined(il, leave);
            var ok = il.Create(OpCodes.Ldarg_0);
            il.Append(il.Create(OpCodes.Ldarg_1));
            il.Append(il.Create(OpCodes.Brtrue, ok));
            il.Append(il.Create(OpCodes.Ldc_I4_0));
            il.Append(il.Create(OpCodes.Ret));

            il.Append(ok);
            il.Append(il.Create(OpCodes.Ldnull));
            il.Append(il.Create(OpCodes.Ldarg_1));
            il.Append(il.Create(OpCodes.Ldarg_0));
            il.Append(il.Create(OpCodes.Ldfld, userId));
            il.Append(il.Create(OpCodes.Call, leftCallback));
            il.Append(il.Create(OpCodes.Ldc_I4_1));
            il.Append(il.Create(OpCodes.Ret));
        });

        // Sets leaveAllPending, empties the dictionary in one step and runs leftAllCheck once. No
        // OnLeaveChannel notice is sent for each channel here.
        Rewrite(leaveAll, il =>
        {
            MarkJoined(il, leaveAll);
            il.Append(il.Create(OpCodes.Ldarg_0));
            il.Append(il.Create(OpCodes.Ldc_I4_1));
            il.Append(il.Create(OpCodes.Stfld, leaveAllPending));
            il.Append(il.Create(OpCodes.Ldarg_0));
            il.Append(il.Create(OpCodes.Ldfld, joined));
            il.Append(il.Create(OpCodes.Callvirt, clear));
            il.Append(il.Create(OpCodes.Ldarg_0));
            il.Append(il.Create(OpCodes.Call, leftAllCheck));
            il.Append(il.Create(OpCodes.Ldc_I4_1));
            il.Append(il.Create(OpCodes.Ret));
        });

        // Matches by field name only, so a store through any reference carrying that name counts.
        bool StoresJoined(Instruction i)
            => i.OpCode == OpCodes.Stfld && i.Operand is FieldReference field && field.Name == joined.Name;

        // Returns 1 while at least one channel is still recorded, and 0 once the dictionary is
        // empty.
        Rewrite(gmeQuit, il =>
        {
            il.Append(il.Create(OpCodes.Ldarg_0));
            il.Append(il.Create(OpCodes.Ldfld, joined));
            il.Append(il.Create(OpCodes.Callvirt, count));
            il.Append(il.Create(OpCodes.Ldc_I4_0));
            il.Append(il.Create(OpCodes.Cgt));
            il.Append(il.Create(OpCodes.Ret));
        });

        // Only instance constructors are scanned here; the final NativeCalls check covers every
        // other method.
        foreach (var method in adapter.Methods.Where(m => m.IsConstructor && !m.IsStatic))
        {
            // A snapshot is iterated because instructions are changed while looping.
            foreach (var instruction in method.Body.Instructions.ToList())
            {
                if (instruction.Operand is MethodReference gme && IsNative(gme.DeclaringType, native))
                {
                    // Only a static call with no arguments that returns a reference can be swapped
                    // for ldnull without changing the stack, since both push one reference. Any
                    // other native use in a constructor throws.
                    if (instruction.OpCode != OpCodes.Call || gme.HasThis || gme.Parameters.Count != 0 || gme.ReturnType.IsValueType)
                    {
                        throw new InvalidOperationException(
                            $"VoiceCallAdapter constructor: unexpected GME call {gme.FullName}");
                    }

                    // The instruction object is reused, so branches and exception handlers that
                    // point at it stay valid.
                    instruction.OpCode = OpCodes.Ldnull;
                    instruction.Operand = null;
                }
            }

            // A constructor that never assigns the joined dictionary gets a new one.
            if (!method.Body.Instructions.Any(StoresJoined))
            {
                // Without this, the rewritten bodies would call set_Item, Remove, Clear or
                // get_Count on a null dictionary.
                var il = method.Body.GetILProcessor();
                var first = method.Body.Instructions[0];
                il.InsertBefore(first, il.Create(OpCodes.Ldarg_0));
                il.InsertBefore(first, il.Create(OpCodes.Newobj, dictionaryCtor));
                il.InsertBefore(first, il.Create(OpCodes.Stfld, joined));
            }
        }

        // Searches from every adapter method and nested method reachable from them; every hit is
        // listed in the exception message.
        var escaped = NativeCalls(module);
        if (escaped.Count > 0)
        {
            throw new InvalidOperationException(
                $"VoiceCallAdapter still reaches GME: {string.Join(", ", escaped)}");
        }

        // The counts come from the two tables plus a fixed number for the hand-written bodies.
        return
            $"voice -> stub ({Fixed.Length + 13} methods, no GME; {Forwarded.Length} call {HooksType})";
    }

    // Each forwarded method gets a static reference on the hook type. Hook parameters are read back from the adapter
    // method rather than restated; when the hooks DLL is given, each hook must exist there with those parameter types.
    static Dictionary<string, MethodReference> Hooks(
        ModuleDefinition module, string? hooksDll, Func<string, int, MethodDefinition> adapterMethod)
    {
        // InMemory reads the whole file up front, and the using statement disposes the assembly
        // when Hooks returns. Without a path no checks are made and references are built blind.
        using var hooks = hooksDll == null
            ? null
            : AssemblyDefinition.ReadAssembly(hooksDll, new ReaderParameters { InMemory = true });
        var type = hooks?.MainModule.GetType(HooksType);
        if (hooks != null && type == null)
        {
            throw new InvalidOperationException($"{HooksType} not found in {Path.GetFileName(hooksDll)}");
        }

        var scope = module.AssemblyReferences.FirstOrDefault(r => r.Name == HooksAssembly);
        if (scope == null)
        {
            scope = new AssemblyNameReference(HooksAssembly, hooks?.Name.Version ?? new Version(0, 0, 0, 0));
            module.AssemblyReferences.Add(scope);
        }

        var target = new TypeReference(HooksAssembly, "VoiceClient", module, scope);
        var methods = new Dictionary<string, MethodReference>(StringComparer.Ordinal);
        foreach (var (name, parameters, hook, hookParameters) in Forwarded)
        {
            // The leading caller arguments of the adapter method are the hook's parameters.
            var types = adapterMethod(name, parameters).Parameters.Take(hookParameters).Select(p => p.ParameterType).ToList();
            // A hook passes only if it is public, static and void, and its parameter type full
            // names match in order.
            if (type != null && !type.Methods.Any(m =>
                    m.Name == hook && m.IsStatic && m.IsPublic
                    && m.ReturnType.MetadataType == MetadataType.Void
                    && m.Parameters.Select(p => p.ParameterType.FullName)
                        .SequenceEqual(types.Select(t => t.FullName))))
            {
                throw new InvalidOperationException(
                    $"{HooksType}.{hook}({string.Join(", ", types.Select(t => t.Name))}) not found in {Path.GetFileName(hooksDll)}");
            }

            // A bare reference with no body; it resolves only against the assembly named by scope.
            var reference = new MethodReference(hook, module.TypeSystem.Void, target) { HasThis = false };
            foreach (var parameterType in types)
            {
                reference.Parameters.Add(new ParameterDefinition(parameterType));
            }

            methods[name] = reference;
        }

        return methods;
    }

    /// <summary>
    /// Native import module names are matched by case-insensitive prefix, so a name such as
    /// libgme.so also matches.
    /// </summary>
    static readonly string[] NativeModules = ["gmesdk", "libgme", "TXSoundTouch", "TXFFmpeg"];

    // Walks the adapter's methods (and the methods of its nested types they call) and lists every reference that
    // still reaches GME.
    public static List<string> NativeCalls(ModuleDefinition module, IEnumerable<string>? entryNames = null)
    {
        var adapter = module.GetType(AdapterType)
            ?? throw new InvalidOperationException("VoiceCallAdapter not found");
        var native = NativeNamespaces(module);
        var queue = new Queue<MethodDefinition>(
            adapter.Methods.Where(m => entryNames == null || m.IsConstructor || entryNames.Contains(m.Name)));
        // The seen set stops a method from being queued twice, so cycles of calls still end.
        var seen = new HashSet<MethodDefinition>(queue);
        var found = new List<string>();
        while (queue.Count > 0)
        {
            var method = queue.Dequeue();
            // Methods without a body, including P/Invoke stubs, are skipped; a native stub is
            // reported where it is called instead.
            if (!method.HasBody)
            {
                continue;
            }

            foreach (var instruction in method.Body.Instructions)
            {
                switch (instruction.Operand)
                {
                    // A MethodDefinition also takes this first case; when its guard fails, the
                    // later cases are still tried.
                    case MethodReference m when IsNative(m.DeclaringType, native) || IsNativeImport(m):
                        found.Add($"{method.Name} -> {m.DeclaringType.Name}::{m.Name}");
                        break;
                    case FieldReference f when IsNative(f.DeclaringType, native):
                        found.Add($"{method.Name} -> {f.DeclaringType.Name}::{f.Name}");
                        break;
                    // Only calls to methods defined in the adapter or its nested types are
                    // followed. Calls to other types are checked by this switch but not walked
                    // into.
                    case MethodDefinition m when Within(m.DeclaringType, adapter) && seen.Add(m):
                        queue.Enqueue(m);
                        break;
                }
            }
        }

        return found;
    }

    // Namespaces of the types that declare GME P/Invokes; nested types count under their outermost type.
    static HashSet<string> NativeNamespaces(ModuleDefinition module)
        => module.GetTypes()
            .Where(t => t.Methods.Any(IsNativeImport))
            .Select(t => Outer(t).Namespace)
            .ToHashSet(StringComparer.Ordinal);

    // A P/Invoke into one of GME's native modules.
    static bool IsNativeImport(MethodReference method)
        => method is MethodDefinition { IsPInvokeImpl: true, PInvokeInfo: { } info }
            && NativeModules.Any(n => info.Module.Name.StartsWith(n, StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// Every type in a namespace that declares a GME import counts, not just the declaring type.
    /// Arrays and generic parameters are excluded.
    /// </summary>
    static bool IsNative(TypeReference type, HashSet<string> native)
        => type is not ArrayType and not GenericParameter && native.Contains(Outer(type).Namespace);

    /// <summary>
    /// Climbs nested types to the outermost one. For a type specification such as a generic
    /// instance, it recurses on the element type so the namespace comes from the underlying type.
    /// </summary>
    static TypeReference Outer(TypeReference type)
    {
        while (type.DeclaringType != null)
        {
            type = type.DeclaringType;
        }

        return type is TypeSpecification specification ? Outer(specification.ElementType) : type;
    }

    /// <summary>
    /// Compares definitions by reference while walking outward through declaring types, so the
    /// adapter itself also counts as within.
    /// </summary>
    static bool Within(TypeDefinition type, TypeDefinition outer)
    {
        for (TypeDefinition? current = type; current != null; current = current.DeclaringType)
        {
            if (current == outer)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Every rewrite must emit its own ret. Locals and exception handlers are removed, so the new
    /// code must not use any, and InitLocals is switched off.
    /// </summary>
    internal static void Rewrite(MethodDefinition method, Action<ILProcessor> emit)
    {
        method.Body.Instructions.Clear();
        method.Body.ExceptionHandlers.Clear();
        method.Body.Variables.Clear();
        method.Body.InitLocals = false;
        emit(method.Body.GetILProcessor());
        // Shortens the long forms used above, for example ldc.i4 1 to ldc.i4.1 and Ldarg of
        // parameter 1 to ldarg.1, and may shorten branches too.
        method.Body.OptimizeMacros();
    }

    // Adapter methods that get a fixed answer; null means a void return or a null reference.
    static readonly (string name, int parameters, object result)[] Fixed =
    [
        ("Obf_YyC", 1, 0),
        ("Obf_zyC", 0, true),
        ("Obf_ZyC", 0, null),
        ("Obf_aYC", 0, null),
        ("Obf_CYC", 1, null),
        ("Obf_eYC", 3, null),
        ("Obf_FYC", 1, true),
        ("Obf_HYC", 1, false),
        ("Obf_IYC", 1, false),
        ("Obf_kYC", 1, -1),
        ("Obf_KYC", 1, -1),
        ("Obf_oYC", 2, true),
        ("Obf_OYC", 2, true),
        ("Obf_pYC", 2, ""),
        ("Obf_TYC", 1, 1),
        ("Obf_uYC", 0, 1),
        ("Obf_UYC", 0, 1),
        ("Obf_vYC", 1, null),
        ("Obf_VYC", 1, null),
        ("Obf_wYC", 1, null),
        ("Obf_WYC", 1, null),
        ("Obf_xYC", 1, null),
        ("Obf_XYC", 1, null),
        ("Obf_yYC", 1, 1),
        ("Obf_YYC", 2, 1),
        ("Obf_zYC", 1, 1),
        ("Obf_ZYC", 0, 1),
        ("Obf_azC", 1, 0),
        ("Obf_AzC", 1, 0),
    ];

    // Adapter methods that also call a static void hook on VoiceClient, passing their leading parameters.
    static readonly (string name, int parameters, string hook, int hookParameters)[] Forwarded =
    [
        ("Obf_yyC", 1, "Init", 1),
        ("Obf_dYC", 3, "JoinChannel", 1),
        ("Obf_gYC", 1, "LeaveChannel", 1),
        ("Obf_GYC", 0, "LeaveChannelAll", 0),
        ("Obf_iYC", 2, "SetMicrophoneMute", 2),
        ("Obf_hYC", 2, "SetSpeakerMute", 2),
        ("Obf_jYC", 2, "SetSpeakerVolume", 2),
        ("Obf_JYC", 2, "SetMicVolume", 2),
    ];
}
