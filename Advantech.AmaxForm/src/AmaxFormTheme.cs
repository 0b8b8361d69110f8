/*
 * Holds a theme of colors and named fonts for WinForms screens, plus static helpers that walk a
 * control tree and restyle it. CreateDefault builds the standard palette, and ApplyThemeToControls
 * then recurses through every child and picks a role by control type. Those roles cover flat blue
 * or grey buttons, flat GroupBox frames, owner-drawn tab headers, read-only text boxes, SkyBlue
 * placeholder panels, default-colored labels and grid headers. The paint handlers it hooks capture
 * the theme instance itself, so later changes to its properties show on the next repaint.
 * ApplyThemeToPanels is a narrower pass that only recolors SkyBlue panels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Advantech.AmaxForm
{
    public class AmaxFormTheme
    {
        public System.Drawing.Color PrimaryBlue { get; set; }
        public System.Drawing.Color MainText { get; set; }
        public System.Drawing.Color BackgroundLight { get; set; }
        public System.Drawing.Color BackgroundGrey { get; set; }
        public System.Drawing.Color White { get; set; }
        /// <summary>
        /// Null or empty means labels and tab headers keep their own font family; otherwise they
        /// are re-created in this family at their original size and style.
        /// </summary>
        public string FontFamily { get; set; }

        // Button: Primary (blue, white text)
        public System.Drawing.Color PrimaryButtonNormal { get; set; }
        public System.Drawing.Color PrimaryButtonHover { get; set; }
        public System.Drawing.Color PrimaryButtonPressed { get; set; }
        public System.Drawing.Color PrimaryButtonText { get; set; }

        // Button: Secondary (grey, dark text)
        public System.Drawing.Color SecondaryButtonNormal { get; set; }
        public System.Drawing.Color SecondaryButtonHover { get; set; }
        public System.Drawing.Color SecondaryButtonPressed { get; set; }
        public System.Drawing.Color SecondaryButtonText { get; set; }
        public System.Drawing.Color SecondaryButtonBorder { get; set; }

        // Surface roles (for .designer / DataGridView / Panel etc.)
        public System.Drawing.Color AppBackground { get; set; }
        public System.Drawing.Color PanelBackground { get; set; }
        public System.Drawing.Color SurfaceBackground { get; set; }
        public System.Drawing.Color TableHeaderBackground { get; set; }
        public System.Drawing.Color TableHeaderText { get; set; }
        public System.Drawing.Color BodyText { get; set; }
        public System.Drawing.Color DisabledBackground { get; set; }
        public System.Drawing.Color DisabledText { get; set; }
        public System.Drawing.Color BorderColor { get; set; }

        /// <summary>
        /// CreateDefault adds no entries, so on a default theme GetFont returns
        /// SystemFonts.DefaultFont until callers fill this map by style name.
        /// </summary>
        public Dictionary<string, System.Drawing.Font> Fonts { get; } = new Dictionary<string, System.Drawing.Font>();

        /// <summary>Get a font by style name. Falls back to "CopyText12", then SystemFonts.DefaultFont.</summary>
        public Font GetFont(string styleName)
        {
            Font f;
            // Dictionary.TryGetValue throws ArgumentNullException for a null key, so styleName
            // must not be null.
            if (Fonts.TryGetValue(styleName, out f)) return f;
            Font fallback;
            // Second step of the fallback: an unknown name such as "Title20" returns the
            // "CopyText12" font if one was registered.
            if (Fonts.TryGetValue("CopyText12", out fallback)) return fallback;
            return SystemFonts.DefaultFont;
        }

        /// <summary>Returns the default theme colors and font family.</summary>
        public static AmaxFormTheme CreateDefault()
        {
            // Hover and pressed shades step darker from the normal color, e.g. primary 0,145,220
            // then 5,135,203 then 10,126,186; the secondary grey is reused for the table header
            // and border.
            var blue = System.Drawing.Color.FromArgb(0, 145, 220);
            var darkText = System.Drawing.Color.FromArgb(51, 51, 51);
            var secondaryDefault = System.Drawing.Color.FromArgb(182, 190, 198);
            return new AmaxFormTheme
            {
                PrimaryBlue = blue,
                MainText = darkText,
                BackgroundLight = System.Drawing.SystemColors.ControlLight,
                BackgroundGrey = System.Drawing.Color.LightGray,
                White = System.Drawing.Color.White,
                FontFamily = "Tahoma",
                PrimaryButtonNormal = blue,
                PrimaryButtonHover = System.Drawing.Color.FromArgb(5, 135, 203),
                PrimaryButtonPressed = System.Drawing.Color.FromArgb(10, 126, 186),
                PrimaryButtonText = System.Drawing.Color.White,
                SecondaryButtonNormal = secondaryDefault,
                SecondaryButtonHover = System.Drawing.Color.FromArgb(199, 203, 207),
                SecondaryButtonPressed = System.Drawing.Color.FromArgb(183, 186, 190),
                SecondaryButtonText = darkText,
                SecondaryButtonBorder = secondaryDefault,
                AppBackground = System.Drawing.Color.White,
                PanelBackground = System.Drawing.Color.FromArgb(229, 232, 235),
                SurfaceBackground = System.Drawing.Color.FromArgb(229, 232, 235),
                TableHeaderBackground = secondaryDefault,
                TableHeaderText = darkText,
                BodyText = darkText,
                DisabledBackground = System.Drawing.Color.FromArgb(230, 233, 236),
                DisabledText = System.Drawing.Color.FromArgb(185, 186, 187),
                BorderColor = System.Drawing.Color.FromArgb(182, 190, 198)
            };
        }

        /// <summary>Buttons with Text "Export" are treated as primary (blue). Others are secondary (grey).</summary>
        public static bool IsPrimaryButton(Button btn)
        {
            if (btn == null) return false;
            // Trim plus an ordinal case-insensitive compare means " export " matches; a null Text
            // becomes null through ?. and compares unequal, so it is secondary.
            return string.Equals(btn.Text?.Trim(), "Export", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Apply theme to a single Button. isPrimary = true for blue, false for grey.</summary>
        public static void ApplyThemeToButton(Button btn, AmaxFormTheme theme, bool isPrimary = true)
        {
            if (theme == null || btn == null) return;
            // FlatAppearance colors only take effect with FlatStyle.Flat, so this must be set for
            // the hover and pressed colors below to show.
            btn.FlatStyle = FlatStyle.Flat;
            if (isPrimary)
            {
                btn.BackColor = theme.PrimaryButtonNormal;
                btn.ForeColor = theme.PrimaryButtonText;
                btn.FlatAppearance.MouseOverBackColor = theme.PrimaryButtonHover;
                btn.FlatAppearance.MouseDownBackColor = theme.PrimaryButtonPressed;
                btn.FlatAppearance.BorderColor = theme.PrimaryButtonNormal;
                // No border on primary buttons; BorderColor is still set to the fill so nothing
                // shows if the size is raised later.
                btn.FlatAppearance.BorderSize = 0;
            }
            else
            {
                btn.BackColor = theme.SecondaryButtonNormal;
                btn.ForeColor = theme.SecondaryButtonText;
                btn.FlatAppearance.MouseOverBackColor = theme.SecondaryButtonHover;
                btn.FlatAppearance.MouseDownBackColor = theme.SecondaryButtonPressed;
                btn.FlatAppearance.BorderColor = theme.SecondaryButtonBorder;
                // Secondary buttons get a one-pixel border so the grey face stays visible against
                // light backgrounds.
                btn.FlatAppearance.BorderSize = 1;
            }
        }

        /// <summary>Recursively apply button style + surface roles to all controls (buttons get isPrimary by Text = "Export").</summary>
        public static void ApplyThemeToControls(Control.ControlCollection controls, AmaxFormTheme theme)
        {
            if (theme == null || controls == null) return;
            // The if/else-if chain gives each control at most one role, in this order, but
            // recursion at the end of the loop runs for every control regardless of which branch
            // matched.
            foreach (Control c in controls)
            {
                if (c is Button btn)
                {
                    ApplyThemeToButton(btn, theme, IsPrimaryButton(btn));
                }
                else if (c is GroupBox gbx)
                {
                    // A new Paint handler is subscribed on every call, so running this method
                    // twice over the same tree attaches two handlers that both draw the frame.
                    gbx.BackColor = theme.SurfaceBackground;
                    gbx.ForeColor = theme.MainText;
                    // Flat GroupBox: draw a simple border (no native raised/sunken 3D frame)
                    gbx.Paint += delegate (object s, PaintEventArgs ev)
                    {
                        PaintFlatGroupBox((GroupBox)s, ev, theme);
                    };
                }
                else if (c is TabControl tc)
                {
                    tc.BackColor = theme.SurfaceBackground;
                    // DrawItem is only raised in an owner-draw mode, so this must be set for
                    // DrawTabHeader to paint the headers.
                    tc.DrawMode = TabDrawMode.OwnerDrawFixed;
                    tc.DrawItem += delegate (object s, DrawItemEventArgs ev) { DrawTabHeader((TabControl)s, ev, theme); };
                    foreach (TabPage page in tc.TabPages)
                        page.BackColor = theme.SurfaceBackground;
                }
                else if (c is TextBox tb && tb.ReadOnly)
                {
                    // Only the background changes; editable text boxes fall through every branch
                    // and keep their colors.
                    tb.BackColor = theme.DisabledBackground;
                }
                else if (c is Panel && c.BackColor == System.Drawing.Color.SkyBlue)
                {
                    // Matches any Panel subclass with a SkyBlue background, and TabPage derives
                    // from Panel; once recolored here, a later ApplyThemeToPanels call no longer
                    // sees SkyBlue and leaves it alone.
                    c.BackColor = theme.PanelBackground;
                }
                else if (c is Label lbl)
                {
                    // System.Drawing Color equality also compares known-color identity, so a label
                    // set to FromArgb(0,0,0) does not match Color.Black and keeps its color and
                    // font.
                    if (lbl.ForeColor == SystemColors.ControlText || lbl.ForeColor == System.Drawing.Color.Black)
                    {
                        lbl.ForeColor = theme.BodyText;
                        if (!string.IsNullOrEmpty(theme.FontFamily))
                            lbl.Font = new System.Drawing.Font(theme.FontFamily, lbl.Font.Size, lbl.Font.Style);
                    }
                }
                else if (c is DataGridView dgv)
                {
                    dgv.EnableHeadersVisualStyles = false;
                    dgv.ColumnHeadersDefaultCellStyle.BackColor = theme.TableHeaderBackground;
                    dgv.ColumnHeadersDefaultCellStyle.ForeColor = theme.TableHeaderText;
                    // The header font is a bold copy of the grid's own font family and size;
                    // EnableHeadersVisualStyles must be false or these header styles are ignored.
                    dgv.ColumnHeadersDefaultCellStyle.Font = new System.Drawing.Font(dgv.Font.FontFamily, dgv.Font.Size, System.Drawing.FontStyle.Bold);
                }
                // The recursion reaches GroupBox contents and TabPages through Controls, so nested
                // buttons and labels get styled too.
                if (c.Controls.Count > 0) ApplyThemeToControls(c.Controls, theme);
            }
        }

        /// <summary>Owner-draw TabControl headers: active tab = SurfaceBackground + primary blue top line; inactive = PanelBackground; text in MainText.</summary>
        private static void DrawTabHeader(TabControl tc, DrawItemEventArgs e, AmaxFormTheme theme)
        {
            // Selected tab: SurfaceBackground fill with a 2-pixel PrimaryBlue line near the top;
            // others: PanelBackground fill.
            bool selected = e.Index == tc.SelectedIndex;
            Rectangle rect = e.Bounds;
            using (var brush = new SolidBrush(selected ? theme.SurfaceBackground : theme.PanelBackground))
            {
                e.Graphics.FillRectangle(brush, rect);
            }
            if (selected)
            {
                using (var pen = new Pen(theme.PrimaryBlue, 2))
                {
                    // The line runs one pixel inside the left, top and right edges, e.g. bounds
                    // 0..80 give a line from x 1 to 79 at y 1.
                    e.Graphics.DrawLine(pen, rect.Left + 1, rect.Top + 1, rect.Right - 1, rect.Top + 1);
                }
            }
            string text = tc.TabPages[e.Index].Text;
            FontStyle style = selected ? FontStyle.Regular : FontStyle.Regular;
            // Falls back to the TabControl's own family when the theme has none; the font is built
            // per draw and disposed right after.
            using (var f = new Font(!string.IsNullOrEmpty(theme.FontFamily) ? theme.FontFamily : tc.Font.FontFamily.Name, tc.Font.Size, style))
            {
                // The caption is centered both ways in the tab bounds, so tab width comes from the
                // fixed draw mode, not from this text.
                TextRenderer.DrawText(e.Graphics, text, f, rect, theme.MainText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }

        /// <summary>
        /// 繪製 Flat (Form) 風格的 GroupBox 邊框與標題，避免系統預設的「畫框」造成厚重胖胖感。
        /// </summary>
        private static void PaintFlatGroupBox(GroupBox gbx, PaintEventArgs e, AmaxFormTheme theme)
        {
            // Clearing the whole surface removes the native frame before the flat one is drawn.
            e.Graphics.Clear(gbx.BackColor);
            // The border starts half a font height down so it passes through the caption's middle,
            // e.g. Font.Height 14 gives yTop 7 and a rectangle of height Height-8.
            var yTop = gbx.Font.Height / 2;
            using (var p = new Pen(theme.BorderColor, 1f))
            {
                e.Graphics.DrawRectangle(p, new Rectangle(0, yTop, gbx.Width - 1, gbx.Height - yTop - 1));
            }
            if (!string.IsNullOrEmpty(gbx.Text))
            {
                using (var f = new Font(gbx.Font, FontStyle.Bold))
                {
                    // The strip is the bold text width plus 6, e.g. text width 50 gives 56 pixels
                    // from x 8 to 64, covering the border behind the caption.
                    int x = TextRenderer.MeasureText(gbx.Text, f).Width + 6;
                    using (var bg = new SolidBrush(gbx.BackColor))
                    {
                        // The strip is filled in the box's back color and spans one font height
                        // from the top, hiding the border line behind the text.
                        e.Graphics.FillRectangle(bg, 8, 0, x, gbx.Font.Height);
                    }
                    // The text starts at x 10, two pixels inside the strip, and is drawn in bold
                    // MainText.
                    TextRenderer.DrawText(e.Graphics, gbx.Text, f, new Point(10, 0), theme.MainText);
                }
            }
        }

        /// <summary>Recursively apply surface roles: SkyBlue Panel → BackgroundLight. Other controls keep their background.</summary>
        public static void ApplyThemeToPanels(Control.ControlCollection controls, AmaxFormTheme theme)
        {
            if (theme == null || controls == null) return;
            foreach (Control c in controls)
            {
                // Unlike ApplyThemeToControls, SkyBlue panels get BackgroundLight here rather than
                // PanelBackground.
                if (c is Panel p && p.BackColor == System.Drawing.Color.SkyBlue)
                    p.BackColor = theme.BackgroundLight;
                // Recurses into every child, including panels just recolored, so nested SkyBlue
                // panels are also found.
                if (c.Controls.Count > 0) ApplyThemeToPanels(c.Controls, theme);
            }
        }
    }
}
