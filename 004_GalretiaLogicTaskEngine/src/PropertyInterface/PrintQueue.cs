/*
 * Wraps a native print queue. It converts the queue's raw entries into managed items and forwards
 * cancel, abort-all, cancel-last and calibrate commands to the native object.
 */
using System.Collections.Generic;

using CTXIMAGEIOCOMPLib;

namespace Galretia.Logic.TaskEngine.PropertyInterface
{
	public class PrintQueue
	{
		public PrintQueue(IGalretiaPrintQueue queue)
		{
			this.queue = queue;
		}
		private IGalretiaPrintQueue queue;

		/// <summary>
		/// Each read queries the native queue again and returns a new list. A null or non-array
		/// result gives an empty list, and entries that are not string arrays are skipped.
		/// </summary>
		public List<GalretiaPrintQueueItem> Queue
		{
			get
			{
				List<GalretiaPrintQueueItem> items = new List<GalretiaPrintQueueItem>();
				object[] queue = this.queue.PrintQueue as object[];

				if (queue != null)
				{
					for (int i = 0; i < queue.Length; i++)
					{
						string[] item = queue[i] as string[];

						if (item != null)
						{
							items.Add(new GalretiaPrintQueueItem(item));
						}
					}
				}

				return items;
			}
		}


		public void Cancel(string jobId)
		{
			this.queue.Command(GalretiaPrintJobCmdType.GALRETIA_PJCT_CANCEL, jobId);
		}

		public void CancelAll()
		{
			this.queue.Command(GalretiaPrintJobCmdType.GALRETIA_PJCT_ABORT_ALL, "");
		}

		public void CancelLastSubmitted()
		{
			this.queue.Command(GalretiaPrintJobCmdType.GALRETIA_PJCT_LAST, "");
		}

		public void CalibratePrinter()
		{
			this.queue.Command(GalretiaPrintJobCmdType.GALRETIA_PJCT_CALIBRATE, "");
		}

		public struct GalretiaPrintQueueItem
		{
			/// <summary>
			/// Fields are taken by position from indices 0 to 4; an array with fewer than five
			/// elements throws IndexOutOfRangeException.
			/// </summary>
			public GalretiaPrintQueueItem(string[] arr)
			{
				// Assigning the whole struct first satisfies definite assignment before the
				// auto-property setters are called.
				this = new GalretiaPrintQueueItem();
				this.JobId = arr[0];
				this.User = arr[1];
				this.DocumentName = arr[2];
				this.Status = arr[3];
				this.SubmitTime = arr[4];
			}

			public string JobId { get; private set; }
			public string User { get; private set; }
			public string DocumentName { get; private set; }
			public string Status { get; private set; }
			public string SubmitTime { get; private set; }
		}
	}
}
