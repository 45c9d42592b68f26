using System.Windows.Forms;

namespace IxviVan
{
    /// <summary>
    /// Provides mouse cursor management functionality for Windows Forms applications.
    /// This class allows switching between normal arrow cursor and wait cursor (hourglass)
    /// with optional level-based stacking for nested operations.
    /// </summary>
    public class MouseCursor
    {
        /// <summary>
        /// Current mouse cursor level. Prevents premature cursor change when nested operations occur.
        /// </summary>
        int mouseLevel;

        /// <summary>
        /// Saved mouse cursor level for state restoration.
        /// </summary>
        int saved_mouseLevel;

        /// <summary>
        /// Reference to the current form object for cursor management.
        /// </summary>
        readonly Form form;

        /// <summary>
        /// Initializes a new instance of the MouseCursor class.
        /// </summary>
        /// <param name="form">The form object to control the mouse cursor on.</param>
        public MouseCursor(Form form)
        {
            this.form = form;
        }

        /// <summary>
        /// Sets the mouse cursor to the normal arrow cursor (Arrow).
        /// Considers hierarchical structure if MDI container, gets the active child form.
        /// </summary>
        /// <param name="force">Indicates whether to force the cursor to Arrow (ignores current level).</param>
        public void Arrow(bool force = false)
        {
            try
            {
                Form to_change = form;
                if (to_change is null)
                    return;
                // In an MDI container the pointer is set on the active child, so a later Arrow may
                // reach a different form than the Wait did.
                if (to_change.IsMdiContainer && to_change.ActiveMdiChild != null)
                    to_change = to_change.ActiveMdiChild;
                if (to_change is null)
                    return;
                // Counts nested busy requests: after three Wait calls, two non-forced Arrow calls
                // only lower the level to 1, and the third restores the pointer. A level already
                // at 0 or below also resets, so extra calls never drive it negative.
                if (force || mouseLevel <= 1)
                {
                    mouseLevel = 0;
                    to_change.Cursor = Cursors.Default;
                    to_change.UseWaitCursor = false;
                }
                else
                    mouseLevel--;
                // Pumps pending messages so the new pointer is drawn even when the caller goes on
                // to block the UI thread.
                Application.DoEvents();
            }
            catch { }
        }

        /// <summary>
        /// Sets the mouse cursor to a wait cursor (WaitCursor).
        /// Considers hierarchical structure if MDI container, gets the active child form.
        /// </summary>
        public void Wait()
        {
            try
            {
                Form to_change = form;
                if (to_change is null)
                    return;
                if (to_change.IsMdiContainer && to_change.ActiveMdiChild != null)
                    to_change = to_change.ActiveMdiChild;
                if (to_change is null)
                    return;
                // The level rises before the pointer is set, so a failure swallowed below still
                // leaves it counted.
                mouseLevel++;
                to_change.Cursor = Cursors.WaitCursor;
                to_change.UseWaitCursor = true;
                Application.DoEvents();
            }
            catch { }
        }

        /// <summary>
        /// Saves the current cursor state for subsequent restoration.
        /// Stores the mouse cursor level.
        /// </summary>
        public void MouseSave()
        {
            saved_mouseLevel = mouseLevel;
        }

        /// <summary>
        /// Restores a previously saved cursor state.
        /// Restores the mouse cursor level to the value saved by MouseSave.
        /// If the level is greater than zero, resets the cursor to wait, otherwise resets the cursor to normal.
        /// </summary>
        public void MouseRestore()
        {
            // A saved level above zero shows the wait pointer again; zero or less forces the arrow
            // whatever the current count.
            if (saved_mouseLevel > 0)
                Wait();
            else
                Arrow(true);
            // Wait() and Arrow(true) change the level as a side effect, so this assignment must
            // come last to leave the count exactly as saved; e.g. saved 3 gives level 3, not 4.
            mouseLevel = saved_mouseLevel;
        }

    } /* class MouseCursor */

} /* namespace IxviVan */
