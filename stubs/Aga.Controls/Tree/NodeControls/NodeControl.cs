// Stand-in for Aga.Controls.Tree.NodeControls: the parts drawn in each row of a TreeViewAdv (a
// text bound to a property of the node, a check box).
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Aga.Controls.Tree.NodeControls
{
    public abstract class NodeControl
    {
        /// <summary>Index of the TreeViewAdv column the control is drawn in.</summary>
        public int Column { get; set; }

        public TreeViewAdv Parent { get; internal set; }

        public abstract Size MeasureSize(TreeNodeAdv node);

        public abstract void Draw(TreeNodeAdv node, Graphics graphics, Rectangle bounds);

        /// <summary>A mouse click inside the control's bounds in a row.</summary>
        public virtual void MouseClick(TreeNodeAdv node)
        {
        }
    }

    public abstract class BindableControl : NodeControl
    {
        /// <summary>Name of the property of the model node whose value is shown.</summary>
        public string DataPropertyName { get; set; }

        private PropertyInfo GetProperty(TreeNodeAdv node)
        {
            if (node.Tag == null || string.IsNullOrEmpty(DataPropertyName))
                return null;
            return node.Tag.GetType().GetProperty(DataPropertyName);
        }

        public virtual object GetValue(TreeNodeAdv node)
        {
            PropertyInfo property = GetProperty(node);
            return property == null ? null : property.GetValue(node.Tag, null);
        }

        public virtual void SetValue(TreeNodeAdv node, object value)
        {
            PropertyInfo property = GetProperty(node);
            if (property == null)
                throw new ArgumentException(string.Format("'{0}' has no property '{1}'", node.Tag, DataPropertyName));
            property.SetValue(node.Tag, value, null);
        }
    }

    public class NodeTextBox : BindableControl
    {
        private string GetText(TreeNodeAdv node)
        {
            object value = GetValue(node);
            return value == null ? string.Empty : value.ToString();
        }

        public override Size MeasureSize(TreeNodeAdv node)
        {
            Font font = Parent != null ? Parent.Font : Control.DefaultFont;
            Size size = TextRenderer.MeasureText(GetText(node), font);
            return new Size(size.Width, Math.Max(size.Height, 16));
        }

        public override void Draw(TreeNodeAdv node, Graphics graphics, Rectangle bounds)
        {
            Font font = Parent != null ? Parent.Font : Control.DefaultFont;
            Color color = Parent != null && Parent.SelectedNode == node && Parent.Focused ? SystemColors.HighlightText : SystemColors.ControlText;
            TextRenderer.DrawText(graphics, GetText(node), font, bounds, color,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
        }
    }

    public class NodeCheckBox : BindableControl
    {
        public event EventHandler<TreePathEventArgs> CheckStateChanged;

        public NodeCheckBox() : this(string.Empty)
        {
        }

        public NodeCheckBox(string propertyName)
        {
            DataPropertyName = propertyName;
        }

        /// <summary>When false a click only switches between checked and unchecked.</summary>
        public bool ThreeState { get; set; }

        public override Size MeasureSize(TreeNodeAdv node)
        {
            return new Size(13, 13);
        }

        protected CheckState GetCheckState(TreeNodeAdv node)
        {
            object value = GetValue(node);
            if (value is CheckState)
                return (CheckState)value;
            if (value is bool)
                return (bool)value ? CheckState.Checked : CheckState.Unchecked;
            return CheckState.Unchecked;
        }

        /// <summary>
        /// Aga.Controls writes nothing when the bound property is neither bool nor CheckState, but
        /// this stub still passes the CheckState to SetValue for any other property type.
        /// </summary>
        protected void SetCheckState(TreeNodeAdv node, CheckState state)
        {
            PropertyInfo property = node.Tag == null ? null : node.Tag.GetType().GetProperty(DataPropertyName);
            if (property != null && property.PropertyType == typeof(bool))
                SetValue(node, state != CheckState.Unchecked);
            else
                SetValue(node, state);
        }

        public override void Draw(TreeNodeAdv node, Graphics graphics, Rectangle bounds)
        {
            Size size = MeasureSize(node);
            if (size.Width <= 0 || size.Height <= 0)
                return;
            var box = new Rectangle(bounds.X, bounds.Y + (bounds.Height - size.Height) / 2, size.Width, size.Height);
            CheckState state = GetCheckState(node);
            ButtonState buttonState = ButtonState.Flat;
            if (state == CheckState.Checked)
                buttonState |= ButtonState.Checked;
            else if (state == CheckState.Indeterminate)
                buttonState |= ButtonState.Checked | ButtonState.Inactive;
            ControlPaint.DrawCheckBox(graphics, box, buttonState);
        }

        public override void MouseClick(TreeNodeAdv node)
        {
            Size size = MeasureSize(node);
            if (size.Width <= 0 || size.Height <= 0)
                return;
            CheckState state = GetCheckState(node);
            CheckState next;
            if (state == CheckState.Unchecked)
                next = CheckState.Checked;
            else if (state == CheckState.Checked && ThreeState)
                next = CheckState.Indeterminate;
            else
                next = CheckState.Unchecked;
            SetCheckState(node, next);
            OnCheckStateChanged(node);
        }

        protected void OnCheckStateChanged(TreeNodeAdv node)
        {
            if (CheckStateChanged != null)
                CheckStateChanged(this, new TreePathEventArgs(Parent.GetPath(node)));
        }
    }
}
