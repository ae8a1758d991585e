/*
 * Drives a FormStatus window with a status label and a progress bar, and creates the form only
 * when needed. Every setter and IncProgress calls CreateForm first. CreateForm builds a new form
 * when none exists or the old one was disposed, and it reapplies the remembered owner. ShutDown or
 * the finalizer closes and disposes the form, and a later call creates a fresh one.
 */
namespace DokumentZuordnung
{
    class Status
    {
        private FormStatus x;
        private System.Windows.Forms.IWin32Window mOwner;

        private void CreateForm()
        {
            if (x == null || x.IsDisposed)
            {
                x = new FormStatus();
                // Setting the owner re-enters CreateForm through the setter, but x is already
                // assigned by then, so no loop results.
                this.Owner = mOwner;
            }
        }

        public System.Windows.Forms.IWin32Window Owner
        {
            set
            {
                try
                {
                    CreateForm();
                    // Hidden first so Show can display it again under the new owner. If that
                    // throws, the form is shown without an owner and mOwner is cleared, so a
                    // recreated form does not retry it.
                    x.Hide();
                    x.Show(value);
                    mOwner = value;
                }
                catch
                {
                    x.Show();
                    mOwner = null;
                }
            }
        }

        public int MaxProgress
        {
            set
            {
                CreateForm();
                // Zero or less hides the bar instead of setting a maximum.
                if (value > 0)
                {
                    x.pb1.Value = 0;
                    x.pb1.Maximum = value;
                    x.pb1.Visible = true;
                }
                else
                {
                    x.pb1.Visible = false;
                }
            }
        }

        public string StatusText
        {
            set
            {
                CreateForm();
                x.lblStatus.Text = value;
                x.Refresh();
                x.BringToFront();
            }
        }

        public void IncProgress()
        {
            CreateForm();
            // ProgressBar rejects a Value above Maximum, so calling this more times than the count
            // set in MaxProgress throws.
            x.pb1.Value = x.pb1.Value + 1;
        }

        private void Class_Terminate_Renamed()
        {
            try
            {
                if ((x != null))
                {
                    try
                    {
                        x.Close();
                    }
                    catch { }
                    try
                    {
                        x.Dispose();
                    }
                    catch { }
                    // Cleared so the next setter call builds a new form instead of touching the
                    // disposed one.
                    x = null;
                }
            }
            catch { }
        }

        ~Status()
        {
            Class_Terminate_Renamed();
        }
        internal void ShutDown()
        {
            Class_Terminate_Renamed();
        }
    }
}
