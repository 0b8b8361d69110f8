// Stand-in for the module's cloud side (EdgeHub and the cloud I/O pages), a part of the module
// stand-in: the EdgeHub, Azure and publish-channel switches that the program writes with
// "%01SET<name><value>" (single-broker names of AdamMqttConfig; the MQTT settings are kept by
// Module6000.cs) are kept and read back with "%01GET<name>". Once EdgeHub is switched on
// ("%01SETWPMPEN01") the module connects to the broker set (MQTTAD host:port, MQTTUN, MQTTPW),
// publishes "Advantech/<MAC>/Device_Status" (retained; "disconnect" when switched off, as its will says)
// with its profile, answers each "Advantech/<MAC>/set/sensor/<kind>/slot_0[/ch_n]" on
// ".../ack/set/..." with the same cfg_id, keeps what was set (digital outputs in the module's own
// state), and publishes the state on ".../update/sensor/..." (retained): all of it when it connects, an
// object after it is set, the values every second (and an AO's "ao_config" once its range is set on the module). A channel's "ai_value" carries its alarms ("HiA",
// "LoA": on while the value is past the limit its "ai_config" sets, as Alarms.cs evaluates them; a
// latched one until a 0 is set), its enable as its "ai_config" sets it, and its maximum and minimum
// (HVal, LVal) as the module keeps them in its registers ("ClrH"/"ClrL" 1 clears them); a DO whose
// "do_config" maps it to a channel's alarm ("ACh", "AMd" 1 low, 2 high) follows that alarm; an AO value
// set ("Eg", in mV) goes to the module's output register and is read back from it, by the AO's range ("Rng"),
// which is the module's output range ("$AA?Configuration,n", as its window reads it). "Advantech/<MAC>/cfg/UserDefMBAddr"
// (retained) gives where the module's address table puts its I/O ({"0x_DIStatus": "0x0001", ...}).
// A configuration file offered on "Advantech/<MAC>/set/ota" ({"url": ...}) is fetched and kept,
// and the answer (with the same cfg_id) goes out on ".../ack/set/ota".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using Advantech.AdamMqttClientHelper;
using Mqtt_managedClient;
using Newtonsoft.Json.Linq;

namespace AdamDeviceSim
{
    partial class Module
    {
        private static readonly string[] s_mqttNames = { "WPMPEN", "AHEN", "MQTPCEN", "MQTPCSEN", "MQTPCSV" };
        private readonly Dictionary<string, string> m_mqtt = new Dictionary<string, string> { { "WPMPEN", "00" }, { "AHEN", "00" } };
        private readonly Dictionary<string, JObject> m_cloud = new Dictionary<string, JObject>();
        private MqttConnection m_broker;
        private Timer m_cloudTimer;
        private DateTime m_brokerSince;
        private int m_brokerKeepAlive;
        private readonly HashSet<int> m_cloudLatchedHigh = new HashSet<int>(), m_cloudLatchedLow = new HashSet<int>();

        private string MacId { get { return BitConverter.ToString(Mac).Replace("-", ""); } }

        /// <summary>"%AA(SET|GET)(name)[value]": ">AA" or "!value"; null for what is not known.</summary>
        private string Percent(string aa, string rest)
        {
            string value;
            if (rest.StartsWith("GET"))
                return m_mqtt.TryGetValue(rest.Substring(3), out value) ? "!" + value : null;
            string name = rest.StartsWith("SET") ? s_mqttNames.Where(n => rest.Substring(3).StartsWith(n)).OrderByDescending(n => n.Length).FirstOrDefault() : null;
            if (name == null)
                return null;
            m_mqtt[name] = rest.Substring(3 + name.Length);
            if (name == "WPMPEN")
                new Thread(() => CloudSwitch(m_mqtt["WPMPEN"] == "01")) { IsBackground = true }.Start();
            return ">" + aa;
        }

        /// <summary>"--broker host:port": a module bound to EdgeHub before, on its broker from the start
        /// ("--lan off" leaves it there alone, beside another module stand-in).</summary>
        public void CloudStart(string broker)
        {
            lock (this)
                Cloud("01", true, "MQTTAD" + broker);
            m_mqtt["WPMPEN"] = "01";
            new Thread(() => CloudSwitch(true)) { IsBackground = true }.Start();
        }

        private byte[] StatusJson(string status)
        {
            JObject profile = new JObject { { "Id", "ADAM-" + Model.Number }, { "FwVer", Firmware }, { "DIn", Model.Di }, { "DOn", Model.Do },
                { "AIn", Model.Ai }, { "AOn", Model.Ao }, { "Cntn", 0 } };
            return Encoding.UTF8.GetBytes(new JObject { { "status", status }, { "name", "ADAM-" + Model.Number }, { "macid", MacId },
                { "ipaddr", string.Join(".", Ip) }, { "profile", profile } }.ToString(Newtonsoft.Json.Formatting.None));
        }

        /// <summary>An MQTT setting as Module6000.cs keeps it (broker 0's, where the program set the two-broker names).</summary>
        private string Kept(string name)
        {
            string reply;
            lock (this)
                reply = Cloud("01", false, m_cloudSets.Any(s => s.StartsWith("MQTTB0")) ? "MQTTB0" + name.Substring(4) : name);
            return reply != null ? reply.Substring(1) : "";
        }

        private void CloudSwitch(bool on)
        {
            lock (m_cloud)
            {
                string status = "Advantech/" + MacId + "/Device_Status";
                if (m_broker != null)
                {
                    m_cloudTimer.Dispose();
                    m_broker.Publish(status, StatusJson("disconnect"), 0, true, 0);
                    m_broker.Close();
                    m_broker = null;
                }
                if (!on)
                    return;
                int keepAlive = Convert.ToInt32("0" + Kept("MQTTHB"), 16);
                MqttConnection broker = new MqttConnection(new MqttClientConfig
                {
                    Host = Kept("MQTTAD"), UserName = Kept("MQTTUN"), Password = Kept("MQTTPW"), ClientId = "ADAM-" + MacId,
                    KeepAlive = keepAlive, ConnTimeout = 5000, CleanSession = true,
                    WillTopic = status, WillPayload = Encoding.UTF8.GetString(StatusJson("disconnect")), WillRetain = true, WillQos = 1,
                });
                broker.MessageReceived += (topic, payload, retain) => CloudSet(topic, Encoding.UTF8.GetString(payload.Array, payload.Offset, payload.Count));
                bool open;
                try { open = broker.Open(); }
                catch (Exception ex) { Program.Log("mqtt: " + ex.Message); open = false; }
                Program.Log("mqtt: broker " + Kept("MQTTAD") + " as '" + Kept("MQTTUN") + "' -> " + (open ? "connected" : "refused"));
                if (!open)
                    return;
                m_broker = broker;
                m_brokerSince = DateTime.Now;
                m_brokerKeepAlive = keepAlive;
                broker.Subscribe(new[] { "Advantech/" + MacId + "/set/#" }, 5000);
                broker.Publish(status, StatusJson("connect"), 0, true, 0);
                broker.Publish("Advantech/" + MacId + "/cfg/UserDefMBAddr", ModbusAddressJson(), 0, true, 0);
                CloudUpdate(null);
                m_cloudTimer = new Timer(o => { foreach (string key in CloudKeys().Where(k => k.Contains("_value/") || AoRangeMoved(k))) CloudUpdate(key); }, null, 1000, 1000);
            }
        }

        /// <summary>"MQTTHC": the heartbeats (one a keep-alive period) since the module connected to the
        /// broker in the low 30 bits, the broker state (0 disconnected, 2 connected) in the top two.</summary>
        private string HeartCounter()
        {
            if (m_broker == null)
                return "00000000";
            long beats = m_brokerKeepAlive > 0 ? (long)((DateTime.Now - m_brokerSince).TotalSeconds / m_brokerKeepAlive) : 0;
            return ((2u << 30) | (uint)(beats & 0x3FFFFFFF)).ToString("X8");
        }

        /// <summary>The kept state of one topic's object ("do_value/ch_3"), its values refreshed from the module.</summary>
        private JObject CloudState(string key)
        {
            string kind = key.Split('/')[0];
            int ch = key.Contains("/ch_") ? Int(key.Substring(key.IndexOf("/ch_") + 4)) : 0;
            JObject o;
            if (!m_cloud.TryGetValue(key, out o))
            {
                o = new JObject { { "Ch", ch }, { "En", 1 }, { "Md", 0 }, { "Stat", 0 } };
                if (kind.StartsWith("ai"))
                    o.Merge(new JObject { { "Rng", RangeOf(ch) }, { "EnLA", 0 }, { "EnHA", 0 }, { "LoA", 0 }, { "HiA", 65535 }, { "Evt", 0 }, { "HVal", 65535 }, { "LVal", 0 } });
                if (kind.StartsWith("ao"))
                    o.Merge(new JObject { { "Rng", AoRangeOf(ch) }, { "AoIV", 0 }, { "SV", 0 }, { "SR", 0 }, { "Val", 0 }, { "Eg", 0 }, { "Uni", "V" }, { "Res", 0 }, { "EnSV", 0 } });
                if (kind == "do_genconfig")
                    o.Merge(new JObject { { "WDT", 0 }, { "HI", 0 } });
                m_cloud[key] = o;
            }
            if (kind == "di_value" || kind == "do_value")
                DioState(o, kind, ch);   // SecureIo.cs: inversion, counter, pulses
            else if (kind == "ai_value")
            {
                o["Val"] = Regs[ch];
                o["Rng"] = m_cloud.ContainsKey("ai_config/ch_" + ch) ? m_cloud["ai_config/ch_" + ch]["Rng"] : RangeOf(ch);
                if (UpdateAiRegisters())   // Module6000.cs
                {
                    o["HVal"] = Regs[10 + ch];
                    o["LVal"] = Regs[20 + ch];
                }
                JObject cfg;
                if (m_cloud.TryGetValue("ai_config/ch_" + ch, out cfg))
                {
                    float value = Model.ToValue((int)o["Rng"], Regs[ch]);
                    o["En"] = cfg["En"] ?? o["En"];
                    o["HiA"] = AlarmOn(m_cloudLatchedHigh, ch, CloudAlarmMode(cfg, "EnHA", "HAMd"), value > CloudLimit(cfg["HiA"])) ? 1 : 0;
                    o["LoA"] = AlarmOn(m_cloudLatchedLow, ch, CloudAlarmMode(cfg, "EnLA", "LAMd"), value < CloudLimit(cfg["LoA"])) ? 1 : 0;
                    for (int d = 0; d < Model.Do; d++)
                    {
                        JObject map;
                        if (m_cloud.TryGetValue("do_config/ch_" + d, out map) && (int?)map["ACh"] == ch && ((int?)map["AMd"] == 1 || (int?)map["AMd"] == 2))
                            Bits[DoStart + d] = (int)o[(int)map["AMd"] == 2 ? "HiA" : "LoA"] == 1;
                    }
                }
            }
            if (kind.StartsWith("ao"))
                o["Rng"] = AoRangeOf(ch);   // the module's output range, as its window reads it (Program.cs)
            if (kind == "ao_value")
            {
                o["Val"] = Regs[AoRegister(ch)];
                o["Eg"] = Model.ToValue((int)o["Rng"], Regs[AoRegister(ch)]) * 1000f;   // in mV, as set
            }
            return o;
        }

        /// <summary>Whether an AO's "ao_config" as last published has another range than the module's output range, set on the module since.</summary>
        private bool AoRangeMoved(string key)
        {
            JObject o;
            lock (this)
                return key.StartsWith("ao_config/") && m_cloud.TryGetValue(key, out o) && (int)o["Rng"] != AoRangeOf(Int(key.Substring(key.IndexOf("/ch_") + 4)));
        }

        /// <summary>The holding register of an analog output: after the inputs' on a module with both ("AO value" in ModbusXml).</summary>
        private int AoRegister(int ch)
        {
            return (Model.Ai > 0 ? 10 : 0) + ch;
        }

        /// <summary>"cfg/UserDefMBAddr": the first address of each kind of I/O in the module's address table.</summary>
        private byte[] ModbusAddressJson()
        {
            var names = new Dictionary<string, string> { { "DI status", "0x_DIStatus" }, { "DO status", "0x_DOStatus" }, { "AI value", "4x_AIVal" }, { "AO value", "4x_AOVal" } };
            JObject table = new JObject();
            string name;
            foreach (System.Text.RegularExpressions.Match row in s_row.Matches(ModbusXml()))
                if (names.TryGetValue(row.Groups[2].Value, out name) && row.Groups[3].Value != "0")
                    table[name] = name.Substring(0, 2) + int.Parse(row.Groups[4].Value).ToString("0000");
            return Encoding.UTF8.GetBytes(table.ToString(Newtonsoft.Json.Formatting.None));
        }

        /// <summary>An alarm's mode as Alarms.cs takes it ("0" disabled, "1" momentary, "2" latch) from
        /// its enable and its type (0 momentary, 1 latch) in a channel's "ai_config".</summary>
        private static string CloudAlarmMode(JObject cfg, string enable, string mode)
        {
            return (int?)cfg[enable] == 1 ? ((int?)cfg[mode] == 1 ? "2" : "1") : "0";
        }

        /// <summary>An alarm limit as the page sends it: text in the channel's unit.</summary>
        private static float CloudLimit(JToken limit)
        {
            float value;
            return float.TryParse((string)limit, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : float.NaN;
        }

        private IEnumerable<string> CloudKeys()
        {
            Func<string, int, IEnumerable<string>> chs = (kind, n) => Enumerable.Range(0, n).Select(i => kind + "/ch_" + i);
            IEnumerable<string> keys = chs("di_config", Model.Di).Concat(chs("di_value", Model.Di)).Concat(chs("do_config", Model.Do))
                .Concat(chs("do_value", Model.Do)).Concat(chs("ai_config", Model.Ai)).Concat(chs("ai_value", Model.Ai))
                .Concat(chs("ao_config", Model.Ao)).Concat(chs("ao_value", Model.Ao));
            if (Model.Do > 0)
                keys = keys.Concat(new[] { "do_genconfig" });
            if (Model.Ai > 0)
                keys = keys.Concat(new[] { "ai_genconfig" });
            if (Model.Ao > 0)
                keys = keys.Concat(new[] { "ao_genconfig" });
            return keys;
        }

        /// <summary>Publishes one object's state on its update topic, or, with null, every object's.</summary>
        private void CloudUpdate(string only)
        {
            MqttConnection broker = m_broker;
            if (broker == null)
                return;
            foreach (string key in only != null ? new[] { only } : CloudKeys())
            {
                string payload;
                lock (this)
                    payload = CloudState(key).ToString(Newtonsoft.Json.Formatting.None);
                broker.Publish("Advantech/" + MacId + "/update/sensor/" + key.Replace("/", "/slot_0/").Replace("genconfig", "genconfig/slot_0"),
                    Encoding.UTF8.GetBytes(payload), 0, true, 0);
            }
        }

        /// <summary>"Advantech/(MAC)/set/sensor/(kind)/slot_0[/ch_n]": keep the fields sent, answer on the ack topic.</summary>
        private void CloudSet(string topic, string payload)
        {
            string[] parts = topic.Split('/');
            JObject set;
            try { set = JObject.Parse(payload); }
            catch (Exception) { return; }
            if (topic.EndsWith("/ota"))
            {
                new Thread(() => CloudFetch(topic, set)) { IsBackground = true }.Start();
                return;
            }
            if (parts.Length < 6 || parts[3] != "sensor" || !parts[5].StartsWith("slot_"))
                return;
            string key = parts[4] + (parts.Length > 6 ? "/" + parts[6] : "");
            JObject ack = SensorSet(key, set);
            if (ack == null)
                return;
            ack["cfg_id"] = set["cfg_id"];
            Program.Log("mqtt: " + topic + " " + payload);
            m_broker.Publish(topic.Replace("/set/", "/ack/set/"), Encoding.UTF8.GetBytes(ack.ToString(Newtonsoft.Json.Formatting.None)), 0, false, 0);
        }

        /// <summary>Keeps the fields set on one object ("do_value/ch_3"; the cloud pages and the secure
        /// module's REST service alike) and gives its state then; null for an object the module lacks.</summary>
        public JObject SensorSet(string key, JObject set)
        {
            if (!CloudKeys().Contains(key))
                return null;
            JObject now;
            lock (this)
            {
                JObject state = CloudState(key);
                foreach (JProperty p in set.Properties().Where(p => p.Name != "cfg_id" && p.Name != "Ch"))
                    state[p.Name] = p.Value;
                DioSet(key, state, set);   // SecureIo.cs
                if (key.StartsWith("ai_value") && set["HiA"] != null)   // a latched alarm cleared
                    m_cloudLatchedHigh.Remove((int)state["Ch"]);
                if (key.StartsWith("ai_value") && set["LoA"] != null)
                    m_cloudLatchedLow.Remove((int)state["Ch"]);
                if (key.StartsWith("ai_value") && (int?)set["ClrH"] == 1)   // the reset coils of the maximum and minimum
                    Bits[100 + (int)state["Ch"]] = true;
                if (key.StartsWith("ai_value") && (int?)set["ClrL"] == 1)
                    Bits[110 + (int)state["Ch"]] = true;
                if (key.StartsWith("ao_config") && set["Rng"] != null)   // the module's output range ("$AA=Configuration,n,code")
                    m_settings["Configuration," + (int)state["Ch"]] = ((int)set["Rng"]).ToString(CultureInfo.InvariantCulture);
                if (key.StartsWith("ao_value") && set["Eg"] != null)   // in mV for a range in V
                    Regs[AoRegister((int)state["Ch"])] = (ushort)Model.ToRaw((int)state["Rng"], (float)set["Eg"] / 1000f);
                now = (JObject)CloudState(key).DeepClone();
            }
            CloudUpdate(key);
            return now;
        }

        /// <summary>One object's state ("di_value/ch_0"), null for an object the module lacks.</summary>
        public JObject SensorGet(string key)
        {
            if (!CloudKeys().Contains(key))
                return null;
            lock (this)
            {
                DioStep(key);   // SecureIo.cs
                return (JObject)CloudState(key).DeepClone();
            }
        }

        private void CloudFetch(string topic, JObject set)
        {
            string url = (string)set["url"];
            JObject answer;
            try
            {
                using (System.Net.WebClient web = new System.Net.WebClient())
                {
                    JObject file = JObject.Parse(web.DownloadString(url));
                    lock (this)
                        m_settings["ConfigFile"] = (string)file["fileName"];
                    answer = new JObject { { "result", "ok" }, { "fileName", file["fileName"] }, { "fileSize", Convert.FromBase64String((string)file["file"]).Length } };
                }
            }
            catch (Exception ex)
            {
                answer = new JObject { { "result", "failed" }, { "message", ex.Message } };
            }
            answer["cfg_id"] = set["cfg_id"];
            Program.Log("mqtt: " + topic + " " + url + " -> " + answer.ToString(Newtonsoft.Json.Formatting.None));
            m_broker.Publish(topic.Replace("/set/", "/ack/set/"), Encoding.UTF8.GetBytes(answer.ToString(Newtonsoft.Json.Formatting.None)), 0, false, 0);
        }
    }
}
