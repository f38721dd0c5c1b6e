namespace Galretia.Logic.Primitives.History
{
	/// <summary>
	/// Several commands done and undone as one history step: do runs DoCmd of doList in order,
	/// undo runs UndoCmd of undoList in order (callers pass it reversed).
	/// </summary>
	public class CompoundHistoryAction : HistoryAction
	{
		private readonly HistoryAction[] doList;
		private readonly HistoryAction[] undoList;

		public CompoundHistoryAction(HistoryAction[] doList, HistoryAction[] undoList, int id)
			: base(id)
		{
			this.doList = doList;
			this.undoList = undoList;
		}

		public override object ValueObject()
		{
			return null;
		}

		/// <summary>
		/// True when any of the commands changed something.
		/// </summary>
		public override bool DoCmd()
		{
			bool done = false;
			foreach (HistoryAction action in doList)
				done |= action.DoCmd();
			return done;
		}

		public override void UndoCmd()
		{
			foreach (HistoryAction action in undoList)
				action.UndoCmd();
		}
	}
}
