/*
 * A bindable list of ImagePanelItem entries, each wrapping an arbitrary object with a location and
 * size. The list keeps every item's BackColor and BorderStyle equal to its own: items get the
 * shared style when added, and again whenever either list property changes. RemovingOld is raised
 * with the item still in the list before each removal, and once per item before a clear.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxroRo
{
	public class ImagePanelItemList : System.ComponentModel.BindingList<ImagePanelItem>
	{
		public delegate void RemovingOldEventHandler(object sender, RemovingOldEventArgs e);
		public event RemovingOldEventHandler RemovingOld;

		public System.Drawing.Color BackColor
		{
			get
			{
				return backColor;
			}
			set
			{
				backColor = value;
				RefreshAllItems();
			}
		}

		public BorderStyle BorderStyle
		{
			get { return borderStyle; }
			set
			{
				borderStyle = value;
				RefreshAllItems();
			}
		}
		public void Add(object obj, PointF location, SizeF actualSize)
		{
			// Both overloads build the wrapper item themselves, so the caller passes the object
			// rather than an ImagePanelItem.
			Add(obj, new RectangleF(location, actualSize));
		}
		public void Add(object obj, RectangleF bounds)
		{
			ImagePanelItem newItem = new ImagePanelItem();
			newItem.ActualLocation = bounds.Location;
			newItem.ActualSize = bounds.Size;
			newItem.PropertyObject = obj;
			RefreshItem(newItem);
			base.Add(newItem);
		}
		protected override void ClearItems()
		{
			foreach (ImagePanelItem oldItem in this)
			{
				// The delegate is copied to a local so it cannot become null between the check and
				// the call.
				RemovingOldEventHandler handler = RemovingOld;
				if (handler != null) handler(this, new RemovingOldEventArgs(oldItem));
			}
			base.ClearItems();
		}

		protected override void RemoveItem(int index)
		{
			RemovingOldEventHandler handler = RemovingOld;
			if (handler != null) handler(this, new RemovingOldEventArgs(this[index]));
			base.RemoveItem(index);
		}
		private void RefreshAllItems()
		{
			foreach (ImagePanelItem item in this)
			{
				RefreshItem(item);
			}
		}
		private void RefreshItem(ImagePanelItem item)
		{
			item.BackColor = backColor;
			item.BorderStyle = borderStyle;
		}
		// Member Variables
		private Color backColor = Color.White;
		private BorderStyle borderStyle;
	}
	public class RemovingOldEventArgs : System.EventArgs
	{
		public object OldObject;
		public RemovingOldEventArgs(object oldObject)
		{
			OldObject = oldObject;
		}
	}
}
