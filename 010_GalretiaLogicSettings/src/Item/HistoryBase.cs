/*
 * Gives observables an ExecuteCmd that records commands in the shared HistoryActionManager when
 * UseHistory is set, which starts false, and otherwise runs them directly with no record.
 */
using Galretia.Logic.Primitives.History;

namespace Galretia.Logic.Settings.Item
{
    public abstract class HistoryBase : Observable
    {
        protected HistoryActionManager history = HistoryActionManager.Instance;
        protected HistoryBase()
        {
        }
        public bool UseHistory { get; set; }
        protected void ExecuteCmd(HistoryAction cmd)
        {
            if (UseHistory)
            {
                history.AddAndExecuteCmd(cmd);
            }
            else
            {
                cmd.DoCmd();
            }
        }
    }

}
