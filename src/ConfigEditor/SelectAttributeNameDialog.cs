/*
 * Shows attributes by pretty name for multiple selection and returns the chosen attribute objects
 * by mapping list-box positions back to a list kept in the same order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Welririx.Core.ConfigurationNew;

namespace ConfigEditor
{
	public partial class SelectAttributeNameDialog : Form
	{
		public SelectAttributeNameDialog()
		{
			this.InitializeComponent();
		}

		
		public void SetAttributes( 
			IDictionary<string, ConfigurationEditorAttributeAttribute> attributes )
		{
			this._lbAttributes.Items.Clear();

			foreach( var a in attributes.Values )
			{
				this._lbAttributes.Items.Add( a.PrettyName );
			}

			this._lbAttributes.SelectedIndices.Clear();

			// Filled from the same Values enumeration as the items, so list-box index i is
			// attribute i.
			this._Attributes = new List<ConfigurationEditorAttributeAttribute>( attributes.Values );
		}


		public IEnumerable<ConfigurationEditorAttributeAttribute> SelectedAttributes
		{
			get
			{
				// Needs SetAttributes first; indices are read only when the result is enumerated.
				foreach ( var i in this._lbAttributes.SelectedIndices )
				{
					yield return this._Attributes[ (int) i ];
				}
			}
		}


		private void _lbAttributes_SelectedIndexChanged(object sender, EventArgs e)
		{
			// OK is enabled only while something is selected.
			this._btOK.Enabled = ( this._lbAttributes.SelectedIndices.Count > 0 );
		}

		private void _lbAttributes_DoubleClick(object sender, EventArgs e)
		{
			this._btOK.PerformClick();
		}


		private IList<ConfigurationEditorAttributeAttribute> _Attributes;
	}
}
