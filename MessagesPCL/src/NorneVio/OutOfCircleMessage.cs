/*
 * A base class holds an int MessageType, a record number and a time. Three subclasses set
 * MessageType to their own OutOfCircleMessageType value in their constructors, so the kind of
 * message travels with it as a plain int. RecNo and MsgTime are left for the caller to set.
 */
using System;
using MessagesPCL;

namespace NorneVio {
	public  class OutOfCircleMessage {
		public int MessageType { get; set; }
		public int RecNo { get; set; }
		public DateTime MsgTime { get; set; }
	}
	
	public class StringMessage : OutOfCircleMessage{
		public string Msg { get; set; }

		public StringMessage() {
			MessageType = (int)OutOfCircleMessageType.StringMessage;
		}

	}

	public class CustomerCodeRequest : OutOfCircleMessage{
		public string DeviceID { get; set; }
		public string Name { get; set; }
		public string Email { get; set; }
		public string Organization { get; set; }
		public string Note { get; set; }

		public CustomerCodeRequest() {
			MessageType = (int)OutOfCircleMessageType.CustomerCodeRequest;
		}

		/// <summary>
		/// Shows only the time, name and organization, leaving out contact details and the note.
		/// </summary>
		public override string ToString() {
			return $"{MsgTime} {Name} {Organization}";
		}
	}

	public class CustomerCodeDelivery : OutOfCircleMessage{
		public string CustomerCode { get; set; }
		public string CustomerToken { get; set; }
		public string Message { get; set; }

		public CustomerCodeDelivery() {
			MessageType = (int)OutOfCircleMessageType.CustomerCodeDelivery;
		}
	}
}
