namespace IxroRo {
	partial class GalretiaDateTimePicker {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
			this.tlp_datapickertoutch = new TableLayoutPanelSimple();
			this.labelSimpleDay = new LabelSimple();
			this.numericUpDownYear = new NumericUpDown();
			this.numericUpDownDay = new NumericUpDown();
			this.labelSimpleYear = new LabelSimple();
			this.numericUpDownMonth = new NumericUpDown();
			this.labelSimpleMonth = new LabelSimple();
			this.tlp_datapickertoutch.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownYear)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownDay)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMonth)).BeginInit();
			this.SuspendLayout();
			// 
			// dateTimePicker1
			// 
			this.dateTimePicker1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dateTimePicker1.Location = new System.Drawing.Point(0, 0);
			this.dateTimePicker1.Name = "dateTimePicker1";
			this.dateTimePicker1.Size = new System.Drawing.Size(267, 20);
			this.dateTimePicker1.TabIndex = 6;
			// 
			// tlp_datapickertoutch
			// 
			this.tlp_datapickertoutch.ColumnCount = 7;
			this.tlp_datapickertoutch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 4F));
			this.tlp_datapickertoutch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tlp_datapickertoutch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
			this.tlp_datapickertoutch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tlp_datapickertoutch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
			this.tlp_datapickertoutch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tlp_datapickertoutch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 62F));
			this.tlp_datapickertoutch.Controls.Add(this.labelSimpleDay, 1, 0);
			this.tlp_datapickertoutch.Controls.Add(this.numericUpDownYear, 6, 0);
			this.tlp_datapickertoutch.Controls.Add(this.numericUpDownDay, 2, 0);
			this.tlp_datapickertoutch.Controls.Add(this.labelSimpleYear, 5, 0);
			this.tlp_datapickertoutch.Controls.Add(this.numericUpDownMonth, 4, 0);
			this.tlp_datapickertoutch.Controls.Add(this.labelSimpleMonth, 3, 0);
			this.tlp_datapickertoutch.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tlp_datapickertoutch.Location = new System.Drawing.Point(0, 0);
			this.tlp_datapickertoutch.Name = "tlp_datapickertoutch";
			this.tlp_datapickertoutch.RowCount = 1;
			this.tlp_datapickertoutch.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlp_datapickertoutch.Size = new System.Drawing.Size(267, 23);
			this.tlp_datapickertoutch.TabIndex = 10;
			// 
			// labelSimpleDay
			// 
			this.labelSimpleDay.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelSimpleDay.Location = new System.Drawing.Point(7, 0);
			this.labelSimpleDay.Name = "labelSimpleDay";
			this.labelSimpleDay.Size = new System.Drawing.Size(29, 23);
			this.labelSimpleDay.TabIndex = 1;
			this.labelSimpleDay.Text = "Day:";
			this.labelSimpleDay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numericUpDownYear
			// 
			this.numericUpDownYear.AutoValidation = true;
			this.numericUpDownYear.Dock = System.Windows.Forms.DockStyle.Fill;
			this.numericUpDownYear.Location = new System.Drawing.Point(220, 3);
			this.numericUpDownYear.Maximum = new decimal(new int[] { 2050, 0, 0, 0 });
			this.numericUpDownYear.Minimum = new decimal(new int[] { 2010, 0, 0, 0 });
			this.numericUpDownYear.Name = "numericUpDownYear";
			this.numericUpDownYear.Size = new System.Drawing.Size(56, 20);
			this.numericUpDownYear.TabIndex = 9;
			this.numericUpDownYear.ValidationDelay = 1500;
			this.numericUpDownYear.Value = new decimal(new int[] { 2011, 0, 0, 0 });
			// 
			// numericUpDownDay
			// 
			this.numericUpDownDay.AutoValidation = true;
			this.numericUpDownDay.Dock = System.Windows.Forms.DockStyle.Fill;
			this.numericUpDownDay.Location = new System.Drawing.Point(42, 3);
			this.numericUpDownDay.Maximum = new decimal(new int[] { 31, 0, 0, 0 });
			this.numericUpDownDay.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numericUpDownDay.Name = "numericUpDownDay";
			this.numericUpDownDay.Size = new System.Drawing.Size(41, 20);
			this.numericUpDownDay.TabIndex = 7;
			this.numericUpDownDay.ValidationDelay = 1500;
			this.numericUpDownDay.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// labelSimpleYear
			// 
			this.labelSimpleYear.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelSimpleYear.Location = new System.Drawing.Point(182, 0);
			this.labelSimpleYear.Name = "labelSimpleYear";
			this.labelSimpleYear.Size = new System.Drawing.Size(32, 23);
			this.labelSimpleYear.TabIndex = 5;
			this.labelSimpleYear.Text = "Year:";
			this.labelSimpleYear.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numericUpDownMonth
			// 
			this.numericUpDownMonth.AutoValidation = true;
			this.numericUpDownMonth.Dock = System.Windows.Forms.DockStyle.Fill;
			this.numericUpDownMonth.Location = new System.Drawing.Point(135, 3);
			this.numericUpDownMonth.Maximum = new decimal(new int[] { 12, 0, 0, 0 });
			this.numericUpDownMonth.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numericUpDownMonth.Name = "numericUpDownMonth";
			this.numericUpDownMonth.Size = new System.Drawing.Size(41, 20);
			this.numericUpDownMonth.TabIndex = 8;
			this.numericUpDownMonth.ValidationDelay = 1500;
			this.numericUpDownMonth.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// labelSimpleMonth
			// 
			this.labelSimpleMonth.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelSimpleMonth.Location = new System.Drawing.Point(89, 0);
			this.labelSimpleMonth.Name = "labelSimpleMonth";
			this.labelSimpleMonth.Size = new System.Drawing.Size(40, 23);
			this.labelSimpleMonth.TabIndex = 3;
			this.labelSimpleMonth.Text = "Month:";
			this.labelSimpleMonth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// GalretiaDateTimePicker
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tlp_datapickertoutch);
			this.Controls.Add(this.dateTimePicker1);
			this.Name = "GalretiaDateTimePicker";
			this.Size = new System.Drawing.Size(267, 23);
			this.tlp_datapickertoutch.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownYear)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownDay)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMonth)).EndInit();
			this.ResumeLayout(false);
		}

		private LabelSimple labelSimpleDay;
		private LabelSimple labelSimpleMonth;
		private LabelSimple labelSimpleYear;
		private System.Windows.Forms.DateTimePicker dateTimePicker1;
		private NumericUpDown numericUpDownDay;
		private NumericUpDown numericUpDownMonth;
		private NumericUpDown numericUpDownYear;
		private TableLayoutPanelSimple tlp_datapickertoutch;
	}
}
