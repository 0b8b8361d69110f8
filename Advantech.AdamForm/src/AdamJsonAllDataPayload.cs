/*
 * Turns one JSON object of channel readings into typed header values and per-channel dictionaries,
 * in a single pass run by the constructor. Header fields s, q and c are read as ints, and t keeps
 * whatever object Json.NET produces. Every other key is sorted by its prefix (di, do, ai, ao) and
 * by whether it contains "_st", and the number after the prefix becomes a 0-based index, so "ai4"
 * fills AnalogInputs[3]. The getters only look up those dictionaries and return null for channels
 * the payload did not carry; nothing is parsed again later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Advantech.AdamForm
{
    /// <summary>
    /// Strongly-typed wrapper for all-channel value JSON payloads.
    /// </summary>
    public class AdamJsonAllDataPayload
    {
        /// <summary>Value of the "s" field</summary>
        public int S { get; private set; }

        /// <summary>Timestamp (string or object)</summary>
        public object T { get; private set; }

        /// <summary>Value of the "q" field</summary>
        public int Q { get; private set; }

        /// <summary>Value of the "c" field</summary>
        public int C { get; private set; }

        /// <summary>Digital Input values by channel (0-indexed)</summary>
        public Dictionary<int, bool> DigitalInputs { get; private set; }

        /// <summary>Digital Output values by channel (0-indexed)</summary>
        public Dictionary<int, bool> DigitalOutputs { get; private set; }

        /// <summary>Analog Input values by channel (0-indexed)</summary>
        public Dictionary<int, double> AnalogInputs { get; private set; }

        /// <summary>Analog Output values by channel (0-indexed)</summary>
        public Dictionary<int, double> AnalogOutputs { get; private set; }

        /// <summary>Digital Input status by channel (0-indexed)</summary>
        public Dictionary<int, int> DigitalInputStatus { get; private set; }

        /// <summary>Digital Output status by channel (0-indexed)</summary>
        public Dictionary<int, int> DigitalOutputStatus { get; private set; }

        /// <summary>Analog Input status by channel (0-indexed)</summary>
        public Dictionary<int, int> AnalogInputStatus { get; private set; }

        /// <summary>Analog Output status by channel (0-indexed)</summary>
        public Dictionary<int, int> AnalogOutputStatus { get; private set; }

        /// <summary>
        /// The dictionaries are filled from this object once, so later edits made through
        /// GetRawData do not reach them.
        /// </summary>
        private JObject _rawData;

        /// <summary>
        /// Parse JSON payload.
        /// </summary>
        public AdamJsonAllDataPayload(string jsonPayload)
        {
            // JObject.Parse throws on malformed JSON or when the root is not an object. The
            // dictionaries are created before Parse runs, so each one exists, possibly empty,
            // after construction.
            _rawData = JObject.Parse(jsonPayload);
            DigitalInputs = new Dictionary<int, bool>();
            DigitalOutputs = new Dictionary<int, bool>();
            AnalogInputs = new Dictionary<int, double>();
            AnalogOutputs = new Dictionary<int, double>();
            DigitalInputStatus = new Dictionary<int, int>();
            DigitalOutputStatus = new Dictionary<int, int>();
            AnalogInputStatus = new Dictionary<int, int>();
            AnalogOutputStatus = new Dictionary<int, int>();

            Parse();
        }

        private void Parse()
        {
            // Parse top-level header fields
            S = _rawData.Value<int>("s"); 
            // Kept as an object because its type follows the JSON: JObject.Parse turns ISO-style
            // date strings into date tokens by default, so t may arrive as a DateTime rather than
            // a string. A missing t leaves null.
            T = _rawData["t"]?.ToObject<object>(); 
            // A missing s, q or c leaves 0, since Value<int> returns the default for an absent
            // key; a value that cannot be converted to int throws.
            Q = _rawData.Value<int>("q");
            C = _rawData.Value<int>("c");

            // Parse all digital inputs/outputs/analog by iterating JSON keys
            foreach (var prop in _rawData.Properties())
            {
                string key = prop.Name;
                // The "_st" test keeps value keys and status keys with the same prefix apart, and
                // Length > 2 drops a bare "di". A key like "diag" enters this branch but fails the
                // number parse and is skipped.
                if (key.StartsWith("di") && !key.Contains("_st") && key.Length > 2)
                {
                    // "di1" gives 1 and index 0, while "di0" or a non-numeric suffix gives 0 or -1
                    // and is ignored. Leading zeros parse, so "di01" and "di1" both land on index
                    // 0, and the one later in the object wins.
                    int ch = ExtractFieldNumber(key, "di");
                    if (ch > 0)
                    {
                        int chIndex = (ch - 1); // Convert to 0-based
                        JToken val = prop.Value;
                        // Only integer and boolean tokens are stored; any other token type, such
                        // as a string, leaves the channel absent.
                        if (val.Type == JTokenType.Integer)
                            DigitalInputs[chIndex] = (val.ToObject<int>() != 0); // 1 = on, 0 = off
                        else if (val.Type == JTokenType.Boolean)
                            DigitalInputs[chIndex] = val.ToObject<bool>();
                    }
                }
                else if (key.StartsWith("di") && key.Contains("_st"))
                {
                    // The number must follow "_st" directly: "di_st3" yields channel 3 and index
                    // 2, while "di3_st" leaves "t" to parse and is skipped.
                    int ch = ExtractFieldNumber(key, "di_st");
                    if (ch > 0)
                    {
                        int chIndex = (ch - 1);
                        // ToObject<int> throws when the value cannot become an int, and the
                        // exception leaves the constructor.
                        DigitalInputStatus[chIndex] = prop.Value.ToObject<int>();
                    }
                }
                else if (key.StartsWith("do") && !key.Contains("_st") && key.Length > 2)
                {
                    int ch = ExtractFieldNumber(key, "do");
                    if (ch > 0)
                    {
                        int chIndex = (ch - 1);
                        // Unlike inputs, output values are converted without a token-type check,
                        // so any token Json.NET can turn into a bool is accepted and any other
                        // throws.
                        DigitalOutputs[chIndex] = prop.Value.ToObject<bool>();
                    }
                }
                else if (key.StartsWith("do") && key.Contains("_st"))
                {
                    int ch = ExtractFieldNumber(key, "do_st");
                    if (ch > 0)
                    {
                        int chIndex = (ch - 1);
                        DigitalOutputStatus[chIndex] = prop.Value.ToObject<int>();
                    }
                }
                else if (key.StartsWith("ai") && !key.Contains("_st") && key.Length > 2)
                {
                    int ch = ExtractFieldNumber(key, "ai");
                    if (ch > 0)
                    {
                        int chIndex = (ch - 1);
                        // Converted to double, so an integer token such as 5 is stored as 5.0.
                        AnalogInputs[chIndex] = prop.Value.ToObject<double>();
                    }
                }
                else if (key.StartsWith("ai") && key.Contains("_st"))
                {
                    int ch = ExtractFieldNumber(key, "ai_st");
                    if (ch > 0)
                    {
                        int chIndex = (ch - 1);
                        AnalogInputStatus[chIndex] = prop.Value.ToObject<int>();
                    }
                }
                else if (key.StartsWith("ao") && !key.Contains("_st") && key.Length > 2)
                {
                    int ch = ExtractFieldNumber(key, "ao");
                    if (ch > 0)
                    {
                        int chIndex = (ch - 1);
                        AnalogOutputs[chIndex] = prop.Value.ToObject<double>();
                    }
                }
                else if (key.StartsWith("ao") && key.Contains("_st"))
                {
                    int ch = ExtractFieldNumber(key, "ao_st");
                    if (ch > 0)
                    {
                        int chIndex = (ch - 1);
                        AnalogOutputStatus[chIndex] = prop.Value.ToObject<int>();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the integer after prefix, or -1 when nothing follows it or the rest is not an
        /// int. int.TryParse also accepts a sign, so "ai-2" returns -2, which the callers' ch &gt;
        /// 0 test rejects.
        /// </summary>
        private int ExtractFieldNumber(string fieldName, string prefix)
        {
            if (fieldName.Length <= prefix.Length)
                return -1;

            int result;
            if (int.TryParse(fieldName.Substring(prefix.Length), out result))
                return result;

            return -1;
        }

        /// <summary>Get digital input value (0-indexed channel).</summary>
        public bool? GetDigitalInput(int channel)
        {
            // Returns null rather than false when the payload had no such channel, so callers can
            // tell a missing channel from an off one.
            return DigitalInputs.ContainsKey(channel) ? DigitalInputs[channel] : (bool?)null;
        }

        /// <summary>Get digital output value (0-indexed channel).</summary>
        public bool? GetDigitalOutput(int channel)
        {
            return DigitalOutputs.ContainsKey(channel) ? DigitalOutputs[channel] : (bool?)null;
        }

        /// <summary>Get analog input value (0-indexed channel).</summary>
        public double? GetAnalogInput(int channel)
        {
            return AnalogInputs.ContainsKey(channel) ? AnalogInputs[channel] : (double?)null;
        }

        /// <summary>Get analog output value (0-indexed channel).</summary>
        public double? GetAnalogOutput(int channel)
        {
            return AnalogOutputs.ContainsKey(channel) ? AnalogOutputs[channel] : (double?)null;
        }

        /// <summary>Get digital input status (0-indexed channel).</summary>
        public DiStatusType? GetDigitalInputStatus(int channel)
        {
            // The stored int is cast to the enum without checking that it is a defined member, so
            // an unknown code comes back as an unnamed enum value; the other status getters behave
            // the same way.
            if (DigitalInputStatus.ContainsKey(channel))
                return (DiStatusType)DigitalInputStatus[channel];
            return null;
        }

        /// <summary>Get digital output status (0-indexed channel).</summary>
        public DoStatusType? GetDigitalOutputStatus(int channel)
        {
            if (DigitalOutputStatus.ContainsKey(channel))
                return (DoStatusType)DigitalOutputStatus[channel];
            return null;
        }

        /// <summary>Get analog input status (0-indexed channel).</summary>
        public AiStatusType? GetAnalogInputStatus(int channel)
        {
            if (AnalogInputStatus.ContainsKey(channel))
                return (AiStatusType)AnalogInputStatus[channel];
            return null;
        }

        /// <summary>Get analog output status (0-indexed channel).</summary>
        public AoStatusType? GetAnalogOutputStatus(int channel)
        {
            if (AnalogOutputStatus.ContainsKey(channel))
                return (AoStatusType)AnalogOutputStatus[channel];
            return null;
        }

        /// <summary>Get raw parsed JSON object for custom field access.</summary>
        public JObject GetRawData()
        {
            return _rawData;
        }

        /// <summary>Get all digital input channel indices (0-indexed).</summary>
        public IEnumerable<int> GetDigitalInputChannels()
        {
            // Sorted ascending because dictionary key order is not guaranteed. Payload keys di1 to
            // di8 give 0 to 7, and channels missing from the payload stay missing here.
            return DigitalInputs.Keys.OrderBy(k => k);
        }

        /// <summary>Get all digital output channel indices (0-indexed).</summary>
        public IEnumerable<int> GetDigitalOutputChannels()
        {
            return DigitalOutputs.Keys.OrderBy(k => k);
        }

        /// <summary>Get all analog input channel indices (0-indexed).</summary>
        public IEnumerable<int> GetAnalogInputChannels()
        {
            return AnalogInputs.Keys.OrderBy(k => k);
        }

        /// <summary>Get all analog output channel indices (0-indexed).</summary>
        public IEnumerable<int> GetAnalogOutputChannels()
        {
            return AnalogOutputs.Keys.OrderBy(k => k);
        }

        /// <summary>Get timestamp as string (if t field is string type).</summary>
        public string GetTimestampString()
        {
            // Returns null when t was absent, or when Json.NET read it as a DateTime or another
            // non-string value.
            return T as string;
        }

        /// <summary>Get timestamp as DateTime (if parseable).</summary>
        public DateTime? TryParseTimestamp()
        {
            // Checks for a DateTime first because Json.NET may already have converted t. Otherwise
            // it parses the string with DateTime.TryParse under the current culture and returns
            // null when that fails or t is empty.
            if (T is DateTime)
                return (DateTime)T;
            string timeStr = GetTimestampString();
            if (!string.IsNullOrEmpty(timeStr))
            {
                DateTime result;
                if (DateTime.TryParse(timeStr, out result))
                    return result;
            }
            return null;
        }
    }
}
