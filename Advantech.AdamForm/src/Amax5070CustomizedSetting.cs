/*
 * Reads a JSON settings file into a tree of plain property classes: a setting holds a theme, and
 * the theme holds colors and typography. The loaded names then replace branding images. The loader
 * deserializes the file with Newtonsoft.Json and returns null whenever reading or parsing fails.
 * LoadDeviceIcons builds PNG names from the three custom name properties plus fixed suffixes and
 * overwrites the matching ImageList slots. LoadApplicationIcon sets a form's icon from an .ico or
 * bitmap file. Both look only in an Extensions\Icon folder under the application base directory,
 * and they keep the existing images when a file is missing or cannot be loaded.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Advantech.AdamForm
{
    /// <summary>
    /// Represents the customized setting for AMAX-5070 application.
    /// </summary>
    public class Amax5070CustomizedSetting
    {
        /// <summary>
        /// Each JsonProperty key equals its property name, so renaming a property in code leaves
        /// the expected JSON key unchanged.
        /// </summary>
        [JsonProperty("CustomCompanyName")]
        public string CustomCompanyName { get; set; }
        [JsonProperty("CustomEthernetSupportInfo")]
        public string CustomEthernetSupportInfo { get; set; }
        [JsonProperty("CustomAmax5070DeviceName")]
        public string CustomAmax5070DeviceName { get; set; }
        [JsonProperty("CustomAmax5070SeriesName")]
        public string CustomAmax5070SeriesName { get; set; }
        [JsonProperty("CustomAmax5074DeviceName")]
        public string CustomAmax5074DeviceName { get; set; }
        /// <summary>
        /// Like every reference-typed property here, this stays null when its key is absent from
        /// the JSON.
        /// </summary>
        [JsonProperty("SupportedDeviceList")]
        public List<string> SupportedDeviceList { get; set; }
        [JsonProperty("StartScreenFileName")]
        public string StartScreenFileName { get; set; }

        [JsonProperty("LogoFileName")]
        public string LogoFileName { get; set; }
        /// <summary>
        /// Holds the full file name with its extension; LoadApplicationIcon resolves it under
        /// Extensions\Icon and picks the loader from that extension.
        /// </summary>
        [JsonProperty("ApplicationIconFileName")]
        public string ApplicationIconFileName { get; set; }
        [JsonProperty("Theme")]
        public CustomTheme Theme { get; set; }
    }

    /// <summary>
    /// Colors are kept as raw strings and are not validated on load, so a malformed value
    /// deserializes without error.
    /// </summary>
    public class ThemeColors
    {
        [JsonProperty("MainText")]
        public string MainText { get; set; }
        [JsonProperty("BackgroundLight")]
        public string BackgroundLight { get; set; }
        [JsonProperty("BackgroundGrey")]
        public string BackgroundGrey { get; set; }
        [JsonProperty("White")]
        public string White { get; set; }
        [JsonProperty("LinkText")]
        public string LinkText { get; set; }
        [JsonProperty("PrimaryButtonBackground")]
        public string PrimaryButtonBackground { get; set; }
        [JsonProperty("PrimaryButtonText")]
        public string PrimaryButtonText { get; set; }
        [JsonProperty("PrimaryButtonHover")]
        public string PrimaryButtonHover { get; set; }
        [JsonProperty("PrimaryButtonPressed")]
        public string PrimaryButtonPressed { get; set; }
        [JsonProperty("SecondaryButtonBackground")]
        public string SecondaryButtonBackground { get; set; }
        [JsonProperty("SecondaryButtonText")]
        public string SecondaryButtonText { get; set; }
        [JsonProperty("SecondaryButtonHover")]
        public string SecondaryButtonHover { get; set; }
        [JsonProperty("SecondaryButtonPressed")]
        public string SecondaryButtonPressed { get; set; }
        [JsonProperty("PanelBackground")]
        public string PanelBackground { get; set; }
        [JsonProperty("TableHeaderBackground")]
        public string TableHeaderBackground { get; set; }
        [JsonProperty("SurfaceBackground")]
        public string SurfaceBackground { get; set; }
        [JsonProperty("DisabledBackground")]
        public string DisabledBackground { get; set; }
        [JsonProperty("DisabledText")]
        public string DisabledText { get; set; }
        [JsonProperty("BorderColor")]
        public string BorderColor { get; set; }
    }

    /// <summary>
    /// A missing Size deserializes as 0 and a missing IsBold as false.
    /// </summary>
    public class ThemeTypographyStyle
    {
        [JsonProperty("Size")]
        public int Size { get; set; }
        [JsonProperty("IsBold")]
        public bool IsBold { get; set; }
    }

    public class ThemeTypography
    {
        [JsonProperty("FontFamily")]
        public string FontFamily { get; set; }
        [JsonProperty("FallbackFontFamily")]
        public string FallbackFontFamily { get; set; }
        /// <summary>
        /// Keyed by a free-form style name; the keys are not checked against any fixed set.
        /// </summary>
        [JsonProperty("Styles")]
        public Dictionary<string, ThemeTypographyStyle> Styles { get; set; }
    }
    
    /// <summary>
    /// Either section is null when the JSON leaves it out.
    /// </summary>
    public class CustomTheme
    {
        [JsonProperty("Colors")]
        public ThemeColors Colors { get; set; }
        [JsonProperty("Typography")]
        public ThemeTypography Typography { get; set; }
    }

    /// <summary>
    /// Represents the loader class for AMAX-5070 customized setting.
    /// </summary>
    public class Amax5070CustomizedSettingLoader
    {
        /// <summary>
        /// Loads the customized setting from a file.
        /// </summary>
        /// <param name="filePath">The path to the setting file.</param>
        /// <returns>The loaded <see cref="Amax5070CustomizedSetting"/> object.</returns>
        public static Amax5070CustomizedSetting LoadFromFile(string filePath)
        {
            // The catch also absorbs the FileNotFoundException thrown just below. A missing file,
            // an I/O error and malformed JSON therefore all produce a null result rather than an
            // exception.
            try
            {
                if (!File.Exists(filePath))
                {
                    throw new FileNotFoundException($"Can't find file: {filePath}");
                }
                string jsonString = File.ReadAllText(filePath);
                // JSON keys with no matching property are ignored by Newtonsoft's default
                // settings, and the literal JSON null also yields a null setting.
                Amax5070CustomizedSetting setting = JsonConvert.DeserializeObject<Amax5070CustomizedSetting>(jsonString);
                return setting;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Represents the class for managing AMAX-5070 customized icons.
    /// </summary>
    public class Amax5070CustomizedIcon
    {
        /// <summary>
        /// Loads the device icons based on the customized setting and replaces the corresponding images in the image list.
        /// </summary>
        /// <param name="settings">The <see cref="Amax5070CustomizedSetting"/> object containing the device names.</param>
        /// <param name="imageList">The <see cref="ImageList"/> to be updated with the customized device icons.</param>
        public static void LoadDeviceIcons(Amax5070CustomizedSetting settings, ref ImageList imageList)
        {
            // Maps ImageList index to a PNG base name. For example, if CustomAmax5074DeviceName is
            // "X", index 63 is replaced from X_Comm_Middle.png. A null name property concatenates
            // as empty, so index 94 would then look for _Select.png.
            Dictionary<int, string> replaceIconList = new Dictionary<int, string>
            {
                { 61, settings.CustomAmax5070DeviceName },
                { 65, settings.CustomAmax5070DeviceName + "_Group_Conflict" },
                { 66, settings.CustomAmax5074DeviceName },
                { 63, settings.CustomAmax5074DeviceName + "_Comm_Middle" },
                { 64, settings.CustomAmax5074DeviceName + "_Comm_High" },
                { 73, settings.CustomAmax5074DeviceName + "_Comm_Normal" },
                { 71, settings.CustomAmax5074DeviceName + "_Disconnected" },
                { 67, settings.CustomAmax5070SeriesName },
                { 94, settings.CustomAmax5070SeriesName + "_Select" },
                { 68, settings.CustomAmax5070SeriesName + "_Comm_Middle" },
                { 69, settings.CustomAmax5070SeriesName + "_Comm_High" },
                { 72, settings.CustomAmax5070SeriesName + "_Comm_Normal" },
                { 81, settings.CustomAmax5070SeriesName + "_Not_Configured"},
                { 70, settings.CustomAmax5070SeriesName + "_Disconnected" },
            };

            // Each key is a distinct index, so enumeration order does not affect the result.
            foreach (KeyValuePair<int, string> item in replaceIconList)
            {
                // Only the Images collection is changed; the caller's ImageList reference is never
                // reassigned.
                LoadAndReplaceIcon(item.Value, item.Key, ref imageList);
            }
        }

        /// <summary>
        /// Loads and replaces the icon in the image list with the specified file name and index.
        /// </summary>
        /// <param name="fileName">The file name of the icon.</param>
        /// <param name="index">The index of the icon in the image list.</param>
        /// <param name="imageList">The image list to be updated.</param>
        private static void LoadAndReplaceIcon(string fileName, int index, ref ImageList imageList)
        {
            // Produces <base directory>\Extensions\Icon\<name>.png; ".png" is always appended
            // here, unlike the application icon path.
            string fullPath = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Extensions", "Icon"), fileName + ".png");
            try
            {
                if (!File.Exists(fullPath))
                {
                    // A missing file leaves the existing image at that index in place.
                    return;
                }
                // The clone is stored because the using block disposes the loaded image as soon as
                // the assignment finishes.
                using (var image = Image.FromFile(fullPath))
                {
                    // An index beyond the list's count throws; the empty catch below swallows it,
                    // so that slot is skipped without notice.
                    imageList.Images[index] = (Image)image.Clone();
                }
            }
            catch (Exception)
            {
            }
        }
        
        /// <summary>
        /// Loads the application icon from the specified settings and sets it to the form's icon.
        /// </summary>
        /// <param name="settings">The customized settings object.</param>
        /// <param name="form">The form object.</param>
        public static void LoadApplicationIcon(Amax5070CustomizedSetting settings, Form form)
        {
            // A null setting, a null form or an empty file name leaves the form's current icon
            // untouched.
            if (settings == null || form == null || string.IsNullOrEmpty(settings.ApplicationIconFileName))
            {
                return;
            }
            try
            {
                // The configured name is used as-is, so it must already include its extension.
                string fullPath = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Extensions", "Icon"), settings.ApplicationIconFileName);
                if (!File.Exists(fullPath))
                {
                    return;
                }
                // Extensions are compared case-insensitively. Any extension other than .ico, .png,
                // .jpg or .bmp falls through both branches and changes nothing.
                if (fullPath.EndsWith(".ico", StringComparison.OrdinalIgnoreCase))
                {
                    form.Icon = new Icon(fullPath);
                }
                else if (fullPath.EndsWith(".png", StringComparison.OrdinalIgnoreCase) ||
                         fullPath.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase) ||
                         fullPath.EndsWith(".bmp", StringComparison.OrdinalIgnoreCase))
                {
                    using (var image = Image.FromFile(fullPath))
                    {
                        // The image is cast to Bitmap and an icon handle is taken from it; loading
                        // or conversion errors land in the empty catch, which keeps the old icon.
                        form.Icon = Icon.FromHandle(((Bitmap)image).GetHicon());
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
