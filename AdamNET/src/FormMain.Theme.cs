/*
 * Turns a loaded custom theme into an AmaxFormTheme. BuildAmaxFormTheme starts from the library
 * defaults and overwrites a color or font only where the theme gives a usable value, so a partial
 * or malformed theme falls back to the defaults one field at a time. Colors go through
 * ParseHexColor, which gets the current default as its fallback. The typography section resolves a
 * single font family through GetAvailableFontFamily, then builds one Font for each named style.
 */
using System;

using System.Drawing;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using System.Collections.Generic;

using Advantech.IOUserCtl;
using Advantech.ApaxForm;
using Advantech.Adam;
using Advantech.Common;
using Advantech.AdvUtility;
using Advantech.Wise;

namespace AdamNET
{
    /// <summary>
    /// Scaling
    /// </summary>
    partial class FormMain
    {

        private Advantech.AmaxForm.AmaxFormTheme BuildAmaxFormTheme(Advantech.AdamForm.CustomTheme theme)
        {
            // Each override below passes the current default as its fallback, so a missing or
            // unparsable value leaves that field unchanged.
            Advantech.AmaxForm.AmaxFormTheme amaxTheme = Advantech.AmaxForm.AmaxFormTheme.CreateDefault();
            // A null theme returns the defaults untouched.
            if (theme == null)
            {
                return amaxTheme;
            }

            if (theme.Colors != null)
            {
                amaxTheme.PrimaryBlue = ParseHexColor(theme.Colors.LinkText, amaxTheme.PrimaryBlue);
                amaxTheme.MainText = ParseHexColor(theme.Colors.MainText, amaxTheme.MainText);
                amaxTheme.BackgroundLight = ParseHexColor(theme.Colors.BackgroundLight, amaxTheme.BackgroundLight);
                amaxTheme.BackgroundGrey = ParseHexColor(theme.Colors.BackgroundGrey, amaxTheme.BackgroundGrey);
                amaxTheme.White = ParseHexColor(theme.Colors.White, amaxTheme.White);

                amaxTheme.PrimaryButtonNormal = ParseHexColor(theme.Colors.PrimaryButtonBackground, amaxTheme.PrimaryButtonNormal);
                amaxTheme.PrimaryButtonHover = ParseHexColor(theme.Colors.PrimaryButtonHover, amaxTheme.PrimaryButtonHover);
                amaxTheme.PrimaryButtonPressed = ParseHexColor(theme.Colors.PrimaryButtonPressed, amaxTheme.PrimaryButtonPressed);
                amaxTheme.PrimaryButtonText = ParseHexColor(theme.Colors.PrimaryButtonText, amaxTheme.PrimaryButtonText);

                amaxTheme.SecondaryButtonNormal = ParseHexColor(theme.Colors.SecondaryButtonBackground, amaxTheme.SecondaryButtonNormal);
                amaxTheme.SecondaryButtonHover = ParseHexColor(theme.Colors.SecondaryButtonHover, amaxTheme.SecondaryButtonHover);
                amaxTheme.SecondaryButtonPressed = ParseHexColor(theme.Colors.SecondaryButtonPressed, amaxTheme.SecondaryButtonPressed);
                amaxTheme.SecondaryButtonText = ParseHexColor(theme.Colors.SecondaryButtonText, amaxTheme.SecondaryButtonText);
                // The border takes the secondary button background entry, not a separate border
                // value.
                amaxTheme.SecondaryButtonBorder = ParseHexColor(theme.Colors.SecondaryButtonBackground, amaxTheme.SecondaryButtonBorder);

                // The theme's White entry sets both White and AppBackground.
                amaxTheme.AppBackground = ParseHexColor(theme.Colors.White, amaxTheme.AppBackground);
                // PanelBackground uses BackgroundLight when it is null or empty, and the default
                // stays if that is also unusable. The table header background below works the same
                // way with BackgroundGrey.
                amaxTheme.PanelBackground = ParseHexColor(
                    string.IsNullOrEmpty(theme.Colors.PanelBackground) ? theme.Colors.BackgroundLight : theme.Colors.PanelBackground,
                    amaxTheme.PanelBackground);
                amaxTheme.TableHeaderBackground = ParseHexColor(
                    string.IsNullOrEmpty(theme.Colors.TableHeaderBackground) ? theme.Colors.BackgroundGrey : theme.Colors.TableHeaderBackground,
                    amaxTheme.TableHeaderBackground);
                // Header text and body text both follow MainText.
                amaxTheme.TableHeaderText = ParseHexColor(theme.Colors.MainText, amaxTheme.TableHeaderText);
                amaxTheme.BodyText = ParseHexColor(theme.Colors.MainText, amaxTheme.BodyText);
                amaxTheme.SurfaceBackground = ParseHexColor(theme.Colors.SurfaceBackground, amaxTheme.SurfaceBackground);
                amaxTheme.DisabledBackground = ParseHexColor(theme.Colors.DisabledBackground, amaxTheme.DisabledBackground);
                amaxTheme.DisabledText = ParseHexColor(theme.Colors.DisabledText, amaxTheme.DisabledText);
                amaxTheme.BorderColor = ParseHexColor(theme.Colors.BorderColor, amaxTheme.BorderColor);
            }

            if (theme.Typography != null)
            {
                // The family is resolved once, so every style font and the theme's FontFamily
                // share it.
                string fontFamily = GetAvailableFontFamily(theme.Typography.FontFamily, theme.Typography.FallbackFontFamily);
                amaxTheme.FontFamily = fontFamily;
                if (theme.Typography.Styles != null)
                {
                    foreach (KeyValuePair<string, Advantech.AdamForm.ThemeTypographyStyle> style in theme.Typography.Styles)
                    {
                        FontStyle fontStyle = style.Value.IsBold ? FontStyle.Bold : FontStyle.Regular;
                        // Sizes are in points, and each style key replaces any default font with
                        // the same name. For example, Size 10 with IsBold true gives a 10 pt bold
                        // font.
                        amaxTheme.Fonts[style.Key] = new Font(fontFamily, (float)style.Value.Size, fontStyle, GraphicsUnit.Point);
                    }
                }
            }

            return amaxTheme;
        }

        /// <summary>
        /// Parses an HTML-style string such as "#FF0000", or a color name, through
        /// ColorTranslator.FromHtml. Null, empty, or any string that makes it throw returns the
        /// fallback, so no exception reaches the caller.
        /// </summary>
        private static Color ParseHexColor(string hexColor, Color fallback)
        {
            if (string.IsNullOrEmpty(hexColor))
            {
                return fallback;
            }
            try
            {
                return ColorTranslator.FromHtml(hexColor);
            }
            catch
            {
                return fallback;
            }
        }

        /// <summary>
        /// Returns preferred only when an installed family matches it, ignoring case, and keeps the
        /// caller's casing. Otherwise it returns fallbackFamily without checking that it is
        /// installed, or "Arial" when fallbackFamily is null or empty.
        /// </summary>
        private static string GetAvailableFontFamily(string preferred, string fallbackFamily)
        {
            if (!string.IsNullOrEmpty(preferred))
            {
                foreach (FontFamily family in FontFamily.Families)
                {
                    if (family.Name.Equals(preferred, StringComparison.OrdinalIgnoreCase))
                    {
                        return preferred;
                    }
                }
            }

            if (string.IsNullOrEmpty(fallbackFamily))
            {
                return "Arial";
            }
            return fallbackFamily;
        }

        /// <summary>
        /// Five named scaling rates and an Other member.
        /// </summary>
        private enum ScalingDPI
        {
            Rate100,
            Rate125,
            Rate150,
            Rate175,
            Rate200,
            Other
        }
    }
}
