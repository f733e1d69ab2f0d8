/*
 * Property bag for one circle's access values: a circle name, storage and table SAS strings, a
 * topic key name and value, and an expiry time.
 */
using System;
using System.Xml.Serialization;

namespace MessagesPCL
{
    public class CircleSAS
    {
		    public CircleSAS()
		    {		  
		    }
	      public string CircleName { get; set; }
        public string StorageSAS { get; set; }
        public string TopicKeyName { get; set; }
        public string TopicKeyValue { get; set; }
		public string TableSAS { get; set; }
        public DateTime Expiry { get; set; }
	/// <summary>
	/// Prints every property except Expiry, so two instances that differ only in expiry produce the
	/// same text.
	/// </summary>
	public override string ToString()
	{
		return String.Format("CircleName:{0} StorageSAS:{1}, TopicKeyName:{2}, TopicKeyValue:{3}, TableSAS:{4}", CircleName, StorageSAS, TopicKeyName, TopicKeyValue, TableSAS);
	}

		
    }
}
