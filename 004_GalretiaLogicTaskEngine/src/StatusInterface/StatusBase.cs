/*
 * Carries one status message: a free-text description and a severity ranging from FatalError down
 * to Info.
 */
namespace Galretia.Logic.TaskEngine.StatusInterface
{
    public class StatusBase
    {
        public string Description
        {
            get;
            set;
        }

        public Severity SeverityLevel
        {
            get;
            set;
        }

        public enum Severity
        {
            FatalError,
            Error,
            Warning,
            Info
        }        
    }
        
}
