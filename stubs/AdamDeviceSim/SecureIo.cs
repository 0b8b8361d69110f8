// Stand-in for a secure-mode module's I/O over its REST service (SecureModule.cs; the secure I/O
// pages of a 6050/6051/6052/6060/6066), answered from the module's own state, the same objects
// that its cloud side keeps (CloudMqtt.cs):
//   GET  /data                                    {s, t, q, c, di1.., do1..}: every input and output (1-based)
//   GET  /cfg/sensor/di_value/di<n>, do_value/do<n>, di_config/di<n>, do_config/do<n>, do_genconfig
//   GET  /cfg/sensor/di_config/all                {CH: [...]}
//   GET  /cfg/sensor/do_config/all                {GEN: [do_genconfig], CH: [...]}
//   POST /ctl/sensor/<the same>                   keeps the keys the body carries (an output's Val drives it)
// A channel or object the module lacks gets 404.
// Each channel applies what its configuration keeps (here and on the cloud side alike):
//   di_config Inv 1    the input reads inverted (from the input as the module reports it, InvertMask.cs)
//   di_config Md 1     a counter: di_value Val is its count (where Modbus has it, Counter4000.cs),
//                      one up at each read of its di_value while started (Cnting 1); ClrCnt 1 clears it
//   do_config Md       shown as the do_value's Md; in mode 1 (pulse output) a do_value Val is the
//                      count of pulses to give: the output is on while pulses remain, one given at
//                      each read of its do_value (PsCtn 1: without end), PsStop 1 stops it, output off
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace AdamDeviceSim
{
    partial class SecureModule
    {
        private HttpReply Sensor(bool post, string path, JObject body)
        {
            Model m = m_module.Model;
            if (path == "/data" && !post)
            {
                JObject data = new JObject { ["s"] = 1, ["t"] = DateTime.UtcNow.ToString("s", CultureInfo.InvariantCulture) + "Z", ["q"] = 192, ["c"] = 0 };
                for (int i = 0; i < m.Di; i++)
                    data["di" + (i + 1)] = m_module.SensorGet("di_value/ch_" + i)["Val"];
                for (int i = 0; i < m.Do; i++)
                    data["do" + (i + 1)] = (int)m_module.SensorGet("do_value/ch_" + i)["Val"] != 0;
                return Json(data);
            }
            string[] parts = path.Split('/');   // "", cfg|ctl, sensor, kind[, di<n>|do<n>|all]
            string kind = parts.Length > 3 ? parts[3] : "", channel = parts.Length > 4 ? parts[4] : null;
            if (channel == "all" && !post && (kind == "di_config" || kind == "do_config"))
            {
                int count = kind == "di_config" ? m.Di : m.Do;
                JObject all = new JObject { ["CH"] = new JArray(Enumerable.Range(0, count).Select(i => m_module.SensorGet(kind + "/ch_" + i))) };
                if (kind == "do_config")
                    all["GEN"] = new JArray(m_module.SensorGet("do_genconfig"));
                return Json(all);
            }
            string key = kind;
            if (channel != null)
            {
                int ch;
                if (channel.Length < 3 || !int.TryParse(channel.Substring(2), out ch))
                    return new HttpReply { Status = 404, Body = "Not found" };
                key += "/ch_" + ch;
            }
            JObject state = post ? m_module.SensorSet(key, body) : m_module.SensorGet(key);
            if (state == null)
                return new HttpReply { Status = 404, Body = "Not found" };
            if (post)
                Program.Log("secure: " + key + " now " + state.ToString(Newtonsoft.Json.Formatting.None));
            return Json(state);
        }
    }

    partial class Module
    {
        /// <summary>A DI or DO channel's value object ("di_value", "do_value") from the module's state
        /// and what the channel's configuration keeps.</summary>
        private void DioState(JObject o, string kind, int ch)
        {
            JObject cfg = CloudState(kind.Replace("_value", "_config") + "/ch_" + ch);
            o["Md"] = (int?)cfg["Md"] ?? 0;
            if (kind == "di_value")
            {
                o["Stat"] = ReportedBit(ch) != ((int?)cfg["Inv"] == 1) ? 1 : 0;   // InvertMask.cs
                o["Cnting"] = Bits[32 + 4 * ch] ? 1 : 0;
                o["Val"] = (int)o["Md"] == 1 ? (Regs[2 * ch + 1] << 16 | Regs[2 * ch]) : (int)o["Stat"];
                return;
            }
            o["Stat"] = Bits[DoStart + ch] ? 1 : 0;
            if ((int)o["Md"] != 1)
                o["Val"] = o["Stat"];
        }

        /// <summary>What a set of a DI or DO value object does beyond keeping its keys.</summary>
        private void DioSet(string key, JObject state, JObject set)
        {
            string[] ch = { ((int)state["Ch"]).ToString(CultureInfo.InvariantCulture) };
            if (key.StartsWith("di_value") && (int?)set["ClrCnt"] == 1)
                CounterAnswer("Clear", ch, true);   // Counter4000.cs
            if (key.StartsWith("di_value") && set["Cnting"] != null)
                CounterAnswer("Status", new[] { ch[0], (int)set["Cnting"] == 1 ? "1" : "0" }, true);
            if (key.StartsWith("di_value"))
                state["ClrCnt"] = 0;
            if (!key.StartsWith("do_value"))
                return;
            int output = DoStart + (int)state["Ch"];
            if ((int?)CloudState("do_config/ch_" + ch[0])["Md"] != 1)
            {
                if (set["Val"] != null)
                    Bits[output] = (int)set["Val"] != 0;
                return;
            }
            if ((int?)set["PsStop"] == 1)
                state["Val"] = state["PsCtn"] = state["PsStop"] = 0;
            Bits[output] = (int?)state["PsCtn"] == 1 || ((int?)state["Val"] ?? 0) > 0;
            Program.Log("pulse output " + ch[0] + ": " + ((int?)state["PsCtn"] == 1 ? "continuous" : state["Val"] + " pulses"));
        }

        /// <summary>A read of a started counter counts it one up; of a pulse output, gives one pulse.</summary>
        private void DioStep(string key)
        {
            int ch = key.Contains("/ch_") ? Int(key.Substring(key.IndexOf("/ch_") + 4)) : 0;
            if (key.StartsWith("di_value") && (int?)CloudState("di_config/ch_" + ch)["Md"] == 1)
                CounterAnswer("Value", new[] { ch.ToString(CultureInfo.InvariantCulture) }, false);
            JObject o;
            if (!key.StartsWith("do_value") || (int?)CloudState("do_config/ch_" + ch)["Md"] != 1 || !m_cloud.TryGetValue(key, out o) || (int?)o["PsCtn"] == 1)
                return;
            int left = Math.Max(0, ((int?)o["Val"] ?? 0) - 1);
            o["Val"] = left;
            Bits[DoStart + ch] = left > 0;
        }
    }
}
