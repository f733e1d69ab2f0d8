using System;

namespace NorneVio
{
	/// <summary>
	/// One invite: kept in SharedCircleSettingsContainer.InviteRegistry and sent as JSON to the web
	/// service and the invite site. MasterID is set only when a member adds another device of their
	/// own; then AuthCode is not stored and AuthCodeEncrypted (RSA to the inviting device) holds it.
	/// </summary>
	[Serializable]
	public class dtoInvite
	{
		public string InviteID { get; set; }
		public string CircleID { get; set; }
		public string CircleName { get; set; }
		public string CustomerID { get; set; }
		public string UserID { get; set; }
		public string MasterID { get; set; }

		public string AuthCode { get; set; }
		public string AuthCodeHash { get; set; }
		public string AuthCodeEncrypted { get; set; }
		public string SignatureCheck { get; set; }

		public string Inviter { get; set; }
		public string InviterID { get; set; }
		public string InviterEmail { get; set; }
		public string InviterPhone { get; set; }

		public string InviteeName { get; set; }
		public string EmailAddress { get; set; }
		public string SMSNumber { get; set; }

		public DateTime DateCreatedUTC { get; set; }
		public DateTime DateExpiresUTC { get; set; }
		public bool Completed { get; set; }

		public dtoInvite()
		{
			InviteID = string.Empty;
			CircleID = string.Empty;
			CircleName = string.Empty;
			CustomerID = string.Empty;
			UserID = string.Empty;
			MasterID = string.Empty;
			AuthCode = string.Empty;
			AuthCodeHash = string.Empty;
			AuthCodeEncrypted = string.Empty;
			SignatureCheck = string.Empty;
			Inviter = string.Empty;
			InviterID = string.Empty;
			InviterEmail = string.Empty;
			InviterPhone = string.Empty;
			InviteeName = string.Empty;
			EmailAddress = string.Empty;
			SMSNumber = string.Empty;
			DateCreatedUTC = DateTime.MinValue;
			DateExpiresUTC = DateTime.MinValue;
			Completed = false;
		}

		/// <summary>
		/// Leaves the auth code out so logs never show it.
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0} InviteID:{1} CircleID:{2} Email:{3} SMS:{4} InviterID:{5} MasterID:{6} Created:{7} Expires:{8} Completed:{9}",
				this.GetType().Name, InviteID, CircleID, EmailAddress, SMSNumber, InviterID, MasterID, DateCreatedUTC, DateExpiresUTC, Completed);
		}
	}
}
