// Stand-in for a secure-mode module's I/O over its REST service (SecureModule.cs; the secure I/O
// pages of a 6050/6051/6052/6060/6066), answered from the module's own state, the same objects
// that its cloud side keeps (CloudMqtt.cs):
//   GET  /data                                    {s, t, q, c, di1.., do1..}: every input and output (1-based)
//   GET  /cfg/sensor/di_value/di<n>, do_value/do<n>, di_config/di<n>, do_config/do<n>, do_genconfig
//   GET  /cfg/sensor/di_config/all                {CH: [...]}
//   GET  /cfg/sensor/do_config/all                {GEN: [do_genconfig], CH: [...]}
//   POST /ctl/sensor/<the same>                   keeps the keys the body carries (an output's Val drives it)
// A channel or object the module lacks gets 404.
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
}
