/*
 * Holds one sent message with a subject, a body, ids, a short Status and a SendingDate that is
 * DateTime.MinValue when unset.
 */
using System;

namespace WSClient.Model
{
    public class MessageSend
    {
        public long Id { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public long PromotionId { get; set; }
        public long NewId { get; set; }
        public short Status { get; set; }
        public DateTime SendingDate { get; set; }
    }
}
