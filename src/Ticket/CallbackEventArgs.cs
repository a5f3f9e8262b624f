namespace QManagement.Ticket
{
    public class CallbackEventArgs : EventArgs
    {
        public bool IsSuccesfull { get; set; }

        /// <summary>
        /// Key of the highest-priority condition. Empty when none applies or the status is
        /// unavailable.
        /// </summary>
        public string FailMessageKey { get; set; } = string.Empty;
    }
}
