/*
 * Date picker showing either a standard DateTimePicker or numeric day, month and year fields,
 * chosen by UseSimpleDateTimePicker. In simple mode the date lives in lastValidDate: setting Value
 * refreshes the fields, and IsValidDate reads them back, storing the date only when it is a real
 * date.
 */
using System;
using System.Windows.Forms;

namespace IxroRo {
	public partial class GalretiaDateTimePicker : UserControl {
		bool useSimpleDateTimePicker;
		DateTime lastValidDate;
		bool isUpdating;

		public GalretiaDateTimePicker() {
			InitializeComponent();

			// Runs in standard mode, so lastValidDate keeps its default until the mode is
			// switched.
			Value = DateTime.Now;
		}

		protected override void OnLoad(EventArgs e) {
			base.OnLoad(e);
			UpdateVisibleTimePicker();
		}

		public bool UseSimpleDateTimePicker {
			get { return useSimpleDateTimePicker; }
			set {
				// Read under the old mode and written under the new one, so the date carries
				// across.
				DateTime current = Value;
				useSimpleDateTimePicker = value;
				Value = current;
				UpdateVisibleTimePicker();
			}
		}

		void UpdateVisibleTimePicker() {
			tlp_datapickertoutch.Visible = UseSimpleDateTimePicker;
			dateTimePicker1.Visible = !UseSimpleDateTimePicker;
		}

		public DateTime Value {
			get {
				if (UseSimpleDateTimePicker) {
					return lastValidDate;
				} else {
					return dateTimePicker1.Value;
				}
			}
			set {
				if (UseSimpleDateTimePicker) {
					if (lastValidDate == value) {
						return;
					}

					lastValidDate = value;
					UpdateTextFields();
					return;
				} else {
					dateTimePicker1.Value = value;
				}
			}
		}

		void UpdateTextFields() {
			if (isUpdating) {
				return;
			}

			isUpdating = true;
			// Written as values: under Mono a Text written after another one is not parsed into Value.
			numericUpDownDay.Value = lastValidDate.Day;
			numericUpDownMonth.Value = lastValidDate.Month;
			// Only the field is clamped to the year range; the stored date keeps its real year.
			numericUpDownYear.Value = Math.Min(numericUpDownYear.Maximum, Math.Max(numericUpDownYear.Minimum, lastValidDate.Year));
			isUpdating = false;
		}

		public bool IsValidDate {
			get {
				if (!UseSimpleDateTimePicker) {
					return true;
				}

				return ReadDateTimeFromTextBoxes();
			}
		}

		bool ReadDateTimeFromTextBoxes() {
			try {
				int day = Convert.ToInt32(numericUpDownDay.Value);
				int month = Convert.ToInt32(numericUpDownMonth.Value);
				int year = Convert.ToInt32(numericUpDownYear.Value);
				// An impossible date such as 31/2 throws here and yields false, leaving Value
				// unchanged.
				DateTime newDate = new DateTime(year, month, day);
				Value = newDate;
				return true;
			} catch {
				return false;
			}
		}
	}
}
