/*
 * Pairs a display name with an ADAM family type and at most one subtype, either a 4000 type or a
 * 500 type, with the other left as None. Name returns the raw text, while ToString returns a
 * normalized form for showing in a list.
 */
using Advantech.Adam;
using System;
using System.Text.RegularExpressions;

namespace Advantech.AdamForm.FormGroupConfigRS485
{
    public class ComboItem
    {
        private AdamType m_adam_type;
        private Adam4000Type m_adam4000_type;
        private Adam500Type m_adam500_type;
        private string m_name = string.Empty;

        public ComboItem(string name, AdamType adam_type)
        {
            m_name = name;
            m_adam_type = adam_type;
            m_adam4000_type = Adam4000Type.None;
            m_adam500_type = Adam500Type.None;
        }
        public ComboItem(string name, AdamType adam_type, Adam4000Type adam_4000_type)
        {
            m_name = name;
            m_adam_type = adam_type;
            m_adam4000_type = adam_4000_type;
            m_adam500_type = Adam500Type.None;
        }
        public ComboItem(string name, AdamType adam_type, Adam500Type adam_500_type)
        {
            m_name = name;
            m_adam_type = adam_type;
            m_adam4000_type = Adam4000Type.None;
            m_adam500_type = adam_500_type;
        }
        public AdamType GetAdamType() { return m_adam_type; }

        public string Name { get { return m_name; } }

        public override string ToString()
        {
            return Normalize(Name);
        }

        /// <summary> 去掉尾端補0 </summary>
        private static string Normalize(string s)
        {
            if (string.IsNullOrWhiteSpace(s)) { return string.Empty; }
            // Only a digit run that follows a hyphen and ends the name is changed, and at least
            // one digit always stays: " ADAM-0095 " becomes "ADAM-95", "ADAM-000" becomes
            // "ADAM-0", and "ADAM-19X" is left as it is because it does not end in digits.
            return Regex.Replace(s.Trim(), @"-(0+)(\d+)$", "-$2");
        }
    }
}
