// Stand-in for the game's embedded Lua runtime (namespace Obf_R: Obf_Cf the environment, Obf_ff a
// table, Obf_Ef a function). Tables and functions live in C#: a table is an ordered map with an
// optional metatable (__index), a function wraps a C# delegate. Numbers are held as Lua holds
// them: integers as long, others as double. The environment carries the base functions the
// client's code looks up (rawget, rawset, rawlen, next, getmetatable, setmetatable, require,
// table.pack); the game's own scripts add the rest.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Obf_R
{
    /// <summary>The Lua environment.</summary>
    public class Obf_Cf : IDisposable
    {
        readonly Obf_ff _global;

        public Obf_Cf()
        {
            _global = new Obf_ff(this);
            Obf_ff loaded = new Obf_ff(this);
            Obf_ff package = new Obf_ff(this);
            package.Obf_ouA("loaded", loaded);
            _global.Obf_ouA("package", package);
            _global.Obf_ouA("_G", _global);
            Lib(_global, "rawget", a => new[] { ((Obf_ff)a[0]).Raw(Arg(a, 1)) });
            Lib(_global, "rawset", a => { ((Obf_ff)a[0]).RawSet(Arg(a, 1), Arg(a, 2)); return new[] { a[0] }; });
            Lib(_global, "rawlen", a => new object[] { (long)((Obf_ff)a[0]).Length });
            Lib(_global, "next", a => ((Obf_ff)a[0]).Next(Arg(a, 1)));
            Lib(_global, "getmetatable", a => new object[] { (a[0] as Obf_ff)?.Meta });
            Lib(_global, "setmetatable", a => { ((Obf_ff)a[0]).Meta = Arg(a, 1) as Obf_ff; return new[] { a[0] }; });
            Lib(_global, "require", a =>
            {
                object module = loaded.Raw(a[0]);
                if (module == null) throw new InvalidOperationException("module '" + a[0] + "' not found");
                return new[] { module };
            });
            Lib(_global, "tostring", a => new object[] { Arg(a, 0)?.ToString() ?? "nil" });
            Obf_ff table = new Obf_ff(this);
            Lib(table, "pack", a =>
            {
                Obf_ff packed = new Obf_ff(this);
                for (int i = 0; i < a.Length; i++) packed.RawSet((long)(i + 1), a[i]);
                packed.RawSet("n", (long)a.Length);
                return new object[] { packed };
            });
            Lib(table, "insert", a => { Obf_ff t = (Obf_ff)a[0]; t.RawSet((long)(t.Length + 1), Arg(a, 1)); return new object[0]; });
            _global.Obf_ouA("table", table);
        }

        static object Arg(object[] a, int i) => i < a.Length ? a[i] : null;
        void Lib(Obf_ff into, string name, Func<object[], object[]> body) => into.Obf_ouA(name, new Obf_Ef(this, body));

        /// <summary>The global table (_G).</summary>
        public Obf_ff Obf_PTA() => _global;

        /// <summary>A new empty table.</summary>
        public Obf_ff Obf_wTA() => new Obf_ff(this);

        public void Dispose() { }
    }

    /// <summary>A Lua function: Obf_HuA calls it with the arguments and gives back its results.</summary>
    public class Obf_Ef
    {
        readonly Func<object[], object[]> _body;
        internal readonly Obf_Cf Env;
        internal readonly Delegate Source;

        public Obf_Ef(Obf_Cf env, Func<object[], object[]> body) { Env = env; _body = body; }

        internal Obf_Ef(Obf_Cf env, Delegate source)
        {
            Env = env;
            Source = source;
            ParameterInfo[] parameters = source.Method.GetParameters();
            _body = args =>
            {
                object[] actual = new object[parameters.Length];
                for (int i = 0; i < parameters.Length; i++)
                    actual[i] = Obf_ff.To(i < args.Length ? args[i] : null, parameters[i].ParameterType, env);
                object result;
                try { result = source.DynamicInvoke(actual); }
                catch (TargetInvocationException e) { throw e.InnerException; }
                return source.Method.ReturnType == typeof(void) ? new object[0] : new[] { Obf_ff.From(result, env) };
            };
        }

        /// <summary>Calls the function.</summary>
        public object[] Obf_HuA(params object[] args) =>
            _body((args ?? new object[] { null }).Select(a => Obf_ff.From(a, Env)).ToArray());
    }

    /// <summary>A Lua table.</summary>
    public class Obf_ff : IDisposable
    {
        readonly Dictionary<object, object> _slots = new Dictionary<object, object>();
        readonly List<object> _order = new List<object>();
        internal readonly Obf_Cf Env;
        internal Obf_ff Meta;

        internal Obf_ff(Obf_Cf env) { Env = env; }

        internal int Length
        {
            get { long n = 0; while (_slots.ContainsKey(n + 1)) n++; return (int)n; }
        }

        internal object Raw(object key) => key != null && _slots.TryGetValue(Key(key), out object v) ? v : null;

        internal void RawSet(object key, object value)
        {
            key = Key(key);
            if (key == null) throw new ArgumentException("table index is nil");
            value = From(value, Env);
            if (value == null)
            {
                if (_slots.Remove(key)) _order.Remove(key);
                return;
            }
            if (!_slots.ContainsKey(key)) _order.Add(key);
            _slots[key] = value;
        }

        internal object[] Next(object key)
        {
            int at = key == null ? 0 : _order.IndexOf(Key(key)) + 1;
            return at < _order.Count ? new[] { _order[at], _slots[_order[at]] } : new object[] { null };
        }

        // A lookup as Lua does it: the table itself, then its metatable's __index.
        object Lookup(object key)
        {
            object value = Raw(key);
            if (value != null || Meta == null) return value;
            switch (Meta.Raw("__index"))
            {
                case Obf_ff parent: return parent.Lookup(key);
                case Obf_Ef index: return index.Obf_HuA(this, key).FirstOrDefault();
                default: return null;
            }
        }

        /// <summary>Get(string): the field converted to T.</summary>
        public T Obf_RuA<T>(string key, T fallback = default) => Lookup(key) == null ? fallback : (T)To(Lookup(key), typeof(T), Env);

        /// <summary>Get(key): the field converted to TValue.</summary>
        public TValue Obf_ruA<TKey, TValue>(TKey key, TValue fallback = default) => Lookup(key) == null ? fallback : (TValue)To(Lookup(key), typeof(TValue), Env);

        /// <summary>Set(key, value).</summary>
        public void Obf_luA<TKey, TValue>(TKey key, TValue value) => RawSet(key, value);

        /// <summary>GetInPath("a.b.c"): fields followed through nested tables.</summary>
        public T Obf_LuA<T>(string path)
        {
            object at = this;
            foreach (string part in path.Split('.'))
            {
                if (!(at is Obf_ff table)) return default;
                at = table.Lookup(part);
            }
            return (T)To(at, typeof(T), Env);
        }

        /// <summary>Get(object): the field as Lua holds it.</summary>
        public object Obf_NuA(object key) => Lookup(key);

        /// <summary>Set(object, object).</summary>
        public void Obf_ouA(object key, object value) => RawSet(key, value);

        /// <summary>GetKeys(): the keys in the order they were set.</summary>
        public IEnumerable Obf_PuA() => _order.ToList();

        /// <summary>GetKeys&lt;T&gt;(): the keys that are of type T.</summary>
        public IEnumerable<T> Obf_quA<T>() => _order.OfType<T>().ToList();

        public void Dispose() { }

        public override string ToString() => "table: " + GetHashCode().ToString("x8");

        static object Key(object key)
        {
            key = From(key, null);
            // A float key with an integer value is the same key as that integer.
            return key is double d && Math.Floor(d) == d && !double.IsInfinity(d) ? (object)(long)d : key;
        }

        // A C# value as Lua holds it.
        internal static object From(object value, Obf_Cf env)
        {
            switch (value)
            {
                case null: return null;
                case sbyte _: case byte _: case short _: case ushort _: case int _: case uint _: case long _: case ulong _:
                    return Convert.ToInt64(value);
                case float f: return (double)f;
                case decimal m: return (double)m;
                case Enum e: return Convert.ToInt64(e);
                case Delegate d: return new Obf_Ef(env, d);
                default: return value;
            }
        }

        // A Lua value as the C# type asked for.
        internal static object To(object value, Type type, Obf_Cf env)
        {
            if (value == null || type == typeof(object)) return value ?? (type.IsValueType ? Activator.CreateInstance(type) : null);
            if (type.IsInstanceOfType(value)) return value;
            Type plain = Nullable.GetUnderlyingType(type) ?? type;
            if (typeof(Delegate).IsAssignableFrom(type) && value is Obf_Ef f)
                return f.Source != null && type.IsInstanceOfType(f.Source) ? f.Source : Wrap(f, type, env);
            if ((value is long || value is double) && (plain.IsPrimitive || plain == typeof(decimal)) && plain != typeof(bool))
                return Convert.ChangeType(value, plain);
            if (plain.IsEnum && value is long l) return Enum.ToObject(plain, l);
            if (type == typeof(string) && (value is long || value is double)) return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }

        // A delegate of the given type that calls the Lua function.
        static Delegate Wrap(Obf_Ef f, Type type, Obf_Cf env)
        {
            MethodInfo invoke = type.GetMethod("Invoke");
            ParameterExpression[] ps = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            Expression args = Expression.NewArrayInit(typeof(object), ps.Select(p => Expression.Convert(p, typeof(object))));
            Expression call = Expression.Call(Expression.Constant(f), typeof(Obf_Ef).GetMethod(nameof(Obf_Ef.Obf_HuA)), args);
            Expression body = invoke.ReturnType == typeof(void) ? call
                : (Expression)Expression.Convert(Expression.Call(typeof(Obf_ff).GetMethod(nameof(First), BindingFlags.NonPublic | BindingFlags.Static),
                    call, Expression.Constant(invoke.ReturnType), Expression.Constant(env, typeof(Obf_Cf))), invoke.ReturnType);
            return Expression.Lambda(type, body, ps).Compile();
        }

        static object First(object[] results, Type type, Obf_Cf env) => To(results.Length > 0 ? results[0] : null, type, env);
    }
}
