// Stand-in for the Common Vision Blox camera SDK (Cvb.GenApi node map of the simulated camera), written for this project.
using System.Globalization;
using IMG = Cvb.Image.IMG;

namespace Cvb
{
    /// <summary>Node access; functions return 0 on success and &lt;0 on error (unknown/unset node, read-only, out of range).</summary>
    public static class GenApi
    {
        public struct NODEMAP { internal Driver.SimPort p; }
        public struct NODE { internal SimNode n; }

        internal enum Kind { Unset, Float, Integer, Boolean, Command, String }

        internal sealed class SimNode
        {
            internal Driver.SimPort Port;
            internal string Name;
            internal Kind Kind;
            internal double Value, Default, Min = double.MinValue, Max = double.MaxValue;
            internal bool ReadOnly;

            static void Add(Driver.SimPort p, string name, Kind k, double def = 0, double min = double.MinValue, double max = double.MaxValue, bool ro = false)
                => p.Nodes[name] = new SimNode { Port = p, Name = name, Kind = k, Value = def, Default = def, Min = min, Max = max, ReadOnly = ro };

            internal static void Defaults(Driver.SimPort p)
            {
                Add(p, "ExposureTime", Kind.Float, 10000, 10, 1e6);
                Add(p, "Gain", Kind.Float, 0, 0, 30);
                Add(p, "AcquisitionFrameRate", Kind.Float, 25, 1, 200);
                Add(p, "AcquisitionFrameRateEnable", Kind.Boolean, 1);
                Add(p, "LineSelector", Kind.Integer, 0, 0, 31);
                Add(p, "LineStatus", Kind.Boolean, ro: true);
                Add(p, "SyncInLevels", Kind.Integer, 0, 0, uint.MaxValue, true);
                Add(p, "TimestampReset", Kind.Command);
                Add(p, "UserSetLoad", Kind.Command);
            }

            internal double Get()
            {
                switch (Name)
                {
                    case "LineStatus": return (Port.Lines >> (int)Port.Value("LineSelector")) & 1;
                    case "SyncInLevels": return Port.Lines;
                    default: return Value;
                }
            }
        }

        public static int NMHGetNodeMap(IMG img, out NODEMAP map)
        {
            map.p = Img.PortOf(img.h);
            return map.p == null ? -1 : 0;
        }

        /// <summary>Finds a node; a name the camera does not know is created unset (get fails until it is set).</summary>
        public static int NMGetNode(NODEMAP map, string name, out NODE node)
        {
            node.n = null;
            if (map.p == null || string.IsNullOrEmpty(name)) return -1;
            lock (Img.Sync)
            {
                // An unknown name is added as an unset node and 0 is returned. In GenApi, looking
                // up a node the camera lacks fails.
                if (!map.p.Nodes.TryGetValue(name, out node.n))
                    map.p.Nodes[name] = node.n = new SimNode { Port = map.p, Name = name };
            }
            return 0;
        }

        static int Get(NODE node, out double v)
        {
            v = 0;
            lock (Img.Sync)
            {
                var n = node.n;
                if (n == null || n.Kind == Kind.Unset || n.Kind == Kind.Command || n.Kind == Kind.String) return -1;
                v = n.Get();
                return 0;
            }
        }

        static int Set(NODE node, double v, Kind k)
        {
            lock (Img.Sync)
            {
                var n = node.n;
                if (n == null || n.ReadOnly || n.Kind == Kind.Command) return -1;
                if (n.Kind == Kind.Unset || n.Kind == Kind.String) n.Kind = k;
                else if (v < n.Min || v > n.Max) return -2;
                n.Value = v;
                return 0;
            }
        }

        public static int NGetAsFloat(NODE node, out double value) => Get(node, out value);
        public static int NSetAsFloat(NODE node, double value) => Set(node, value, Kind.Float);
        public static int NSetAsInteger(NODE node, long value) => Set(node, value, Kind.Integer);
        public static int NGetAsBoolean(NODE node, out bool value) { int r = Get(node, out double v); value = v != 0; return r; }
        public static int NSetAsBoolean(NODE node, bool value) => Set(node, value ? 1 : 0, Kind.Boolean);

        /// <summary>Numbers and true/false set the value; other text makes (or keeps) a string node.</summary>
        public static int NSetAsString(NODE node, string value)
        {
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) return Set(node, d, Kind.Float);
            if (bool.TryParse(value, out bool b)) return NSetAsBoolean(node, b);
            // Only the node kind changes; the text is not kept and cannot be read back. A GenApi
            // string node stores and returns its text.
            lock (Img.Sync)
            {
                var n = node.n;
                if (n == null || n.ReadOnly || (n.Kind != Kind.Unset && n.Kind != Kind.String)) return -1;
                n.Kind = Kind.String;
                return 0;
            }
        }

        /// <summary>Runs a command node: TimestampReset restarts frame timestamps at 0, UserSetLoad restores defaults.</summary>
        public static int NExecute(NODE node)
        {
            lock (Img.Sync)
            {
                var n = node.n;
                if (n == null || n.Kind != Kind.Command) return -1;
                // UserSetLoad resets every node to its built-in default, ignoring any selector.
                // GenICam loads the set chosen by UserSetSelector.
                if (n.Name == "TimestampReset") n.Port.ResetTimestamp();
                else if (n.Name == "UserSetLoad") foreach (var m in n.Port.Nodes.Values) m.Value = m.Default;
                return 0;
            }
        }
    }
}
