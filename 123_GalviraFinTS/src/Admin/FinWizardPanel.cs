/*
 * Provides the base for wizard pages. Each panel starts hidden at a fixed 468 by 312 size in the
 * form colours, with a heading label and a content label. It is meant to be parented to a
 * FinWizardForm. The form can call the virtual hooks for entering, activating, deactivating and
 * advancing, which do nothing here except that OnPanelNext returns true. It can also read the
 * PanelFinish flag that a subclass sets.
 */
using System.Drawing;
using System.Windows.Forms;

using Galvira.FinTS.Forms;

namespace Galvira.FinTS.Admin
{
    /// <summary>
    /// Base class of all panels shown in a wizard form.
    /// </summary>
    public abstract class FinWizardPanel : Panel
    {
        private Label m_aHeadingLabel;
        private Label m_aContentLabel;
        private bool m_fFinish;


        #region Constructors

        /// <summary>
        /// Both labels are 436 wide inside 16-pixel margins. The heading takes the 24 pixels at the
        /// top and the content label starts right below it at y 40, leaving room for two lines.
        /// Setting each label's Parent adds it to this panel's controls.
        /// </summary>
        public FinWizardPanel(string sHeading, string sContent)
        {
            this.Visible = false;
            this.ForeColor = FinUI.FormTextColor;
            this.BackColor = FinUI.FormFillColor;
            this.Bounds = new Rectangle(0, 0, 468, 312);

            m_aHeadingLabel = new Label();
            m_aContentLabel = new Label();

            m_aHeadingLabel.Font = FinUI.HeadingTextFont;
            m_aHeadingLabel.ForeColor = FinUI.HeadingTextColor;
            m_aHeadingLabel.Bounds = new Rectangle(16, 16, 436, 24);
            m_aHeadingLabel.Text = sHeading;

            m_aContentLabel.Font = FinUI.FormFont;
            m_aContentLabel.ForeColor = FinUI.BodyTextColor;
            m_aContentLabel.Bounds = new Rectangle(16, 40, 436, 32);
            m_aContentLabel.Text = sContent;

            m_aHeadingLabel.Parent = this;
            m_aContentLabel.Parent = this;
        }

        #endregion


        #region Properties

        /// <summary>
        /// Null whenever the panel's parent is not a FinWizardForm, for example before the panel
        /// has been added to one.
        /// </summary>
        internal FinWizardForm WizardForm
        {
            get { return this.Parent as FinWizardForm; }
        }

        /// <summary>
        /// Plain flag with no logic of its own; the base class only stores it and never reads it.
        /// </summary>
        internal bool PanelFinish
        {
            get { return m_fFinish; }
            set { m_fFinish = value; }
        }

        #endregion


        #region Panel Events

        internal virtual void OnPanelEnter(FinWizardForm aWiz)
        {
        }

        internal virtual void OnPanelActivate(FinWizardForm aWiz)
        {
        }

        internal virtual void OnPanelDeactivate(FinWizardForm aWiz)
        {
        }

        /// <summary>
        /// Base behaviour returns true without any check. Subclasses that need to validate a page
        /// override it to decide the result.
        /// </summary>
        internal virtual bool OnPanelNext(FinWizardForm aWiz)
        {
            return true;
        }

        #endregion
    }
}
