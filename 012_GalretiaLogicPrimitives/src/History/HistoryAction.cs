namespace Galretia.Logic.Primitives.History
{
	public enum HISTORY_TYPE
	{
		NULL,
		/// <summary>Executed but never put on the undo history.</summary>
		DONT_STORE
	}

	/// <summary>
	/// An undoable command. DoCmd returns false when it changed nothing; such a command is not
	/// recorded.
	/// </summary>
	public abstract class HistoryAction
	{
		protected HistoryAction(int id)
		{
			ID = id;
		}

		public int ID { get; private set; }

		public HISTORY_TYPE HistoryType { get; set; }

		public abstract object ValueObject();

		public abstract bool DoCmd();

		public abstract void UndoCmd();
	}
}
