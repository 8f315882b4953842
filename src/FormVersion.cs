/*
 * The About box: the product name and the version of the executing assembly, and an OK button.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace GCEPS
{
	public partial class FormVersion : System.Windows.Forms.Form
	{
		public FormVersion()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Fills the title and the two labels from the resource formats, e.g. "About GCEPS" and
		/// "Version 1.0.0.0".
		/// </summary>
		private void FormVersion_Load(object sender, EventArgs e)
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormVersion));
			Version version = Assembly.GetExecutingAssembly().GetName().Version;

			Text = string.Format(resources.GetString("TitleFormat"), Application.ProductName);
			LabelProductName.Text = Application.ProductName;
			LabelVersion.Text = string.Format(resources.GetString("VersionFormat"), version);
		}
	}
}
