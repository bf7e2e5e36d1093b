/*
 * Loads compiled Lua chunks for the listed modules into a sandbox environment and collects the
 * message table they build. It then returns that table as rows sorted by id. Read first runs the
 * embedded driver, which defines the Lua functions run and rows, calls run once for each module
 * file that exists, and then calls rows. rows returns a flat array with four values per entry.
 * Write formats those rows as tab-separated text.
 */
using System.Globalization;
using System.Text;
using KeraLua;
using Lua = KeraLua.Lua;

namespace LansaNix.DataExport;

/// <summary>
/// Exports the protobuf message-id table from MiniClient's root-level Network .luac files.
/// </summary>
public static class MsgTableExporter
{
    public static readonly string[] Modules =
    {
        "NW_Helper_PBDefine",
        "NW_Helper_EZPBDefine",
        "NW_AutoSyncClient_Define",
    };

    public sealed record Row(long Id, string Name, string Request, string Response);

    public static IReadOnlyList<Row> Read(string luacRoot)
    {
        using var lua = new Lua { Encoding = Encoding.UTF8 };
        lua.OpenLibs();
        // The driver has to run before the loop, because it defines the globals run and rows that
        // the later calls fetch.
        Run(lua, Driver, "msgtable");
        foreach (var module in Modules)
        {
            var path = Path.Combine(luacRoot, "Network", module + ".luac");
            // A module file that does not exist is skipped without an error, so if none exist the
            // result is an empty list.
            if (!File.Exists(path))
                continue;

            lua.GetGlobal("run");
            lua.PushString(path);
            if (lua.PCall(1, 0, 0) != LuaStatus.OK)
                throw new InvalidDataException(module + ": " + lua.ToString(-1));
        }

        lua.GetGlobal("rows");
        if (lua.PCall(0, 1, 0) != LuaStatus.OK)
            throw new InvalidDataException(lua.ToString(-1)!);

        List<Row> rows = new();
        // The array holds four slots per entry: id, name, request and response. With a count of 8,
        // entries start at index 1 and index 5, and any trailing slots that do not make a full
        // group of four are ignored.
        for (long index = 1, count = lua.RawLen(-1); index + 3 <= count; index += 4)
        {
            lua.RawGetInteger(-1, index);
            long id = lua.ToInteger(-1);
            lua.Pop(1);
            rows.Add(new Row(id, Field(lua, index + 1), Field(lua, index + 2), Field(lua, index + 3)));
        }
        // Pops the array returned by rows so the stack is back where it started.
        lua.Pop(1);
        // rows builds its output by walking a hash with next, so the order is unspecified until
        // this sort.
        rows.Sort((a, b) => a.Id.CompareTo(b.Id));
        return rows;
    }

    /// <summary>Writes <c>id TAB name TAB request TAB response</c> rows. A row with no
    /// request has an empty request field.</summary>
    public static int Write(string luacRoot, string outFile)
    {
        var rows = Read(luacRoot);
        StringBuilder text = new();
        foreach (var row in rows)
            text.Append(row.Id.ToString(CultureInfo.InvariantCulture)).Append('\t')
                .Append(row.Name).Append('\t')
                .Append(row.Request).Append('\t')
                .Append(row.Response).Append('\n');
        // GetFullPath makes sure a bare file name still has a parent directory to create.
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(outFile))!);
        // Writes UTF-8 without a byte-order mark.
        File.WriteAllText(outFile, text.ToString(), new UTF8Encoding(false));
        return rows.Count;
    }

    /// <summary>
    /// Reads the slot at index from the table on top of the stack. A nil slot becomes an empty
    /// string, and the stack depth is left unchanged.
    /// </summary>
    private static string Field(Lua lua, long index)
    {
        lua.RawGetInteger(-1, index);
        string value = lua.ToString(-1) ?? "";
        lua.Pop(1);
        return value;
    }

    /// <summary>
    /// Reports a load failure or a runtime failure with the Lua error message left on the stack.
    /// </summary>
    private static void Run(Lua lua, string code, string chunkName)
    {
        if (lua.LoadString(code, chunkName) != LuaStatus.OK
            || lua.PCall(0, 0, 0) != LuaStatus.OK)
        {
            throw new InvalidOperationException(lua.ToString(-1));
        }
    }

    /// <summary>
    /// Reads of missing globals in env fall back to _G, and otherwise create and store an empty
    /// table, so chunks can assign into nested tables that were never declared. loadfile with mode
    /// "b" accepts only binary chunks. rows keeps an entry only if msg_id is an integer, msg_name
    /// is a non-empty string and res_name is not nil. If two entries share an id, whichever one
    /// next visits last is kept. A missing req_name becomes "".
    /// </summary>
    private const string Driver = """
local env = setmetatable({}, { __index = function(t, k)
  local v = _G[k]
  if v == nil then v = {}; rawset(t, k, v) end
  return v
end })

function run(path)
  local chunk = assert(loadfile(path, "b", env))
  chunk()
end

function rows()
  local helper = rawget(env, "NW_Helper")
  local map = helper and rawget(helper, "ProtobufMap")
  local byId = {}
  if type(map) == "table" then
    for _, row in next, map do
      if type(row) == "table" then
        local id, name, res = rawget(row, "msg_id"), rawget(row, "msg_name"), rawget(row, "res_name")
        if math.type(id) == "integer" and type(name) == "string" and name ~= "" and res ~= nil then
          byId[id] = row
        end
      end
    end
  end
  local out = {}
  for id, row in next, byId do
    out[#out + 1] = id
    out[#out + 1] = tostring(rawget(row, "msg_name"))
    local req = rawget(row, "req_name")
    out[#out + 1] = req == nil and "" or tostring(req)
    out[#out + 1] = tostring(rawget(row, "res_name"))
  end
  return out
end
""";
}
