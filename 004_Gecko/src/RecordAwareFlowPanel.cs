using System.Linq;
using System.Windows.Forms;

namespace Gecko
{
    /// <summary>
    /// The camera-controls panel: children are ordered by the int sort priority in their Tag (no int
    /// Tag counts as 0, so the camera label stays on top) and can be found or removed by Name.
    /// </summary>
    public class RecordAwareFlowPanel : FlowLayoutPanel
    {
        public void SortControls()
        {
            // OrderBy is stable, so controls of equal priority keep their order.
            Control[] sorted = Controls.Cast<Control>().OrderBy(c => c.Tag is int ? (int)c.Tag : 0).ToArray();
            SuspendLayout();
            for (int i = 0; i < sorted.Length; i++)
                Controls.SetChildIndex(sorted[i], i);
            ResumeLayout();
        }

        // A control added later (e.g. after the settings dialog) goes to its place at once.
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            SortControls();
        }

        public bool ControlExists(string name)
        {
            return Controls.ContainsKey(name);
        }

        public void RemoveControl(string name)
        {
            Control c = Controls[name];
            if (c != null)
                Controls.Remove(c);
        }
    }
}
