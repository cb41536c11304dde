/*
 * Sends each message at Info level to the log4net logger fetched by the empty name on every call;
 * the file name and name fields are never read by Write.
 */
namespace ObjectModel
{
    /// <summary>MESLogInfo
    /// </summary>
    public class MESLogInfo
    {
        #region Members
        private string _FileName;
        private string _Name;
        #endregion
        #region Constructor.

        public MESLogInfo()
        {
            _FileName = "";
        }
        #endregion
        #region Public Members

        public void Write(string msg)
        {
            log4net.LogManager.GetLogger(string.Empty).Info(msg);
        }
        #endregion
    }
}
