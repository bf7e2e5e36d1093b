/*
 * Adds map description tables to the Lua `package.loaded` table reached through `global`, one for
 * each entry in Modules that is not already present there. Install looks up `package.loaded`,
 * `table.pack` and `rawset`, then walks Modules. Build turns each entry into a table, and Camera
 * parses that entry's space-separated number strings into nested tables through Fields and Number.
 * Every table comes from NewTable, so the pack and rawset functions are passed down through the
 * whole chain. The static `_doneEnv` stops a repeated install for the same environment object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Obf_R;
using Table = Obf_R.Obf_ff;
using Function = Obf_R.Obf_Ef;

namespace LansaNix.ClientHooks
{
    // Registers map modules the build does not ship in package.loaded; modules already present are kept.
    public static class MapModules
    {
        /// <summary>
        /// Holds the last environment Install finished or failed with, compared by reference. Only
        /// one is remembered, so passing a different env object runs the install again. It starts
        /// as null, so a first call with a null env returns at once.
        /// </summary>
        private static object _doneEnv;

        /// <summary>
        /// One map entry: its module name, numeric map id and one or more camera strings, each of
        /// which must hold exactly 27 numbers.
        /// </summary>
        public sealed class MapModule
        {
            public readonly string Name;
            public readonly long MapId;
            public readonly string[] Cameras;

            public MapModule(string name, long mapId, params string[] cameras)
            {
                Name = name;
                MapId = mapId;
                Cameras = cameras;
            }
        }

        /// <summary>
        /// Each entry here carries one camera string. Its groups are separated by double spaces,
        /// which Camera's split ignores.
        /// </summary>
        internal static readonly MapModule[] Modules = new MapModule[]
        {
            new MapModule("sc_pm_gef_dun02_001", 194929945L, "1024 1024  0.009372071 0 0 0 0 0.009372071 0 0 0 0 -0.01019472 0 0 0 -0.3913753 1  130 80 130  0.7071068 0 0 0.7071068  106.7 1"),
            new MapModule("sc_pm_saima_001", 1378433040L, "1024 1024  0.004446025 0 0 0 0 0.004446025 0 0 0 0 -0.008364351 0 0 0 -0.2965581 1  230 0 199  0.7071068 0 0 0.7071068  224.92 1"),
            new MapModule("sc_pm_saima_002", 1378433039L, "1024 1024  0.005 0 0 0 0 0.005 0 0 0 0 -0.01057641 0 0 0 -0.5494447 1  200 100 200  0.7071068 0 0 0.7071068  200 1"),
            new MapModule("sc_gvg_lingtuzhan_001_1", 1851643956L, "1024 1024  0.002590002 0 0 0 0 0.002590002 0 0 0 0 -0.001512059 0 0 0 -0.082634 1  471 -78 491  0.7071068 0 0 0.7071068  386.1 1"),
            new MapModule("sc_gvg_lingtuzhan_001_2", 1851643957L, "1024 1024  0.00307787 0 0 0 0 0.00307787 0 0 0 0 -0.001700391 0 0 0 0.3637137 1  437 89.8 406.1  0.7071068 0 0 0.7071068  324.9 1"),
            new MapModule("sc_gvg_lingtuzhan_001_3", 1851643958L, "1024 1024  0.004444445 0 0 0 0 0.004444445 0 0 0 0 -0.004017678 0 0 0 -0.1149056 1  224.8 82 224.91  0.7071068 0 0 0.7071068  225 1"),
            new MapModule("sc_gvg_lingtuzhan_001_4", 1851643951L, "1024 1024  0.003846154 0 0 0 0 0.003846154 0 0 0 0 -0.01333333 0 0 0 -1 1  460 81 479  0.7071068 0 0 0.7071068  260 1"),
            new MapModule("sc_gvg_lingtuzhan_001_5", 1851643952L, "1024 1024  0.003030303 0 0 0 0 0.003030303 0 0 0 0 -0.001765615 0 0 0 0.1578901 1  409.3 75.2 466  0.7071068 0 0 0.7071068  330 1"),
            new MapModule("sc_gvg_lingtuzhan_001_6", 1851643953L, "1024 1024  0.004444445 0 0 0 0 0.004444445 0 0 0 0 -0.01061008 0 0 0 -0.5543767 1  225 75 225  0.7071068 0 0 0.7071068  225 1"),
            new MapModule("sc_gvg_lingtuzhan_001_7", 1851643954L, "1024 1024  0.004450378 0 0 0 0 0.004450378 0 0 0 0 -0.007587253 0 0 0 -1 1  224.4 114 222.9  0.7071068 0 0 0.7071068  224.7 1"),
            new MapModule("sc_gvg_lingtuzhan_001_8", 1851643947L, "1024 1024  0.006198838 0 0 0 0 0.006198838 0 0 0 0 -0.01061008 0 0 0 -0.5543767 1  210.1 75 217.48  0.7071068 0 0 0.7071068  161.3206 1"),
            new MapModule("sc_gvg_lingtuzhan_001_9", 1851643948L, "1024 1024  0.004244533 0 0 0 0 0.004244533 0 0 0 0 -0.01162115 0 0 0 -0.5119117 1  479.2 75 447.2  0.7071068 0 0 0.7071068  235.5972 1"),
            new MapModule("sc_gvg_lingtuzhan_001_10", 1556015652L, "1024 1024  0.002797045 0 0 0 0 0.002797045 0 0 0 0 -0.02 0 0 0 -3 1  424.1 182.7 427  0.7071068 0 0 0.7071068  357.5202 1"),
            new MapModule("sc_gvg_lingtuzhan_001_11", 2137415359L, "1024 1024  0.004465558 0 0 0 0 0.004465558 0 0 0 0 -0.01365188 0 0 0 -1 1  233 132.3 225  0.7071068 0 0 0.7071068  223.9362 1"),
            new MapModule("sc_gvg_lingtuzhan_001_12", 571331418L, "4096 4096  0.002222222 0 0 0 0 0.002222222 0 0 0 0 -0.0005892232 0 0 0 0.233951 1  449.6 0 450.7  0.7071068 0 0 0.7071068  450 1"),
            new MapModule("sc_gvg_lingtuzhan_001_13", 1152731125L, "1024 1024  0.004444445 0 0 0 0 0.004444445 0 0 0 0 -0.01365188 0 0 0 -1 1  205.8 120 224.7  0.7071068 0 0 0.7071068  225 1"),
            new MapModule("sc_gvg_lingtuzhan_001_14", 1377900472L, "1024 1024  0.00443459 0 0 0 0 0.00443459 0 0 0 0 -0.009537434 0 0 0 -1 1  231.3 90 224.9  0.7071068 0 0 0.7071068  225.5 1"),
            new MapModule("sc_gvg_lingtuzhan_001_15", 1959300179L, "1024 1024  0.007194245 0 0 0 0 0.007194245 0 0 0 0 -0.01365188 0 0 0 -1 1  249.8 76.2 209  0.7071068 0 0 0.7071068  139 1"),
            new MapModule("sc_gvg_lingtuzhan_001_16", 393216238L, "1024 1024  0.004420635 0 0 0 0 0.004420635 0 0 0 0 -0.01365188 0 0 0 -1 1  238.7 142 225.3  0.7071068 0 0 0.7071068  226.2118 1"),
            new MapModule("sc_gvg_lingtuzhan_001_17", 974615945L, "1024 1024  0.004464275 0 0 0 0 0.004464275 0 0 0 0 -0.01365188 0 0 0 -1 1  467 114 433.9  0.7071068 0 0 0.7071068  224.0005 1"),
            new MapModule("sc_gvg_lingtuzhan_001_18", 1912246012L, "1024 1024  0.003252032 0 0 0 0 0.003252032 0 0 0 0 -0.01365188 0 0 0 -1 1  432 80 421  0.7071068 0 0 0.7071068  307.5 1"),
            new MapModule("sc_gvg_lingtuzhan_001_19", 346162071L, "1024 1024  0.002224942 0 0 0 0 0.002224942 0 0 0 0 -0.007796359 0 0 0 -0.1043543 1  450 0 450  0.7071068 0 0 0.7071068  449.45 1"),
            new MapModule("sc_gvg_lingtuzhan_001_20", 1556015653L, "1024 1024  0.002222222 0 0 0 0 0.002222222 0 0 0 0 -0.01057641 0 0 0 -0.5494447 1  450 126 450  0.7071068 0 0 0.7071068  450 1"),
            new MapModule("sc_gvg_lingtuzhan_001_21", 2137415360L, "1024 1024  0.004458704 0 0 0 0 0.004458704 0 0 0 0 -0.01057641 0 0 0 -0.5494447 1  238.9 100 224.2  0.7071068 0 0 0.7071068  224.2804 1"),
            new MapModule("sc_gvg_lingtuzhan_001_22", 571331419L, "1024 1024  0.004943125 0 0 0 0 0.004943125 0 0 0 0 -0.01365188 0 0 0 -1 1  217.1 134 207.9  0.7071068 0 0 0.7071068  202.3012 1"),
            new MapModule("sc_gvg_lingtuzhan_001_23", 1152731126L, "1024 1024  0.003153579 0 0 0 0 0.003153579 0 0 0 0 -0.01365188 0 0 0 -1 1  438 123 454  0.7071068 0 0 0.7071068  317.1 1"),
            new MapModule("sc_gvg_lingtuzhan_001_24", 1377900473L, "1024 1024  0.002770083 0 0 0 0 0.002770083 0 0 0 0 -0.01012915 0 0 0 -0.8552545 1  450 128 450  0.7071068 0 0 0.7071068  361 1"),
            new MapModule("sc_gvg_lingtuzhan_001_25", 1959300180L, "1024 1024  0.005976235 0 0 0 0 0.005976235 0 0 0 0 -0.01365188 0 0 0 -1 1  225 108.4 232.3  0.7071068 0 0 0.7071068  167.3294 1"),
            new MapModule("sc_gvg_lingtuzhan_001_26", 393216239L, "1024 1024  0.003988831 0 0 0 0 0.003988831 0 0 0 0 -0.005278438 0 0 0 0.1702296 1  463.1 0 450  0.7071068 0 0 0.7071068  250.7 1"),
            new MapModule("sc_gvg_lingtuzhan_001_27", 974615946L, "1024 1024  0.007163323 0 0 0 0 0.007163323 0 0 0 0 -0.01365188 0 0 0 -1 1  218.5 112.8 245.1  0.7071069 -2.235174e-8 -1.432547e-8 0.7071068  139.6 1"),
            new MapModule("sc_gvg_lingtuzhan_001_28", 1912246013L, "1024 1024  0.004444445 0 0 0 0 0.004444445 0 0 0 0 -0.008644536 0 0 0 -0.2250173 1  225 74 224.9  0.7071068 0 0 0.7071068  225 1"),
            new MapModule("sc_gvg_lingtuzhan_001_29", 346162072L, "1024 1024  0.003706449 0 0 0 0 0.003706449 0 0 0 0 -0.01265823 0 0 0 -1 1  465.2 146.4 429  0.7071068 0 0 0.7071068  269.8 1"),
            new MapModule("sc_gvg_lingtuzhan_001_30", 1556015654L, "1024 1024  0.004444445 0 0 0 0 0.004444445 0 0 0 0 -0.009413093 0 0 0 -0.1405845 1  224 117 225.2  0.7071068 0 0 0.7071068  225 1"),
            new MapModule("sc_gvg_lingtuzhan_001_31", 2137415361L, "1024 1024  0.003404835 0 0 0 0 0.003404835 0 0 0 0 -0.0008975331 0 0 0 -0.7762449 1  454.4 868 436.7  0.7071068 0 0 0.7071068  293.7 1"),
            new MapModule("sc_gvg_lingtuzhan_001_32", 571331420L, "1024 1024  0.004545454 0 0 0 0 0.004545454 0 0 0 0 -0.01089918 0 0 0 0.8092643 1  207.8 0 224.9  0.7071068 0 0 0.7071068  220 1"),
            new MapModule("sc_gvg_lingtuzhan_001_33", 1152731127L, "1024 1024  0.004035297 0 0 0 0 0.004035297 0 0 0 0 -0.01089918 0 0 0 0.8092643 1  406 -139 468  0.7071068 0 0 0.7071068  247.8132 1"),
            new MapModule("sc_gvg_lingtuzhan_001_34", 1377900474L, "1024 1024  0.005043269 0 0 0 0 0.005043269 0 0 0 0 -0.01840943 0 0 0 -0.3586156 1  225 50.5 236.1  0.7071068 0 0 0.7071068  198.2841 1"),
            new MapModule("sc_gvg_lingtuzhan_001_35", 1959300181L, "1024 1024  0.003192848 0 0 0 0 0.003192848 0 0 0 0 -0.005918911 0 0 0 1 1  435 -139 450  0.7071068 0 0 0.7071068  313.2 1"),
            new MapModule("sc_gvg_lingtuzhan_001_36", 393216240L, "1024 1024  0.00339213 0 0 0 0 0.00339213 0 0 0 0 -0.002020957 0 0 0 0.5211746 1  462 0 420  0.7071068 0 0 0.7071068  294.8 1"),
        };

        public static void Install(object env, Table global)
        {
            // The reference check skips an environment already handled. A null global leaves
            // `_doneEnv` unchanged, so a later call can still install.
            if (env == _doneEnv || global == null)
            {
                return;
            }

            try
            {
                Table loaded = global.Obf_LuA<Table>("package.loaded");
                Function pack = global.Obf_LuA<Function>("table.pack");
                Function rawset = global.Obf_LuA<Function>("rawset");
                // If any of the three lookups is null, the method returns before `_doneEnv` is
                // set, so the next call with the same env tries again.
                if (loaded == null || pack == null || rawset == null)
                {
                    return;
                }
                // Marked before the loop, so an exception partway through is not retried for this
                // env.
                _doneEnv = env;

                List<string> added = new List<string>();
                foreach (MapModule module in Modules)
                {
                    // A non-null value already stored under the name is kept untouched. Only
                    // absent or null names get a built table.
                    if (loaded.Obf_RuA<object>(module.Name) != null)
                    {
                        continue;
                    }
                    // Each table is stored as soon as it is built. If a later module throws, the
                    // earlier ones stay in `package.loaded` and the remaining ones are skipped.
                    loaded.Obf_luA<string, object>(module.Name, Build(module, pack, rawset));
                    added.Add(module.Name);
                }
                // With nothing added this logs "0 map module(s) ..." with no colon and no name
                // list.
                Debug.Log("[LansaNix.MapModules] " + added.Count + " map module(s) the build does not ship added to package.loaded"
                    + (added.Count > 0 ? ": " + string.Join(", ", added.ToArray()) : ""));
            }
            catch (Exception e)
            {
                // Marks the env even on failure, so a failing install is logged once per
                // environment and not repeated on every call.
                _doneEnv = env;
                Debug.LogWarning("[LansaNix.MapModules] " + e.GetType().Name + ": " + e.Message);
            }
        }

        private static Table Build(MapModule module, Function pack, Function rawset)
        {
            Table t = NewTable(pack, rawset);
            t.Obf_luA<string, object>("kMapId", module.MapId);
            // For "sc_pm_saima_001" this gives "map/bin/sc_pm_saima_001.bin".
            t.Obf_luA<string, object>("kNavMeshExporter", "map/bin/" + module.Name + ".bin");
            t.Obf_luA<string, object>("ItemName", module.Name);

            Table cams = NewTable(pack, rawset);
            // Camera tables are stored under integer keys starting at 0, not 1. A module with one
            // camera string gets a single entry at key 0.
            for (int i = 0; i < module.Cameras.Length; i++)
            {
                cams.Obf_luA<long, object>(i, Camera(module.Name, module.Cameras[i], pack, rawset));
            }
            t.Obf_luA<string, object>("MiniMapInfo", cams);
            return t;
        }

        private static Table Camera(string name, string text, Function pack, Function rawset)
        {
            // RemoveEmptyEntries drops the empty pieces left by the double spaces between groups,
            // so only the numbers are counted.
            string[] n = text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (n.Length != 27)
            {
                // The exception carries the module name and is caught in Install, which logs it as
                // a warning.
                throw new FormatException(name + ": a camera has " + n.Length + " numbers, not 27");
            }

            Table t = NewTable(pack, rawset);
            // For the first module, n[0] is "1024", so this stores the integer 1024.
            t.Obf_luA<string, object>("CamPixelWidth", Number(n[0]));
            t.Obf_luA<string, object>("CamPixelHeight", Number(n[1]));
            Table m = NewTable(pack, rawset);
            // The 16 values n[2] through n[17] go into P under keys 0 to 15, in the order they
            // appear in the string.
            for (int i = 0; i < 16; i++)
            {
                m.Obf_luA<long, object>(i, Number(n[2 + i]));
            }
            t.Obf_luA<string, object>("P", m);
            // n[18] to n[20] are the position, n[21] to n[24] the rotation with w last, n[25] the
            // orthographic size and n[26] the aspect. For the first module these are 130 80 130,
            // then 0.7071068 0 0 0.7071068, then 106.7 and 1.
            t.Obf_luA<string, object>("CameraPos", Fields(pack, rawset, "x", n[18], "y", n[19], "z", n[20]));
            t.Obf_luA<string, object>("CameraRotation", Fields(pack, rawset, "x", n[21], "y", n[22], "z", n[23], "w", n[24]));
            t.Obf_luA<string, object>("CameraOrthographicSize", Number(n[25]));
            t.Obf_luA<string, object>("CameraAspect", Number(n[26]));
            return t;
        }

        /// <summary>
        /// Takes alternating key and value strings. Each value goes through Number, so "130"
        /// becomes a long and "0.7071068" a double.
        /// </summary>
        private static Table Fields(Function pack, Function rawset, params string[] pairs)
        {
            Table t = NewTable(pack, rawset);
            // The `i + 1 < pairs.Length` test ignores a trailing key that has no value after it.
            for (int i = 0; i + 1 < pairs.Length; i += 2)
            {
                t.Obf_luA<string, object>(pairs[i], Number(pairs[i + 1]));
            }
            return t;
        }

        /// <summary>
        /// Returns a long when the text has no '.', 'e' or 'E', and a double otherwise. "0" gives
        /// long 0, "0.009372071" a double, and "-2.235174e-8" a double because of its 'e'. This is
        /// why P can hold a mix of integers and floats.
        /// </summary>
        private static object Number(string text)
        {
            if (text.IndexOfAny(new char[] { '.', 'e', 'E' }) < 0)
            {
                // The invariant culture keeps '.' as the decimal point whatever the machine's
                // locale is. Text that fits neither form throws a FormatException, which Install
                // catches.
                return long.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
            }
            return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        // Creates an empty table and clears its "n" and "__paramslen" fields.
        private static Table NewTable(Function pack, Function rawset)
        {
            // Calls `table.pack` with no arguments and takes the first returned value as the new
            // table. In standard Lua that call returns an empty table whose `n` is 0.
            Table t = (Table)((object[])pack.Obf_HuA())[0];
            // `rawset` with nil removes the field directly, bypassing any metamethods, so the
            // returned table starts with no entries.
            rawset.Obf_HuA(t, "n", null);
            rawset.Obf_HuA(t, "__paramslen", null);
            return t;
        }
    }
}
