namespace ConfigEditor
{
	partial class SelectAttributeNameDialog
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( SelectAttributeNameDialog ) );
			this._lbAttribute = new System.Windows.Forms.Label();
			this._btOK = new System.Windows.Forms.Button();
			this._btCancel = new System.Windows.Forms.Button();
			this._lbAttributes = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			// 
			// _lbAttribute
			// 
			resources.ApplyResources( this._lbAttribute, "_lbAttribute" );
			this._lbAttribute.Name = "_lbAttribute";
			// 
			// _btOK
			// 
			resources.ApplyResources( this._btOK, "_btOK" );
			this._btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._btOK.Name = "_btOK";
			this._btOK.UseVisualStyleBackColor = true;
			// 
			// _btCancel
			// 
			resources.ApplyResources( this._btCancel, "_btCancel" );
			this._btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._btCancel.Name = "_btCancel";
			this._btCancel.UseVisualStyleBackColor = true;
			// 
			// _lbAttributes
			// 
			resources.ApplyResources( this._lbAttributes, "_lbAttributes" );
			this._lbAttributes.FormattingEnabled = true;
			this._lbAttributes.Name = "_lbAttributes";
			this._lbAttributes.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
			this._lbAttributes.SelectedIndexChanged += new System.EventHandler( this._lbAttributes_SelectedIndexChanged );
			this._lbAttributes.DoubleClick += new System.EventHandler( this._lbAttributes_DoubleClick );
			// 
			// SelectAttributeNameDialog
			// 
			this.AcceptButton = this._btOK;
			resources.ApplyResources( this, "$this" );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this._btCancel;
			this.Controls.Add( this._lbAttributes );
			this.Controls.Add( this._btCancel );
			this.Controls.Add( this._btOK );
			this.Controls.Add( this._lbAttribute );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "SelectAttributeNameDialog";
			this.ShowInTaskbar = false;
			this.ResumeLayout( false );
			this.PerformLayout();
		}

		private System.Windows.Forms.Label _lbAttribute;
		private System.Windows.Forms.Button _btOK;
		private System.Windows.Forms.Button _btCancel;
		private System.Windows.Forms.ListBox _lbAttributes;
	}
}
