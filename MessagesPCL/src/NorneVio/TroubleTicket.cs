/*
 * A plain property bag holding customer, circle and user details, a message, and recent log text,
 * with MessageType kept as an int.
 */
namespace NorneVio {
	public class TroubleTicket {
		public string CustomerID { get; set; }
		public string CircleID { get; set; }
		public int MessageType { get; set; }
		public string Name { get; set; }
		public string UserID { get; set; }
		public string Email { get; set; }
		public string Message { get; set; }
		public string RecentLogEntries { get; set; }
	}
}
