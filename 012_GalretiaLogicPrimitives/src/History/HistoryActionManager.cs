using System.Collections.Generic;
using System.Linq;

namespace Galretia.Logic.Primitives.History
{
	/// <summary>
	/// The application's undo/redo history. Commands run through AddAndExecuteCmd; commands that
	/// run while another one is being done, undone or redone (change handlers reacting to it) are
	/// executed but not recorded, so one user step stays one history step.
	/// </summary>
	public class HistoryActionManager
	{
		private static readonly HistoryActionManager instance = new HistoryActionManager();

		private readonly Stack<HistoryAction> undoStack = new Stack<HistoryAction>();
		private readonly Stack<HistoryAction> redoStack = new Stack<HistoryAction>();
		private bool running;

		private HistoryActionManager()
		{
			HistoryActions = new List<HistoryAction>();
			HistoryEnabled = true;
			AddNextToHistory = true;
		}

		public static HistoryActionManager Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// Commands collected for the next SubmitHistoryActions.
		/// </summary>
		public List<HistoryAction> HistoryActions { get; private set; }

		public bool HistoryEnabled { get; set; }

		/// <summary>
		/// While false, commands are executed without being recorded.
		/// </summary>
		public bool AddNextToHistory { get; set; }

		public void AddAndExecuteCmd(HistoryAction cmd)
		{
			bool record = !running && HistoryEnabled && AddNextToHistory && cmd.HistoryType != HISTORY_TYPE.DONT_STORE;
			if (Run(cmd, true) && record)
			{
				undoStack.Push(cmd);
				redoStack.Clear();
			}
		}

		public void SubmitHistoryActions(bool addToHistory)
		{
			SubmitHistoryActions(addToHistory, HistoryActions.Count > 0 ? HistoryActions[0].ID : 0);
		}

		/// <summary>
		/// Executes the collected commands as one step, recorded under id when addToHistory is
		/// set, and empties the collection.
		/// </summary>
		public void SubmitHistoryActions(bool addToHistory, int id)
		{
			HistoryAction[] doList = HistoryActions.ToArray();
			HistoryActions.Clear();
			if (doList.Length == 0)
				return;
			var step = new CompoundHistoryAction(doList, doList.Reverse().ToArray(), id);
			if (addToHistory)
				AddAndExecuteCmd(step);
			else
				Run(step, true);
		}

		/// <summary>
		/// Undoes the last recorded step; false when there is none.
		/// </summary>
		public bool Undo()
		{
			if (undoStack.Count == 0)
				return false;
			HistoryAction cmd = undoStack.Pop();
			Run(cmd, false);
			redoStack.Push(cmd);
			return true;
		}

		/// <summary>
		/// Does the last undone step again; false when there is none.
		/// </summary>
		public bool Redo()
		{
			if (redoStack.Count == 0)
				return false;
			HistoryAction cmd = redoStack.Pop();
			Run(cmd, true);
			undoStack.Push(cmd);
			return true;
		}

		private bool Run(HistoryAction cmd, bool doCmd)
		{
			bool outer = !running;
			running = true;
			try
			{
				if (doCmd)
					return cmd.DoCmd();
				cmd.UndoCmd();
				return true;
			}
			finally
			{
				if (outer)
					running = false;
			}
		}
	}
}
