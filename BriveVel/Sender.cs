using System;

namespace BriveVel
{
    /// <summary>
    /// Sends key strings to the active window.
    /// </summary>
    public interface Sender
    {
        void send(String keys, Boolean flag);
    }
}
