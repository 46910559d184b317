namespace ElsaZa.Helpers.Constants
{
    /// <summary>
    /// States of a push message (MessageSend.Status); 5 is the state ReadPush leaves a read one in.
    /// </summary>
    public enum MessageStatus
    {
        Processed = 5
    }
}
