namespace Galretia.Logic.Primitives.History
{
	/// <summary>
	/// A command whose do and undo are given as handlers; a missing handler does nothing.
	/// </summary>
	public class CallbackBasedHistoryAction : HistoryAction
	{
		public delegate bool CmdHandler();

		public CallbackBasedHistoryAction(int id)
			: base(id)
		{
		}

		public event CmdHandler DoCmdHandler;

		public event CmdHandler UndoCmdHandler;

		public override object ValueObject()
		{
			return null;
		}

		public override bool DoCmd()
		{
			CmdHandler handler = DoCmdHandler;
			return handler != null && handler();
		}

		public override void UndoCmd()
		{
			CmdHandler handler = UndoCmdHandler;
			if (handler != null)
				handler();
		}
	}
}
