using System;
using System.Reflection;

namespace PPMAdv.Utils
{
	public enum DateTimePickerFormat
	{
		Short = 2
	}

	/// <summary>
	/// The framework's date picker with the device program's format names, and a way to close its
	/// drop-down calendar when the form changes panels under it.
	/// </summary>
	public class DateTimePicker : System.Windows.Forms.DateTimePicker
	{
		public new DateTimePickerFormat Format
		{
			set { base.Format = (System.Windows.Forms.DateTimePickerFormat)value; }
		}

		/// <summary>
		/// Mono's picker closes its calendar only through its own HideMonthCalendar, which does
		/// nothing visible when the calendar is already closed.
		/// </summary>
		public void ForceCloseUp()
		{
			typeof(System.Windows.Forms.DateTimePicker).GetMethod("HideMonthCalendar", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this, null);
		}
	}
}
