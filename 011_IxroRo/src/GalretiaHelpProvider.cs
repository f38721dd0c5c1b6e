using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Threading;

namespace IxroRo
{
	/// <summary>
	/// HelpProvider replacement.  The standard help provider doesn't do
	/// what we need because all help files are stored in the same folder.
	/// </summary>
	[ProvideProperty("ShowHelp", typeof(Control))]
	[ProvideProperty("HelpString", typeof(Control))]
	[ProvideProperty("HelpPage", typeof(Control))]
	[ProvideProperty("HelpSection", typeof(Control))]
	[ToolboxItemFilter("System.Windows.Forms")]
	public class GalretiaHelpProvider : Component, IExtenderProvider
	{
		private const string defaultHelpLanguage = "en-US";
		private const string defaultHelpPage = @"Main.htm";
		private static HelpViewer helpViewer = null;

		private Hashtable hashHelpStrings = new Hashtable();
		private Hashtable hashShowHelp = new Hashtable();
		/// <summary>
		/// Records which controls currently have the two help handlers attached, so each control is
		/// subscribed at most once.
		/// </summary>
		private Hashtable hashBoundControls = new Hashtable();
		private Hashtable hashHelpPages = new Hashtable();
		private Hashtable hashHelpSections = new Hashtable();

		/// <summary>Initializes a new instance of the <see cref="GalretiaHelpProvider"></see> class.</summary>
		public GalretiaHelpProvider()
		{
		}

		/// <summary>Initializes a new instance of the <see cref="GalretiaHelpProvider"></see> class.</summary>
		public GalretiaHelpProvider(IContainer container) 
		{
			// Adding to the container lets the form's components dispose the provider.
			container.Add(this);
		}

		/// <summary>Gets a value indicating whether the specified control can be extended.</summary>
		/// <returns>Returns true if the specified control can be extended; otherwise, false.</returns>
		public virtual bool CanExtend(object target)
		{
			return target is Control;
		}

		/// <summary>Gets a value indicating by the help page associated with the specified control.</summary>
		/// <returns>The URL for the help page associated with the control.</returns>
		[Localizable(false), DefaultValue(null)]
		public virtual string GetHelpPage(Control ctl)
		{
			return (string)this.hashHelpPages[ctl];
		}

		/// <summary>Gets the help section associated with the specified control.</summary>
		/// <returns>The help section associated with the control.</returns>
		[Localizable(false), DefaultValue(null)]
		public virtual string GetHelpSection(Control ctl)
		{
			return (string)this.hashHelpSections[ctl];
		}

		/// <summary>Gets the Help string associated with the specified control.</summary>
		/// <returns>The Help string associated with the control. Returns null if the HelpString has not been set.</returns>
		[Localizable(true), DefaultValue(null)]
		public virtual string GetHelpString(Control ctl)
		{
			return (string) this.hashHelpStrings[ctl];
		}

		/// <summary>Gets a value indicating whether Help is displayed for the specified control.</summary>
		/// <returns>true if Help is to be displayed for the control; otherwise, false. The default is false.</returns>
		[Localizable(false)]
		public virtual bool GetShowHelp(Control ctl)
		{
			object shown = this.hashShowHelp[ctl];
			// An unset entry counts as false.
			return (shown != null && (bool)shown);
		}

		// Go up the tree and look for a help url
		private void GetHelpPageRecursive(Control ctl, out string helpPage, out string helpSection)
		{
			helpPage = GetHelpPage(ctl);
			helpSection = GetHelpSection(ctl);
			// Page and section come together from the first control up the parent chain that has a
			// page. A section set on a control without a page is replaced by that ancestor's
			// section, or by null.
			if (String.IsNullOrEmpty(helpPage ) && ctl.Parent != null)
				GetHelpPageRecursive(ctl.Parent, out helpPage, out helpSection);
		}

		// Go up the tree and look for a help string
		private string GetHelpStringRecursive(Control ctl)
		{
			string url = GetHelpString(ctl);
			if (String.IsNullOrEmpty(url) && ctl.Parent != null)
				url = GetHelpStringRecursive(ctl.Parent);

			return url;
		}

		private void OnControlHelp(object sender, HelpEventArgs hevent)
		{
			Control ctl = (Control) sender;

			if (!GetShowHelp(ctl))
				return;

			// A popup tip is tried only while a mouse button is down. F1 with no button held goes
			// straight to the help page.
			if (Control.MouseButtons != MouseButtons.None)
			{
				string tip = GetHelpStringRecursive (ctl);
				if (!String.IsNullOrEmpty (tip))
				{
					Help.ShowPopup(ctl, tip, hevent.MousePos);
					hevent.Handled = true;
				}
			}

			// If no tip was found up the chain, the page is shown even for a mouse request.
			if (!hevent.Handled)
			{
				string helpPage, helpSection;
				GetHelpPageRecursive(ctl, out helpPage, out helpSection);
				ShowHelp(ctl, helpPage, helpSection);
				// Marked handled so the default help processing does not also run.
				hevent.Handled = true;
			}
		}

		private void OnQueryAccessibilityHelp(object sender, QueryAccessibilityHelpEventArgs e)
		{
			Control ctl = (Control) sender;
			e.HelpString = GetHelpString(ctl);
			e.HelpKeyword = GetHelpSection(ctl);
			e.HelpNamespace = GetHelpPage(ctl);
		}

		/// <summary>Associates a Help string with the specified control.</summary>
		public virtual void SetHelpString(Control ctl, String helpString)
		{
			this.hashHelpStrings[ctl] = helpString;
			// A non-empty string turns ShowHelp on. Clearing it again does not turn ShowHelp off.
			if (helpString != null && helpString.Length > 0)
				this.SetShowHelp(ctl, true);

			UpdateEventBinding(ctl);
		}

		/// <summary>Associates a help page with the specified control.</summary>
		public virtual void SetHelpPage(Control ctl, String page)
		{
			this.hashHelpPages[ctl] = page;
			if (page != null && page.Length > 0)
				this.SetShowHelp(ctl, true);

			UpdateEventBinding(ctl);
		}

		/// <summary>Associates a help section with the specified control.</summary>
		public virtual void SetHelpSection(Control ctl, String section)
		{
			this.hashHelpSections[ctl] = section;
			if (section != null && section.Length > 0)
				this.SetShowHelp(ctl, true);

			UpdateEventBinding(ctl);
		}

		/// <summary>Gets or sets a value indicating whether Help is displayed for the specified control.</summary>
		public virtual void SetShowHelp(Control ctl, bool value)
		{
			hashShowHelp[ctl] = value;
			UpdateEventBinding(ctl);
		}

		internal virtual bool ShouldSerializeShowHelp(Control ctl)
		{
			// The designer writes ShowHelp only for controls where it was set explicitly.
			return hashShowHelp.ContainsKey(ctl);
		}

		/// <summary>Resets the ShowHelp property to its default value for the specified control.</summary>
		public virtual void ResetShowHelp(Control ctl)
		{
			// Handlers stay attached after a reset, but OnControlHelp returns at once because
			// GetShowHelp then reads false.
			hashShowHelp.Remove(ctl);
		}

		// Update event binding for a given control.
		private void UpdateEventBinding(Control ctl)
		{
			// Removing with a new delegate works because delegates compare by target and method.
			if (GetShowHelp(ctl) == true && hashBoundControls.ContainsKey(ctl) == false)
			{
				ctl.HelpRequested += new HelpEventHandler(OnControlHelp);
				ctl.QueryAccessibilityHelp += new QueryAccessibilityHelpEventHandler(OnQueryAccessibilityHelp);
				hashBoundControls[ctl] = ctl;
			}
			else
				if (GetShowHelp(ctl) == false && hashBoundControls.ContainsKey(ctl) == true)
				{
					ctl.HelpRequested -= new HelpEventHandler(OnControlHelp);
					ctl.QueryAccessibilityHelp -= new QueryAccessibilityHelpEventHandler(OnQueryAccessibilityHelp);
					hashBoundControls.Remove(ctl);
				}
		}

		// build the full URL to the specified page
		private static string GetHelpURL(string page, string section)
		{
			// by default point to the HelpPacks for the current culture
			string helpPath = Path.Combine(Application.StartupPath, "HelpPacks");
			// A UI culture of de-DE looks in StartupPath\HelpPacks\de-DE. If that folder is
			// absent, en-US is used without checking that it exists.
			string langPath = Path.Combine(helpPath, Thread.CurrentThread.CurrentUICulture.Name);

			// but use the HelpPacks for the current culture only if it exists (otherwise
			// default to en-US)
			if (Directory.Exists(langPath))
				helpPath = langPath;
			else
				helpPath = Path.Combine(helpPath, defaultHelpLanguage);

			// A null page with section "Setup" gives ...\HelpPacks\en-US\Main.htm#Setup.
			helpPath = Path.Combine(helpPath, String.IsNullOrEmpty(page) ? defaultHelpPage : page);

			if (!String.IsNullOrEmpty(section))
				helpPath = helpPath + @"#" + section;

			return helpPath;
		}

		/// <summary>
		/// Show help in the help viewer.
		/// </summary>
		public static void ShowHelp(Control parent, string page, string section)
		{
			// get the URL we need to show
			string url = GetHelpURL(page, section);

			// One static viewer is shared by every provider and is recreated after the user closes
			// it.
			if (helpViewer == null || helpViewer.IsDisposed)
				helpViewer = new HelpViewer();

			// need to scale the form ourselves because it won't get done
			// automatically (we're not creating the form through the standard
			// process)
			ControlHelper.ScaleFont(helpViewer, null);

			// use a standard size
			helpViewer.Size = new Size(800, 600);

			// navigate
			helpViewer.Navigate(url);
			// The fixed size is applied after font scaling, so it replaces any size the scaling
			// produced. A viewer the user resized returns to 800x600 on the next request.
			helpViewer.Show();
			helpViewer.Focus();
		}
	}
}
