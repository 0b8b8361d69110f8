/*
 * Turns the parameter list of an EdsInfo into EDS text, one pass per section: every parameter gets
 * an entry under [Params], then each assembly lists the parameters of its direction. Sizes are
 * kept in bits and rounded up to whole bytes wherever the file needs bytes. WriteToFile only adds
 * saving to disk on top of BuildText.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Advantech.AmaxForm.ConfigPages
{
    /// <summary>
    /// Writes an EdsInfo as an EDS text file: the file header, one [Params] entry per parameter
    /// and the input (Assem129) and output (Assem130) assemblies listing them with their sizes in
    /// bits.
    /// </summary>
    public class EdsGenerator
    {
        private const int InputAssembly = 129;
        private const int OutputAssembly = 130;
        private readonly EdsInfo m_edsInfo;

        public EdsGenerator(EdsInfo edsInfo)
        {
            m_edsInfo = edsInfo;
        }

        public string BuildText()
        {
            // The date and time come from the local clock when the text is built, so two builds of
            // the same info differ there.
            DateTime now = DateTime.Now;
            var sb = new StringBuilder();
            sb.AppendLine("[File]");
            sb.AppendLine("        DescText = \"EtherNet/IP flexible mapping\";");
            sb.AppendLine(string.Format("        CreateDate = {0};", now.ToString("MM-dd-yyyy")));
            sb.AppendLine(string.Format("        CreateTime = {0};", now.ToString("HH:mm:ss")));
            sb.AppendLine("        Revision = 1.0;");
            sb.AppendLine();
            sb.AppendLine("[Params]");
            foreach (EdsInfo.Param param in m_edsInfo.paramList)
            {
                sb.AppendLine(string.Format("        {0} =", param.name));
                sb.AppendLine("                0,,,0x0000,");
                // The data type is written as two hex digits, e.g. 8 becomes 0x08.
                sb.AppendLine(string.Format("                0x{0:X2},", (int)param.dataType));
                // Bits are rounded up to whole bytes: 1 → 1, 12 → 2, 16 → 2.
                sb.AppendLine(string.Format("                {0},", (param.size + 7) / 8));
                sb.AppendLine(string.Format("                \"{0}\",", param.description));
                sb.AppendLine("                \"\",\"\",");
                sb.AppendLine("                ,,,,,,,,,,,;");
            }
            sb.AppendLine();
            sb.AppendLine("[Assembly]");
            AppendAssembly(sb, InputAssembly, EdsInfo.InputTitle, EdsInfo.ParamType.Input);
            AppendAssembly(sb, OutputAssembly, EdsInfo.OutputTitle, EdsInfo.ParamType.Output);
            return sb.ToString();
        }

        private void AppendAssembly(StringBuilder sb, int instance, string title, EdsInfo.ParamType paramType)
        {
            var members = new List<string>();
            int totalBits = 0;
            foreach (EdsInfo.Param param in m_edsInfo.paramList)
            {
                // Within each assembly, parameters keep their list order, and each parameter
                // appears only in the assembly that matches its type.
                if (param.paramType != paramType)
                    continue;
                members.Add(string.Format("{0},{1}", param.size, param.name));
                totalBits += param.size;
            }
            sb.AppendLine(string.Format("        Assem{0} =", instance));
            // The size is the bit total of the members, rounded up once. Three 1-bit members and
            // one 16-bit member total 19 bits, giving 3 bytes, whereas each parameter entry above
            // is rounded on its own.
            sb.AppendLine(string.Format("                \"{0}\",,{1},0x0000,,,", title, (totalBits + 7) / 8));
            // Members are listed as "bits,name", one per line; when there are none, the line holds
            // only the semicolon.
            sb.AppendLine(string.Format("                {0};", string.Join(",\r\n                ", members.ToArray())));
        }

        /// <summary>
        /// Returns false when the file cannot be written.
        /// </summary>
        public bool WriteToFile(string filePath)
        {
            try
            {
                // Encoding.ASCII turns any non-ASCII character in names or descriptions into '?'.
                File.WriteAllText(filePath, BuildText(), Encoding.ASCII);
                return true;
            }
            catch (Exception)
            {
                // Any failure, such as a bad path or denied access, gives false, and the exception
                // is dropped.
                return false;
            }
        }
    }
}
