using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Galvira.FinTS.Forms {
	/// <summary>
	/// Provides access to user interface API resources.
	/// </summary>
	public sealed class FinUI {

		public static Color FormFillColor = Color.White;
		public static Color FormTextColor = Color.FromArgb(32, 32, 32);
		public static Color HeadingTextColor = Color.FromArgb(0, 0, 0);
		public static Color SubHeadingTextColor = Color.FromArgb(32, 32, 32);
		public static Color MainInstructionColor = Color.FromArgb(0, 51, 153);
		public static Color BodyTextColor = Color.FromArgb(64, 64, 64);
		public static Color ControlForeColor = Color.FromArgb(0, 0, 0);
		public static Color LabelColor = Color.FromArgb(32, 32, 32);
		public static Color CommandPanelColor = Color.FromArgb(240, 240, 240);

		static Font g_aFormFont;
		static Font g_aFormBoldFont;
		static Font g_aHeadingFont;
		static Font g_aSubHeadingFont;
		static Font g_aMainInstructionFont;
		static Image g_aCredentialImage;
		static Image g_aCommandLinkBulletImage;
		static Image g_aCommandLinkCheckImage;

		/// <summary>
		/// Gets or sets the font that should be used in API dialogs.
		/// </summary>
		public static Font FormFont {
			// The font is created on first use, preferring Segoe UI when it is installed and
			// otherwise using Tahoma.
			get {
				if (g_aFormFont == null) {
					string sFamily = "Tahoma";
					foreach (FontFamily aFamily in FontFamily.Families) {
						if (aFamily.Name == "Segoe UI") {
							sFamily = aFamily.Name;
							break;
						}
					}
					g_aFormFont = new Font(sFamily, 8.0f);
				}
				return g_aFormFont;
			}
			set {
				g_aFormFont = (Font)value;
			}
		}

		/// <summary>
		/// Gets or sets the bold font that should be used in API dialogs.
		/// </summary>
		public static Font FormBoldFont {
			get {
				if (g_aFormBoldFont == null) {
					// Derived from FormFont, so setting FormFont after the first read does not
					// change an already cached bold font.
					g_aFormBoldFont = new Font(FormFont, FontStyle.Bold);
				}
				return g_aFormBoldFont;
			}
			set {
				g_aFormBoldFont = (Font)value;
			}
		}
		
		/// <summary>
		/// Gets or sets the font that should be used for headings.  The default heading font
		/// is 12-point bold Tahoma on Windows XP, or 12-point bold Segoe UI on Windows Vista or higher.
		/// </summary>
		public static Font HeadingTextFont {
			get {
				if (g_aHeadingFont == null) {
					// Only the family name of FormFont is reused; the size is fixed at 12 points.
					g_aHeadingFont = new Font(FormFont.Name, 12, FontStyle.Bold);
				}
				return g_aHeadingFont;
			}
			set {
				g_aHeadingFont = (Font)value;
			}
		}

		/// <summary>
		/// Gets or sets the font that should be used for secondary headings.
		/// </summary>
		public static Font SubHeadingTextFont {
			get {
				if (g_aSubHeadingFont == null) {
					g_aSubHeadingFont = new Font(FormFont.Name, 10, FontStyle.Bold);
				}
				return g_aSubHeadingFont;
			}
			set {
				g_aSubHeadingFont = (Font)value;
			}
		}
		
		/// <summary>
		/// Gets or sets the font that should be used for the main instructional text. The default is to use
		/// the heading font if the instruction font has not been set.
		/// </summary>
		public static Font MainInstructionFont {
			get {
				if (g_aMainInstructionFont == null) {
					// Nothing is cached here, so later changes to HeadingTextFont show through
					// until an instruction font is set.
					return HeadingTextFont;
				}
				return g_aMainInstructionFont;
			}
			set {
				g_aMainInstructionFont = (Font)value;
			}
		}
		
		/// <summary>
		/// Gets or sets the banking default credential icon.
		/// </summary>
		public static Image CredentialImage {
			get {
				if (g_aCredentialImage == null) {
					g_aCredentialImage = LoadImage("FinLock.png");
				}
				return g_aCredentialImage;
			}
			set {
				g_aCredentialImage = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the FinAPI bullet marker image used for command links.
		/// </summary>
		public static Image CommandLinkBullet {
			get {
				if (g_aCommandLinkBulletImage == null) {
					g_aCommandLinkBulletImage = LoadImage("Bullet.png");
				}
				return g_aCommandLinkBulletImage;
			}
			set {
				g_aCommandLinkBulletImage = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the check mark used inside command link marker.
		/// </summary>
		public static Image CommandLinkCheck {
			get {
				if (g_aCommandLinkCheckImage == null) {
					g_aCommandLinkCheckImage = LoadImage("Check.png");
				}
				return g_aCommandLinkCheckImage;
			}
			set {
				g_aCommandLinkCheckImage = value;
			}
		}
		
		private FinUI() { }
		
		internal static Image LoadImage(string sLocalResourceName) {
			Assembly aAssembly = Assembly.GetExecutingAssembly();
			// The resource name must carry the Galvira.FinTS.Forms namespace prefix; if the
			// resource is missing, the stream is null and the Bitmap constructor throws.
			Stream aStream = aAssembly.GetManifestResourceStream("Galvira.FinTS.Forms."+sLocalResourceName);
			Image aImage = new Bitmap(aStream);
			return aImage;
		}
	}
}
