namespace Galretia.Logic.StateMachine
{
    /// <summary>
    /// Notifications of the business logic to its host: engine errors and the scanner's
    /// one-touch button.
    /// </summary>
    public class GalretiaBusinessLogicEvents
    {
        public delegate void NotifyErrorMessageHandler(string message, uint hresultErrcode, bool bDisplayErrorCode);

        public delegate void NotifyOneTouchPressedHandler();

        public event NotifyErrorMessageHandler NotifyErrorMessage;

        public event NotifyOneTouchPressedHandler NotifyOneTouchPressed;

        internal void FireErrorMessage(uint hresultErrcode, string message)
        {
            NotifyErrorMessageHandler handler = NotifyErrorMessage;
            if (handler != null)
                handler(message, hresultErrcode, true);
        }
    }
}
