/*
 * Builds one Lua state in which each lowercased .luac file name under a root directory maps to its
 * full path, then runs a driver script that resolves require calls from that map and defines a
 * global export function. ExportDirs collects .luac files from the listed subdirectories or single
 * files and calls TryExport for each one. It writes every JSON result under the input's base name.
 * TryExport calls export in protected mode, so a Lua error becomes a false result with a message
 * rather than an exception. All exports share the state, so modules cached by require persist from
 * one file to the next.
 */
using System.Text;

using KeraLua;

namespace LansaNix.DataExport;

/// <summary>
/// Loads the client's compiled configs into one Lua state and turns their top-level file tables into JSON.
/// </summary>
public sealed class LuaConfigExporter : IDisposable {
    /// <summary>
    /// Single state reused by every export; globals and package.loaded entries survive between
    /// calls.
    /// </summary>
    private readonly Lua _lua;
    /// <summary>
    /// Absolute root; the entries passed to ExportDirs are resolved against it.
    /// </summary>
    private readonly string _root;

    /// <summary>
    /// configdefine only provides metatable helpers; these are all the rows need.
    /// A searcher serves the compiled client modules themselves so the game's <c>require</c> works.
    /// </summary>
    private const string Driver = """
        -- configdefine only supplies metatable helpers for the rows; stub them.
        package.preload["configdefine"] = function()
          return { newIndexFunc = function(t, k, v) rawset(t, k, v) end,
                   pairsFunc = function(t) return next, t, nil end }
        end
        table.insert(package.searchers, 2, function(name)
          local path = MODULES[string.lower(name)]
          if not path then return "\n\tno client module " .. name end
          local chunk, err = loadfile(path, "b")
          if not chunk then error(err) end
          return chunk, path
        end)

        local function isArray(t)
          local n = 0
          for k in next, t do
            if math.type(k) ~= "integer" or k < 1 then return false end
            n = n + 1
          end
          for i = 1, n do if rawget(t, i) == nil then return false end end
          return true, n
        end

        local escapes = { ['"'] = '\\"', ['\\'] = '\\\\', ['\b'] = '\\b', ['\f'] = '\\f', ['\n'] = '\\n', ['\r'] = '\\r', ['\t'] = '\\t' }
        local function encode(v, out, depth)
          local t = type(v)
          if t == "nil" then out[#out + 1] = "null"
          elseif t == "boolean" then out[#out + 1] = tostring(v)
          elseif t == "number" then
            if v ~= v or v == math.huge or v == -math.huge then out[#out + 1] = "null"
            elseif math.type(v) == "integer" then out[#out + 1] = string.format("%d", v)
            else out[#out + 1] = string.format("%.17g", v) end
          elseif t == "string" then
            out[#out + 1] = '"' .. v:gsub('[%c"\\]', function(c) return escapes[c] or string.format("\\u%04x", c:byte()) end) .. '"'
          elseif t == "table" then
            if depth > 40 then out[#out + 1] = "null"; return end
            local array, n = isArray(v)
            if array and n > 0 then
              out[#out + 1] = "["
              for i = 1, n do
                if i > 1 then out[#out + 1] = "," end
                encode(rawget(v, i), out, depth + 1)
              end
              out[#out + 1] = "]"
            else
              local keys = {}
              for k in next, v do
                if type(k) == "string" or type(k) == "number" then keys[#keys + 1] = k end
              end
              table.sort(keys, function(a, b)
                if type(a) == type(b) then return a < b end
                return type(a) == "number"
              end)
              out[#out + 1] = "{"
              local first = true
              for _, k in ipairs(keys) do
                local val = rawget(v, k)
                if type(val) ~= "function" and type(val) ~= "userdata" and type(val) ~= "thread" then
                  if not first then out[#out + 1] = "," end
                  first = false
                  encode(tostring(k), out, depth + 1)
                  out[#out + 1] = ":"
                  encode(val, out, depth + 1)
                end
              end
              out[#out + 1] = "}"
            end
          else out[#out + 1] = "null" end
        end

        -- A row with its metatable's default row merged in (fields of the row win).
        local function merged(row)
          if type(row) ~= "table" then return row end
          local result = {}
          local mt = getmetatable(row)
          if mt and type(rawget(mt, "__index")) == "function" and rawget(mt, "__pairs") then
            for k, v in pairs(row) do result[k] = v end
            return result
          end
          local defaults = mt and rawget(mt, "__index")
          if type(defaults) == "table" then for k, v in next, defaults do result[k] = v end end
          for k, v in next, row do result[k] = v end
          return result
        end

        function export(path)
          local chunk = assert(loadfile(path, "b"))
          local t = chunk()
          local data = t
          if type(t) == "table" and type(rawget(t, "m_kValues")) == "table" then
            data = {}
            for k, row in next, rawget(t, "m_kValues") do data[k] = merged(row) end
          end
          local out = {}
          encode(data, out, 0)
          return table.concat(out)
        end
        """;

    /// <param name="luacRoot">The client's luac directory.</param>
    public LuaConfigExporter(string luacRoot)
    {
        _root = Path.GetFullPath(luacRoot);

        // Generates Lua source for the global MODULES table that the driver's searcher reads on
        // each require.
        StringBuilder modules = new StringBuilder("MODULES = {\n");
        foreach (string file in Directory.EnumerateFiles(_root, "*.luac", SearchOption.AllDirectories))
        {
            // Lowercased because the searcher lowercases the requested name too, so
            // require("ItemConfig") finds itemconfig.luac.
            string name = Path.GetFileNameWithoutExtension(file).ToLowerInvariant();
            // Key and path both go through LuaQuote, so backslashes in Windows paths cannot break
            // the generated source.
            modules.Append($"[{LuaQuote(name)}] = {LuaQuote(file)},\n");
        }
        modules.Append("}\n");

        _lua = new Lua(openLibs: true);
        _lua.Encoding = Encoding.UTF8;
        _lua.OpenLibs();
        // MODULES must exist before the driver runs, since the installed searcher reads it; a
        // failure in either chunk throws from the constructor through Run.
        Run(modules.ToString(), "modules");
        // The driver stubs configdefine and inserts the MODULES searcher at position 2, right
        // after preload and ahead of the filesystem searchers; modules are loaded in binary mode
        // only.
        Run(Driver, "driver");
    }

    /// <summary>
    /// Exports every binary <c>.luac</c> under the given subdirectories into <paramref name="outDir"/>.
    /// Failing files are reported through <paramref name="error"/> and counted separately.
    /// </summary>
    public (int Exported, int Failed) ExportDirs(string outDir, IEnumerable<string> moduleDirs, Action<string>? error = null, Action<int, int>? progress = null)
    {
        Directory.CreateDirectory(outDir);
        // Each entry names a single file or a directory; a directory contributes only its
        // top-level .luac files.
        List<string> files = moduleDirs
            .SelectMany(dir => {
                // Backslash separators in entries are converted so one list works on every
                // platform.
                string path = Path.Combine(_root, dir.Replace('\\', Path.DirectorySeparatorChar));
                // A path that is neither file nor directory makes EnumerateFiles throw while
                // ToList runs, before any file is exported.
                return File.Exists(path) ? new[] { path } : Directory.EnumerateFiles(path, "*.luac");
            })
            .ToList();
        int done = 0;
        int failed = 0;
        foreach (string file in files) {
            // Only the bare name is kept, so same-named inputs from different directories write
            // the same .json and the later one wins.
            string name = Path.GetFileNameWithoutExtension(file);
            if (TryExport(file, out string json, out string message)) {
                // UTF8Encoding(false) writes no byte-order mark.
                File.WriteAllText(Path.Combine(outDir, name + ".json"), json, new UTF8Encoding(false));
                done++;
            } else {
                failed++;
                error?.Invoke($"{name}: {message}");
            }
            // Reports processed against total after every file, successful or not; e.g. (3, 10)
            // after the third of ten.
            progress?.Invoke(done + failed, files.Count);
        }
        return (done, failed);
    }

    /// <summary>Loads one binary <c>.luac</c> (names resolve through its dependency tables) and returns it as JSON.</summary>
    public bool TryExport(string file, out string json, out string message)
    {
        // export runs the chunk; when the result has an m_kValues table, each row is merged with
        // its metatable's __index defaults, with the row's own fields winning. The encoder writes
        // null for nil, NaN, infinities and depth beyond 40. It writes tables keyed exactly 1..n
        // as arrays and other tables as objects whose keys are sorted numbers first, skipping
        // function, userdata and thread values. An empty table becomes {}.
        _lua.GetGlobal("export");
        _lua.PushString(file);
        // One argument, one result, no message handler; on failure the error message sits where
        // the result would be.
        if (_lua.PCall(1, 1, 0) != LuaStatus.OK) {
            message = _lua.ToString(-1)!;
            json = "";
            // Popping keeps the stack balanced across repeated calls.
            _lua.Pop(1);
            return false;
        }
        // The result is the concatenated JSON text, e.g. the table {id=1,name="a"} yields
        // {"id":1,"name":"a"}.
        json = _lua.ToString(-1)!;
        message = "";
        _lua.Pop(1);
        return true;
    }

    public void Dispose() => _lua.Dispose();

    private void Run(string code, string chunkName)
    {
        // On a load or runtime failure the message on top of the stack becomes the exception text.
        if (_lua.LoadString(code, chunkName) != LuaStatus.OK || _lua.PCall(0, 0, 0) != LuaStatus.OK) {
            throw new InvalidOperationException(_lua.ToString(-1)!);
        }
    }

    /// <summary>Writes a value as a quoted Lua string literal, escaping quotes, backslashes and control characters.</summary>
    private static string LuaQuote(string value)
    {
        StringBuilder quoted = new StringBuilder("\"");
        foreach (char c in value) {
            // Quotes, backslashes and control characters become three-digit decimal escapes, e.g.
            // a backslash (92) becomes \092. The fixed width keeps a following digit from being
            // read into the escape.
            if (c == '\\' || c == '"' || c < ' ') {
                quoted.Append('\\').Append(((int)c).ToString("D3"));
            } else {
                quoted.Append(c);
            }
        }
        return quoted.Append('"').ToString();
    }
}
