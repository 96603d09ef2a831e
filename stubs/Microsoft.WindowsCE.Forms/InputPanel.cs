// STAND-IN: the Pocket PC's soft input panel (Microsoft.WindowsCE.Forms.InputPanel) is part of the
// device's framework and can't be had here. This plain replacement keeps only the members the
// program calls; nothing shows the panel, so it is enabled only when code sets Enabled.
using System;
using System.Drawing;

namespace Microsoft.WindowsCE.Forms
{
	public class InputPanel
	{
		private bool enabled;

		public event EventHandler EnabledChanged;

		public bool Enabled
		{
			get { return enabled; }
			set
			{
				if (enabled == value) return;
				enabled = value;
				if (EnabledChanged != null) EnabledChanged(this, EventArgs.Empty);
			}
		}

		// The panel takes the bottom 80 pixels of the device's 240 x 268 client area.
		public Rectangle Bounds
		{
			get { return new Rectangle(0, 188, 240, 80); }
		}
	}
}
