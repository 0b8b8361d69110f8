// Stand-in for Advantech.IOUserCtl.PlatformInfoDescription of the outside user-control library: the
// lower half of a platform's information page - the list of modules the platform supports and a
// list describing the sub-devices found on it.
using System.Windows.Forms;

namespace Advantech.IOUserCtl
{
    public class PlatformInfoDescription : UserControl
    {
        private readonly GroupBox m_gbxSupport = new GroupBox();
        private readonly GroupBox m_gbxDescription = new GroupBox();
        private readonly ListView m_lvSupport = new ListView();
        private readonly ListView m_lvDescription = new ListView();

        public PlatformInfoDescription()
        {
            m_gbxSupport.Text = "Supported Modules";
            m_gbxDescription.Text = "Description";
            foreach (ListView lv in new[] { m_lvSupport, m_lvDescription })
            {
                lv.View = View.Details;
                lv.FullRowSelect = true;
                lv.GridLines = true;
                lv.Dock = DockStyle.Fill;
            }
            m_lvSupport.Columns.Add("Module", 120);
            m_lvSupport.Columns.Add("Description", 300);
            m_gbxSupport.Controls.Add(m_lvSupport);
            m_gbxDescription.Controls.Add(m_lvDescription);

            SplitContainer split = new SplitContainer();
            split.Dock = DockStyle.Fill;
            split.Orientation = Orientation.Horizontal;
            m_gbxSupport.Dock = DockStyle.Fill;
            m_gbxDescription.Dock = DockStyle.Fill;
            split.Panel1.Controls.Add(m_gbxDescription);
            split.Panel2.Controls.Add(m_gbxSupport);
            Controls.Add(split);
        }

        /// <summary>Lists the supported modules: each item is a module name with its description.</summary>
        public void SetSupportModuleListView(ListViewItem[] items)
        {
            m_lvSupport.BeginUpdate();
            m_lvSupport.Items.Clear();
            m_lvSupport.Items.AddRange(items);
            m_lvSupport.EndUpdate();
        }

        /// <summary>Sets the columns of the description list.</summary>
        public void SetColumnsOfDescriptionListView(string[] columnNames)
        {
            m_lvDescription.BeginUpdate();
            m_lvDescription.Items.Clear();
            m_lvDescription.Columns.Clear();
            foreach (string name in columnNames)
                m_lvDescription.Columns.Add(name, 150);
            m_lvDescription.EndUpdate();
        }

        public void SetDescriptionListView(ListViewItem[] items)
        {
            m_lvDescription.BeginUpdate();
            m_lvDescription.Items.Clear();
            m_lvDescription.Items.AddRange(items);
            m_lvDescription.EndUpdate();
        }
    }
}
