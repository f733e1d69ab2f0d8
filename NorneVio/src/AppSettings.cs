/*
 * Holds a circle's serializable settings: display text, publisher, creation time, the edit/delete
 * window for messages, the circle format version and free-form string pairs. New instances start
 * with usable defaults. GetBlank yields one whose nullable and reference properties are all null.
 * SetupDefaultsForNewCircle stamps the current format version, and Describe renders the values as
 * text lines.
 */
using System;
using System.Collections.Generic;


namespace NorneVio
{
	[Serializable]
	public class AppSettings
	{
		public const int DefaultCircleFormatVersion = 1;
		public const int CircleFormatVersionOneDotTwoAug2018 = 2;
		/// <summary>
		/// CircleFormatVersionUpgradePossible compares the stored version against this value, so
		/// raising it makes every circle stored with an older version report an upgrade.
		/// </summary>
		public const int CircleFormatVersionCurrent = CircleFormatVersionOneDotTwoAug2018;

		public string ID { get; set; }

		public string DisplayName { get; set; }
		public string Description { get; set; }
		public string PublisherUID { get; set; }
		public DateTime? DateCreatedUTC { get; set; }

		public int? MaxAgeToEditDeleteMsg { get; set; } = 60; // minutes

		public int? CircleFormatVersionActual { get; set; } = DefaultCircleFormatVersion;
		

		public Dictionary<string, string> StrValuePairs { get; set; }
		public int CircleType { get; set; }

		public AppSettings()
		{
			DisplayName = PaConstants.Client.UNNAMED;
			Description = "";
			PublisherUID = "";
			DateCreatedUTC = null;
			MaxAgeToEditDeleteMsg = 60;
			CircleFormatVersionActual = DefaultCircleFormatVersion;
			StrValuePairs = new Dictionary<string, string>();
		}

		public AppSettings(AppSettings app)
		{
			ID = app.ID;
			DisplayName = app.DisplayName;
			Description = app.Description;
			PublisherUID = app.PublisherUID;
			DateCreatedUTC = app.DateCreatedUTC;
			MaxAgeToEditDeleteMsg = app.MaxAgeToEditDeleteMsg;
			CircleFormatVersionActual = app.CircleFormatVersionActual;
			// This assigns the same dictionary instance, so edits to StrValuePairs through the
			// copy also show in the source.
			StrValuePairs = app.StrValuePairs;
		}

		public static AppSettings GetBlank()
		{
			var blank = new AppSettings();
			blank.ID = null;
			blank.Description = null;
			blank.DisplayName = null;
			blank.PublisherUID = null;
			blank.DateCreatedUTC = null;
			blank.MaxAgeToEditDeleteMsg = null;
			blank.CircleFormatVersionActual = null;
			blank.StrValuePairs = null;
			return blank;
		}

		public bool CircleFormatVersionUpgradePossible()
		{
			// Comparing a null nullable int yields false, so a blank settings object never reports
			// an upgrade; a stored version of 1 against the current 2 gives true.
			return CircleFormatVersionActual < CircleFormatVersionCurrent; // means we can upgrade
		}

		public void SetupDefaultsForNewCircle()
		{
			DisplayName = "<loading>";
			Description = "Sharing messages and files privately and securely.";
			MaxAgeToEditDeleteMsg = 60;
			CircleFormatVersionActual = CircleFormatVersionCurrent;
		}

		public override string ToString()
		{
			return string.Format("AppSettings =>{0}<=  ", DisplayName);
		}

		public List<string> Describe()
		{
			var retv = new List<string>();
			retv.Add("ID: " + ID);
			retv.Add("DisplayName: " + DisplayName);
			retv.Add("Description: " + Description);
			retv.Add("PublisherUID: " + PublisherUID);
			retv.Add("DateCreated: " + DateCreatedUTC.ToString());
			retv.Add("CircleFormatVersion: " + CircleFormatVersionActual.NullSafeToString());
			// The edit window line is left out when it is null, while a null creation date still
			// produces a line with an empty value.
			if(MaxAgeToEditDeleteMsg.HasValue) retv.Add("MaxAgeToEditDeleteMsg: " + MaxAgeToEditDeleteMsg.NullSafeToString());
			return retv;
		}

	}

}
