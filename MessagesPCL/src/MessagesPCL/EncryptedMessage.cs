/*
 * Message record with an ID, date, recipient and body string; ToString prints all four on one
 * line, including the full body.
 */
using System;

namespace MessagesPCL
{
    public class EncryptedMessage
    {
        public int MsgID { get; set; }
        public DateTime MsgDate { get; set; }
        public string RecipientID { get; set; }
        public string MsgBody { get; set; }

        public override string ToString()
        {
            return String.Format("MsgID {0} MsgDate: {1} RecipientID: {2}  MsgBody:{3} ", MsgID, MsgDate, RecipientID, MsgBody);
        }
    }
}
