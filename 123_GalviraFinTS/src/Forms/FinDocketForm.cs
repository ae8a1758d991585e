using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using Galvira.FinTS.Online;


namespace Galvira.FinTS.Forms
{
	//_____________________________________________________________________________________________

	/// <summary>
	///    <para>Implements the docket dialog for Online Banking.
	///    This dialog shows the user what requests are being processed, and what the
	///    fallback alternatives are. The user can cancel the process.</para>
	///    <para>Calls from other threads are marshalled to the UI thread through delegates,
	///    in order to stay thread-safe.</para>
	///	   <para>See <see cref="FinDocketState"/> for the states of this dialog.</para>
	/// </summary>
	[Serializable]
	public class FinDocketForm : Form, IFinDocket
	{
		//_________________________________________________________________________________________
		//
		// Instance variables.

		private FinDocketState		m_nState;
		private FinDocketIcon		m_nAppendScriptIcon;
		private string				m_sAppendScriptText;
		private string				m_sTraceText;
		[NonSerialized]
		private readonly object		m_aInvokeLock = new object();

		private TabControl			m_aTabControl;
		private TabPage				m_aDocketTabPage;
		private ListView			m_aDocketListView;
		private TabPage				m_aTraceTabPage;
		private TextBox				m_aTraceTextBox;
		private Button				m_aFinishButton;
		private Button				m_aCancelButton;


		//_________________________________________________________________________________________
		//
		// Constructors and destructors.


		/// <summary>
		///    Constructor.
		/// </summary>
		public FinDocketForm() : this("HBCI/FinTS Online-Banking")
		{
		}


		/// <summary>
		///    Constructor.
		/// </summary>
		public FinDocketForm(string sCaption)
		{
			_InitializeComponent(sCaption);
			// Reading Handle forces the window handle to be created now, so InvokeRequired answers
			// correctly for calls from worker threads even before the form is first shown.
			IntPtr	l_hHandle = base.Handle;
		}


		private void _InitializeComponent(string sCaption)
		{
			ImageList	aIcons = new ImageList();
			aIcons.ColorDepth = ColorDepth.Depth32Bit;
			aIcons.ImageSize = new Size(16,16);
			aIcons.Images.Add(_LoadIcon("Success.ico"));
			aIcons.Images.Add(_LoadIcon("Info.ico"));
			aIcons.Images.Add(_LoadIcon("Warning.ico"));
			aIcons.Images.Add(_LoadIcon("Critical.ico"));

			m_aTabControl = new TabControl();
			m_aDocketTabPage = new TabPage();
			m_aDocketListView = new ListView();
			m_aTraceTabPage = new TabPage();
			m_aTraceTextBox = new TextBox();
			m_aFinishButton = new Button();
			m_aCancelButton = new Button();
			m_aTabControl.SuspendLayout();
			m_aDocketTabPage.SuspendLayout();
			m_aTraceTabPage.SuspendLayout();
			SuspendLayout();

			Font = FinUI.FormFont;
			ForeColor = FinUI.FormTextColor;
			BackColor = FinUI.CommandPanelColor;
			FormBorderStyle = FormBorderStyle.Sizable;
			ControlBox = false;
			ShowInTaskbar = false;
			Text = sCaption;
			SizeGripStyle = SizeGripStyle.Hide;
			ClientSize = new Size(440,328);
			MinimumSize = new Size(240,100);
			AcceptButton = m_aFinishButton;
			CancelButton = m_aCancelButton;
			StartPosition = FormStartPosition.CenterParent;

			m_aFinishButton.DialogResult = DialogResult.None;
			m_aCancelButton.DialogResult = DialogResult.None;

			m_aTabControl.Bounds = new Rectangle(8,8,424,280);
			m_aTabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

			m_aDocketTabPage.Text = "Ablauf";
			m_aDocketTabPage.BackColor = FinUI.FormFillColor;
			m_aDocketTabPage.Bounds = new Rectangle(4,22,416,254);

			m_aTraceTabPage.Text = "Trace";
			m_aTraceTabPage.BackColor = FinUI.FormFillColor;
			m_aTraceTabPage.Bounds = new Rectangle(4,22,416,254);

			m_aDocketListView.Font = FinUI.FormFont;
			m_aDocketListView.HeaderStyle = ColumnHeaderStyle.None;
			m_aDocketListView.View = View.Details;
			m_aDocketListView.SmallImageList = aIcons;
			m_aDocketListView.Bounds = new Rectangle(0,0,416,254);
			m_aDocketListView.Dock = DockStyle.Fill;
			m_aDocketListView.Columns.Add("",380,HorizontalAlignment.Left);

			m_aTraceTextBox.Font = FinUI.FormFont;
			m_aTraceTextBox.Multiline = true;
			m_aTraceTextBox.ScrollBars = ScrollBars.Vertical;
			m_aTraceTextBox.ReadOnly = true;
			m_aTraceTextBox.Bounds = new Rectangle(0,0,416,254);
			m_aTraceTextBox.Dock = DockStyle.Fill;

			m_aFinishButton.Font = FinUI.FormFont;
			m_aFinishButton.FlatStyle = FlatStyle.System;
			m_aFinishButton.Text = "Schließen";
			m_aFinishButton.Bounds = new Rectangle(248,296,88,24);
			m_aFinishButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

			m_aCancelButton.Font = FinUI.FormFont;
			m_aCancelButton.FlatStyle = FlatStyle.System;
			m_aCancelButton.Text = "Abbrechen";
			m_aCancelButton.Bounds = new Rectangle(344,296,88,24);
			m_aCancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

			m_aTabControl.Parent = this;
			m_aDocketTabPage.Parent = m_aTabControl;
			m_aTraceTabPage.Parent = m_aTabControl;
			m_aDocketListView.Parent = m_aDocketTabPage;
			m_aTraceTextBox.Parent = m_aTraceTabPage;
			m_aFinishButton.Parent = this;
			m_aCancelButton.Parent = this;
			m_aTabControl.ResumeLayout(false);
			m_aDocketTabPage.ResumeLayout(false);
			m_aTraceTabPage.ResumeLayout(false);
			ResumeLayout(false);

			m_aFinishButton.Click += new EventHandler(FinishButton_Click);
			m_aCancelButton.Click += new EventHandler(CancelButton_Click);
		}


		//_________________________________________________________________________________________
		//
		// Get methods.


		/// <summary>
		///     Get the state of this docket form's state machine.
		/// </summary>
		public FinDocketState State
		{
			get { return m_nState; }
		}


		//_________________________________________________________________________________________
		//
		// IFinDocket methods.


		/// <summary>
		///    Sets the heading, clears the event log, makes the Docket tab the
		///    active tab, and switches it to <see cref="FinDocketState.Ready"/> state.
		/// </summary>
		public void InitDocket(string sHeading)
		{
			if (m_nState == FinDocketState.Closed)
				throw new ObjectDisposedException("FinDocketForm");

			// InitDocket may run again only from the initial state or Ready; a visible docket must
			// be hidden first, or its log would vanish while in use.
			if (m_nState != FinDocketState.None  &&  m_nState != FinDocketState.Ready)
				throw new InvalidOperationException();

			// Clearing both the list and the trace means every InitDocket starts a fresh log;
			// HideDocket keeps them instead.
			m_aDocketListView.Items.Clear();
			m_aTraceTextBox.Text = null;
			m_aTabControl.SelectedIndex = 0;
			Text = sHeading;
			_SwitchToState(FinDocketState.Ready);
		}


		/// <summary>
		///    Displays the Docket form and sets it to work in <see cref="FinDocketState.Running"/>
		///    state. Calling this method makes sense only in <see cref="FinDocketState.Ready"/>
		///    state.
		/// </summary>
		public void ShowDocket(IWin32Window aParentWindow)
		{
			if (m_nState == FinDocketState.Closed)
				throw new ObjectDisposedException("FinDocketForm");

			if (m_nState != FinDocketState.Ready)
				throw new InvalidOperationException();

			// The state changes before Show, so Append calls that arrive while the form is opening
			// already find a Visible state.
			_SwitchToState(FinDocketState.Running);

			if (aParentWindow != null)
				Show(aParentWindow);
			else
				Show();

			// Touching Handle again after Show keeps the handle in place for later marshalled
			// calls.
			IntPtr	l_hHandle = base.Handle;
		}


		/// <summary>
		///    Hides the Docket form and sets it to <see cref="FinDocketState.Ready"/> state.
		///    It may later be displayed again (<see cref="ShowDocket"/>), without having to call
		///    <see cref="InitDocket"/> again and thus losing all logged events.
		/// </summary>
		public void HideDocket()
		{
			if (m_nState == FinDocketState.Closed)
				throw new ObjectDisposedException("FinDocketForm");

			// Only visible states (Running, Cancelled, Finished) may be hidden; hiding from Ready
			// or None throws.
			if ((m_nState & FinDocketState.Visible) == 0)
				throw new InvalidOperationException();

			_Hide();
		}


		/// <summary>
		///    Must be called in <see cref="FinDocketState.Running"/> or
		///    <see cref="FinDocketState.Cancelled"/> state, and switches it to
		///    <see cref="FinDocketState.Finished"/> state.  The caller may then close the dialog via
		///    <see cref="Dispose"/>.
		/// </summary>
		public void Finish()
		{
			if (m_nState == FinDocketState.Closed)
				throw new ObjectDisposedException("FinDocketForm");

			// Finish is allowed from Running or Cancelled, so a cancelled run still ends in
			// Finished and enables the close button.
			if ((m_nState & (FinDocketState.Running | FinDocketState.Cancelled)) == 0)
				throw new InvalidOperationException();

			// The hint is appended before the state switch, so it appears while the list is still
			// in its running layout.
			_Append(FinDocketIcon.Info, "Klicken Sie jetzt auf [Schließen]");
			_SwitchToState(FinDocketState.Finished);
		}


		/// <summary>
		///    Cancels the process. Immediately switches to <see cref="FinDocketState.Cancelled"/>
		///    state and displays a message. It only makes sense to call this method in
		///    <see cref="FinDocketState.Running"/> state. It is also OK to call this method from
		///    another thread. In that case, no assurances can be given about the current value of
		///    <see cref="State"/> until the main thread has handled the
		///    <see cref="Control.Invoke(Delegate)"/> call.
		/// </summary>
		public void Cancel()
		{
			if (m_nState == FinDocketState.Closed)
				throw new ObjectDisposedException("FinDocketForm");

			// The state is checked on the calling thread before marshalling, so a cross-thread
			// Cancel can pass this check while the UI thread changes state just before it runs;
			// Delegate_Cancel checks it again on the UI thread.
			if (m_nState != FinDocketState.Running)
				throw new InvalidOperationException();

			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(Delegate_Cancel));
			}
			else
			{
				_Cancel();
			}
		}


		/// <summary>
		///    Adds a new line with the specified icon to the log. This method should only be
		///    called in <see cref="FinDocketState.Running"/> or
		///    <see cref="FinDocketState.Cancelled"/> state. It is OK to call this method from
		///    another thread.
		/// </summary>
		public void Append(FinDocketIcon nIcon, string sText)
		{
			if (m_nState == FinDocketState.Closed)
				throw new ObjectDisposedException("FinDocketForm");

			if ((m_nState & FinDocketState.Visible) == 0)
				throw new InvalidOperationException();

			if (this.InvokeRequired)
			{
				// The icon and text go through fields because Delegate_Append takes no arguments;
				// Invoke blocks until the UI thread has read them, and the lock keeps other worker
				// threads from overwriting them meanwhile.
				lock (m_aInvokeLock)
				{
					m_nAppendScriptIcon = nIcon;
					m_sAppendScriptText = sText;
					this.Invoke(new MethodInvoker(Delegate_Append));
				}
			}
			else
			{
				_Append(nIcon, sText);
			}
		}


		/// <summary>
		///    Appends the specified text to the text box on the trace page.
		/// </summary>
		public void TraceAppend(string sText)
		{
			if (m_nState == FinDocketState.Closed)
				throw new ObjectDisposedException("FinDocketForm");

			// TraceAppend has no state check beyond Closed, so tracing works in Ready and None
			// too, unlike Append.
			if (this.InvokeRequired)
			{
				lock (m_aInvokeLock)
				{
					m_sTraceText = sText;
					this.Invoke(new MethodInvoker(Delegate_Trace));
				}
			}
			else
			{
				_Trace(sText);
			}
		}


		/// <summary>
		///    Appends the specified line to the text box on the trace page. The line is
		///    automatically terminated with CR+LF.
		/// </summary>
		public void TraceAppendLine(string sText)
		{
			if (m_nState == FinDocketState.Closed)
				throw new ObjectDisposedException("FinDocketForm");

			// The line break is added before marshalling, so both paths write the same text.
			sText += Environment.NewLine;
			if (this.InvokeRequired)
			{
				lock (m_aInvokeLock)
				{
					m_sTraceText = sText;
					this.Invoke(new MethodInvoker(Delegate_Trace));
				}
			}
			else
			{
				_Trace(sText);
			}
		}


		//_________________________________________________________________________________________
		//
		// UI methods.


		private void FinishButton_Click(object aSender, EventArgs aEventArgs)
		{
			// Closing only hides the form and returns it to Ready; it stays reusable until
			// disposed.
			_Hide();
		}

		private void CancelButton_Click(object aSender, EventArgs aEventArgs)
		{
			_Cancel();
		}


		private void Delegate_Cancel()
		{
			if (m_nState == FinDocketState.Running)
				_Cancel();
		}

		private void Delegate_Append()
		{
			_Append(m_nAppendScriptIcon, m_sAppendScriptText);
		}

		private void Delegate_Trace()
		{
			_Trace(m_sTraceText);
		}


		private void _Hide()
		{
			_SwitchToState(FinDocketState.Ready);
			Hide();
		}

		private void _Cancel()
		{
			// The state switches first, which disables the cancel button before the message is
			// added, so a second click cannot cancel twice.
			_SwitchToState(FinDocketState.Cancelled);
			_Append(FinDocketIcon.Info, "Vorgang wird abgebrochen. Bitte warten...");
		}

		private void _Append(FinDocketIcon nIcon, string sText)
		{
			// The icon index relies on the FinDocketIcon values matching the order of images added
			// to the list: Success, Info, Warning, Critical.
			ListViewItem	aListViewItem = new ListViewItem(sText,(int)nIcon);
			m_aDocketListView.Items.Add(aListViewItem);
			// A width of -1 makes the column fit its widest item, so long lines are not cut off.
			m_aDocketListView.Columns[0].Width = -1;
			m_aDocketListView.EnsureVisible(m_aDocketListView.Items.Count-1);
		}

		private void _Trace(string sText)
		{
			m_aTraceTextBox.AppendText(sText);
			// Putting the caret past the end scrolls the trace box to the newest text.
			m_aTraceTextBox.SelectionStart = Int32.MaxValue;
		}


		private void _SwitchToState(FinDocketState nNewState)
		{
			// Switching to the current state does nothing, so it neither re-activates the window
			// nor moves the focus.
			if (nNewState != m_nState)
			{
				switch (nNewState)
				{
				case FinDocketState.Ready:
					m_aFinishButton.Enabled = false;
					m_aCancelButton.Enabled = true;
					break;
				case FinDocketState.Running:
					m_aFinishButton.Enabled = false;
					m_aCancelButton.Enabled = true;
					m_aDocketListView.Select();
					break;
				case FinDocketState.Cancelled:
					m_aFinishButton.Enabled = false;
					m_aCancelButton.Enabled = false;
					break;
				case FinDocketState.Finished:
					m_aFinishButton.Enabled = true;
					m_aCancelButton.Enabled = false;
					m_aFinishButton.Select();
					break;
				case FinDocketState.Closed:
					m_aFinishButton.Enabled = false;
					m_aCancelButton.Enabled = false;
					break;
				}

				m_nState = nNewState;
				// Activate brings the docket to the front on every real state change.
				Activate();
			}
		}


		private static Icon _LoadIcon(string sName)
		{
			Assembly	aFinDocketAssembly = Assembly.GetExecutingAssembly();
			string		sResourceName = "Galvira.FinTS.Forms." + sName;
			System.IO.Stream aResStream = aFinDocketAssembly.GetManifestResourceStream(sResourceName);
			// This throws if the resource is missing, because the stream is then null; the icon
			// names must match embedded resources under the Galvira.FinTS.Forms namespace.
			return new Icon(aResStream,16,16);
		}
	}
}
