/*
 * Byte-level transport contract, with open/close by port name, single-byte reads and writes, and
 * events carrying data before sending and after receiving.
 */
namespace GTTInterfaces
{
    /// <summary>
    /// Signature shared by the OnPreSend and OnPostRecieve events.
    /// </summary>
    public delegate void CommsTransferDelegate(byte[] Data);

    public interface ICommunicationChannel
    {
        void Open(string port);
        void Close();
        int Read();
        byte SyncRead();
        int SyncReadTimeOut();
        void Write(byte b);
        event CommsTransferDelegate OnPreSend;
        event CommsTransferDelegate OnPostRecieve;
    }
}
