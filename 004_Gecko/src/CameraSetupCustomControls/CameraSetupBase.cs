/*
 * Keeps a flow layout panel's child controls in ascending order of their integer Tag values.
 * AddUnique adds a control only once and then re-sorts the panel. Remove detaches a control only
 * if the panel holds it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
namespace Gecko.CameraSetupCustomControls
{
    public partial class CameraSetupBase
    {
    }
    internal class SortableFlowPanel : FlowLayoutPanel
    {
        public void Remove(Control control)
        {
            if (control == null)
                return;
            if (!Controls.Contains(control))
                return;
            Controls.Remove(control);
        }
        public void AddUnique(Control control)
        {
            if (control == null)
                return;
            if (Controls.Contains(control))
                return;
            Controls.Add(control);
            SortControls();
        }
        /// <summary>
        /// Sorts the panel's children in place. The outer loop repeats full passes until a pass
        /// moves nothing. Every Tag compared must be a boxed int, or the cast throws.
        /// </summary>
        public void SortControls()
        {
            var madeChange = true;
            while (madeChange)
            {
                madeChange = false;
                for (var i = 0; i < Controls.Count - 1; i++)
                {
                    // Pairs where either control has no Tag are left as they are.
                    if (Controls[i].Tag == null || Controls[i + 1].Tag == null)
                        continue;
                    if ((int)Controls[i].Tag <= (int)Controls[i + 1].Tag)
                        continue;
                    // Moving the later control to index i swaps the pair. For example, Tags 3,1,2
                    // become 1,3,2 and then 1,2,3, and a further pass with no change ends the
                    // loop.
                    Controls.SetChildIndex(Controls[i + 1], i);
                    madeChange = true;
                }
            }
        }
    }
}
