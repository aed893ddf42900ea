using System.ComponentModel;

namespace DorvoLor.Lib
{
    /// <summary>
    /// The background worker of the licence check.
    /// </summary>
    public class AbortableBackgroundWorker : BackgroundWorker
    {
    }
}
